using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartupManager : MonoBehaviour
{
    /// <summary>
    /// Returning IEnumerator makes Unity run Start as a coroutine.
    /// </summary>
    private IEnumerator Start()
    {
        // Wait one frame for anything else to awake/start.
        yield return null;
        // Replaces this scene; "Main" must be listed in build settings.
        SceneManager.LoadScene("Main");
    }
}
