/*
 * Plays the game end to end through the Play helper: each test boots or advances to a stage (boot,
 * controller selection, a running round), feeds text commands such as "wait 1", "press 0 A" or
 * "stick 2 0.5 0", then checks objects, private fields read by name through Play.Get, pad
 * vibration from GamePad.GetVibration and the text from Play.Screen. Many checks sit just before
 * or after a timed change, such as 59 s, then 1 s plus 2.1 s, for the round's end. So changing a
 * duration, a field name or a pad seating in the game can change a result here.
 */
using UnityEngine;
using UnityEngine.UI;
using XInputDotNetPure;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// One test a job of the game, played through the example's scenes and commands.
/// </summary>
public class JobTests
{
    [Fact]
    public void Boot_HidesTheCursorSetsUpFourPadsAndLoadsTheGameOnce()
    {
        // Cursor.visible is forced to true first, so the false read after one second can only come
        // from Boot. Finding MainFSM before and after the wait, and counting exactly one, checks
        // that loading the game adds no second one.
        Cursor.visible = true;
        Play.Boot();
        MainFSM fsm = Play.Find<MainFSM>();
        Play.Run("wait 1");

        Assert.False(Cursor.visible);
        Assert.True(InputSystem.initializedMain);
        Assert.Equal(4, InputSystem.Instance.maxPlayerCount);
        Assert.Single(Object.FindObjectsOfType<MainFSM>());
        Assert.Same(fsm, Play.Find<MainFSM>());
    }

    [Fact]
    public void TitleAndStartPage_ShowOverTheCrowdWithMusicAndStartOpensTheSelection()
    {
        Play.Boot();
        // At 1.8 s ten orcs stand in the crowd, the title is up and the start page is not yet. By
        // 2.1 s the start page exists, and its text alpha must differ 0.5 s later, which shows it
        // is animating.
        Play.Run("wait 1.8");
        Assert.Equal(10, Object.FindObjectsOfType<Orc>().Length);
        Assert.NotNull(Play.Find<UIPage_Title>());
        Assert.Null(Play.Find<UIPage_StartPage>());
        Assert.Contains("sound Lobby Music", Play.Screen());

        Play.Run("wait 0.3");
        Text pressStart = Play.Find<UIPage_StartPage>().GetComponentInChildren<Text>();
        float alpha = pressStart.color.a;
        Play.Run("wait 0.5");
        Assert.NotEqual(alpha, pressStart.color.a);

        // Start from pad 3, not pad 0, is enough to close both pages; one 0.05 s wait lets the
        // page switch finish.
        Play.Run("press 3 Start", "wait 0.05");
        Assert.Null(Play.Find<UIPage_Title>());
        Assert.Null(Play.Find<UIPage_StartPage>());
        Assert.NotNull(Play.Find<UIPage_ControllerSelection>());
    }

    [Fact]
    public void ControllerSelection_FlicksFillTheSlotsAndAMovesOn()
    {
        Play.ToSelection();
        UIPage_ControllerSelection selection = Play.Find<UIPage_ControllerSelection>();
        // Play.Get reads private fields by name, so renaming m_StartButton or m_PadImages in
        // UIPage_ControllerSelection breaks this test.
        GameObject startButton = ((Image)Play.Get(selection, "m_StartButton")).gameObject;
        Image[] pads = (Image[])Play.Get(selection, "m_PadImages");

        Play.Flick(1, 1);
        Play.Flick(0, -1);
        Play.Flick(2, 1);
        // After pads 1 and 2 flick right and pad 0 flicks left, the array holds pads 0, 1 and 2
        // with -1 in the second entry. Pad 1's image then sits at x 300, and with three entries
        // filled the start button shows.
        Assert.Equal(new[] { 0, -1, 1, 2 }, selection.AssignedPad);
        Assert.Equal(300f, pads[1].rectTransform.anchoredPosition.x);
        Assert.True(startButton.activeSelf);

        // Flicking pad 1 back left clears its entry to -1 and returns its image to (0, -130); with
        // two entries filled, the start button hides again.
        Play.Flick(1, -1);
        Assert.Equal(new[] { 0, -1, -1, 2 }, selection.AssignedPad);
        Assert.Equal(new Vector2(0f, -130f), pads[1].rectTransform.anchoredPosition);
        Assert.False(startButton.activeSelf);

        // With pad 3 flicked right, A from pad 0 closes the page and the round starts with two
        // hobbits.
        Play.Flick(3, 1);
        Play.Run("press 0 A", "wait 0.05");
        Assert.Null(Play.Find<UIPage_ControllerSelection>());
        Assert.Equal(2, Play.Find<GameController>().hobbitCount);
    }

