/*
 * Loads scenes for menus and stories, locks story levels through PlayerPrefsManager, and pulses a
 * loading text during asynchronous loads. LoadStart and LoadNextLevelAsync only record the target
 * scene and set buttonClicked. Update then starts LoadNewScene once and fades loadingText's alpha
 * between 0 and 1 while it runs. Start may schedule LoadNextLevelAsync after a delay, and it locks
 * levels 2 and 3 each time it runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelManager : MonoBehaviour {

	public float autoLoadNextLevelAfter;
    public int autoLoadBuildJump;
    private bool escapeMode = false;

    private bool careerMode = false;
    public Canvas warning_placeholder;

    private bool loadScene = false;
    private bool buttonClicked;
    private string priv_level;
    public Text loadingText;

    public static LevelManager instance;
    Text loadText;

    [SerializeField]
    private string fburl = "fb://page/000000000000000";

    // Use this for initialization
    public void Start () {
		// Zero turns auto-advance off; any other value is a delay in seconds.
		if (autoLoadNextLevelAfter == 0) {
		}
		else {
			Invoke ("LoadNextLevelAsync", autoLoadNextLevelAfter);
		}

        LockDefaultLevels();
	}


    public void LoadLevel(string level)
    {
        SceneManager.LoadScene(level);
    }

    public void GoToWebsite()
    {
        Application.OpenURL(fburl);
    }

    public void LoadStart(string level) {
        buttonClicked = true;
        priv_level = level;
    }

    public void LoadNextLevelAsync() {
        buttonClicked = true;
        priv_level = "Main";
    }

    public void LoadLevelAsync(string level) {
        SceneManager.LoadSceneAsync(level);
    }

    public void QuitRequest()
    {
        Application.Quit();
    }

    public void LoadNextLevel()
    {
        // autoLoadBuildJump lets a scene skip ahead; build index 3 with a jump of 2 loads 5.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + autoLoadBuildJump);
    }

    // API mode 1 === ESCAPE MODE
    void EscapeMode() {
        escapeMode = true;
    }

    public bool OnEscapeMode() {
        return escapeMode;
    }

    // API mode 2 === CAREER MODE
    void CareerMode() {
        careerMode = true;
    }

    public bool OnCareerMode() {
        return careerMode;
    }

    // a quick checkpoint leingu for chapter 1 case
    public void LoadCheckpoint(string level) {
        int story_key = DataManager.Instance.story_key;
        int checkpoint = 0; 

        // check if the level has checkpoint
        if (PlayerPrefsManager.GetCheckpoint(story_key) != 0) {
            if (story_key.Equals(1)) {
                checkpoint = PlayerPrefsManager.GetCheckpoint(story_key);
                SceneManager.LoadScene(checkpoint);
            }
            else {
                DataManager.Instance.fromCheckpoint = true;
                SceneManager.LoadScene(level);
            }
        }
        else {
            SceneManager.LoadScene(level);
        }
    }

    public void RestartDeleteStory(int storyKey) {
        // delete prefs
        PlayerPrefsManager.DeleteStoryPref(DataManager.Instance.story_key);
        DataManager.Instance.story_index = 0;

        switch (storyKey) {
            case 1:
                LoadLevel("Story1_Main");
                break;
        }

    }

    public void RestartStory(int storyKey) {
        DataManager.Instance.story_index = 0;
        switch (storyKey) {
            case 1:
                LoadLevel("1EscapeScene_01");
                break;
            case 2:
                LoadLevel("Chapter_1_RM");
                break;
            case 3:
                LoadLevel("Chapter_1_Exor");
                break;

            case 4:
                LoadLevel("Chapter_2_RM");
                break;

        }
    }

    public void LoadStoryLevel(int storykey) {
        // Locked levels show the warning canvas for three seconds instead of loading.
        if (PlayerPrefsManager.IsLevellocked(storykey)) {
            StartCoroutine(ShowWarning(warning_placeholder, 3));
        }
        else {
            switch (storykey)
            {
                case 2:
                    LoadLevel("Story2_Main");
                    break;
                case 3:
                    LoadLevel("Story3_Main");
                    break;
            }
        }
    }

    IEnumerator ShowWarning(Canvas canvas, int time)
    {
        canvas.enabled = true;
        yield return new WaitForSeconds(time);
        canvas.enabled = false;
    }

    void Update()
    {
        // loadScene latches, so the load starts once even though buttonClicked stays true.
        if (buttonClicked && !loadScene)
        {
            loadScene = true;
            loadingText.enabled = true;
            StartCoroutine(LoadNewScene());
        }

        if (loadScene)
        {
            // PingPong on time makes the alpha rise from 0 to 1 and fall back every two seconds.
            loadingText.color = new Color(loadingText.color.r, loadingText.color.g, loadingText.color.b, Mathf.PingPong(Time.time, 1));

        }
    }

    IEnumerator LoadNewScene()
    {
        // Yields each frame until loading completes.
        var async = SceneManager.LoadSceneAsync(priv_level);
        while (!async.isDone)
        {
            yield return null;
        }
    }

    public void LockDefaultLevels()
    {
        PlayerPrefsManager.LockLevel(2);
        PlayerPrefsManager.LockLevel(3);
    }

    // async loading to Lobby is neccessary for temp answer pickup 
    public void LoadLobby(string level) {
        SceneManager.LoadSceneAsync(level);
        MusicManager.instance.GetMusic(2);
    }

    public void ShowWarningCanvas(string level) {
        // The first call plays the warning animation and sets DataManager's flag; once the flag is
        // set, calls go straight to LoadCheckpoint.
        if (!DataManager.Instance.warningShown)
        {
            Canvas tc = GameObject.Find("Canvas/WarningCanvas").GetComponent<Canvas>();
            Animator anim = tc.gameObject.GetComponent<Animator>();
            StartCoroutine(playAnim(anim));
            DataManager.Instance.warningShown = true;
        }
        else {
            LoadCheckpoint(level);
        }

    }

    IEnumerator playAnim(Animator anim)
    {
        anim.SetBool("clicked", true);
        yield return new WaitForSeconds(5);
        anim.SetBool("clicked", false);
    }
}
