/*
 * Tracks whether the pointer is over this object, while any left mouse press, wherever it lands,
 * disables the Canvas on this object's parent.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PanelClick: MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {

	public bool isOver;
	public void OnPointerEnter(PointerEventData eventData){
		
		isOver = true;

	}

	public void OnPointerExit(PointerEventData eventData){
		isOver = false;
	}

	void Update(){
		   if (Input.GetMouseButtonDown(0)){
				GameObject parent = gameObject.transform.parent.gameObject;
				Canvas canvas = parent.GetComponent<Canvas>();
				canvas.enabled = false;
		   }
	}	


	
}