    [Fact]
    public void Spawning_PlacesTheCharactersAndGivesEachPadItsSlotsCharacter()
    {
        GameController controller = Play.ToPlay();
        Nazgul nazgul = controller.GetNazgulByIndex(0);
        Hobbit frodo = controller.GetHobbitByIndex(0);
        Hobbit sam = controller.GetHobbitByIndex(1);

        Assert.Equal(new Vector2(-12f, 6f), (Vector2)nazgul.transform.position);
        Assert.Equal(new Vector2(12f, 6f), (Vector2)controller.GetNazgulByIndex(1).transform.position);
        // Hobbits are checked by distance, not by exact point: at least 2 units apart, and Frodo
        // at least 5 from every Nazgul.
        Assert.True(((Vector2)(frodo.transform.position - sam.transform.position)).magnitude >= 2f);
        for (int i = 0; i < controller.nazgulCount; ++i)
        {
            Assert.True(((Vector2)(frodo.transform.position - controller.GetNazgulByIndex(i).transform.position)).magnitude >= 5f);
        }
        Assert.Equal(10, controller.orcCount);
        // The seats read back here are pad 0 on the first Nazgul and pads 2 and 3 on Frodo and
        // Sam; only Frodo starts with the ring.
        Assert.Equal(0, nazgul.GetComponent<PlayerInputComponent>().playerIndex);
        Assert.Equal(2, frodo.GetComponent<PlayerInputComponent>().playerIndex);
        Assert.Equal(3, sam.GetComponent<PlayerInputComponent>().playerIndex);
        Assert.True(frodo.HasRing);
        Assert.False(sam.HasRing);
        // Each hobbit's EvilnessComponent holds the other hobbit's one in m_Friend.
        Assert.Same(sam.GetComponent<EvilnessComponent>(), Play.Get(frodo.GetComponent<EvilnessComponent>(), "m_Friend"));
        Assert.Same(frodo.GetComponent<EvilnessComponent>(), Play.Get(sam.GetComponent<EvilnessComponent>(), "m_Friend"));
    }

    [Fact]
    public void Intro_HobbitsWalkTurnIntoOrcsAndTheCameraGlidesToTheMainCamera()
    {
        Play.ToSelection();
        // Pad 0 left, pads 2 and 3 right, then A, and the test stops 0.1 s in, so the intro is
        // checked from its start.
        Play.Flick(0, -1);
        Play.Flick(2, 1);
        Play.Flick(3, 1);
        Play.Run("press 0 A", "wait 0.1");
        MainFSM fsm = Play.Find<MainFSM>();
        Hobbit frodo = (Hobbit)Play.Get(fsm, "m_HobbitFrodo");
        Transform mark = (Transform)Play.Get(fsm, "m_TargetFrodo");
        Camera introCamera = (Camera)Play.Get(fsm, "m_IntroCamera");
        Camera mainCamera = (Camera)Play.Get(fsm, "m_MainCamera");
        Assert.True(frodo.gameObject.activeSelf);
        Assert.True(introCamera.enabled);

        // After 4.5 s Frodo must be within 0.4 units of m_TargetFrodo, and 1.2 s later his Orc
        // child must be active, so the walk and the change must finish within those times.
        Play.Run("wait 4.5");
        Assert.True(((Vector2)(frodo.transform.position - mark.position)).magnitude < 0.4f);
        Play.Run("wait 1.2");
        Assert.True(frodo.transform.Find("Orc").gameObject.activeSelf);

        // Waits up to 60 × 0.5 = 30 s for the HUD. Once it shows, the intro camera must match the
        // main camera's position and size, and the intro Frodo and Nazgul must be hidden.
        for (int i = 0; i < 60 && Play.Find<UIPage_HUD>() == null; ++i)
        {
            Play.Run("wait 0.5");
        }
        Assert.NotNull(Play.Find<UIPage_HUD>());
        Assert.Equal(mainCamera.transform.position, introCamera.transform.position);
        Assert.Equal(mainCamera.orthographicSize, introCamera.orthographicSize);
        Assert.True(mainCamera.enabled);
        Assert.False(frodo.gameObject.activeSelf);
        Assert.False(((Nazgul)Play.Get(fsm, "m_Nazgul")).gameObject.activeSelf);
    }

