/*
 * Runs a puzzle scene. It checks typed answers against the answer for the current story and
 * question, and on a match it saves progress and loads the next build-index scene. It also drives
 * the hint, answer, store and menu canvases. Start copies the story key and the answer and hint
 * counters from DataManager, and the purchase and completion flags from PlayerPrefsManager, into
 * fields. Later methods write those counters back to DataManager whenever hints or answers are
 * spent or earned. Most panel methods flip a Canvas's enabled flag and mirror it into a bool such
 * as storeOpen. Coroutines hide tags and canvases again after a few seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour {
	/// <summary>
	/// Set in Start to the most recently started controller, so other scripts reach the current
	/// scene's instance through it.
	/// </summary>
	public static GameController Instance;
	public InputField inputField;
	/// <summary>
	/// Picks the question within the story; together with story_key it indexes answers, hints and
	/// the saved per-question used-hint and used-answer records.
	/// </summary>
	public int answer_key;
	/// <summary>
	/// A non-zero Inspector value overrides DataManager's story key in Start; zero means keep the
	/// key DataManager already holds.
	/// </summary>
	public int story_key;
    /// <summary>
    /// When ticked in the Inspector, this scene marks its story complete on start; otherwise Start
    /// loads the saved completion state into it.
    /// </summary>
    public bool storyComplete;

    //Audio manager
    public bool AudioOff;

    //hint setting
    public Canvas hintCanvas;
    public bool hintCanvasOpen;
   
    //answer setting
    public Canvas ansCanvas;
    /// <summary>
    /// Mirrors ansCanvas.enabled after OpenAnsPanel so OpenHintPanel knows to close the answer
    /// panel before showing a hint.
    /// </summary>
    private bool ansCanvasOpen;

    // store setting
    public Canvas storeCanvas;
    public bool storeOpen;
    public Canvas getAnsCanvas;
    public Canvas answerPackCanvas;
    public Canvas getMoreAnswerCanvas;
    public Canvas answerPlaceHolder;
    public Canvas getMoreHintCanvas;
    public Canvas menuCanvas;
    public Canvas getEndingCanvas;
    public Canvas IAPCanvas;

    // data setting
    private int curAnswers;
    public string answer;
    public bool hasAnswerPack;
    public Text answerAvailPlaceHolder;
    private int usedHintsPerStory;
    private int curHints;
    public Text hintAvailPlaceHolder;
    public Canvas getHintCanvas;
    public Canvas storyCompStore;
    public Canvas statusCanvas;

    public Text backToStore;
    Text Tag;
    /// <summary>
    /// Start-up x positions of the two store canvases and y of the get-answer canvas, so OpenStore
    /// offsets from the original x rather than from an already moved position.
    /// </summary>
    float rtx, stx, aty;
    RectTransform rt, srt, art;
    /// <summary>
    /// Each Set call flips these and each Get call reads them; nothing else in this class reads or
    /// changes them.
    /// </summary>
    private bool getMoreAnswerAd = false;
    private bool getMoreHintAd = false;

    void Start () {
		Instance = this;

        // set up audio manager
        DataManager.Instance.audioOff = AudioOff;

        // send the true story key to DataManager Instance
        if (story_key != 0) {
			// Must run before the sync below so the sync reads this scene's key back rather than
			// the previous story's.
			DataManager.Instance.story_key = story_key;
		}

        // Player Tag, serves as feedback for incorrect answer etc. 
		if (GameObject.Find ("Canvas/Tag")) {
			// Feedback text that GetInput, UseHint and SetTag write to and then hide on a timer.
			Tag = GameObject.Find ("Canvas/Tag").GetComponent<Text> ();
		}

        // sync with datamanager
		story_key = DataManager.Instance.story_key;
        // Local copies of the counters; every method that changes them also writes the new value
        // to DataManager.
        curAnswers = DataManager.Instance.curAnswers;
        curHints = DataManager.Instance.curHints;

        // Looked up only after story_key is synced, so the answer belongs to the story actually
        // being played.
        answer = Answers.Instance.GetAnswer(story_key, answer_key);

        // check if complete 
        if (storyComplete) {
            // A completion scene saves its own build index as the story's checkpoint.
            PlayerPrefsManager.SetCheckpoint(story_key, SceneManager.GetActiveScene().buildIndex);
            PlayerPrefsManager.SetStoryComplete(story_key);
        }
        else if (!storyComplete) {
            storyComplete = PlayerPrefsManager.IsStoryComplete(story_key);
        }

        //check used hints
        usedHintsPerStory = PlayerPrefsManager.GetUsedHints(story_key, answer_key);

        // check if answer pack has been bought
        hasAnswerPack = PlayerPrefsManager.CheckIfHasAnswerPack();

        // Both canvases are needed because the complete-story branch of OpenStore moves them
        // apart.
        if (storeCanvas != null && storyCompStore != null) {
            // original position of purhcase channels
            rt = storeCanvas.GetComponent<RectTransform>();
            srt = storyCompStore.GetComponent<RectTransform>();


            rtx = rt.position.x;
            stx = srt.position.x;
        }

        if (getAnsCanvas != null) {
            art = getAnsCanvas.GetComponent<RectTransform>();
            aty = art.position.y;
        }

        Debug.Log("Has story ending" + PlayerPrefsManager.HasStoryEnding());
        // disabled story complete button nad navigate to essex story 2
        if (GameObject.Find("Canvas/BuyEnding") != null && PlayerPrefsManager.HasStoryEnding()) {
            // When the ending is already owned, the buy button is switched off and the scene jumps
            // straight to the follow-up scene.
            Button canvas = GameObject.Find("Canvas/BuyEnding").GetComponent<Button>();
            canvas.enabled = false;
            SceneManager.LoadScene("Essex 2");

        }

        //release character 
        if (DataManager.Instance.BookComplete()) {
            // Only the lobby scene reacts to a finished book: it unlocks level 3 and plays the
            // release animation for ten seconds.
            if (SceneManager.GetActiveScene().name.Equals("Story Lobby")) {
                PlayerPrefsManager.UnlockLevel(3);
                Canvas tc = GameObject.Find("Canvas/ReleaseCanvas").GetComponent<Canvas>();
                Animator anim = tc.gameObject.GetComponent<Animator>();
                StartCoroutine(playAnim(anim));
            }
        }

    }


    // input answer function
    public void GetInput(string user_answer) {
		// The field is cleared before comparing, and both sides are lower-cased, so "Door" matches
		// "door".
		inputField.text = string.Empty;
		if (answer.ToLower().Equals(user_answer.ToLower())) {
			// The saved checkpoint is the next scene's build index, so resuming starts after the
			// solved puzzle; solving in scene 5 saves and loads 6.
			PlayerPrefsManager.SetCheckpoint (story_key, SceneManager.GetActiveScene ().buildIndex + 1);
			SceneManager.LoadScene (SceneManager.GetActiveScene ().buildIndex + 1);

		} else {
			Tag.text = "Answer Incorrect";
			Tag.enabled = true;
			StartCoroutine (TimerText (Tag));
            //count mistakes to dishonesty
            DataManager.Instance.IncMistakes();
		}
	}


    // placeholder for Tag console 
    IEnumerator TimerText(Text text) {
		// Each wrong answer starts its own timer, so with overlapping guesses the earliest timer
		// hides the text.
		yield return new WaitForSeconds (3f);
        text.enabled = false;
	}

	void Update() {
        // Re-read every frame so hints granted through DataManager show up; curAnswers is not
        // refreshed here.
        curHints = DataManager.Instance.curHints;

        // update data for udi
        if (answerAvailPlaceHolder != null) {
            if (hasAnswerPack) {
                // With the answer pack the count is unlimited, so the infinity sign replaces the
                // number.
                answerAvailPlaceHolder.text = "∞";
            }
            else {
                answerAvailPlaceHolder.text = curAnswers.ToString();
            }
        }

        if (hintAvailPlaceHolder != null) {
            hintAvailPlaceHolder.text = curHints.ToString();
        }

        //button disabled while clear hint is on force the player to read the hint
		if (hintCanvas != null) {
			// The Hint button stays disabled while the hint canvas is visible, which lasts until
			// CloseHintPanel or the seven-second timer from OpenHintPanel hides it.
			Button c = GameObject.Find ("Canvas/MenuCanvas/Menu/Hint Button").GetComponent<Button> ();
			if (hintCanvas.enabled.Equals (true)) {
				c.interactable = false;
			} else if (hintCanvas.enabled.Equals (false)) {
				c.interactable = true;
			}
		}

        // disable repetitive answer costing
        if (GameObject.Find("Canvas/MenuCanvas/Menu/Get Answer Button") != null) {
            // The Get Answer button's presence marks scenes with the answer UI; Use Free stays
            // disabled once this question's answer was used, so it is not charged twice.
            Button c = GameObject.Find("Canvas/GetAnswerCanvas/Panel/UseFree").GetComponent<Button>();
            if (PlayerPrefsManager.GetUsedAnswer(story_key, answer_key))
            {
                c.interactable = false;
            }
            else {
                c.interactable = true;
            }
        }
    }

    // answer Release the character 
    IEnumerator playAnim(Animator anim)
    {
        // The animator's "clicked" parameter stays true for ten seconds, then is reset.
        anim.SetBool("clicked", true);
        yield return new WaitForSeconds(10);
        anim.SetBool("clicked", false);
    }


    // hint UI methods
    // close hint panel
    public void CloseHintPanel() {
		hintCanvasOpen = false;
		hintCanvas.enabled = false;
	}

	// open answer panel
	public void OpenAnsPanel() {
		// Both hint and store are closed even if only one of them was open.
		if (hintCanvasOpen || storeOpen) {
			DisableHintPanel ();
			DisableStore ();
		}
		// Each call flips the panel, and the open flag copies the result.
		ansCanvas.enabled = !ansCanvas.enabled;
		ansCanvasOpen = ansCanvas.enabled;
	}

	// controls the store ui
	public void OpenStore() {
		// The menu is toggled first; when that reopens it, ToggleMenu itself closes the store and
		// other purchase canvases.
		ToggleMenu ();
		if (getHintCanvas != null) {
			if (getHintCanvas.enabled.Equals (true)) {
				getHintCanvas.enabled = false;
			}
		}
        
		// Without the pack, the get-answer and pack offers are hidden so they do not sit over the
		// store.
		if (!hasAnswerPack) {
			if (getAnsCanvas.enabled.Equals (true) || answerPackCanvas.enabled.Equals(true)) {
				getAnsCanvas.enabled = false;
                answerPackCanvas.enabled = false;
            }
		}

        // open up story modal and close menu modal
        if (IAPModal.instance.morePanelOpen) {
            IAPModal.instance.morePanelOpen = false;
            storeCanvas.enabled = false;
        }

        // The four branches cover every pairing of pack owned and story complete: owned and
        // complete toggles the ending store, owned and incomplete shows a three-second notice, not
        // owned and complete shows both stores side by side, and neither shows the answer-pack
        // store alone.
        if (hasAnswerPack && storyComplete)
        {
            // answer pack & story complete
            storyCompStore.enabled = !storyCompStore.enabled;
            Debug.Log("BOUGHT ANSWER PACK & COMPLETE STORY - REMOVE ANSWER PACK, PUT ESSEX ENDING");
        }
        else if (hasAnswerPack && !storyComplete) //answer pack & incomplete story
        {
            Text text = GameObject.Find("Canvas/NoPurchaseAvail").GetComponent<Text>();
            text.text = "No Purchases available";
            text.enabled = true;
            StartCoroutine(TimerText(text));
            Debug.Log("BOUGHT ANSWER PACK & INCOMPLETE STORY - NO PURCHASES AVAILABLE");
        }
        else if (!hasAnswerPack && storyComplete) //no answer pack && complete story
        {
            // Positions come from the saved start x, so with rtx and stx both 400 the stores land
            // at 350 and 450 on every call instead of drifting.
            rt.position = new Vector2(rtx - 50, rt.position.y);
            srt.position = new Vector2(stx + 50, srt.position.y);
            storyCompStore.enabled = !storyCompStore.enabled;
            storeCanvas.enabled = !storeCanvas.enabled;
            storeOpen = storeCanvas.enabled;
            Debug.Log("NO ANSWER PACK && COMPLETE STORY - SHOW 2 CANVAS");
        }
        else if (!hasAnswerPack && !storyComplete) //no answer pack && incomplete story
        {
            storeCanvas.enabled = !storeCanvas.enabled;
            storeOpen = storeCanvas.enabled;
            Debug.Log("NO ASNWER PACK && INCOMPLETE STORY - SHOW ANSWER PACK ONLY");
        }

    }

	// disable answer panel
	void DisableAnsPanel() {
		ansCanvasOpen = false;
		ansCanvas.enabled = false;
	}

	// disable hint panel
	void DisableHintPanel() {
		hintCanvasOpen = false;
		hintCanvas.enabled = false;
	}

	// disable store
	public void DisableStore() {
		storeOpen = false;
        storeCanvas.enabled = false;
    }

    // hint UI's top level methods
    public void ToggleGetAnswerCanvas() {
        Text txt = GameObject.Find("Canvas/GetAnswerCanvas/Panel/UseFree/Text").GetComponent<Text>();
        // The label offers to fetch an answer when none are left and the shared unlimited flag is
        // off; curAnswers 0 shows "Get Free Answer", 2 shows "Use Free Answer".
        if (curAnswers <= 0 && !DataManager.Instance.shareUnliAnswer)
        {
            txt.text = "Get Free Answer";
        }
        else {
            txt.text = "Use Free Answer";
        }
        getAnsCanvas.enabled = !getAnsCanvas.enabled;
        if (!hasAnswerPack) {
            // The pack offer is touched only while the pack is not owned, because HandleUnliAnswer
            // destroys that canvas.
            answerPackCanvas.enabled = !answerPackCanvas.enabled;
        }


		if (getHintCanvas != null) {
			if (getHintCanvas.enabled.Equals (true)) {
				getHintCanvas.enabled = false;
			}
		}
	}

    public void UseAnswers() {
        // With the pack the answer is free and not recorded; otherwise one is spent (1 becomes 0),
        // synced and marked used before showing; with none left the get-more canvas opens; every
        // path then flips the get-answer canvas.
        if (hasAnswerPack)
        {
            ShowAnswer();
        }
        else if (curAnswers > 0)
        {
            curAnswers--;
            DataManager.Instance.curAnswers = curAnswers;
            PlayerPrefsManager.SetUsedAnswer(story_key, answer_key);
            ShowAnswer();
        }
        else if (curAnswers <= 0)
        {
            ToggleGetMoreAnswerCanvas();
        }
        ToggleGetAnswerCanvas();
    }

    public void HandleUnliAnswer() {
        ToggleMenu();
        // Persists the purchase, then updates the flag and counter text at once so the change
        // shows without reloading.
        PlayerPrefsManager.SetAnswerPack();
        hasAnswerPack = true;
        getAnsCanvas.enabled = false;
        answerAvailPlaceHolder.text = "∞";
        Destroy(answerPackCanvas.gameObject);
        storeCanvas.enabled = false;
    }

    public void ShowAnswer() {
        // Story 4 hands the keypad's current digit to UIManager instead of showing it in the placeholder.
        if (story_key.Equals(4)) {
            UIManager.instance.getKey(Answers.Instance.GetAnswer(story_key, answer_key));
        }
        else
        {
            Debug.Log("answer" + answer);
            // Other stories show the answer text in the placeholder, hidden again after three
            // seconds.
            answerPlaceHolder.GetComponentInChildren<Text>().text = answer;
            answerPlaceHolder.enabled = true;

            // disable Answer Place Holer
            StartCoroutine(TimerCanvas(answerPlaceHolder, 3));
        }
    }

    // include hiding of the watch ad canvas for later use 
    IEnumerator TimerCanvas(Canvas canvas, int length)
    {
        // Shared timer for every canvas shown briefly; length is in seconds.
        yield return new WaitForSeconds(length);
        canvas.enabled = false;
    }

    public void HandleAnswerWatchAd()
    {
        getMoreAnswerCanvas.enabled = false;
        // One answer is granted per watched ad and synced to DataManager.
        curAnswers += 1;
        DataManager.Instance.curAnswers = curAnswers;
        Text text = GameObject.Find("Canvas/IAPCanvas/Panel/Text").GetComponent<Text>();
        text.text = "Great! You have 1 free answer";
        IAPCanvas.enabled = true;
        StartCoroutine(TimerCanvas(IAPCanvas, 2));
        ToggleMenu();
    }

    public void HandleFailShareUnliAnswer() {
        // A cancelled share closes the get-answer canvas and shows the tag text for three seconds.
        ToggleGetAnswerCanvas();
        Tag.text = "Faceboook Share Cancelled";
        SetTag();

    }

    void ToggleGetMoreAnswerCanvas() {
        ToggleMenu();
        getMoreAnswerCanvas.enabled = !getMoreAnswerCanvas.enabled;
    }

    public void ToggleHintCanvas() {
        Text txt = GameObject.Find("Canvas/GetHint Canvas/Panel/UseHint/Text").GetComponent<Text>();
        // The label switches to a purchase prompt when no hints remain.
        if (curHints <= 0) {
            txt.text = "Get More Hints";
        }
        else {
            txt.text = "Use Hint";
        }
        getHintCanvas.enabled = !getHintCanvas.enabled;
        // Without the pack, answer offers are hidden so they do not overlap the hint prompt.
        if (!hasAnswerPack) {
            if (getAnsCanvas.enabled.Equals(true) || answerPackCanvas.enabled.Equals(true))
                {
                getAnsCanvas.enabled = false;
                answerPackCanvas.enabled = false;
            }
        }
    }

    public void UseHint() {
        // Each question allows one hint, tracked by a saved per-question count; with hints left
        // and the count at 0, a hint is spent (3 becomes 2), the count becomes 1 and the panel
        // opens; a count of 1 shows a notice; with no hints the get-more-hints canvas opens.
        int usedHints = PlayerPrefsManager.GetUsedHints(story_key, answer_key);
        if (curHints > 0)
        {
            if (usedHints < 1)
            {
                curHints--;
                DataManager.Instance.curHints = curHints;
                PlayerPrefsManager.SetUsedHints(story_key, answer_key, usedHints + 1);
                OpenHintPanel();
            }
            else if (usedHints == 1)
            {
                Tag.text = "No more available hints for this question";
                Tag.enabled = true;
                StartCoroutine(TimerText(Tag));
            }

        }
        else if (curHints <= 0)
        {
            ToggleHintCanvas();
            ToggleGetMoreHintCanvas();
        }
    }

    void ToggleGetMoreHintCanvas() {
        ToggleMenu();
        getMoreHintCanvas.enabled = !getMoreHintCanvas.enabled;
    }

    // open the hint panel
    public void OpenHintPanel() {
        // The first Image under the hint canvas holds either a sprite or a child Text, depending
        // on the branch below.
        Image hintImg = hintCanvas.GetComponentInChildren<Image>();
        if (ansCanvasOpen || storeOpen) {
			DisableAnsPanel ();
			DisableStore ();
		}

        //Chapter 1 answerkey 0 is image
        if (answer_key.Equals(0) && story_key == 1) {
            hintImg.sprite = Hints.Instance.GetSpriteHint(story_key, answer_key);
        }
        else if (story_key.Equals(4))
        {
            //char 4: one hint for the whole code
            hintImg.GetComponentInChildren<Text>().text = Hints.Instance.GetHint(story_key, 0);
        }
        else if (answer_key < 2 || answer_key > 2)
        {
            hintImg.sprite = Hints.Instance.GetSpriteHint(story_key, answer_key);
        }
        else if (story_key.Equals(3))
        {
            hintImg.sprite = Hints.Instance.GetSpriteHint(story_key, answer_key);
        }
        else{
            hintImg.GetComponentInChildren<Text>().text = Hints.Instance.GetHint(story_key, answer_key);
        }

        // The panel is toggled, mirrored into hintCanvasOpen and hidden after seven seconds;
        // ToggleHintCanvas then flips the get-hint prompt that led here.
        hintCanvas.enabled = !hintCanvas.enabled;
        hintCanvasOpen = hintCanvas.enabled;
        StartCoroutine(TimerCanvas(hintCanvas, 7));
        ToggleHintCanvas();
    }

    // new feature create a place holder textfield to tell user thay they have new hints
    public void HandleWatchAd()
    {
        // Two hints are granted per watched ad.
        curHints += 2;
        Text text = GameObject.Find("Canvas/IAPCanvas/Panel/Text").GetComponent<Text>();
        text.text = "Great! You have 2 free hints";
        IAPCanvas.enabled = true;
        StartCoroutine(TimerCanvas(IAPCanvas, 2));
        // Needed because Update overwrites curHints from DataManager on the next frame.
        DataManager.Instance.curHints = curHints;
        ToggleMenu();
    }

    // the ending side is at the store canvas, the achievement side is at the answer menu
    public void ToggleStoryCompleteCanvas()
    {
        // The ending store and the ending canvas flip together.
        storyCompStore.enabled = !storyCompStore.enabled;
        getEndingCanvas.enabled = !getEndingCanvas.enabled;
    }

    public void HandleSuccessExorPack() {
        // After a pack purchase, shows status for two seconds, unlocks level 2, hides
        // TextController's lock and buy canvases, saves the chapter pack and advances the text.
        EnableStatusCanvas();
        PlayerPrefsManager.UnlockLevel(2);

        // hide the lock and purhcase canvas 
        TextController.instance.lockCanvas.enabled = false;
        TextController.instance.buyCanvas.enabled = false; 

        // set chapter in 
        PlayerPrefsManager.SetChapterStoryPack();
        // press enter 
        TextController.instance.Next();
    }

    public void EnableStatusCanvas() {
        Canvas canvas = TextController.instance.statusCanvas;
        canvas.enabled = true;
        StartCoroutine(TimerCanvas(canvas, 2));
    } 

    // popup text around the center of the app
    void SetTag() {
        Tag.enabled = true;
        StartCoroutine(TimerText(Tag));
    }

    public void HandleChapter1Purchase() {
        ToggleStoryCompleteCanvas();
        // The ending is saved before the follow-up scene loads, so Start in later scenes sees it
        // as owned.
        PlayerPrefsManager.BuyStoryEnding();
        SceneManager.LoadScene("Essex 2");
    }

    public void ToggleMenu() {
        Debug.Log("menuCanvas" + menuCanvas.enabled);
        // When the toggle hides the menu, the back text appears; when it reopens the menu, any
        // open purchase canvases close and the back text and no-purchase notice are hidden.
        menuCanvas.enabled = !menuCanvas.enabled;
        if (menuCanvas.enabled.Equals(true) != true)
        {
            backToStore.enabled = true;
        }
        else {
            if (storeCanvas.enabled.Equals(true))
            {
                DisableStore();
            }
            if (getMoreHintCanvas != null)
            {
                if (getMoreHintCanvas.enabled.Equals(true))
                {
                    getMoreHintCanvas.enabled = false;
                }
            }
            if (getMoreAnswerCanvas.enabled.Equals(true))
            {
                getMoreAnswerCanvas.enabled = false;
            }
            if (storyCompStore.enabled.Equals(true))
            {
                storyCompStore.enabled = false;
            }
            backToStore.enabled = false;
            Text text = GameObject.Find("Canvas/NoPurchaseAvail").GetComponent<Text>();
            text.enabled = false;
        }
        
    }

    // skip a typed wrote if press once
    public void Skip() {
        // Hands the skip to the typewriter's shared instance.
        TW_MultiStrings_Regular.instance.SkipTypewriter();
    }

    public void SetHandleAnswerAd() {
        // Each call flips the flag, so two calls restore it.
        getMoreAnswerAd = !getMoreAnswerAd;
    }

    public bool GetHandleAnswerAd() {
        return getMoreAnswerAd;
    }

    public void SetHandleHintAd() {
        getMoreHintAd = !getMoreHintAd;
    }

    public bool GetHandleHintAd() {
        return getMoreHintAd;
    }

}
