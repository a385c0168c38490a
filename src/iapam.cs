using UnityEngine;

/// <summary>
/// This component is empty, so attaching it has no effect.
/// </summary>
public class iapam : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