    [Fact]
    public void Moving_TheStickMovesItsCharacterAtFullSpeedAndOrcsWander()
    {
        GameController controller = Play.ToPlay();
        Hobbit frodo = controller.GetHobbitByIndex(0);
        Orc orc = controller.GetOrcByIndex(0);
        float x = frodo.transform.position.x;

        // Stick x 0.5 on pad 2 for one second, then released: Frodo must have moved 1.8 to 2.2
        // units. After 0.1 s at rest, the animator keeps XAxes at 1 while Speed is 0.
        Play.Run("stick 2 0.5 0", "wait 1", "stick 2 0 0", "wait 0.1");
        Assert.InRange(frodo.transform.position.x - x, 1.8f, 2.2f);
        Animator animator = frodo.transform.Find("Orc").GetComponent<Animator>();
        Assert.Equal(1f, animator.GetFloat(Animator.StringToHash("XAxes")));
        Assert.Equal(0f, animator.GetFloat(Animator.StringToHash("Speed")));
        // The first orc's AI is in RandomMove during play.
        Assert.Equal(AIInputComponent.AIBehaviour.RandomMove, orc.GetComponent<AIInputComponent>().Behaviour);
    }

    [Fact]
    public void NazgulHunt_AKillsTheCharacterInReachAndAKilledHobbitShowsItsSkin()
    {
        GameController controller = Play.ToPlay();
        Nazgul nazgul = controller.GetNazgulByIndex(0);
        Hobbit sam = controller.GetHobbitByIndex(1);
        // Sam at (30, 30) with the Nazgul 0.5 above him puts Sam in reach. A single "press 0 A",
        // with no wait after it, must kill him and swap the Orc skin for Hobbit_Sam.
        Play.Move(sam, 30f, 30f);
        Play.Move(nazgul, 30f, 30.5f);

        Play.Run("press 0 A");
        Assert.True(sam.GetComponent<Character>().IsDead);
        Assert.True(sam.transform.Find("Hobbit_Sam").gameObject.activeSelf);
        Assert.False(sam.transform.Find("Orc").gameObject.activeSelf);
        Assert.Contains("sound Sfx Kill", Play.Screen());
    }

    [Fact]
    public void RingPassing_TheBearerTouchingTheOtherHobbitPassesTheRingWithASound()
    {
        GameController controller = Play.ToPlay();
        Hobbit frodo = controller.GetHobbitByIndex(0);
        Hobbit sam = controller.GetHobbitByIndex(1);
        // PlayerIndex.Three is pad 2, Frodo's pad; its left motor at 0.2 marks the ring bearer
        // from the start.
        Assert.Equal(0.2f, GamePad.GetVibration(PlayerIndex.Three).left);
        Play.Run("wait 2");
        // After 2 s, Sam is placed and Frodo is set 0.5 to his right. With no further command, the
        // ring passes and the 0.2 rumble moves to PlayerIndex.Four, Sam's pad.
        Play.Move(sam, 30f, 30f);
        Play.Move(frodo, 30.5f, 30f);

        Assert.True(sam.HasRing);
        Assert.False(frodo.HasRing);
        Assert.Contains("sound Sfx Ring Pass", Play.Screen());
        Assert.Equal(0.2f, GamePad.GetVibration(PlayerIndex.Four).left);
    }

    [Fact]
    public void Evilness_RisesNearTheFriendWithTheRingAndTheHudShowsBoth()
    {
        (Hobbit frodo, Hobbit sam) = Play.HobbitsApart();
        Play.Move(frodo, 31.2f, 30f);
        float evilness = frodo.Evilness;

        // Over 2 s, Frodo's evilness must rise by 0.019 to 0.0201, about 0.01 a second, while
        // Sam's stays 0.
        Play.Run("wait 2");
        Assert.InRange(frodo.Evilness - evilness, 0.019f, 0.0201f);
        Assert.Equal(0f, sam.Evilness);
        UIPage_HUD hud = Play.Find<UIPage_HUD>();
        // The HUD's m_EvilnessUp fill follows Frodo's value within 0.001 and never above it;
        // m_EvilnessDw stays empty.
        Assert.InRange(((Image)Play.Get(hud, "m_EvilnessUp")).fillAmount, frodo.Evilness - 0.001f, frodo.Evilness);
        Assert.Equal(0f, ((Image)Play.Get(hud, "m_EvilnessDw")).fillAmount);
    }

