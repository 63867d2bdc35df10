using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the game as the example does: its scenes, its frame loop and its typed commands.
/// </summary>
public static class Play
{
    public static void Run(params string[] i_Lines)
    {
        foreach (string line in i_Lines)
        {
            Assert.Equal("", Host.Run(line));
        }
    }

    public static T Find<T>() where T : Object
    {
        return (T)Object.FindObjectOfType(typeof(T));
    }

    public static GameObject Named(string i_Name)
    {
        return GameObject.Find(i_Name);
    }

    public static object Get(object i_Target, string i_Field)
    {
        return Scenes.Field(i_Target, i_Field).GetValue(i_Target);
    }

    /// <summary>
    /// The Bootstrap scene has run and the Game scene is loaded; the random sequence is the same
    /// every run.
    /// </summary>
    public static void Boot()
    {
        UnityEngine.Random.InitState(1);
        Host.Start();
        Run("wait 0.1");
    }

    public static void ToSelection()
    {
        Boot();
        Run("wait 2.1", "press 0 Start", "wait 0.1");
    }

    public static void Flick(int i_Pad, int i_Direction)
    {
        Run("stick " + i_Pad + " " + i_Direction + " 0", "wait 0.05", "stick " + i_Pad + " 0 0", "wait 0.6");
    }

    /// <summary>
    /// Pad 0 a Nazgul, pads 2 and 3 the hobbits, the intro skipped with A: play has begun. The
    /// setup, if any, changes the scene's controller before the round starts.
    /// </summary>
    public static GameController ToPlay(System.Action<GameController> i_Setup = null)
    {
        ToSelection();
        i_Setup?.Invoke(Find<GameController>());
        Flick(0, -1);
        Flick(2, 1);
        Flick(3, 1);
        Run("press 0 A", "wait 0.1", "press 0 A", "wait 0.1");
        return Find<GameController>();
    }

    /// <summary>
    /// Puts a character somewhere, as a debugger would, and lets the physics see it.
    /// </summary>
    public static void Move(Component i_Character, float i_X, float i_Y)
    {
        i_Character.transform.position = new Vector3(i_X, i_Y, i_Y);
        Run("wait 0.05");
    }

    /// <summary>
    /// Play has begun and Sam stands alone away from the crowd, at (30, 30): Frodo, then Sam.
    /// </summary>
    public static (Hobbit, Hobbit) HobbitsApart()
    {
        GameController controller = ToPlay();
        Move(controller.GetHobbitByIndex(1), 30f, 30f);
        return (controller.GetHobbitByIndex(0), controller.GetHobbitByIndex(1));
    }

    /// <summary>
    /// Moves Nazgul 0 out of the crowd, then the first orcs, their wandering turned off, into its
    /// reach one after another, in that order.
    /// </summary>
    public static Character[] OrcsInReach(GameController i_Controller, int i_Count)
    {
        Move(i_Controller.GetNazgulByIndex(0), 30f, 30f);
        Character[] orcs = new Character[i_Count];
        for (int i = 0; i < i_Count; ++i)
        {
            orcs[i] = i_Controller.GetOrcByIndex(i).GetComponent<Character>();
            orcs[i].GetComponent<AIInputComponent>().inputEnabled = false;
            Move(orcs[i], 30f, 30.2f);
        }
        return orcs;
    }

    public static string Screen()
    {
        return Host.Run("show");
    }
}
