/*
 * Each frame, the Next button is shown only while no text is being typed, no video plays, no
 * decision is pending and the texture manager reports ready. Otherwise its label is emptied, its
 * image hidden and it is made non-interactable.
 */
using UnityEngine;
using UnityEngine.UI;

public class NextController : MonoBehaviour {
	Button next_button;
	public RawImage background;
	// Use this for initialization
	void Start () {
		next_button = GetComponent<Button>();
		// Replaces any Inspector value with the RawImage on this same object.
		background = GetComponent<RawImage>();

	}
	
	// Update is called once per frame
	void Update () {
		if (TextController.instance.TextTyping() || TextureManager.instance.VideoPlaying()|| TextController.instance.decScene||TextureManager.instance.CheckPrepared() == false){
			DisableNextButton();		
		}else{
			EnableNextButton();
		}

	}
	void EnableNextButton(){
		next_button.GetComponentInChildren<Text>().text = "Next";
		next_button.interactable = true;
		next_button.GetComponent<Image>().enabled = true;
	}

	void DisableNextButton(){
		next_button.GetComponentInChildren<Text>().text = string.Empty;
		next_button.interactable = false;
		next_button.GetComponent<Image>().enabled = false;
	}


}
