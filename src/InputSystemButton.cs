public enum InputSystemButton
{
    A,
    B,
    X,
    Y,
    Start,
    Back,
    UpArrow,
    DownArrow,
    LeftArrow,
    RightArrow
}