    [Fact]
    public void Eye_ShowsDuringPlayDriftsInsideTheMapAndIdles()
    {
        Play.ToSelection();
        LightEye eye = Play.Find<LightEye>();
        SpriteRenderer sprite = eye.GetComponentInChildren<SpriteRenderer>();
        Assert.False(sprite.enabled);

        GameController controller = Play.ToPlay();
        eye = Play.Find<LightEye>();
        sprite = eye.GetComponentInChildren<SpriteRenderer>();
        // During selection the eye's sprite is hidden; in play it shows and has two targets.
        Assert.True(sprite.enabled);
        Assert.Equal(2, eye.targetCount);
        Bounds map = Play.Find<Map>().gameAreaBounds;
        Transform child = (Transform)Play.Get(eye, "m_Child");
        // Up to 30 s of half-second waits until m_Child leaves x 0; every sample also checks that
        // the eye stays inside the map's game area.
        for (int i = 0; i < 60 && child.localPosition.x == 0f; ++i)
        {
            Play.Run("wait 0.5");
            Assert.InRange(eye.transform.position.x, map.min.x, map.max.x);
            Assert.InRange(eye.transform.position.y, map.min.y, map.max.y);
        }
        Assert.NotEqual(0f, child.localPosition.x);
    }

    [Fact]
    public void NearnessRumble_NazgulPadsRumbleAsTheHobbitsComeClose()
    {
        (Hobbit frodo, Hobbit _) = Play.HobbitsApart();
        Play.Move(frodo, 31.2f, 30f);
        // At (31.2, 30), the first Nazgul's pad, PlayerIndex.One, must rumble at 0.512 to three
        // decimals. Disabling HobbitNearnessDetectionManager must bring it to 0 within one 0.05 s
        // wait.
        Assert.Equal(0.512f, GamePad.GetVibration(PlayerIndex.One).left, 3);

        Play.Find<HobbitNearnessDetectionManager>().enabled = false;
        Play.Run("wait 0.05");
        Assert.Equal(0f, GamePad.GetVibration(PlayerIndex.One).left);
    }

    [Fact]
    public void RoundRules_TheSongTimesTheRoundAndTheHudCounts()
    {
        GameController controller = Play.ToPlay();
        string hud = Play.Screen();
        // A new round shows 1:00, five kills left, two hobbits alive and none killed.
        Assert.Contains("| 1:00 | Kills left: 5 | Hobbits alive: 2  killed: 0", hud);

        // The HUD is still there after 59 s. After the 60th second and 2.1 s more, the game-over
        // page gives the time-up reason, so it must appear within 2.1 s of the round's end.
        Play.Run("wait 59");
        Assert.NotNull(Play.Find<UIPage_HUD>());
        Play.Run("wait 1", "wait 2.1");
        Assert.Contains("page UIPage_GameOver | Time is up: the hobbits got away!", Play.Screen());
    }

    [Fact]
    public void GameOverAndReplay_RevealsStopsRumbleShowsTheReasonAndASecondRoundPlays()
    {
        GameController controller = Play.ToPlay();
        Hobbit frodo = controller.GetHobbitByIndex(0);
        Hobbit sam = controller.GetHobbitByIndex(1);
        Play.Move(frodo, 30f, 30f);
        Play.Move(controller.GetNazgulByIndex(0), 30f, 30.5f);
        // Killing Frodo, the ring bearer, ends the round within 0.05 s: both hobbit skins show,
        // pad Three stops rumbling and the lobby music plays. The game-over page comes only later,
        // by 2 s.
        Play.Run("press 0 A", "wait 0.05");

        Assert.True(sam.transform.Find("Hobbit_Sam").gameObject.activeSelf);
        Assert.True(frodo.transform.Find("Hobbit_Frodo").gameObject.activeSelf);
        Assert.Equal(0f, GamePad.GetVibration(PlayerIndex.Three).left);
        Assert.Contains("sound Lobby Music", Play.Screen());
        Assert.Null(Play.Find<UIPage_GameOver>());
        Play.Run("wait 2");
        Assert.Contains("page UIPage_GameOver | The Nazguls found the ring!", Play.Screen());

        // Back from pad 1 on game over destroys the GameController, which then compares equal to
        // null as a destroyed Unity object does, and returns to the title.
        Play.Run("press 1 Back", "wait 0.1");
        Assert.True(controller == null);
        Assert.NotNull(Play.Find<UIPage_Title>());
        // The second round goes through title, Start, flicks and two A presses, and must again
        // show 1:00 with five kills left.
        Play.Run("wait 2.1", "press 0 Start", "wait 0.1");
        Play.Flick(1, -1);
        Play.Flick(2, 1);
        Play.Flick(3, 1);
        Play.Run("press 0 A", "wait 0.1", "press 0 A", "wait 0.1");
        Assert.Contains("page UIPage_HUD | 1:00 | Kills left: 5", Play.Screen());
    }

