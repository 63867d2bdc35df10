/*
 * Runs the game's screen and scene flow as a state machine over MainFSMState, with one _Enter,
 * _Update and _Exit method per state. A round goes Setup, StartPage, ControllerSelection,
 * SpawnCharacters, three scripted intro states, BeginPlay, Play and EndPlay, then reloads the
 * scene to start over; pressing A in IntroOne skips to BeginPlay. Intro actors are steered by
 * setting targets on their AIInputComponent and polling its behaviour, and the intro camera is
 * tweened with DOTween onto the main camera. Play hands gameplay to GameController and waits for
 * its end-game event.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using DG.Tweening;

public enum MainFSMState
{
    Setup,
    StartPage,
    ControllerSelection,
    SpawnCharacters,
    IntroOne,
    IntroTwo,
    IntroThree,
    BeginPlay,
    Play,
    EndPlay,
    ReloadScene,
    ExitGame
}

public class MainFSM : GameFSM<MainFSMState>
{
    #region Structures
    [Header("Game")]
    [SerializeField] private GameController m_Controller       = null;
    [Header("Camera")]
    [SerializeField] private Camera         m_MainCamera       = null;
    [Header("Audio")]
    [SerializeField] private AudioSource    m_LobbyAudio       = null;
    [Header("Intro")]
    [SerializeField] private Camera         m_IntroCamera      = null;
    [SerializeField] private Hobbit         m_HobbitFrodo      = null;
    [SerializeField] private Hobbit         m_HobbitSam        = null;
    [SerializeField] private Nazgul         m_Nazgul           = null;
    [SerializeField] private Transform      m_TargetFrodo      = null;
    [SerializeField] private Transform      m_TargetSam        = null;
    [SerializeField] private Transform      m_TargetExitFrodo  = null;
    [SerializeField] private Transform      m_TargetExitSam    = null;

    [Header("UI Pages")]
    [SerializeField] private UIPage_Title                m_Tilte     = null;
    [SerializeField] private UIPage_StartPage            m_StartPage = null;
    [SerializeField] private UIPage_HUD                  m_HUD       = null;
    [SerializeField] private UIPage_ControllerSelection  m_Selection = null;
    [SerializeField] private UIPage_GameOver             m_GameOver  = null;
    #endregion

    #region Member variables

    /// <summary>
    /// Reason received from the controller's end-game event, shown later on the game-over page.
    /// </summary>
    private GameControllerGameOverReason m_GameOverReason;

    /// <summary>
    /// Set by the DOTween completion callbacks in IntroThree; both must be true to leave that
    /// state.
    /// </summary>
    private bool m_CameraMovementCompleted = false;
    private bool m_CameraSizeAnimationCompleted = false;

    // Play() function scoped variables
    private bool m_Play_GameEndedRequested   = false;
    /// <summary>
    /// Guards so that Play and EndPlay each request their next state only once.
    /// </summary>
    private bool m_Play_PlayProceedDone      = false;
    private bool m_EndPlay_EndPlayProceedDone= false;
    #endregion

    protected override MainFSMState startingState { get { return MainFSMState.Setup; } }

    #region Monobehaviour
    protected override void Awake()
    {
        base.Awake();

        // Initialized only if not already done, since this Awake runs again after every scene
        // reload.
        if (!InputSystem.initializedMain)
            InputSystem.InitializeMain(4);

        HideAll();
        SetCameraMode(CameraMode.None);

        // Hobbits are disabled until they are in use
        SetHobbitActive(m_HobbitFrodo, false);
        SetHobbitActive(m_HobbitSam, false);

        SetHobbitSkin(m_HobbitFrodo, Hobbit.HobbitSkinType.Hobbit_Frodo); 
        SetHobbitSkin(m_HobbitSam, Hobbit.HobbitSkinType.Hobbit_Sam);
    }

    /// <summary>
    /// Lobby music runs from launch until Play stops it.
    /// </summary>
    private void Start()
    {
        StartFSM();
        PlayLobbyMusic();
    }
    #endregion

    #region FSM States
    // Setup
    IEnumerator Setup_Enter()
    {
        // Orcs are spawned once at startup, before any page is shown; hobbits and Nazguls wait
        // until pads are assigned.
        if (m_Controller != null)
            m_Controller.SpawnOrcs();

        yield return null;
        fsm.ChangeState(MainFSMState.StartPage);
    }
    void Setup_Update()
    {
    }
    void Setup_Exit()
    {
    }
    // StartPage
    IEnumerator StartPage_Enter()
    {
        HideAll();
        SetCameraMode(CameraMode.Main);
        ShowPage(m_Tilte);
        // The title stays visible when the start page is added two seconds later, and Start is
        // accepted at any point.
        yield return new WaitForSeconds(2.0f);

        ShowPage(m_StartPage);
        yield return null;
    }
    void StartPage_Update()
    {
        if (InputSystem.GetButtonDownMain(InputSystemButton.Start))
        {
            fsm.ChangeState(MainFSMState.ControllerSelection);
        }
    }
    void StartPage_Exit()
    {
    }

    // ControllerSelection 
    IEnumerator ControllerSelection_Enter()
    {
        HideAll();
        ShowPage(m_Selection);

        yield return null;
    }
    void ControllerSelection_Update()
    {
        if (m_Selection.PadsSelected)
        {
            fsm.ChangeState(MainFSMState.SpawnCharacters);
        }
    }
    void ControllerSelection_Exit()
    {
    }

    // SpawnCharacters 
    IEnumerator SpawnCharacters_Enter()
    {
        HideAll();
        if (m_Controller != null)
        {
            m_Controller.SpawnNazguls();
            m_Controller.SpawnHobbits();
            // AssignedPad from the selection page is passed in, and player input stays off until
            // Play so the intro cannot be controlled.
            m_Controller.SetupCharacters(m_Selection.AssignedPad);
            m_Controller.SetPlayerInputEnabled(false);
        }

        yield return null;
        fsm.ChangeState(MainFSMState.IntroOne);
    }
    void SpawnCharacters_Update()
    {
    }
    void SpawnCharacters_Exit()
    {
    }

    // #### Intro FSM ####
    // IntroOne 
    IEnumerator IntroOne_Enter()
    {
        HideAll();
        SetCameraMode(CameraMode.Intro);
        SetHobbitActive(m_HobbitFrodo, true);
        SetHobbitActive(m_HobbitSam, true);

        // Each call puts the hobbit's AIInputComponent into Seek toward the marker's position, and
        // IsPlayingAnimation reports true until it arrives.
        SetAnimationTarget(m_HobbitFrodo, m_TargetFrodo);
        SetAnimationTarget(m_HobbitSam, m_TargetSam);

        yield return null;
    }
    void IntroOne_Update()
    {
        // A skips the remaining intro; the return keeps the arrival check from requesting a second
        // state change in the same frame.
        if (InputSystem.GetButtonDownMain(InputSystemButton.A))
        {
            fsm.ChangeState(MainFSMState.BeginPlay);
            return;
        }
        // A missing hobbit or AI component counts as not animating, so the state moves on.
        if (!IsPlayingAnimation(m_HobbitFrodo) && !IsPlayingAnimation(m_HobbitSam))
        {
            fsm.ChangeState(MainFSMState.IntroTwo);
        }
    }
    void IntroOne_Exit()
    {
    }

    // IntroTwo 
    IEnumerator IntroTwo_Enter()
    {
        HideAll();

        // Moves the Nazgul one unit left of where it stands; the later steps follow after fixed
        // waits of 0.5, 1.0 and 1.5 seconds.
        SetAnimationTarget(m_Nazgul, m_Nazgul.transform.position + Vector3.left);
        yield return new WaitForSeconds(0.5f);
        SetHobbitSkin(m_HobbitFrodo, Hobbit.HobbitSkinType.Orc);
        SetHobbitSkin(m_HobbitSam, Hobbit.HobbitSkinType.Orc);
        yield return new WaitForSeconds(1.0f);

        SetAnimationTarget(m_HobbitFrodo, m_TargetExitFrodo);
        SetAnimationTarget(m_HobbitSam, m_TargetExitSam);
        yield return new WaitForSeconds(1.5f);
        // Uses the exit marker of m_HobbitSam, so the Nazgul follows that hobbit out.
        SetAnimationTarget(m_Nazgul, m_TargetExitSam.transform.position);

        yield return null;
    }
    void IntroTwo_Update()
    {
        // Only the Nazgul and m_HobbitSam are polled; m_HobbitFrodo's exit is not waited on.
        if (!IsPlayingAnimation(m_Nazgul) && !IsPlayingAnimation(m_HobbitSam))
        {
            fsm.ChangeState(MainFSMState.IntroThree);
        }
    }
    void IntroTwo_Exit()
    {
    }

    // IntroThree 
    IEnumerator IntroThree_Enter()
    {
        HideAll();
        SetHobbitActive(m_HobbitFrodo, false);
        SetHobbitActive(m_HobbitSam, false);
        // The intro actors are hidden before the camera pulls back, which leaves the camera move
        // as the last intro step.
        SetNazgulActive(m_Nazgul, false);

        m_CameraMovementCompleted = false;
        m_CameraSizeAnimationCompleted = false;
        if (m_IntroCamera != null && m_MainCamera != null)
        {
            // Both tweens last three seconds and end on the main camera's position and
            // orthographic size, so switching to the main camera afterwards shows the same view.
            var moveAnim = m_IntroCamera.transform.DOMove(m_MainCamera.transform.position, 3.0f);
            var scaleAnim = m_IntroCamera.DOOrthoSize(m_MainCamera.orthographicSize, 3.0f);

            moveAnim.onComplete += () => { m_CameraMovementCompleted = true; };
            scaleAnim.onComplete += () => { m_CameraSizeAnimationCompleted = true; };
        }

        yield return null;
    }
    void IntroThree_Update()
    {
        if (m_CameraMovementCompleted && m_CameraSizeAnimationCompleted)
        {
            fsm.ChangeState(MainFSMState.BeginPlay);
        }
    }
    void IntroThree_Exit()
    {
    }

    // BeginPlay 
    IEnumerator BeginPlay_Enter()
    {
        HideAll();
        // Hides the intro hobbits and Nazgul again, since the A skip comes here straight from
        // IntroOne.
        SetHobbitActive(m_HobbitFrodo, false);
        SetHobbitActive(m_HobbitSam, false);
        SetNazgulActive(m_Nazgul, false);
        SetCameraMode(CameraMode.Main);

        yield return null;
        fsm.ChangeState(MainFSMState.Play);
    }
    void BeginPlay_Update()
    {
    }
    void BeginPlay_Exit()
    {
    }

    // Play 
    void Play_Enter()
    {
        // Reset on each entry so a request left from a previous round cannot end this one at once.
        m_Play_GameEndedRequested    = false;
        m_Play_PlayProceedDone       = false;

        HideAll();
        ShowPage(m_HUD);
        StopLobbyMusic();

        if(m_Controller != null)
        {
            m_Controller.StartGame();

            // true is passed on this first HUD update and false on the per-frame updates in
            // Play_Update.
            m_HUD.SetNazgulRemainingKills(m_Controller.NazgulRemainingKills(), true);
        }

        if(m_Controller != null)    m_Controller.SetPlayerInputEnabled(true);

        // Subscribed here and removed in Play_Exit, so the handler is attached only while Play is
        // active.
        if(m_Controller != null)    m_Controller.onEndGameRequestedEvent += On_Play_GameControllerEndGameRequested;
    }
    void Play_Update()
    {
        if(!m_Play_GameEndedRequested)
        {
            if(m_Controller!=null && m_HUD != null)
            {
                // Hobbit 0 goes to SetEvilnessValueUp and hobbit 1 to SetEvilnessValueDw.
                m_HUD.SetEvilnessValueUp(m_Controller.HobbitEvilness(0));
                m_HUD.SetEvilnessValueDw(m_Controller.HobbitEvilness(1));
                m_HUD.SetGameTimer(m_Controller.gameTimer);
                m_HUD.SetNazgulRemainingKills(m_Controller.NazgulRemainingKills(), false);
                m_HUD.SetHobbitCount(m_Controller.HobbitLive(), m_Controller.HobbitKilled());
            }
        }
        else if(!m_Play_PlayProceedDone)
        {
            // The flag is set before ChangeState so this branch requests EndPlay only once, even
            // if Update runs again before the change takes effect.
            m_Play_PlayProceedDone = true;
            fsm.ChangeState(MainFSMState.EndPlay);
        }
    }
    void Play_Exit()
    {
        if(m_Controller != null)    m_Controller.onEndGameRequestedEvent -= On_Play_GameControllerEndGameRequested;

        if(m_Controller != null)    m_Controller.SetPlayerInputEnabled(false);
        if(m_Controller != null)    m_Controller.EndGame();
    }
    /// <summary>
    /// Only records the reason and raises a flag. The state change is left to Play_Update, so it
    /// happens from the state machine's own update rather than inside the controller's event.
    /// </summary>
    void On_Play_GameControllerEndGameRequested(GameControllerGameOverReason i_GameOverReason)
    {
        m_GameOverReason = i_GameOverReason;
        m_Play_GameEndedRequested = true;
    }

    // EndPlay 
    IEnumerator EndPlay_Enter()
    {
        m_EndPlay_EndPlayProceedDone = false;
        // Lobby music resumes for the game-over screen and is stopped again in EndPlay_Exit.
        PlayLobbyMusic();
        HideAll();
        if(m_Controller!=null)  m_Controller.RevealHobbits();
        if(m_Controller!=null)  m_Controller.StopVibration();
        
        // Waiting for the Action Animations to be played
        yield return new WaitForSeconds(2.0f);

        ShowPage(m_GameOver);

        // m_GameOverReason was stored by the end-game event handler during Play.
        if(m_GameOver != null)  m_GameOver.SetGameOverReason(m_GameOverReason);
    }
    void EndPlay_Update()
    {
        if(!m_EndPlay_EndPlayProceedDone)
        {
            // Start, Back or A all continue; the flag stops a second press from requesting another
            // reload.
            if(InputSystem.GetButtonDownMain(InputSystemButton.Start) || InputSystem.GetButtonDownMain(InputSystemButton.Back) || InputSystem.GetButtonDownMain(InputSystemButton.A))
            {
                m_EndPlay_EndPlayProceedDone = true;
                fsm.ChangeState(MainFSMState.ReloadScene);
            }
        }
    }
    void EndPlay_Exit()
    {
        HideAll();
        StopLobbyMusic();
    }


    // ReloadScene
    void ReloadScene_Enter()
    {
        // Loading the Game scene by name in the default single mode replaces everything, so the
        // next round starts again from Awake and Setup.
        SceneManager.LoadScene("Game");
    }
    void ReloadScene_Update()
    {
    }
    void ReloadScene_Exit()
    {
    }

    #endregion

    #region Private Functions
    private void ShowPage(UIPage i_Page)
    {
        if (i_Page != null)
        {
            i_Page.SetVisible(true);
        }
    }

    private void HidePage(UIPage i_Page)
    {
        if (i_Page != null)
        {
            i_Page.SetVisible(false);
        }
    }

    /// <summary>
    /// Hides all five pages; most states call it first and then show only what they need.
    /// </summary>
    private void HideAll()
    {
        HidePage(m_Tilte);
        HidePage(m_StartPage);
        HidePage(m_HUD);
        HidePage(m_Selection);
        HidePage(m_GameOver);
    }

    private void PlayLobbyMusic()
    {
        // Nothing happens if the audio source or its clip is unassigned.
        if (m_LobbyAudio != null && m_LobbyAudio.clip != null)
        {
            m_LobbyAudio.Play();
        }
    }

    private void StopLobbyMusic()
    {
        if (m_LobbyAudio != null && m_LobbyAudio.clip != null)
        {
            m_LobbyAudio.Stop();
        }
    }

    private void SetCameraMode(CameraMode i_Mode)
    {
        if (m_MainCamera != null)
        {
            // Exactly one camera is enabled for Main or Intro, and neither for None.
            m_MainCamera.enabled = i_Mode == CameraMode.Main;
        }

        if (m_IntroCamera != null)
        {
            m_IntroCamera.enabled = i_Mode == CameraMode.Intro;
        }
    }

    private void SetHobbitActive(Hobbit i_Hobbit, bool i_Active)
    {
        if (i_Hobbit != null)
        {
            i_Hobbit.gameObject.SetActive(i_Active);
        }
    }
    private void SetNazgulActive(Nazgul i_Nazgul, bool i_Active)
    {
        if (i_Nazgul != null)
        {
            i_Nazgul.gameObject.SetActive(i_Active);
        }
    }
    private void SetHobbitSkin(Hobbit i_Hobbit, Hobbit.HobbitSkinType i_Skin)
    {
        if (i_Hobbit != null)
        {
            i_Hobbit.SetSkin(i_Skin);
        }
    }
    /// <summary>
    /// Does nothing if either argument or the hobbit's AIInputComponent is missing. The z of the
    /// target position is dropped when it becomes a Vector2.
    /// </summary>
    private void SetAnimationTarget(Hobbit i_Hobbit, Transform i_Target)
    {
        if (i_Hobbit != null && i_Target != null)
        {
            AIInputComponent ai = i_Hobbit.GetComponent<AIInputComponent>();
            if (ai != null)
            {
                ai.SetTarget(i_Target.transform.position);
            }
        }
    }
    /// <summary>
    /// Takes a raw position instead of a Transform, which lets IntroTwo aim at an offset from the
    /// Nazgul's own position.
    /// </summary>
    private void SetAnimationTarget(Nazgul i_Nazgul, Vector3 i_Target)
    {
        if (i_Nazgul != null)
        {
            AIInputComponent ai = i_Nazgul.GetComponent<AIInputComponent>();
            if (ai != null)
            {
                ai.SetTarget(i_Target);
            }
        }
    }
    /// <summary>
    /// True while the AI is in Seek or RandomMove, that is, any behaviour but None.
    /// </summary>
    private bool IsPlayingAnimation(Hobbit i_Hobbit)
    {
        AIInputComponent ai = null;
        if (i_Hobbit != null)
        {
            ai = i_Hobbit.GetComponent<AIInputComponent>();
        }
        return (ai != null && ai.Behaviour != AIInputComponent.AIBehaviour.None);
    }
    private bool IsPlayingAnimation(Nazgul i_Nazgul)
    {
        AIInputComponent ai = null;
        if (i_Nazgul != null)
        {
            ai = i_Nazgul.GetComponent<AIInputComponent>();
        }
        return (ai != null && ai.Behaviour != AIInputComponent.AIBehaviour.None);
    }

    public enum CameraMode
    {
        None,
        Main,
        Intro
    }
    #endregion
}
