// Stand-in for the XInputDotNetPure gamepad library (a device), written from what this project's
// scripts call; it is not the library. GetState returns what the host last set for a pad, or a blank
// state while it is unplugged, and the host reads back the vibration the game asked for.
namespace XInputDotNetPure
{
    public enum PlayerIndex
    {
        One,
        Two,
        Three,
        Four
    }

    public enum ButtonState
    {
        Released,
        Pressed
    }

    public struct GamePadButtons
    {
        public ButtonState A, B, X, Y, Start, Back;
    }

    public struct GamePadDPad
    {
        public ButtonState Up, Down, Left, Right;
    }

    public struct GamePadThumbSticks
    {
        public StickValue Left, Right;

        public struct StickValue
        {
            public float X, Y;
        }
    }

    public struct GamePadState
    {
        public bool IsConnected;
        public GamePadButtons Buttons;
        public GamePadDPad DPad;
        public GamePadThumbSticks ThumbSticks;
    }

    /// <summary>
    /// Four pads; an index outside them reads as unplugged and takes no vibration. An unplugged pad
    /// reports nothing pressed and its sticks at rest.
    /// </summary>
    public static class GamePad
    {
        private static readonly GamePadState[] s_States = new GamePadState[4];
        private static readonly (float left, float right)[] s_Vibrations = new (float, float)[4];

        public static GamePadState GetState(PlayerIndex i_Index)
        {
            return IsPad(i_Index) && s_States[(int)i_Index].IsConnected ? s_States[(int)i_Index] : default(GamePadState);
        }

        public static void SetVibration(PlayerIndex i_Index, float i_Left, float i_Right)
        {
            if (IsPad(i_Index))
            {
                s_Vibrations[(int)i_Index] = (i_Left, i_Right);
            }
        }

        /// <summary>
        /// The host's side: what the pad reports from now on.
        /// </summary>
        public static void SetState(PlayerIndex i_Index, GamePadState i_State)
        {
            if (IsPad(i_Index))
            {
                s_States[(int)i_Index] = i_State;
            }
        }

        /// <summary>
        /// The host's side: the two motors as the game last set them.
        /// </summary>
        public static (float left, float right) GetVibration(PlayerIndex i_Index)
        {
            return IsPad(i_Index) ? s_Vibrations[(int)i_Index] : (0f, 0f);
        }

        private static bool IsPad(PlayerIndex i_Index)
        {
            return i_Index >= PlayerIndex.One && i_Index <= PlayerIndex.Four;
        }
    }
}
