/*
 * Round, hunt, intro, spawn, selection, ring, evilness, input, eye, rumble and movement rules are
 * checked by driving the game through Play and its typed Host commands, then reading public
 * members or private fields fetched by name. Each test starts from Play.Boot, alone or inside
 * ToSelection or ToPlay, which seeds Unity's random with 1 and starts the host again. The assembly
 * attribute in Play.cs turns off parallel runs, since all tests share one game. Positions used
 * below are in world units, with Sam or Nazgul 0 parked at (30, 30) away from the crowd.
 */
using System.Collections.Generic;
using UnityEngine;
using XInputDotNetPure;
using Xunit;

/// <summary>
/// The round's end reasons and the kill budget.
/// </summary>
public class RoundRuleTests
{
    [Fact]
    public void SpendingTheBudgetOnOrcs_FailsTheNazgulsOnce()
    {
        GameController controller = Play.ToPlay();
        List<GameControllerGameOverReason> raised = new List<GameControllerGameOverReason>();
        controller.onEndGameRequestedEvent += raised.Add;
        // Nazgul 0 stands at (30, 30) and six orcs at (30, 30.2), each within its reach, in index
        // order.
        Character[] orcs = Play.OrcsInReach(controller, 6);

        // Six presses of pad 0's A, 0.02 s apart: one more than the five orc kills the budget
        // seems to allow.
        for (int i = 0; i < 6; ++i)
        {
            Play.Run("wait 0.02", "press 0 A");
        }
        // The fifth orc dies on the fifth press, which spends the last kill.
        Assert.True(orcs[4].IsDead);
        // Comparing the whole list proves the failure is raised exactly once, even though a sixth
        // press follows.
        Assert.Equal(new[] { GameControllerGameOverReason.NazgulFailed }, raised);
        Assert.Equal(0, controller.NazgulRemainingKills());
        // The game-over page is checked only after 2.1 s have passed.
        Play.Run("wait 2.1");
        Assert.Contains("page UIPage_GameOver | The Nazguls spent their kills on orcs: the hobbits win!", Play.Screen());
    }

    [Theory]
    [InlineData(true, 5)]
    [InlineData(false, 4)]
    public void KillingAHobbit_SpendsTheBudgetUnlessSetNotTo(bool i_KillHobbitDoesNotCountAsKill, int i_KillsLeft)
    {
        GameController controller = Play.ToPlay();
        // The flag is set after play has begun; the kill below is the first of the round.
        Scenes.Set(controller, "m_KillHobbitDoesNotCountAsKill", i_KillHobbitDoesNotCountAsKill);
        Play.Move(controller.GetHobbitByIndex(1), 30f, 30f);
        // The Nazgul stands 0.5 below Sam, close enough for A to kill him.
        Play.Move(controller.GetNazgulByIndex(0), 30f, 30.5f);
        Play.Run("press 0 A", "wait 0.02");

        // From a budget of five, a hobbit kill leaves 5 when the flag is true and 4 when it is
        // false.
        Assert.Equal(i_KillsLeft, controller.NazgulRemainingKills());
        Assert.Contains("| Kills left: " + i_KillsLeft + " | Hobbits alive: 1  killed: 1", Play.Screen());
    }

    [Fact]
    public void AHobbitKillThatEmptiesTheBudget_DoesNotEndTheRound()
    {
        // The setup runs before the round starts, so the budget is one kill from the outset.
        GameController controller = Play.ToPlay(setup => Scenes.Set(setup, "m_MaxNazgulKills", 1));
        int raised = 0;
        controller.onEndGameRequestedEvent += reason => raised++;
        Play.Move(controller.GetHobbitByIndex(1), 30f, 30f);
        Play.Move(controller.GetNazgulByIndex(0), 30f, 30.5f);
        // Killing Sam spends that one kill, yet after 0.5 s no end-game reason has been raised and
        // the HUD is still up.
        Play.Run("press 0 A", "wait 0.5");

        Assert.Equal(0, controller.NazgulRemainingKills());
        Assert.Equal(0, raised);
        Assert.NotNull(Play.Find<UIPage_HUD>());
    }

    [Theory]
    [InlineData(10f, 30f)]
    [InlineData(45f, 45f)]
    public void WithoutASong_TheFallbackTimesTheRoundAndIsAtLeastThirtySeconds(float i_Fallback, float i_Timer)
    {
        // With no song the round length comes from m_FallbackGameTime alone.
        GameController controller = Play.ToPlay(setup =>
        {
            Scenes.Set(setup, "m_GameSong", null);
            Scenes.Set(setup, "m_FallbackGameTime", i_Fallback);
        });

        // A fallback of 10 gives 30 s and 45 gives 45; the half-second margin allows for time
        // already run since the round began.
        Assert.InRange(controller.gameTimer, i_Timer - 0.5f, i_Timer);
    }
}

