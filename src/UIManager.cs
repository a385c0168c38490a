/*
 * Runs the UI of the story scenes: chapter choice and scene loading, sliding panels, answers
 * checked against GameController.Instance.answer, and a six-key code pad. Progress lives in
 * DataManager.Instance (story_key, story_index) and PlayerPrefsManager. Start reads it to lock or
 * unlock chapter toggles, and correct answers and finished chapters write it back. The anim field
 * links the OpenPanel methods to ClosePanel, so a close acts on the panel opened last. Most
 * handlers read EventSystem.current.currentSelectedGameObject, so they must be wired to the
 * clicked UI element itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class UIManager : MonoBehaviour {
	public Image panel_1;
	public Image panel_2;
	public Image panel_3;
	public Image panel_4;
	public Image panel_5;
	public Image panel_6;
	public Image panel_7;
	public Image panel_8;
	public Image panel_9;
	public Image background;
	public Button cont;
	public Button restart;
	public Button submit;
	bool panelOpen = false;
	/// <summary>
	/// Scene name that BeginStory and RestartStory load; it is null while no chapter toggle is on,
	/// and Update then keeps both buttons disabled.
	/// </summary>
	private string levelChosen;
	private bool levelClicked = false;
	private string user_answer;
	private bool noToggle = false;
	private int index;
	public bool lobby = false;
	bool c1done;
	public List<GameObject> toggle_list;
	private Toggle toggle1;
	private Toggle toggle2;
	private GameObject go1;
	private GameObject go2;

	/// <summary>
	/// Animator of the panel opened last; ClosePanel clears its "clicked" bool.
	/// </summary>
	Animator anim;
	Animator anim_c1;
	Animator anim_c2;
	/// <summary>
	/// Keys taken from the pad so far; its count caps entry at six keys.
	/// </summary>
	private List<string> key_pass;
	/// <summary>
	/// Entered keys joined in order, shown on the pad and compared in ValidateKey; after a miss it
	/// is null, and joining null with a key gives just that key.
	/// </summary>
	private string pin;
	private string pass;

	public static UIManager instance;
    void Start () {
		// Set in Start rather than Awake, so instance stays unset until this object's Start has
		// run.
		instance = this;
		Debug.Log ("story key  " + DataManager.Instance.story_key + lobby);

		// When the stored story is complete and this manager belongs to the lobby, both chapter
		// animators enter their "chap1done" state and the first chapter can no longer be picked.
		if (PlayerPrefsManager.IsStoryComplete (DataManager.Instance.story_key) && lobby) {

			Animator t = GameObject.Find ("Canvas/Chapter2").GetComponent<Animator> ();
			t.SetBool ("chap1done", true);

			anim_c1 = GameObject.Find ("Canvas/Chapter1").GetComponent<Animator>();
			anim_c1.SetBool ("chap1done", true);

			Toggle q = GameObject.Find ("Canvas/Chapter1").GetComponent<Toggle> ();
			q.interactable = false;
		} else {

			// GameObject.Find returns null in scenes without a second chapter, so the lock is
			// skipped there.
			if (GameObject.Find ("Canvas/Chapter2") != null) {
				Toggle t = GameObject.Find ("Canvas/Chapter2").GetComponent<Toggle> ();
				t.interactable = false;
			}

		}
		// This runs after the branch above, so a complete book re-enables the first chapter toggle,
		// where the scene has one, even when it was just locked.
		if (DataManager.Instance.BookComplete() && GameObject.Find ("Canvas/Chapter1") != null) {
			Toggle t = GameObject.Find ("Canvas/Chapter1").GetComponent<Toggle> ();
			t.interactable = true;
		}

		key_pass = new List<string> ();
    }

	public void DisableBoolAnimator(Animator anim) {
		anim.SetBool ("clicked", false);
	}

	public void EnableBoolAnimator(Animator anim) {
		anim.SetBool ("clicked", true);
	}

	public void OpenPanel1 () {
		anim = panel_1.gameObject.GetComponent<Animator> ();
		anim.SetBool ("clicked", true);

		RectTransform x = panel_1.GetComponent<RectTransform> ();
		// Moving the panel last among its siblings makes Unity UI draw it above them; OpenPanel2
		// to OpenPanel9 repeat these steps for their own panel.
		x.SetAsLastSibling();

		panelOpen = true;
	}

	public void OpenPanel2 () {
		anim = panel_2.gameObject.GetComponent<Animator> ();
		anim.SetBool ("clicked", true);

		RectTransform x = panel_2.GetComponent<RectTransform> ();
		x.SetAsLastSibling();

		panelOpen = true;
	}

	public void OpenPanel3 () {
		anim = panel_3.gameObject.GetComponent<Animator> ();
		anim.SetBool ("clicked", true);

		RectTransform x = panel_3.GetComponent<RectTransform> ();
		x.SetAsLastSibling();

		panelOpen = true;
	}

	public void OpenPanel4 () {
		anim = panel_4.gameObject.GetComponent<Animator> ();
		anim.SetBool ("clicked", true);

		RectTransform x = panel_4.GetComponent<RectTransform> ();
		x.SetAsLastSibling();

		panelOpen = true;
	}

	public void OpenPanel5 () {
		anim = panel_5.gameObject.GetComponent<Animator> ();
		anim.SetBool ("clicked", true);

		RectTransform x = panel_5.GetComponent<RectTransform> ();
		x.SetAsLastSibling();

		panelOpen = true;
	}
	public void OpenPanel6 () {
		anim = panel_6.gameObject.GetComponent<Animator> ();
		anim.SetBool ("clicked", true);

		RectTransform x = panel_6.GetComponent<RectTransform> ();
		x.SetAsLastSibling();

		panelOpen = true;
	}
	public void OpenPanel7 () {
		anim = panel_7.gameObject.GetComponent<Animator> ();
		anim.SetBool ("clicked", true);

		RectTransform x = panel_7.GetComponent<RectTransform> ();
		x.SetAsLastSibling();

		panelOpen = true;
	}
	public void OpenPanel8 () {
		anim = panel_8.gameObject.GetComponent<Animator> ();
		anim.SetBool ("clicked", true);

		RectTransform x = panel_8.GetComponent<RectTransform> ();
		x.SetAsLastSibling();

		panelOpen = true;
	}
	public void OpenPanel9 () {
		anim = panel_9.gameObject.GetComponent<Animator> ();
		anim.SetBool ("clicked", true);

		RectTransform x = panel_9.GetComponent<RectTransform> ();
		x.SetAsLastSibling();

		panelOpen = true;
	}

	public void OpenPanel () {
		// The clicked object itself must carry both the Image and the Animator.
		Image currentPanel = EventSystem.current.currentSelectedGameObject.GetComponent<Image> ();
		anim = currentPanel.gameObject.GetComponent<Animator> ();
		anim.SetBool ("clicked", true);

		RectTransform x = currentPanel.GetComponent<RectTransform> ();
		x.SetAsLastSibling();

		panelOpen = true;
	}


	public void ClosePanel(){
		if (panelOpen == true) {
			// Only the panel opened last is closed; if two were opened in a row, the first stays
			// open.
			DisableBoolAnimator (anim);
		}
	}

	public void ChapterPressed(string level){
		levelClicked = true;
		Toggle toggle = EventSystem.current.currentSelectedGameObject.GetComponent<Toggle> ();
		Image toggleImage = toggle.GetComponentInChildren<Image> ();
		Text text = toggle.GetComponentInChildren<Text> ();
		Animator anim = EventSystem.current.currentSelectedGameObject.GetComponent<Animator> ();

		// isOn already holds the new state here, so turning a chapter on selects it and turning it
		// off clears the choice.
		if (toggle.isOn) {
			anim.SetBool ("chap1done", true);
			toggleImage.color = Color.gray;
			text.color = Color.white;

			levelChosen = level;

		} else {
			anim.SetBool ("chap1done", false);
			levelChosen = null;
			toggleImage.color = Color.white;
			text.color = Color.black;
		}


		// Enabled on every press; when the toggle was turned off, Update disables them again on
		// the next frame because levelChosen is null.
		cont.interactable = true;
		restart.interactable = true;

	}

	public void BeginStory() {
		SceneManager.LoadScene (levelChosen);
	} 

	public void RestartStory() {
		// Resetting story_index starts the chapter from its first step, while BeginStory keeps it
		// and resumes.
		DataManager.Instance.story_index = 0;
		SceneManager.LoadScene (levelChosen);
	}
		

	void Update () {
		if (levelChosen == null && cont!=null && restart!=null) {
			cont.interactable = false;
			restart.interactable = false;
		}

	}

	public void ResolveAnswer() {

        Toggle toggle = EventSystem.current.currentSelectedGameObject.GetComponent<Toggle>();
		Image toggleImage = toggle.GetComponentInChildren<Image>();
		Text text = toggle.GetComponentInChildren<Text>();
		// The chosen option's label is the answer, and it is checked only when the toggle turns
		// on.
		user_answer = text.text;

		if (toggle.isOn) {
			ValidateAnswer(toggle);

			toggleImage.color = Color.red;
		}

	}

	public void ValidateAnswer(Toggle toggle) {
		// A right answer moves the story one step on, saves a checkpoint and reloads the chapter
		// scene.
		if (user_answer!=null && user_answer.Equals (GameController.Instance.answer)) {
			DataManager.Instance.story_index++;
			Debug.Log ("story index" + DataManager.Instance.story_index);

			TextController.instance.SetCheckpoint ();

			SceneManager.LoadScene ("Chapter_1_Exor");
	
		} else {
			Debug.Log ("answer is wrong");
			
			// A wrong answer shows the Tag text, turns the toggle back off, clears that text after
			// three seconds and plays an ad.
			Text x = GameObject.Find ("Canvas/Tag").GetComponent<Text> ();
			x.enabled = true;

			 toggle.isOn = false;
			StartCoroutine (TimerText (x, 3));
			StartCoroutine (ShowAd());

		}
	}

	IEnumerator ShowAd() {
		
		AdManager.instance.PlayAd (string.Empty);
		yield return null;
	}

	public void Submit() {
		Button submit = EventSystem.current.currentSelectedGameObject.GetComponent<Button>();

		GameObject cover = submit.transform.parent.gameObject;
		// The typed name is read from a child named "Name" of the pressed button's parent, so both
		// must share that parent.
		GameObject name = cover.transform.Find ("Name").gameObject;
		Text text = name.GetComponent<Text> ();

		string s = text.text;
		Debug.Log ("name" + s);
		Debug.Log ("answer" + GameController.Instance.answer);

		if (s.Equals (GameController.Instance.answer)) {
			ClosePanel ();
			OpenConfirmAnswer (s);
		} else {
			ClosePanel ();
			OpenInvalidAnswer (s);
		}
	}

	private void OpenConfirmAnswer(string name) {

		Animator anim = GameObject.Find ("Canvas/Background").GetComponent<Animator> ();
		EnableBoolAnimator (anim);
		Canvas confirm = GameObject.Find ("Canvas/Confirm").GetComponent<Canvas> ();



		Image[] images = confirm.GetComponentsInChildren<Image> ();
		// images[1] is the second Image found in hierarchy order under the canvas; its "Name"
		// child shows the submitted text.
		Text text2 = images[1].transform.Find ("Name").gameObject.GetComponentInChildren<Text> ();
		text2.text = name;

		confirm.enabled = true;

	}

	private void OpenInvalidAnswer(string name) {
		Canvas invalid = GameObject.Find ("Canvas/Invalid").GetComponent<Canvas> ();

		Image[] images = invalid.GetComponentsInChildren<Image> ();
		Text text2 = images[1].transform.Find ("Name").gameObject.GetComponentInChildren<Text> ();
		text2.text = name;

		invalid.enabled = true;

	}

	public void NextChapter() {
		// Completion is stored before the next scene starts loading.
		PlayerPrefsManager.SetStoryComplete (DataManager.Instance.story_key);
		StartCoroutine (ProceedNextChapter());

	}

	IEnumerator ProceedNextChapter() {
		DataManager.Instance.story_index = 0;

		// LoadSceneAsync returns at once, so lobby is set on this instance while the load goes on.
		SceneManager.LoadSceneAsync("Story2_Main");
		lobby = true;
		yield return null;
	}

	public void closeInvalidPanel() {
		Canvas invalid = GameObject.Find ("Canvas/Invalid").GetComponent<Canvas> ();
		invalid.enabled = false;
	}

	public void toggleInvalidPanel() {
		// An ad plays on every toggle, whether the panel opens or closes.
		AdManager.instance.PlayAd (string.Empty);
		Canvas invalid = GameObject.Find ("Canvas/Invalid").GetComponent<Canvas> ();
		invalid.enabled = !invalid.enabled;
	}

	public void getKey(string key) {
		// With five keys stored, 5 <= 5 lets the sixth in and the count reaches 6; a seventh press
		// sees 6 and is refused.
		bool taken = key_pass.Count <= 5;
		if (taken) {
			key_pass.Add (key);
			GameController.Instance.answer_key++;
			pin = pin + key;
		}
			
		// The display is refreshed on every press, even a refused one.
		Text keyholder = ShowKey ();

		// Only the key that makes six starts the check; presses while it waits are not taken.
		if (taken && key_pass.Count == 6) {
			StartCoroutine (ValidateKey (keyholder));
		}

	}

	private Text ShowKey() {
		// Writes pin into the first Text under the pad panel and returns it so ValidateKey can
		// show its result there.
		Image panel = GameObject.Find ("Canvas/Screen/Panel").GetComponent<Image>();
		Text keyholder =  panel.GetComponentInChildren<Text> ();

		string s = keyholder.text;
		s = s + pin;

		keyholder.text = pin;

		return keyholder;
	} 

	IEnumerator ValidateKey(Text keyholder) {
		Debug.Log ("validate");
		// The one-second wait keeps the sixth key visible before the result replaces it.
		yield return new WaitForSeconds (1);

		bool accept;

		// A match marks story 4 complete and loads the lobby. A miss shows "Invalid" for one
		// second and clears pin, key_pass and GameController's answer_key, so entry restarts
		// empty at the first position.
		if (pin.Equals("246606")) {
			accept = true;
			keyholder.text = "Welcome";
			PlayerPrefsManager.SetStoryComplete (4);
			SceneManager.LoadScene ("Story Lobby");
		} else {
			
			keyholder.text = "Invalid";
			StartCoroutine (TimerText (keyholder, 1));
			 accept = false;

			pin = null;
			key_pass = null;
			key_pass = new List<string>();
			GameController.Instance.answer_key = 0;
		}

	}

	/// <summary>
	/// Clears the text after the given number of seconds; callers pass 3 for the answer Tag and 1
	/// for the pad.
	/// </summary>
	IEnumerator TimerText(Text text, int time) {
		yield return new WaitForSeconds (time);
		text.text = null;

	}



}
