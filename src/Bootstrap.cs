/*
 * Hides the cursor and initializes input in a coroutine started from Start. Once the coroutine's
 * callback sets the completion flag, Update loads the Game scene, and the second flag keeps that
 * load from repeating on later frames.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Bootstrap : MonoBehaviour
{
    private bool m_BootstrapCompleted = false;
    private bool m_BootstrapProceedDone = false;

    // Start is called before the first frame update
    void Start()
    {
        IEnumerator routine = BootstrapRoutine(OnBoostrapCompleted);
        StartCoroutine(routine);
    }

    // Update is called once per frame
    void Update()
    {
        if (m_BootstrapCompleted && !m_BootstrapProceedDone)
        {
            m_BootstrapProceedDone = true;
            SceneManager.LoadScene("Game");
        }
    }

    IEnumerator BootstrapRoutine(System.Action i_Callback)
    {
        Cursor.visible = false;
        InputSystem.InitializeMain(4);
        // Reports completion one frame after initialization.
        yield return null;

        i_Callback?.Invoke();
    }

    void OnBoostrapCompleted()
    {
        m_BootstrapCompleted = true;
    }
}
