/*
 * Shows its Image only while a TW_MultiStrings_Regular typewriter or the TextController is still
 * typing. When both exist, the TextController check runs second and decides.
 */
using UnityEngine;
using UnityEngine.UI;

public class Blink : MonoBehaviour {
	private Image image;
	// Use this for initialization
	void Start () {
		image = this.gameObject.GetComponent<Image> ();
	}
	
	// Update is called once per frame
	void Update () {
		if (TW_MultiStrings_Regular.instance != null) {
			if (TW_MultiStrings_Regular.instance.TypewriterMoving ()) {
				image.enabled = true;
			} else if (TW_MultiStrings_Regular.instance.TypewriterMoving () == false){
				image.enabled = false;
			}
		}
		if (TextController.instance != null) {
			if (TextController.instance.TextTyping ()) {
				image.enabled = true;
			} else {
				image.enabled = false;
			}

			// Hidden at story index 0 and whenever decScene is set, whatever the typing state.
			if (DataManager.Instance.story_index == 0) {
				image.enabled = false;
			}

			if (TextController.instance.decScene)
				image.enabled = false;
		}
	}
}