/// <summary>
/// Whom a Nazgul's A kills.
/// </summary>
public class HuntRuleTests
{
    [Fact]
    public void A_KillsTheEarliestCharacterStillInReach()
    {
        // Three orcs in reach, queued in the order they were moved in.
        Character[] orcs = Play.OrcsInReach(Play.ToPlay(), 3);
        // Ten units away, the first orc is out of reach again.
        Play.Move(orcs[0], 40f, 30f);

        // One press kills orcs[1], the earliest still in reach, and spares the later orcs[2].
        Play.Run("press 0 A");
        Assert.False(orcs[0].IsDead);
        Assert.True(orcs[1].IsDead);
        Assert.False(orcs[2].IsDead);
    }

    [Fact]
    public void A_PassesOverACharacterRemovedWhileInReach()
    {
        Character[] orcs = Play.OrcsInReach(Play.ToPlay(), 2);
        // Unity destroys the object at the end of the frame, so the wait below lets it leave
        // before A is pressed.
        Object.Destroy(orcs[0].gameObject);
        // Two presses, so the removed orc at the head of the queue cannot stall the hunt.
        Play.Run("wait 0.05", "press 0 A", "wait 0.05", "press 0 A");
        Assert.True(orcs[1].IsDead);
    }
}

/// <summary>
/// What the A skip leaves of the intro.
/// </summary>
public class IntroRuleTests
{
    [Fact]
    public void TheASkip_HidesTheIntroHobbitsAndNazgul()
    {
        Play.ToPlay();
        MainFSM fsm = Play.Find<MainFSM>();
        Assert.NotNull(Play.Find<UIPage_HUD>());
        // The intro's Frodo and Nazgul are fields of MainFSM, read by name, and both are inactive
        // once play has begun.
        Assert.False(((Hobbit)Play.Get(fsm, "m_HobbitFrodo")).gameObject.activeSelf);
        Assert.False(((Nazgul)Play.Get(fsm, "m_Nazgul")).gameObject.activeSelf);
    }
}

/// <summary>
/// Where hobbits and orcs may appear.
/// </summary>
public class SpawnRuleTests
{
    [Fact]
    public void ACollider_OnAMaskedLayer_BlocksSpawnsAndOnAnotherDoesNot()
    {
        Play.Boot();
        GameController controller = Play.Find<GameController>();
        GameObject blocker = new GameObject("Blocker");
        // A 100 by 100 box at the origin covers the spawn area.
        blocker.AddComponent<BoxCollider2D>().size = new Vector2(100f, 100f);
        blocker.layer = Scenes.CharacterLayer;

        // On the character layer the box blocks every hobbit point and every new orc point: no
        // hobbits, and the ten orcs present at boot stay ten.
        controller.SpawnHobbits();
        controller.SpawnOrcs();
        Assert.Equal(0, controller.hobbitCount);
        Assert.Equal(10, controller.orcCount);

        // On layer 0 the same box no longer counts, so two hobbits and ten more orcs appear.
        blocker.layer = 0;
        controller.SpawnHobbits();
        controller.SpawnOrcs();
        Assert.Equal(2, controller.hobbitCount);
        Assert.Equal(20, controller.orcCount);
    }

    [Fact]
    public void Hobbits_KeepTheirDistancesAndAtLeastOneIsTried()
    {
        Play.Boot();
        GameController controller = Play.Find<GameController>();
        // With hobbits 1000 units apart only the first one placed fits.
        Scenes.Set(controller, "m_MinDistanceBetweenHobbit", 1000f);
        controller.SpawnHobbits();
        Assert.Equal(1, controller.hobbitCount);

        Play.Boot();
        controller = Play.Find<GameController>();
        // The Nazguls must be in place for their distance to matter; at 1000 units no hobbit fits.
        controller.SpawnNazguls();
        Scenes.Set(controller, "m_MinHobbitNazgulDistance", 1000f);
        controller.SpawnHobbits();
        Assert.Equal(0, controller.hobbitCount);

        Play.Boot();
        controller = Play.Find<GameController>();
        // Asking for zero hobbits still places one.
        Scenes.Set(controller, "m_HobbitToSpawn", 0);
        controller.SpawnHobbits();
        Assert.Equal(1, controller.hobbitCount);
    }

