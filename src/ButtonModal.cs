using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

/*
 * Button Details, use for screen overlay
 * Copy to button's component it will generate the text above it
 */

public class ButtonModal : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {
	public GameObject childText;
	// Use this for initialization
	void Start () {
		// The label stays hidden until the pointer enters. If childText has no Text, it is left
		// untouched.
		Text txt = childText.GetComponent<Text> ();
		if (txt != null) {
			txt.text = "Get Answer";
			childText.SetActive (false);
		}
	}

	public void OnPointerEnter(PointerEventData eventData)
	{
		childText.SetActive (true);
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		childText.SetActive (false);
	}

}