    [Fact]
    public void GamepadInput_ReportsEdgesSticksConnectionAndActivePlayers()
    {
        Play.Boot();
        InputSystem input = InputSystem.Instance;

        // A press reads as down and held in its frame, for pad 1 only, and also through the main
        // query. After the next 0.02 s step, pad 1 reports the up edge and no hold.
        Play.Run("press 1 B");
        Assert.True(input.GetButtonDown(1, InputSystemButton.B));
        Assert.True(input.GetButton(1, InputSystemButton.B));
        Assert.False(input.GetButtonDown(0, InputSystemButton.B));
        Assert.True(InputSystem.GetButtonDownMain(InputSystemButton.B));
        Play.Run("wait 0.02");
        Assert.True(input.GetButtonUp(1, InputSystemButton.B));
        Assert.False(InputSystem.GetButtonMain(InputSystemButton.B));

        // Stick values come through unchanged, and the previous-frame X is still 0 after one step.
        Play.Run("stick 2 0.5 -0.25", "wait 0.02");
        Assert.Equal(0.5f, input.GetAxis(2, InputSystemAxis.LeftStickX));
        Assert.Equal(-0.25f, input.GetAxis(2, InputSystemAxis.LeftStickY));
        Assert.Equal(0f, input.GetPrevAxis(2, InputSystemAxis.LeftStickX));

        // Unplugging pad 3 gives a disconnect edge, and its Start no longer reaches
        // GetButtonDownMain; plugging it back gives the connect edge.
        Play.Run("unplug 3", "wait 0.02");
        Assert.True(input.IsJustDisconnected(3));
        Assert.False(input.IsConnected(3));
        Play.Run("press 3 Start");
        Assert.False(InputSystem.GetButtonDownMain(InputSystemButton.Start));
        Play.Run("plug 3", "wait 0.02");
        Assert.True(input.IsJustConnected(3));

        // A player set inactive ignores button presses but still counts as connected.
        input.SetPlayerActive(1, false);
        Play.Run("press 1 A");
        Assert.False(input.GetButtonDown(1, InputSystemButton.A));
        Assert.True(input.IsConnected(1));
    }

    [Fact]
    public void Rumble_VibratesForTheDurationOrUntilStopped()
    {
        GameController controller = Play.ToPlay();
        RumbleComponent rumble = controller.GetHobbitByIndex(1).GetComponent<RumbleComponent>();

        // With 0.5 as the second argument, the rumble is on at 0.1 s and gone by 0.6 s.
        rumble.SetRumbleIntensity(0.5f, 0.5f);
        Play.Run("wait 0.1");
        Assert.Equal(0.5f, GamePad.GetVibration(PlayerIndex.Four).left);
        Play.Run("wait 0.5");
        Assert.Equal(0f, GamePad.GetVibration(PlayerIndex.Four).left);

        // A one-argument call sets the right motor, which still holds after 1 s; disabling the
        // component zeroes it with no step in between.
        rumble.SetRumbleIntensity(0.7f);
        Play.Run("wait 1");
        Assert.Equal(0.7f, GamePad.GetVibration(PlayerIndex.Four).right);
        rumble.enabled = false;
        Assert.Equal(0f, GamePad.GetVibration(PlayerIndex.Four).right);
    }

    [Fact]
    public void Goblins_FillTheirBox()
    {
        Play.Boot();
        GoblinArea area = Play.Find<GoblinArea>();
        Bounds box = area.GetComponent<BoxCollider2D>().bounds;

        Goblin[] goblins = Object.FindObjectsOfType<Goblin>();
        // Boot fills the GoblinArea with 50 goblins, each one its child and inside its
        // BoxCollider2D bounds.
        Assert.Equal(50, goblins.Length);
        foreach (Goblin goblin in goblins)
        {
            Assert.Same(area.transform, goblin.transform.parent);
            Assert.InRange(goblin.transform.position.x, box.min.x, box.max.x);
            Assert.InRange(goblin.transform.position.y, box.min.y, box.max.y);
        }
    }

