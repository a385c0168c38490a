/*
 * Plays a story one step at a time. The text asset is split on '/', and the piece at DataManager's
 * story_index is scanned for command words, each stripped and acted on before the rest is typed
 * out character by character. Start restores a saved checkpoint and shows the first step; Next
 * advances the index, clears the previous media and repeats. The field i counts typed characters
 * and is shared by PlayText, TextTyping and SkipTyping, and NextController polls TextTyping and
 * decScene each frame.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;

public class TextController : MonoBehaviour {
	public static TextController instance;
	public TextAsset textfile;									//attach file (as text or as Csv) and use it
	public Text text_placeholder;						//attach the GUI text you want to use, this one displays the message
	public Button next ;											//attach the "Next" button you want to use
	public Text title;
	public int index;
	string [] linesInFile;
	string sentence;							//this is the text you are currently writing
	int story_key;
	static string VIDEO = "VIDEO";

	public Canvas lockCanvas;
	public Canvas statusCanvas;
	public Canvas buyCanvas;
	int i;
	
	public AudioSource sfxAudioSource;
	public bool decScene;
	void Awake(){
		instance = this;
	}
	
	
	void Start () {
	story_key = DataManager.Instance.story_key;
	
	// Resumes from a saved checkpoint only when one exists and the caller asked to continue from
	// it; the request is used once, here.
	if (PlayerPrefsManager.GetCheckpoint(story_key) != 0 && DataManager.Instance.fromCheckpoint)	{
			DataManager.Instance.story_index = PlayerPrefsManager.GetCheckpoint(DataManager.Instance.story_key);
	}
	DataManager.Instance.fromCheckpoint = false;
		if(text_placeholder != null){
			text_placeholder.text = string.Empty;
		}
		 // A step therefore cannot contain '/'; line breaks inside a step are removed in
		 // ManageText.
		 linesInFile = textfile.text.Split('/');


		ManageText();
		
	}

	public void Next(){
		DataManager.Instance.story_index++;
		// Resetting i before ManageText lets PlayText and TextTyping count from the new step's
		// first character.
		i = 0;
		if (title != null){
			title.text = string.Empty;
		}
		TextureManager.instance.DestroyVid();
		TextureManager.instance.DestroySprite();
		ManageText();
	}

	/// <summary>
	/// Commands are handled in this fixed order. Several of them cut the text from their word to
	/// the end of the step, so anything written after VIDEO, IMAGE, BGM, SFX or DECISION is gone
	/// before later checks run.
	/// </summary>
	void ManageText(){
		bool foundSpecial = false;
		
		sentence = linesInFile[DataManager.Instance.story_index];
		sentence = sentence.Replace("\n", string.Empty);
		if(text_placeholder != null){
			text_placeholder.text = string.Empty;
		}
		
		if (sentence.Contains(VIDEO)){
				string[] n = sentence.Split(new string[] { "VIDEO" }, StringSplitOptions.None);
				string videoIndex = n[1];
				// All digits after the first VIDEO are joined and read as one-based, so "VIDEO2"
				// gives vid_index 1.
				string resVid = Regex.Replace(videoIndex,"[^0-9]","");
				int vid = System.Convert.ToInt32(resVid);
				TextureManager.instance.vid_index = vid-1;
				ManageVideo();

				sentence = Regex.Replace(sentence,"VIDEO.*", string.Empty,RegexOptions.IgnoreCase);
		}

		if (sentence.Contains("IMAGE")){
			string[] n = sentence.Split(new string[] { "IMAGE" }, StringSplitOptions.None);
				string imageIndex = n[1];
				// The whole rest after IMAGE must parse as an integer: "IMAGE3" gives sprite_index
				// 2, while trailing text throws a FormatException.
				int image = System.Convert.ToInt32(imageIndex);
				TextureManager.instance.sprite_index = image - 1;
				sentence = System.Text.RegularExpressions.Regex.Replace(sentence, "IMAGE.*", string.Empty,RegexOptions.IgnoreCase);
				ManageSprite();
				
		}

		if (sentence.Contains("BGM")){
			// This test covers the whole step, and every "NO" in it is removed. Otherwise the
			// digits after BGM choose the track, so "BGM4ON" switches audio back on and passes 3
			// to UpdateMusic.
			if (sentence.Contains("NO")){
				sentence = sentence.Replace("NO", string.Empty);
				Debug.Log("no bgm");
				DataManager.Instance.audioOff = true;
			}else
			{
				string [] n = sentence.Split(new string [] {"BGM"}, StringSplitOptions.None);
				string imageIndex = n[1];
				string resultImg = Regex.Replace(imageIndex, "[^0-9]", "");
				int image = System.Convert.ToInt32(resultImg);
				if (sentence.Contains("ON")){
					sentence = sentence.Replace("ON", string.Empty);
					DataManager.Instance.audioOff = false;
				}
				MusicManager.instance.UpdateMusic(image-1);

			}
			sentence = System.Text.RegularExpressions.Regex.Replace(sentence, "BGM.*", string.Empty, RegexOptions.IgnoreCase);
		}


		if (sentence.Contains("ADS"))
		{
			sentence = sentence.Replace("ADS", string.Empty);
			// Ads and the lock screen are skipped once the story pack flag is set.
			if (!PlayerPrefsManager.HasStoryPack()){
				AdManager.instance.ShowAd(string.Empty);
			}
		}

		if (sentence.Contains("LOCK"))
		{
			sentence = sentence.Replace("LOCK", string.Empty);
			
			if (!PlayerPrefsManager.HasStoryPack()){
				lockCanvas.enabled = true;
			}
		}

		if (sentence.Contains("SFX")){
			string [] n = sentence.Split(new string []{"SFX"},StringSplitOptions.None);
			string sfxString = n[1];
			// As with IMAGE, the rest must be a plain integer; PlaySfx treats it as one-based, so
			// "SFX1" plays soundEffect_3[0].
			int sfx = System.Convert.ToInt32(sfxString);
			sentence = System.Text.RegularExpressions.Regex.Replace(sentence,"SFX.*",string.Empty,RegexOptions.IgnoreCase);
			PlaySfx(sfx);
		}

		// The word is spelled without the X, so it does not also trigger the SFX branch above.
		if (sentence.Contains("STOP_SF")){
			sentence = sentence.Replace("STOP_SF", string.Empty);
			StopSFX();
		}
		if (sentence.Contains("BOARD"))
		{
			sentence = sentence.Replace("BOARD", string.Empty);
			// Unity finishes a scene load on a later frame, so the rest of this method, typing
			// included, still runs.
			SceneManager.LoadScene("Board");
		}

		if (sentence.Contains("KEY"))
		{
			sentence = sentence.Replace("KEY", string.Empty);
			SceneManager.LoadScene("KeyLock");
		}

		if (sentence.Contains("DECISION"))
		{
			next.GetComponent<Image>().enabled = false;
			next.GetComponentInChildren<Text>().enabled = false;

			string [] n = sentence.Split(new string [] {"DECISION"}, StringSplitOptions.None);
			// The first run of digits after DECISION picks which pair of scenes the two buttons
			// lead to. decScene keeps NextController from showing the button again.
			string indexString = Regex.Match(n[1], @"\d+").Value;
			Debug.Log("index"+indexString);
			int index = System.Convert.ToInt32(indexString);
			string inputString = n[1].Replace("DECISION.*", string.Empty);
			decScene = true;
			sentence = System.Text.RegularExpressions.Regex.Replace(sentence, "DECISION.*", string.Empty, RegexOptions.IgnoreCase);
			
			
			ManageDecision(sentence, index);				
		}

		if (sentence.Contains("ANSWER_"))
		{
			sentence = sentence.Replace("ANSWER_", string.Empty);

			if (story_key.Equals(3)){
				SceneManager.LoadScene("Answer_Scene");
			}
		}

		if (sentence.Contains("CHECKPOINT"))
		{
			sentence = sentence.Replace("CHECKPOINT", string.Empty);
			SetCheckpoint();
		}
		
		if (sentence.Contains("Warning"))
		{
		
			sentence = sentence.Replace("Warning", string.Empty);
			// Needs these exact object paths under Canvas; Find returns null otherwise and
			// GetComponent throws.
			Canvas canvas =  GameObject.Find("Canvas/WarningCanvas").GetComponent<Canvas>();
			Text text = GameObject.Find("Canvas/WarningCanvas/Panel/Content").GetComponent<Text>();
			text.text = "Following scenes maybe disturbing, lowered volume is adviced.";
			ShowWarningCanvas(canvas);
		}
		if(sentence.Contains("END")){
			sentence = sentence.Replace("END",string.Empty);
			// Resetting the index before loading the lobby makes the next run of this story start
			// at its first step, unless a checkpoint is resumed.
			DataManager.Instance.story_index = 0;
			PlayerPrefsManager.SetStoryComplete(story_key);
			SceneManager.LoadScene("Story Lobby");
		}
		
		
		
		
		
		StartTyping();
		
	}

	void ManageDecision(string sentence, int index){
		Canvas canvas = GameObject.Find("Canvas/Decision Canvas").GetComponent<Canvas>();
		Button firstDecision = GameObject.Find("Canvas/Decision Canvas/Panel/Dec1").GetComponent<Button>();
		Button secondDecision = GameObject.Find("Canvas/Decision Canvas/Panel/Dec2").GetComponent<Button>();
		
		Text firstDecisionText = firstDecision.GetComponentInChildren<Text>();
		Text secondDecisionText = secondDecision.GetComponentInChildren<Text>();
		canvas.enabled = true;
		
			  firstDecision.onClick.AddListener(
	    delegate{
			   GoToDecision(0,canvas, index);
		   }		    
      );
     
	  secondDecision.onClick.AddListener(
	     delegate{
			   GoToDecision(1, canvas, index);
		   }
	  );
	  
	}


	/// <summary>
	/// Index 1 maps to the first pair of scenes and any other index to the second, with i being the
	/// button pressed, 0 or 1. story_index goes to 0 so the loaded scene starts at its own first
	/// step.
	/// </summary>
	public void GoToDecision(int i, Canvas canvas, int index){
		   DataManager.Instance.story_index = 0;
		   if (index.Equals(1)){
						if (i.Equals(1)){
						SceneManager.LoadScene("there");
						}else{
						SceneManager.LoadScene("library");
						}
		   }else{
						//For the Second Scene Decision
						if (i.Equals(1)){
						SceneManager.LoadScene("smell her neck");
						}else{
						SceneManager.LoadScene("pull closer");
						}
		   
		   }
		   
	}

	public void SetCheckpoint(){
		int key = DataManager.Instance.story_key;
		Debug.Log("setting checkpoint for story"+key);
		PlayerPrefsManager.SetCheckpoint(key, DataManager.Instance.story_index);
	}

	void ManageVideo(){
			TextureManager.instance.PlayVideo();
	}

	void ManageSprite(){
			
			TextureManager.instance.placeSprite();
	}

	void ManageAudio(){
		
	}

	void StartTyping(){
		
		StartCoroutine("PlayText");
	}

	
	/// <summary>
	/// On step 0 the text is typed into the title when one is set. SkipTyping sets i to the length,
	/// so the remaining loop passes add nothing and typing ends at once.
	/// </summary>
	IEnumerator	PlayText(){
		foreach (char c in sentence ){
				if (i != sentence.Length){
					
					if (DataManager.Instance.story_index == 0 && title != null){
						title.text +=c;
					}else if (text_placeholder != null) {
					 		text_placeholder.text += c;
					}
					i++;	
					yield return new WaitForSeconds(0.0032f);
				}		
		}
	}

	/// <summary>
	/// Returns false while i is 0, so nothing counts as typing before the first character. For
	/// "Hi", an i of 1 gives true and an i of 2 gives false.
	/// </summary>
	public bool TextTyping(){
		if (i == 0){
			return false;
		}
		
		if (sentence.Length>i){
			return true;
		}else {
			return false;
		}
	}
	public void SkipTyping(){
		i = sentence.Length;
		if (DataManager.Instance.story_index == 0 && title != null){
			title.text = sentence;
			return;
		}
		text_placeholder.text = string.Empty;
		text_placeholder.text = sentence;
	}

	public void OpenBuyCanvas(){
		buyCanvas.enabled = true;
		lockCanvas.enabled = false;
	}
	public void ShowWarningCanvas(Canvas canvas){
				Animator anim = canvas.GetComponent<Animator>();	
				StartCoroutine(playAnim(anim));						
	}


	/// <summary>
	/// The Animator needs a bool parameter named "clicked", which is held true for three seconds.
	/// </summary>
	IEnumerator playAnim(Animator anim){
				anim.SetBool("clicked", true);
				yield return new WaitForSeconds(3);
				anim.SetBool("clicked", false);

	}


	public void PlaySfx(int index){
		sfxAudioSource.clip = MusicManager.instance.soundEffect_3[index - 1];
		sfxAudioSource.loop = false;
		sfxAudioSource.Play();
	}

	public void StopSFX(){
		sfxAudioSource.clip = null;
	}
	
}
