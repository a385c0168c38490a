using UnityEngine;

public class DefaultValuesManager : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Resets saved progress to one answer and three hints whenever this component starts.
		PlayerPrefsManager.SetAnswersAvail (1);
		PlayerPrefsManager.SetHint (3);
		Debug.Log ("setting default answers" + PlayerPrefsManager.GetAnswersAvail ());
		Debug.Log ("setting default hint" + PlayerPrefsManager.GetHint ());
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
