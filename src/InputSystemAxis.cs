public enum InputSystemAxis
{
    LeftStickX,
    LeftStickY,
    RightStickX,
    RightStickY
}
