using UnityEngine;
using UnityEngine.UI;

public class NavModal : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Text text = GetComponent<Text>();
		// A stored checkpoint of 0 is the same as no checkpoint, because PlayerPrefs returns 0 for
		// a missing key.
		if (PlayerPrefsManager.GetCheckpoint(DataManager.Instance.story_key) != 0){
			text.text = "CONTINUE";
		}		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
