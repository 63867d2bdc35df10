/*
 * Runs one round of play. It spawns nazguls at named scene markers, and hobbits and orcs at random
 * free points inside the map's game area. It then binds gamepads and disguises the hobbits, counts
 * down a timer and tracks nazgul kills until an end condition raises onEndGameRequestedEvent.
 * Hobbit placement only keeps its distance from nazguls already in m_Nazguls, so SpawnNazguls must
 * come before SpawnHobbits. SetupCharacters needs the spawned lists, and StartGame/EndGame bracket
 * the timed phase. m_GameStarted, m_GameEnded and m_EndGameRequested gate that lifecycle so that
 * each phase runs at most once.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameController : MonoBehaviour
{
    [Header("Prefabs")]
    [SerializeField] private Nazgul m_NazgulPrefab = null;
    [SerializeField] private Hobbit m_HobbitPrefab = null;
    [SerializeField] private Orc m_OrcPrefab = null;

    [Header("Game")]
    [SerializeField] private AudioClip m_GameSong = null;
    /// <summary>
    /// Used only when m_GameSong is null, and raised to at least 30 seconds when the game starts.
    /// </summary>
    [SerializeField] private float m_FallbackGameTime = 3.0f * 60.0f; // sec
    /// <summary>
    /// Kill budget for the nazguls. It is raised to at least 1 at start, so 0 or a negative value
    /// still allows one kill.
    /// </summary>
    [SerializeField] private int m_MaxNazgulKills = 5;
    /// <summary>
    /// When true, killing a hobbit leaves m_NazgulRemainingKills unchanged; only other kills spend
    /// the budget.
    /// </summary>
    [SerializeField] private bool m_KillHobbitDoesNotCountAsKill = false;

    [Header("Hobbit spawn")]
    [SerializeField] private int m_HobbitToSpawn = 2;
    /// <summary>
    /// Radius of the Physics2D.OverlapCircle test. Any collider on m_HobbitSpawnOverlapLayerMask
    /// inside this circle rejects a candidate point.
    /// </summary>
    [SerializeField] private float m_HobbitSpawnOverlapRadius = 1.0f;
    [SerializeField] LayerMask m_HobbitSpawnOverlapLayerMask;
    /// <summary>
    /// Number of candidate points tried per hobbit before spawning gives up; 0 or below means retry
    /// without limit.
    /// </summary>
    [SerializeField] private int m_HobbitSpawnMaxAttempt = 10;
    /// <summary>
    /// Read only when m_HobbitSpawnForceSeed is true.
    /// </summary>
    [SerializeField] private int m_HobbitSpawnForcedSeed = -1;

    [Header("Orc spawn")]
    [SerializeField] private int m_OrcToSpawn = 10;
    [SerializeField] private float m_OrcSpawnOverlapRadius = 1.0f;
    [SerializeField] LayerMask m_OrcSpawnOverlapLayerMask;
    [SerializeField] private int m_OrcSpawnMaxAttempt = 10;
    [SerializeField] private int m_OrcSpawnForcedSeed = -1;

    [Header("Scene references")]
    [SerializeField] private Map m_Map = null;
    [SerializeField] LightEye m_Eye = null;
    /// <summary>
    /// Each new hobbit must be at least this far from every hobbit already spawned.
    /// </summary>
    [SerializeField] private float m_MinDistanceBetweenHobbit = 2f;
    /// <summary>
    /// Each new hobbit must be at least this far from every nazgul already spawned.
    /// </summary>
    [SerializeField] private float m_MinHobbitNazgulDistance = 5f;
    /// <summary>
    /// When true, Random.InitState reseeds Unity's global generator before hobbit placement. This
    /// repeats the positions between runs and also fixes every later Random call in the scene.
    /// </summary>
    [SerializeField] private bool m_HobbitSpawnForceSeed = false;
    [SerializeField] private bool m_OrcSpawnForceSeed = false;

    //
    // Private
    //
    private List<Nazgul> m_Nazguls = new List<Nazgul>();
    private List<Hobbit> m_Hobbits = new List<Hobbit>();
    private List<Orc> m_Orcs = new List<Orc>();

    //
    // Internal
    //
    private bool m_GameStarted = false;
    private bool m_GameEnded = false;

    /// <summary>
    /// Set once by the timer or by a kill. It stops further timer and kill handling, but the round
    /// keeps running until EndGame is called.
    /// </summary>
    private bool m_EndGameRequested = false;
    private AudioSource m_AudioSource = null;
    private HobbitNearnessDetectionManager m_NearnessDetectionManager = null;

    //
    // @STATS
    //
    private static string s_NazgulSpawnPointName = "mrk_NazgulSpawnPoint_";

    /// <summary>
    /// Counts hobbits killed by nazguls; compared with hobbitCount to detect that every hobbit is
    /// dead.
    /// </summary>
    private int m_HobbitKilled = 0;
    /// <summary>
    /// Remaining kill budget, set in Internal_StartGame and decremented in OnNazgulKill.
    /// </summary>
    private int m_NazgulRemainingKills = 0;
    /// <summary>
    /// Seconds left in the round; counts down in Internal_UpdateGame and never goes below 0.
    /// </summary>
    private float m_GameTimer = 0.0f;

    public int nazgulCount => m_Nazguls.Count;
    public int hobbitCount => m_Hobbits.Count;
    public int orcCount => m_Orcs.Count;
    public float gameTimer => m_GameTimer;

    /// <summary>
    /// Outside code can only subscribe or unsubscribe; raising stays inside
    /// RaiseEndGameRequestedEvent.
    /// </summary>
    public event System.Action<GameControllerGameOverReason> onEndGameRequestedEvent
    {
        add { m_OnEndGameRequestedEvent += value; }
        remove { m_OnEndGameRequestedEvent -= value; }
    }
    private event System.Action<GameControllerGameOverReason> m_OnEndGameRequestedEvent = null;

    private void Awake()
    {
        // Both components are optional; every later use checks them for null.
        m_AudioSource = GetComponent<AudioSource>();
        m_NearnessDetectionManager = GetComponent<HobbitNearnessDetectionManager>();

        // Set eye bounds
        if (m_Eye != null && m_Map != null)
        {
            // Bounds the eye to the same area used for random spawning.
            m_Eye.SetBounds(m_Map.gameAreaBounds);
        }

    }

    // Update is called once per frame
    private void Update()
    {
        // Handle game lifecycle.
        if (m_GameStarted && !m_GameEnded)
        {
            // Ticks only between StartGame and EndGame.
            Internal_UpdateGame();
        }

    }

    // SPAWN

    public void SpawnHobbits() { Internal_SpawnHobbits(); }

    public void SpawnNazguls() { Internal_SpawnNazguls(); }

    public void SpawnOrcs() { Internal_SpawnOrcs(); }

    public void SetupCharacters(int[] assignedPad) { Internal_SetupCharacters(assignedPad); }

    // GETTERS

    public Nazgul GetNazgulByIndex(int i_Index)
    {
        // An out-of-range index returns null rather than throwing, and callers below skip null
        // results.
        if (i_Index < 0 || i_Index >= nazgulCount) { return null; }
        return m_Nazguls[i_Index];
    }

    public Hobbit GetHobbitByIndex(int i_Index)
    {
        if (i_Index < 0 || i_Index >= hobbitCount) { return null; }
        return m_Hobbits[i_Index];
    }

    public Orc GetOrcByIndex(int i_Index)
    {
        if (i_Index < 0 || i_Index >= orcCount) { return null; }
        return m_Orcs[i_Index];
    }

    // PLAYER

    public void SetPlayerInputEnabled(bool i_Enabled)
    {
        // Sets the flag on every nazgul and hobbit that has an InputComponent; orcs are left
        // untouched.
        for (int i = 0; i < nazgulCount; i++)
        {
            Nazgul nazgul = GetNazgulByIndex(i);
            if (nazgul != null)
            {
                InputComponent inputComponent = nazgul.GetComponent<InputComponent>();
                if (inputComponent != null)
                {
                    inputComponent.inputEnabled=i_Enabled;
                }
            }
        }

        for (int i = 0; i < hobbitCount; i++)
        {
            Hobbit hobbit = GetHobbitByIndex(i);
            if (hobbit != null)
            {
                InputComponent inputComponent = hobbit.GetComponent<InputComponent>();
                if (inputComponent != null)
                {
                    inputComponent.inputEnabled = i_Enabled;
                }
            }
        }
    }

    // GAME

    public void StartGame()
    {
        // A second StartGame is ignored, so audio, event subscriptions and the eye are started
        // once.
        if (m_GameStarted) { return; }

        Internal_StartGame();
        m_GameStarted = true;
    }

    public void EndGame()
    {
        // Ignored before StartGame and after the first EndGame, which keeps the unsubscriptions in
        // Internal_EndGame from running twice.
        if (!m_GameStarted || m_GameEnded) { return; }

        Internal_EndGame();
        m_GameEnded = true;
    }

    // @STATS

    public float RingBringerEvilness() {
        // Needs at least two hobbits. If hobbit 0 lacks the ring, hobbit 1's evilness is returned
        // without checking its HasRing.
        if (m_Hobbits[0].HasRing)
        {
            return m_Hobbits[0].Evilness;
        }
        else
        {
            return m_Hobbits[1].Evilness;
        }
    }

    public float HobbitEvilness(int idx) {
        // Unlike the getters, the index is not range-checked, so an invalid index throws.
        return m_Hobbits[idx].Evilness;
    }

    public int NazgulRemainingKills() { return m_NazgulRemainingKills; }

    public int HobbitKilled() { return  m_HobbitKilled; }
    
    /// <summary>
    /// For example, 2 spawned hobbits with 1 killed gives 1.
    /// </summary>
    public int HobbitLive() { return hobbitCount - m_HobbitKilled; }

    public void StopVibration()
    {
        for (int i = 0; i < nazgulCount; i++)
        {
            Nazgul nazgul = GetNazgulByIndex(i);
            if (nazgul != null)
            {
                RumbleComponent rumbleComponent = nazgul.GetComponent<RumbleComponent>();
                if (rumbleComponent != null)
                {
                    rumbleComponent.StopVibration();
                }
            }
        }

        for (int i = 0; i < hobbitCount; i++)
        {
            Hobbit hobbit = GetHobbitByIndex(i);
            if (hobbit != null)
            {
                RumbleComponent rumbleComponent = hobbit.GetComponent<RumbleComponent>();
                if (rumbleComponent != null)
                {
                    rumbleComponent.StopVibration();
                }
            }
        }
    }

    public void RevealHobbits()
    {
        // Reads only indices 0 and 1 and gives them the same skins stored as originals in
        // Internal_SetupHobbits.
        m_Hobbits[0].SetSkin(Hobbit.HobbitSkinType.Hobbit_Frodo);
        m_Hobbits[1].SetSkin(Hobbit.HobbitSkinType.Hobbit_Sam);
    }

    //
    // Eye
    //
    private void Internal_StartEye()
    {
        if (m_Eye != null)
        {
            m_Eye.Begin();
        }
    }

    private void Internal_StopEye()
    {
        if (m_Eye != null)
        {
            m_Eye.End();
        }
    }

    //
    // Spawn
    //
    private void Internal_SpawnNazguls()
    {
        // Spawns nothing without a prefab, so the nazgul list stays empty.
        if (m_NazgulPrefab == null) { return; }

        bool exitLoop = false;
        int indexSpawnPoint = 0;
        // Scans markers _0, _1, _2… and stops at the first missing index. Markers _0, _1 and _3
        // therefore give two nazguls, and _3 is never reached.
        while (!exitLoop)
        {
            GameObject spawnPointObject = GameObject.Find(s_NazgulSpawnPointName + indexSpawnPoint);
            if (spawnPointObject == null)
            {
                exitLoop = true;
            }
            else
            {
                // Only X and Y are copied from the marker; the spawned object keeps its own Z.
                Vector2 position = spawnPointObject.transform.GetPositionXY();

                Nazgul nazgul = GameObject.Instantiate(m_NazgulPrefab);
                nazgul.name = "Nazgul_" + indexSpawnPoint;
                nazgul.transform.SetPositionXY(position);
                m_Nazguls.Add(nazgul);

                if(m_NearnessDetectionManager != null)
                {
                    // Registers the nazgul to receive rumble from the nearness manager.
                    m_NearnessDetectionManager.AddNazgul(nazgul);
                }

                ++indexSpawnPoint;
            }
        }
    }
    private void Internal_SpawnHobbits()
    {
        if (m_HobbitPrefab == null) { return; }
        if (m_Map == null) { return; }

        Bounds bounds = m_Map.gameAreaBounds;

        // Initialize Seed
        if (m_HobbitSpawnForceSeed) { Random.InitState(m_HobbitSpawnForcedSeed); }

        // At least one hobbit is attempted even if the setting is 0 or negative.
        int remainingHobbitToGenerate = Mathf.Max(1, m_HobbitToSpawn);
        int g = 0;
        bool quitLoop = false;
        while (g < remainingHobbitToGenerate && !quitLoop)
        {
            // Find spawn point available
            bool foundSpawnPoint = true;
            int nbAttemptForSpawnPoint = 0;
            Vector2 spawnPoint = Vector2.zero;
            // foundSpawnPoint stays true while candidates are rejected. The loop ends when a point
            // is accepted (false) or when the attempt limit is reached with it still true.
            while (foundSpawnPoint && (m_HobbitSpawnMaxAttempt <= 0 || nbAttemptForSpawnPoint < m_HobbitSpawnMaxAttempt))
            {
                float fraction_x = Random.Range(0f, 1f);
                float fraction_y = Random.Range(0f, 1f);

                // Uniform point in the bounds: with min.x −10, max.x 10 and fraction 0.25, x = 20
                // × 0.25 − 10 = −5.
                float x = (bounds.max.x - bounds.min.x) * fraction_x + bounds.min.x;
                float y = (bounds.max.y - bounds.min.y) * fraction_y + bounds.min.y;

                spawnPoint = new Vector2(x, y);

                // An overlapping collider rejects the point and uses up one attempt.
                if (Physics2D.OverlapCircle(spawnPoint, m_HobbitSpawnOverlapRadius, m_HobbitSpawnOverlapLayerMask) != null)
                {
                    foundSpawnPoint = true;
                    nbAttemptForSpawnPoint++;
                }
                else
                {
                    // Distance to other Hobbits
                    float minDistBetweenHobbits = float.MaxValue;
                    // With no hobbits yet, the minimum stays float.MaxValue and the
                    // hobbit-distance test passes; the nazgul loop below behaves the same way.
                    for (int j = 0; j < m_Hobbits.Count; j++)
                    {
                        Hobbit otherHobbit = m_Hobbits[j];
                        if (otherHobbit == null)
                        {
                            continue;
                        }

                        Vector2 dist = otherHobbit.transform.GetPositionXY() - spawnPoint;
                        float dist_magnitude = dist.magnitude;
                        if (dist_magnitude < minDistBetweenHobbits)
                        {
                            minDistBetweenHobbits = dist_magnitude;
                        }
                    }

                    // Distance to Nazguls
                    float minDistBetweenHobbitAndNazguls = float.MaxValue;
                    for (int b = 0; b < m_Nazguls.Count; b++)
                    {
                        Nazgul otherNazgul = m_Nazguls[b];
                        if (otherNazgul == null)
                        {
                            continue;
                        }

                        Vector2 dist = otherNazgul.transform.GetPositionXY() - spawnPoint;
                        float dist_magnitude = dist.magnitude;
                        if (dist_magnitude < minDistBetweenHobbitAndNazguls)
                        {
                            minDistBetweenHobbitAndNazguls = dist_magnitude;
                        }
                    }

                    // Check with settings
                    bool invalidHobbitDist = minDistBetweenHobbits < m_MinDistanceBetweenHobbit;
                    bool invalidNazgulDist = minDistBetweenHobbitAndNazguls < m_MinHobbitNazgulDistance;
                    // Failing either distance rejects the point and uses up one attempt, just like
                    // an overlap.
                    if (invalidHobbitDist || invalidNazgulDist)
                    {
                        foundSpawnPoint = true;
                        nbAttemptForSpawnPoint++;
                    }
                    else
                    {
                        foundSpawnPoint = false;
                    }
                }
            }

            // The attempts ran out on the last candidate. The error is logged and the remaining
            // hobbits are skipped, but those already spawned stay.
            if (foundSpawnPoint)
            {
                quitLoop = true;
                Debug.LogError("Not all hobbits have been spawned.");
                break;
            }

            // Spawn Hobbit
            Hobbit hobbit = GameObject.Instantiate(m_HobbitPrefab);
            hobbit.gameObject.name = "Hobbit_" + g;
            // The accepted point is used here, not the zero default, because the failure case
            // broke out above.
            hobbit.transform.SetPositionXY(spawnPoint);
            m_Hobbits.Add(hobbit);

            if (m_NearnessDetectionManager != null)
            {
                m_NearnessDetectionManager.AddHobbit(hobbit);
            }

            ++g;
        }
    }

    private void Internal_SpawnOrcs()
    {
        if (m_OrcPrefab == null) { return; }
        if (m_Map == null) { return; }

        Bounds bounds = m_Map.gameAreaBounds;

        // Initialize Seed
        if (m_OrcSpawnForceSeed) { Random.InitState(m_OrcSpawnForcedSeed); }

        // Orcs follow the same random-candidate scheme, but only the overlap test applies; there
        // is no distance check.
        int remainingOrcToGenerate = Mathf.Max(1, m_OrcToSpawn);
        int g = 0;
        bool quitLoop = false;
        while (g < remainingOrcToGenerate && !quitLoop)
        {
            // Find spawn point available
            bool foundSpawnPoint = true;
            int nbAttemptForSpawnPoint = 0;
            Vector2 spawnPoint = Vector2.zero;
            // A limit of 0 or below retries without limit.
            while (foundSpawnPoint && (m_OrcSpawnMaxAttempt <= 0 || nbAttemptForSpawnPoint < m_OrcSpawnMaxAttempt))
            {
                float fraction_x = Random.Range(0f, 1f);
                float fraction_y = Random.Range(0f, 1f);

                float x = (bounds.max.x - bounds.min.x) * fraction_x + bounds.min.x;
                float y = (bounds.max.y - bounds.min.y) * fraction_y + bounds.min.y;

                spawnPoint = new Vector2(x, y);

                if (Physics2D.OverlapCircle(spawnPoint, m_OrcSpawnOverlapRadius, m_OrcSpawnOverlapLayerMask) != null)
                {
                    foundSpawnPoint = true;
                    nbAttemptForSpawnPoint++;
                }
                else
                {
                    foundSpawnPoint = false;
                }
            }

            if (foundSpawnPoint)
            {
                quitLoop = true;
                Debug.LogError("Not all orcs have been spawned.");
                break;
            }

            // Spawn Orc
            Orc orc = GameObject.Instantiate(m_OrcPrefab);
            orc.gameObject.name = "Orc_" + g;
            orc.transform.SetPositionXY(spawnPoint);

            // The orc prefab must carry an AIInputComponent; without it, GetComponent returns null
            // and the next call throws.
            AIInputComponent orcAI = orc.GetComponent<AIInputComponent>();
            orcAI.RandomizeTargets(m_Map);

            m_Orcs.Add(orc);

            ++g;
        }
    }

    /// <summary>
    /// assignedPad holds nazgul pads from index 0 and hobbit pads from index 2. Orc setup has no
    /// body.
    /// </summary>
    private void Internal_SetupCharacters(int[] assignedPad)
    {
        Internal_SetupNazguls(assignedPad);
        Internal_SetupHobbits(assignedPad);
        Internal_SetupOrcs();
    }

    private void Internal_SetupNazguls(int[] assignedPad)
    {
        for (int i = 0; i < m_Nazguls.Count; i++)
        {
            Nazgul nazgul = m_Nazguls[i];
            if (nazgul == null)
            {
                continue;
            }

            PlayerInputComponent playerInputComponent = nazgul.GetComponent<PlayerInputComponent>();
            if (playerInputComponent != null)
            {
               // Nazgul i reads assignedPad[i], so the array must have an entry for each nazgul
               // index.
               playerInputComponent.SetPlayerIndex(assignedPad[i]);
            }
        }
    }

    private void Internal_SetupHobbits(int[] assignedPad)
    {
        for (int i = 0; i < m_Hobbits.Count; i++)
        {
            Hobbit hobbit = m_Hobbits[i];
            if(hobbit == null)
            {
                continue;
            }

            hobbit.SetSkin(Hobbit.HobbitSkinType.Orc);
            PlayerInputComponent playerInputComponent = hobbit.GetComponent<PlayerInputComponent>();
            if (playerInputComponent != null)
            {
                // Hobbit i reads assignedPad[2 + i]; with two hobbits the array needs at least
                // four entries.
                playerInputComponent.SetPlayerIndex(assignedPad[2 + i]);
            }
        }

        // Needs at least two hobbits. Hobbit 0 carries the ring with original skin Frodo, hobbit 1
        // gets Sam, and each is the other's Friend. RevealHobbits later swaps the orc disguise for
        // these skins.
        m_Hobbits[0].SetSkin(Hobbit.HobbitSkinType.Orc);
        m_Hobbits[0].Friend = m_Hobbits[1];
        m_Hobbits[0].HasRing = true;
        m_Hobbits[0].SetOriginalSkin(Hobbit.HobbitSkinType.Hobbit_Frodo);
        
        m_Hobbits[1].SetSkin(Hobbit.HobbitSkinType.Orc);
        m_Hobbits[1].Friend = m_Hobbits[0];
        m_Hobbits[1].HasRing = false;
        m_Hobbits[1].SetOriginalSkin(Hobbit.HobbitSkinType.Hobbit_Sam);
    }

    private void Internal_SetupOrcs()
    {
    
    }

    //
    // Game
    //
    private void Internal_StartGame()
    {
        // With a song, the round lasts the clip length. Without one, it lasts m_FallbackGameTime
        // raised to at least 30 s: 180 stays 180, 10 becomes 30. The kill budget is also raised to
        // at least 1.
        if (m_AudioSource != null && m_GameSong != null)
        {
            m_AudioSource.clip=m_GameSong;
            m_AudioSource.Play();
        }

        //
        // home Made Game timer
        //
        // Note: this may not be precise, the application that starts the
        //  music needs to be initiated by a user action (like clicking on
        //  an html button).
        //
        m_GameTimer = m_GameSong != null ? m_GameSong.length : Mathf.Max(30.0f, m_FallbackGameTime);

        //
        // @STATS
        //
        m_NazgulRemainingKills = Mathf.Max(1, m_MaxNazgulKills);
        // Each nazgul's deaths are routed to OnNazgulKill; Internal_EndGame removes the same
        // handlers.
        for (int i = 0; i < nazgulCount; i++)
        {
            Nazgul nazgul = GetNazgulByIndex(i);
            if(nazgul == null) { continue; }

            nazgul.onDeathEvent += OnNazgulKill;
        }

        for (int i = 0; i < hobbitCount; i++)
        {
            Hobbit hobbit = GetHobbitByIndex(i);
            if (hobbit == null) { continue; }

            EvilnessComponent evilnessComponent = hobbit.GetComponent<EvilnessComponent>();
            if (evilnessComponent != null)
            {
                // Tells each hobbit's evilness component that the round is running; GameEnded in
                // Internal_EndGame is the matching call.
                evilnessComponent.GameStarted();
            }
            
        }

        // Started last, after audio, timer and subscriptions are in place.
        Internal_StartEye();
    }

    private void Internal_UpdateGame()
    {
        // Once an end has been requested, the timer freezes at its current value.
        if (!m_EndGameRequested)
        {
            // @STATS
            m_GameTimer = Mathf.Max(0.0f, m_GameTimer - Time.deltaTime);
            // Mathf.Max clamps the value, so exactly 0 is reached, and the flag set below makes
            // the event fire only once.
            if(m_GameTimer == 0.0f)
            {
                m_EndGameRequested = true;
                RaiseEndGameRequestedEvent(GameControllerGameOverReason.EndTime);
            }
        }
    }

    private void Internal_EndGame()
    {
        // Stop Audio
        if (m_AudioSource != null && m_AudioSource.clip != null)
        {
            // Clearing the clip also means a repeated stop would find no clip and skip this block.
            m_AudioSource.Stop();
            m_AudioSource.clip = null;
        }

        // Mirrors Internal_StartGame: evilness ends, kill handlers are removed and the eye stops.
        for (int i = 0; i < hobbitCount; i++)
        {
            Hobbit hobbit = GetHobbitByIndex(i);

            if (hobbit == null) { continue; }

            EvilnessComponent evilnessComponent = hobbit.GetComponent<EvilnessComponent>();
            if (evilnessComponent != null)
            {
                evilnessComponent.GameEnded();
            }
        }

        for (int i = 0; i < nazgulCount; i++)
        {
            Nazgul nazgul = GetNazgulByIndex(i);
            if (nazgul == null) { continue; }

            // Removing the handler stops kills made after the round from changing the stats.
            nazgul.onDeathEvent -= OnNazgulKill;
        }

        Internal_StopEye();
    }

    //
    // @STATS
    //

    private void OnNazgulKill(Nazgul i_Nazgul, GameObject i_KilledGo)
    {
        // After any end request, further kills change nothing.
        if (m_EndGameRequested)
        {
            return;
        }

        if (i_Nazgul == null || i_KilledGo == null)
        {
            return;
        }

        // The victim is classified by its components; a kill that is neither orc nor hobbit can
        // only spend budget.
        Orc orc = i_KilledGo.GetComponent<Orc>();
        Hobbit hobbit = i_KilledGo.GetComponent<Hobbit>();

        bool killOrc = orc != null;
        bool killHobbit = hobbit != null;
        bool frodoIsDead = killHobbit && hobbit.HasRing;

        // With a budget of 5 and m_KillHobbitDoesNotCountAsKill false, an orc kill and then a
        // hobbit kill leave 3 remaining and 1 hobbit killed. If the flag is true, the hobbit kill
        // leaves the budget at 4.
        m_HobbitKilled = killHobbit ? m_HobbitKilled + 1 : m_HobbitKilled;
        m_NazgulRemainingKills = Mathf.Max(0, 
            m_NazgulRemainingKills - (killHobbit && m_KillHobbitDoesNotCountAsKill ? 0 : 1));

        // Checked before the budget, so killing the ring bearer or the last hobbit wins even if
        // the budget has hit 0 on the same kill.
        if (m_HobbitKilled == hobbitCount || frodoIsDead)
        {
            m_EndGameRequested = true;
            RaiseEndGameRequestedEvent(GameControllerGameOverReason.NazgulKill);
            return;
        }

        // Failure fires only on an orc kill. If a hobbit kill brings the budget to 0, the next orc
        // kill clamps at 0 and ends the round.
        if (m_NazgulRemainingKills == 0 && killOrc)
        {
            m_EndGameRequested = true;
            RaiseEndGameRequestedEvent(GameControllerGameOverReason.NazgulFailed);
            return;
        }
    }

    private void RaiseEndGameRequestedEvent(GameControllerGameOverReason i_GameOverReason)
    {
        // Nobody subscribed means the request is recorded in m_EndGameRequested but never
        // announced.
        if (m_OnEndGameRequestedEvent != null)
        {
            m_OnEndGameRequestedEvent(i_GameOverReason);
        }
    }
}
