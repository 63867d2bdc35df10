using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using XInputDotNetPure;
using Object = UnityEngine.Object;

/// <summary>
/// Unity's part: the frame loop at 60 frames a second, the pads fed from typed commands, and a
/// readout of what the screen would show.
/// </summary>
public static class Host
{
    public const float FrameTime = 1f / 60f;

    private static readonly GamePadState[] s_Pads = new GamePadState[4];

    /// <summary>
    /// A new run: the scenes registered, pads 0 to 3 plugged in, the Bootstrap scene loaded.
    /// </summary>
    public static void Start()
    {
        PlayerLoop.Reset();
        Scenes.Register();
        for (int i = 0; i < s_Pads.Length; ++i)
        {
            s_Pads[i] = new GamePadState { IsConnected = true };
        }
        SceneManager.LoadScene("Bootstrap");
        Step();
    }

    /// <summary>
    /// Runs one command line and returns what it prints.
    /// </summary>
    public static string Run(string i_Line)
    {
        string[] words = i_Line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.Length > 0 ? words[0] : "")
            {
                case "wait" when words.Length == 2:
                    int frames = (int)Math.Round(Number(words[1]) / FrameTime);
                    for (int i = 0; i < frames; ++i)
                    {
                        Step();
                    }
                    return "";
                case "press" when words.Length == 3:
                    int pad = Pad(words[1]);
                    Button(pad, words[2]) = ButtonState.Pressed;
                    Step();
                    Button(pad, words[2]) = ButtonState.Released;
                    return "";
                case "stick" when words.Length == 4:
                    s_Pads[Pad(words[1])].ThumbSticks.Left = new GamePadThumbSticks.StickValue { X = Number(words[2]), Y = Number(words[3]) };
                    return "";
                case "unplug" when words.Length == 2:
                case "plug" when words.Length == 2:
                    s_Pads[Pad(words[1])].IsConnected = words[0] == "plug";
                    return "";
                case "show" when words.Length == 1:
                    return Show();
            }
        }
        catch (FormatException)
        {
        }
        return "error: cannot read '" + i_Line + "'\n";
    }

    private static void Step()
    {
        for (int i = 0; i < s_Pads.Length; ++i)
        {
            GamePad.SetState((PlayerIndex)i, s_Pads[i]);
        }
        PlayerLoop.Step(FrameTime);
    }

    private static float Number(string i_Word)
    {
        return float.Parse(i_Word, NumberStyles.Float, CultureInfo.InvariantCulture);
    }

    private static int Pad(string i_Word)
    {
        int pad = int.Parse(i_Word, CultureInfo.InvariantCulture);
        if (pad < 0 || pad >= s_Pads.Length)
        {
            throw new FormatException();
        }
        return pad;
    }

    private static ref ButtonState Button(int i_Pad, string i_Name)
    {
        switch (i_Name)
        {
            case "A": return ref s_Pads[i_Pad].Buttons.A;
            case "B": return ref s_Pads[i_Pad].Buttons.B;
            case "X": return ref s_Pads[i_Pad].Buttons.X;
            case "Y": return ref s_Pads[i_Pad].Buttons.Y;
            case "Start": return ref s_Pads[i_Pad].Buttons.Start;
            case "Back": return ref s_Pads[i_Pad].Buttons.Back;
            case "Up": return ref s_Pads[i_Pad].DPad.Up;
            case "Down": return ref s_Pads[i_Pad].DPad.Down;
            case "Left": return ref s_Pads[i_Pad].DPad.Left;
            case "Right": return ref s_Pads[i_Pad].DPad.Right;
        }
        throw new FormatException();
    }

    /// <summary>
    /// The visible pages with their widgets, the characters, the crowd, the eye, the pads' rumble
    /// and the sounds playing.
    /// </summary>
    private static string Show()
    {
        StringBuilder screen = new StringBuilder();
        screen.AppendLine(string.Format(CultureInfo.InvariantCulture, "time {0:F2}", Time.time));
        foreach (UIPage page in Object.FindObjectsOfType<UIPage>())
        {
            screen.Append("page " + page.GetType().Name);
            foreach (Text text in page.GetComponentsInChildren<Text>())
            {
                screen.Append(" | " + text.text);
            }
            foreach (Image image in page.GetComponentsInChildren<Image>())
            {
                screen.Append(string.Format(CultureInfo.InvariantCulture, " | {0} at {1} fill {2:F2}", image.name, image.rectTransform.anchoredPosition, image.fillAmount));
            }
            if (page is UIPage_ControllerSelection selection)
            {
                screen.Append(" | slots " + string.Join(" ", selection.AssignedPad));
            }
            screen.AppendLine();
        }
        foreach (Character character in Object.FindObjectsOfType<Character>())
        {
            Hobbit hobbit = character.GetComponent<Hobbit>();
            if (character.GetComponent<Orc>() == null)
            {
                string skin = hobbit == null ? "" : " skin " + Enum.GetNames(typeof(Hobbit.HobbitSkinType)).FirstOrDefault(name => character.transform.Find(name)?.gameObject.activeSelf == true);
                string ring = hobbit == null ? "" : (hobbit.HasRing ? " ring" : "") + string.Format(CultureInfo.InvariantCulture, " evilness {0:F2}", hobbit.Evilness);
                screen.AppendLine("character " + character.name + " at " + (Vector2)character.transform.position + skin + ring + (character.IsDead ? " dead" : ""));
            }
        }
        Orc[] orcs = Object.FindObjectsOfType<Orc>();
        screen.AppendLine("orcs alive " + orcs.Count(orc => !orc.GetComponent<Character>().IsDead) + " of " + orcs.Length + ", goblins " + Object.FindObjectsOfType<Goblin>().Length);
        LightEye eye = Object.FindObjectOfType(typeof(LightEye)) as LightEye;
        if (eye != null)
        {
            screen.AppendLine("eye " + (eye.GetComponentInChildren<SpriteRenderer>().enabled ? "shown" : "hidden") + " at " + (Vector2)eye.transform.position);
        }
        for (int i = 0; i < s_Pads.Length; ++i)
        {
            (float left, float right) rumble = GamePad.GetVibration((PlayerIndex)i);
            screen.AppendLine(string.Format(CultureInfo.InvariantCulture, "pad {0} {1} rumble {2:F2} {3:F2}", i, s_Pads[i].IsConnected ? "plugged" : "unplugged", rumble.left, rumble.right));
        }
        foreach (AudioSource source in Object.FindObjectsOfType<AudioSource>().Where(source => source.isPlaying))
        {
            screen.AppendLine("sound " + source.clip.name);
        }
        return screen.ToString();
    }
}