    [Fact]
    public void AForcedSeed_RepeatsTheSpawnPoints()
    {
        // Extra random draws made between the spawns leave the positions unchanged when both seeds
        // are forced.
        Assert.Equal(SeededSpawn(false), SeededSpawn(true));
    }

    private static (Vector3, Vector3) SeededSpawn(bool i_DrawFirst)
    {
        Play.Boot();
        GameController controller = Play.Find<GameController>();
        Scenes.Set(controller, "m_HobbitSpawnForceSeed", true);
        Scenes.Set(controller, "m_HobbitSpawnForcedSeed", 5);
        Scenes.Set(controller, "m_OrcSpawnForceSeed", true);
        Scenes.Set(controller, "m_OrcSpawnForcedSeed", 6);
        // All orcs present are put at the same far point, so both runs start from one layout.
        for (int i = 0; i < controller.orcCount; ++i)
        {
            controller.GetOrcByIndex(i).transform.position = new Vector3(100f, 100f, 0f);
        }
        if (i_DrawFirst)
        {
            // This draw moves Unity's global random state on before the spawn.
            UnityEngine.Random.Range(0f, 1f);
        }
        controller.SpawnHobbits();
        if (i_DrawFirst)
        {
            UnityEngine.Random.Range(0f, 1f);
        }
        controller.SpawnOrcs();
        // Sam's position and that of the twentieth orc, the last one spawned.
        return (controller.GetHobbitByIndex(1).transform.position, controller.GetOrcByIndex(19).transform.position);
    }
}

/// <summary>
/// The controller selection's slots and its start button.
/// </summary>
public class SelectionRuleTests
{
    [Fact]
    public void FullHobbitSlots_IgnoreAnotherRightFlickAndStartNeedsANazgul()
    {
        Play.ToSelection();
        UIPage_ControllerSelection selection = Play.Find<UIPage_ControllerSelection>();
        // Pads 1, 2 and 3 each flick right, toward the two hobbit slots.
        Play.Flick(1, 1);
        Play.Flick(2, 1);
        Play.Flick(3, 1);

        // Pads 1 and 2 hold the hobbit slots; pad 3's flick changed nothing.
        Assert.Equal(new[] { -1, -1, 1, 2 }, selection.AssignedPad);
        // Pad 3's picture is still at its home position, (0, -390).
        Assert.Equal(new Vector2(0f, -390f), ((UnityEngine.UI.Image[])Play.Get(selection, "m_PadImages"))[3].rectTransform.anchoredPosition);
        Assert.False(((UnityEngine.UI.Image)Play.Get(selection, "m_StartButton")).gameObject.activeSelf);
        // With no Nazgul the start button stays hidden and pad 3's A does not leave the page.
        Play.Run("press 3 A", "wait 0.05");
        Assert.False(selection.PadsSelected);
        Assert.NotNull(Play.Find<UIPage_ControllerSelection>());
    }

    [Fact]
    public void APadGlidingHome_IgnoresAFlick()
    {
        Play.ToSelection();
        UIPage_ControllerSelection selection = Play.Find<UIPage_ControllerSelection>();
        Play.Flick(0, 1);
        // Pad 0 flicks left to leave its slot, then flicks left again 0.1 s later, while it is
        // still gliding home.
        Play.Run("stick 0 -1 0", "wait 0.05", "stick 0 0 0", "wait 0.05", "stick 0 -1 0", "wait 0.05", "stick 0 0 0", "wait 0.6");

        // The second flick did not take a Nazgul slot: every entry is still -1.
        Assert.Equal(new[] { -1, -1, -1, -1 }, selection.AssignedPad);
    }
}

/// <summary>
/// When the ring passes from one hobbit to the other.
/// </summary>
public class RingPassRuleTests
{
    [Fact]
    public void TheRing_DoesNotPassDuringTheCooldownNorStraightBack()
    {
        (Hobbit frodo, Hobbit sam) = Play.HobbitsApart();
        // Frodo touches Sam during the cooldown and keeps the ring.
        Play.Move(frodo, 30.5f, 30f);
        Assert.True(frodo.HasRing);

        // Two seconds apart end the cooldown, so the next touch passes the ring to Sam.
        Play.Move(frodo, 40f, 30f);
        Play.Run("wait 2");
        Play.Move(frodo, 30.5f, 30f);
        Assert.True(sam.HasRing);
        // An immediate return does not pass it straight back to Frodo.
        Play.Move(frodo, 40f, 30f);
        Play.Move(frodo, 30.5f, 30f);
        Assert.True(sam.HasRing);
        Assert.False(frodo.HasRing);
    }

