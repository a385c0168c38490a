/*
 * Persistent singleton holding lives, hints, answers, mistakes and story progress across scenes.
 * Start loads the saved values from PlayerPrefsManager. Update writes hints and answers back every
 * frame and refreshes the hint label and button of whichever scene is loaded. OutOfLife sends the
 * player to a saved checkpoint or to the lobby.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class DataManager : MonoBehaviour {
    public int curHealth;
    public int curHints;
    private int maxHealth = 3;
    private int maxHints = 3;

    public Sprite[] starSprite; 
    private Image LifeUi;
    public int IntMistakes;
    public int finMistakes;

    public int story_key;

    private Image star_life;

    public static DataManager Instance = null;
    public Text hintsText;

    private Button hintButton;
    public bool audioOff;
    public int curAnswers;
    public bool shareUnliAnswer;

    public bool fromCheckpoint;

    public int story_index; //Story Index to Get Sequential Ads
    public bool warningShown;

    //For Exor Pack
    public bool hasAnswerExor;    

    // Use this for initialization
    void Awake () {
        // Keeps the first instance. Any later copy, such as one in a scene that is loaded again,
        // destroys its own GameObject.
        if (Instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }

	void Start () {
		// A saved life of 0 is read as "no saved value", so a player saved at 0 lives starts again
		// at 3.
		if (PlayerPrefsManager.GetLife () != 0) {
			curHealth = PlayerPrefsManager.GetLife ();
		} else {
			curHealth = maxHealth;
		}

		// Hints are loaded only when non-zero; otherwise curHints keeps its Inspector value.
		if (PlayerPrefsManager.GetHint () != 0) {
			curHints = PlayerPrefsManager.GetHint ();
		}
		curAnswers = PlayerPrefsManager.GetAnswersAvail ();
	}
		
	
	// Update is called once per frame
	void Update () {
		PlayerPrefsManager.SetAnswersAvail (curAnswers);
		PlayerPrefsManager.SetHint (curHints);
		// The hint button and label are looked up by hierarchy path every frame because this
		// object outlives scene loads. Scenes without them are skipped.
		if (GameObject.Find ("Canvas/Hint Button") != null) {
			hintButton = GameObject.Find ("Canvas/Hint Button").GetComponent<Button> ();
		}
        if (GameObject.Find ("Canvas/Hint") != null) {
            hintsText = GameObject.Find ("Canvas/Hint").GetComponent<Text> ();
            hintsText.text = "" + curHints;
        }
        // The button is only ever disabled here; nothing here enables it again when hints are
        // added.
        if (curHints <= 0 && hintButton != null) {
            hintButton.interactable = false;
        }
    }

    public void IncMistakes()
    {
        finMistakes++;
    }

    public void OutOfLife(int story_key)
    {
		int checkpoint_key = PlayerPrefsManager.GetCheckpoint (story_key);
		// A checkpoint of 0 means none is saved. LoadScene takes effect after this frame, so
		// LockLevel still runs.
		if (checkpoint_key != 0) {
			SceneManager.LoadScene (PlayerPrefsManager.GetCheckpoint (story_key));
		}
		else
			SceneManager.LoadScene("Career Mode Levels Lobby");
		PlayerPrefsManager.LockLevel(story_key);
	
    }

    public void AddLife(int life)
    {
        if(curHealth <= maxHealth)
            this.curHealth += life;

        if(curHealth > maxHealth)
        {
            curHealth = maxHints;
        }

    }

    public bool BookComplete()
    {
        // True only when stories 1 to 4 are all complete.
        return PlayerPrefsManager.IsStoryComplete(1) && PlayerPrefsManager.IsStoryComplete(2) && PlayerPrefsManager.IsStoryComplete(3) && PlayerPrefsManager.IsStoryComplete(4);
    }
    
}