    [Fact]
    public void SoundEffects_PlayOnceThenRemoveThemselves()
    {
        Play.Boot();
        // The kill sound is reached through the GameController's m_NazgulPrefab and then its
        // m_SfxKill.
        Nazgul nazgul = (Nazgul)Play.Get(Play.Find<GameController>(), "m_NazgulPrefab");
        SfxPlayer prefab = (SfxPlayer)Play.Get(nazgul, "m_SfxKill");

        SfxPlayer sfx = Object.Instantiate(prefab);
        sfx.Play();
        // The instance still plays at 0.9 s and is destroyed by 1.1 s. With m_Clip set to null, a
        // copy is gone after a single 0.02 s step.
        Play.Run("wait 0.9");
        Assert.True(sfx.GetComponent<AudioSource>().isPlaying);
        Play.Run("wait 0.2");
        Assert.True(sfx == null);

        SfxPlayer silent = Object.Instantiate(prefab);
        Scenes.Set(silent, "m_Clip", null);
        silent.Play();
        Play.Run("wait 0.02");
        Assert.True(silent == null);
    }

    [Fact]
    public void SceneHelpers_BlinkRotateDepthAndPages()
    {
        Play.Boot();
        Transform eye = Play.Find<Rotate>().transform;
        Quaternion before = eye.rotation;
        Play.Run("wait 1");
        // One second of Rotate must equal a turn of -10 degrees about z, compared to three
        // decimals in z and w.
        Quaternion expected = before * Quaternion.Euler(0f, 0f, -10f);
        Assert.Equal(expected.z, eye.rotation.z, 3);
        Assert.Equal(expected.w, eye.rotation.w, 3);

        Orc orc = Play.Find<Orc>();
        // An orc's z equals its y.
        Assert.Equal(orc.transform.position.y, orc.transform.position.z);

        UIPage_HUD hud = (UIPage_HUD)Play.Get(Play.Find<MainFSM>(), "m_HUD");
        hud.SetVisible(true);
        Assert.True(hud.gameObject.activeSelf);
        hud.SetVisible(false);
        Assert.False(hud.gameObject.activeSelf);

        // After 1.2 s more, forty samples 0.1 s apart must catch the Blink text's alpha both below
        // 0.05 and above 0.95.
        Play.Run("wait 1.2");
        Text text = Play.Find<Blink>().GetComponent<Text>();
        float lowest = 1f;
        float highest = 0f;
        for (int i = 0; i < 40; ++i)
        {
            Play.Run("wait 0.1");
            lowest = System.Math.Min(lowest, text.color.a);
            highest = System.Math.Max(highest, text.color.a);
        }
        Assert.InRange(lowest, 0f, 0.05f);
        Assert.InRange(highest, 0.95f, 1f);
    }

    [Fact]
    public void Utilities_SmoothAxisPairsAndSubstrings()
    {
        FilteredFloat filter = new FilteredFloat(0.2f, 0f);
        // One 0.2 s step toward 1 gives 0.5 to five places; the following step toward 0 must give
        // exactly 0.
        Assert.Equal(0.5f, filter.Step(1f, 0.2f), 5);
        Assert.Equal(0f, filter.Step(0f, 0.2f));

        Transform transform = new GameObject("Utility").transform;
        transform.position = new Vector3(0f, 5f, 0f);
        // SetPositionXZ writes x and z and keeps y at 5, and GetPositionYZ then reads (5, 3).
        transform.SetPositionXZ(new Vector2(2f, 3f));
        Assert.Equal(new Vector3(2f, 5f, 3f), transform.position);
        Assert.Equal(new Vector2(5f, 3f), transform.GetPositionYZ());

        // Between runs from the first start mark to the last end mark, so "a[b]c]d" gives "b]c".
        // After uses the last mark, giving "d", and an end mark before the start mark gives an
        // empty string.
        Assert.Equal("b]c", "a[b]c]d".Between("[", "]"));
        Assert.Equal("a", "a[b".Before("["));
        Assert.Equal("d", "a]c]d".After("]"));
        Assert.Equal("", "abc".Between("c", "a"));
    }
}