    [Fact]
    public void TheRing_DoesNotPassToAHobbitThatHasOneOrIsDead()
    {
        (Hobbit frodo, Hobbit sam) = Play.HobbitsApart();
        Play.Run("wait 2");
        // Sam is marked as a bearer, so Frodo's touch keeps the ring with Frodo.
        sam.HasRing = true;
        Play.Move(frodo, 30.5f, 30f);
        Assert.True(frodo.HasRing);

        Play.Move(frodo, 40f, 30f);
        sam.HasRing = false;
        // Once dead, Sam cannot receive the ring even after the cooldown.
        sam.GetComponent<Character>().Die();
        Play.Run("wait 2");
        Play.Move(frodo, 30.5f, 30f);
        Assert.True(frodo.HasRing);
        Assert.False(sam.HasRing);
    }
}

/// <summary>
/// How evilness changes.
/// </summary>
public class EvilnessRuleTests
{
    [Fact]
    public void Evilness_FollowsTheDistanceToTheFriendAndTheRing()
    {
        (Hobbit frodo, Hobbit sam) = Play.HobbitsApart();
        // Frodo, the bearer, is 1.2 from Sam, so the squared distance is 1.44; 289 is 17 squared.
        Play.Move(frodo, 31.2f, 30f);
        frodo.GetComponent<EvilnessComponent>().evilnessValue = 0.5f;
        sam.GetComponent<EvilnessComponent>().evilnessValue = 0.5f;

        Play.Run("wait 1");
        // Sam loses (1 - 1.44/289)/200, about 0.005, in one second.
        Assert.Equal(0.5f - (1f - 1.44f / 289f) / 200f, sam.Evilness, 1e-4f);

        // Twenty units away the bearer's change, (1 - 400/289)/100, is about -0.0038 per second,
        // taken from the evilness read after the move.
        Play.Move(frodo, 50f, 30f);
        float evilness = frodo.Evilness;
        Play.Run("wait 1");
        Assert.Equal(evilness + (1f - 400f / 289f) / 100f, frodo.Evilness, 1e-4f);
    }

    [Fact]
    public void LosingTheRing_CutsEvilnessByAFifth()
    {
        GameController controller = Play.ToPlay();
        Hobbit frodo = controller.GetHobbitByIndex(0);
        frodo.GetComponent<EvilnessComponent>().evilnessValue = 0.5f;

        frodo.HasRing = false;
        // Losing the ring takes 0.5 to 0.4.
        Assert.Equal(0.4f, frodo.Evilness, 5);
    }
}

/// <summary>
/// The pads' indices out of range.
/// </summary>
public class InputRuleTests
{
    [Fact]
    public void IndicesOutOfRange_ReadAsNothing()
    {
        Play.Boot();
        // Pad 0 has its stick pushed and A pressed, so the reads below cannot be 0 just for lack
        // of input.
        Play.Run("stick 0 1 1", "press 0 A");

        Assert.False(InputSystem.GetButtonDownMain(-1, InputSystemButton.A));
        Assert.False(InputSystem.GetButtonMain(4, InputSystemButton.A));
        Assert.Equal(0f, InputSystem.GetAxisMain(4, InputSystemAxis.LeftStickX));
        Assert.False(InputSystem.IsConnectedMain(4));
    }
}

/// <summary>
/// Where the eye aims.
/// </summary>
public class EyeRuleTests
{
    private static Vector2 Aim(LightEye i_Eye, float i_Evilness, Hobbit i_Bearer)
    {
        // Aim sets the bearer's evilness, zeroes the eye's timer and returns its averaged aim
        // point one frame later.
        i_Bearer.GetComponent<EvilnessComponent>().evilnessValue = i_Evilness;
        Scenes.Set(i_Eye, "m_Timer", 0f);
        Play.Run("wait 0.02");
        return (Vector2)Play.Get(i_Eye, "m_AvgPosition");
    }

    [Fact]
    public void TheAim_LeansToTheBearerByItsEvilnessAtLeastHalfway()
    {
        GameController controller = Play.ToPlay();
        LightEye eye = Play.Find<LightEye>();
        Hobbit frodo = controller.GetHobbitByIndex(0);
        Hobbit sam = controller.GetHobbitByIndex(1);
        // Frodo at x = 4 and Sam at x = -4 put the midpoint at 0.
        Play.Move(frodo, 4f, 0f);
        Play.Move(sam, -4f, 0f);

        // Evilness 0.8 gives -4 + 8 × 0.8 = 2.4, toward the bearer.
        Assert.Equal(2.4f, Aim(eye, 0.8f, frodo).x, 2);
        // Evilness 0.2 gives the midpoint, not -2.4: the lean never falls below halfway.
        Assert.Equal(0f, Aim(eye, 0.2f, frodo).x, 2);
        frodo.HasRing = false;
        sam.HasRing = true;
        // With Sam bearing, the same 0.8 leans the other way, to -2.4.
        Assert.Equal(-2.4f, Aim(eye, 0.8f, sam).x, 2);
    }

    [Fact]
    public void TheTarget_StaysInsideTheMap()
    {
        GameController controller = Play.ToPlay();
        LightEye eye = Play.Find<LightEye>();
        Play.Move(controller.GetHobbitByIndex(0), 40f, 0f);
        Play.Move(controller.GetHobbitByIndex(1), 44f, 0f);

        // The average is the plain midpoint, 42, between 40 and 44.
        Assert.Equal(42f, Aim(eye, 0.5f, controller.GetHobbitByIndex(0)).x, 2);
        // The target, unlike the average, is held at the map's right edge.
        Assert.Equal(Play.Find<Map>().gameAreaBounds.max.x, ((Vector2)Play.Get(eye, "m_TargetPosition")).x);
    }
}

/// <summary>
/// The nearness rumble's scale.
/// </summary>
public class NearnessRuleTests
{
    [Fact]
    public void FarHobbitsOrNoBearer_GiveNoRumble()
    {
        (Hobbit frodo, Hobbit _) = Play.HobbitsApart();
        // At 2.1 from Sam, with Frodo bearing the ring, pad one's left motor is still.
        Play.Move(frodo, 32.1f, 30f);
        Assert.Equal(0f, GamePad.GetVibration(PlayerIndex.One).left);

        frodo.HasRing = false;
        // At 1.2 from Sam, with no bearer, there is no rumble either.
        Play.Move(frodo, 31.2f, 30f);
        Assert.Equal(0f, GamePad.GetVibration(PlayerIndex.One).left);
    }
}

/// <summary>
/// When characters do not move, and how orcs wander.
/// </summary>
public class MovingRuleTests
{
    [Fact]
    public void NoMove_InsideTheDeadZoneUnpluggedOrWithInputOff()
    {
        GameController controller = Play.ToPlay();
        Transform frodo = controller.GetHobbitByIndex(0).transform;
        Vector3 start = frodo.position;

        // Pad 2 drives Frodo here; a 0.1 push is inside the dead zone.
        Play.Run("stick 2 0.1 0.1", "wait 0.5");
        Assert.Equal(start, frodo.position);
        // A full push on a pad that is then unplugged leaves Frodo where he was.
        Play.Run("stick 2 1 0", "unplug 2", "wait 0.5");
        Assert.Equal(start, frodo.position);
        // Plugged back in but with player input off, Frodo still does not move.
        controller.SetPlayerInputEnabled(false);
        Play.Run("plug 2", "wait 0.5");
        Assert.Equal(start, frodo.position);
    }

    [Fact]
    public void Orcs_PauseAtEachPointThenWalkOnInsideTheMap()
    {
        GameController controller = Play.ToPlay();
        Orc orc = controller.GetOrcByIndex(0);
        AIInputComponent ai = orc.GetComponent<AIInputComponent>();
        Bounds map = Play.Find<Map>().gameAreaBounds;
        Vector2[] points = (Vector2[])Play.Get(ai, "m_Targets");
        // Every wander point lies inside the map's bounds.
        foreach (Vector2 point in points)
        {
            Assert.InRange(point.x, map.min.x, map.max.x);
            Assert.InRange(point.y, map.min.y, map.max.y);
        }

        Vector2 here = points[(int)Play.Get(ai, "m_CurrTarget")];
        // The orc is placed on its current point with a one-second pause set.
        Scenes.Set(ai, "m_PauseTimer", 1f);
        Play.Move(orc, here.x, here.y);
        Vector2 paused = orc.transform.position;
        // Half a second in it has not moved; a further second and it walks on.
        Play.Run("wait 0.5");
        Assert.Equal(paused, (Vector2)orc.transform.position);
        Play.Run("wait 1");
        Assert.NotEqual(paused, (Vector2)orc.transform.position);
    }
}
