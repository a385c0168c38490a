/*
 * Polls a web address once a second to decide whether the device is online, keeps the latest
 * answer for IsInternetAvailable, and builds or removes an on-screen warning to match. Awake
 * publishes the component through the static instance, and Start launches the polling coroutine.
 * That coroutine calls CreateCanvas when a finished request brought no bytes, and destroys both
 * overlay canvases when a later request brings data. The two canvas fields are the state the
 * coroutine and CreateCanvas share.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NetworkManager : MonoBehaviour {
	public static NetworkManager instance ;
	bool internetAvail;
	Canvas placeholder;
	Canvas warning_canvas;
	public Sprite warning_sprite;
	public float period = 0.1f;
	int time;
	int index;
	float nextActionTime;

	int timer = 5;
	[SerializeField]
	string address = "http://google.com";
	void Awake(){
		instance = this;
	}
	// Use this for initialization
	void Start () {
		Debug.Log("Network Manager start");
		StartCoroutine(checkInternetConnection());
	}

	void Update() {

	}

	/// <summary>
	/// Each pass starts a fresh request and checks it after one second. If the request is still
	/// pending then, it is only logged and the flag keeps its previous value, which is false until
	/// the first successful pass.
	/// </summary>
	IEnumerator checkInternetConnection(){
		while (true) {
			WWW www = new WWW (address);
			yield return new WaitForSeconds (1);
			if (www.isDone && www.bytesDownloaded > 0) {
			    print ("You're connected to the internet");
				internetAvail = true ;
				// CreateCanvas sets both fields together. After Destroy, Unity's null comparison
				// makes them read as null, so a later failed check can build the warning again.
				if (placeholder != null && warning_canvas != null) {
				    Destroy(placeholder.gameObject);
				    Destroy(warning_canvas.gameObject);
				}	
			} else if (www.isDone && www.bytesDownloaded == 0) {
				if (placeholder == null && warning_canvas == null) {
					CreateCanvas ();
				} 
				internetAvail = false;
				print ("Not connected");
			} else {
				Debug.Log ("not yet done");
			}
		}
	}

	/// <summary>
	/// Needs a scene object named Canvas; if Find returns null, the GetComponent call throws. The
	/// local GameObject named placeholder shadows the field, so this.placeholder is the Canvas
	/// component on that object.
	/// </summary>
	void CreateCanvas (){
		//find original canvas
		Canvas main = GameObject.Find("Canvas").GetComponent<Canvas>();
		//create placeholder
		GameObject placeholder = new GameObject("Placeholder");
		//set canvas component
		this.placeholder = placeholder.AddComponent<Canvas>();
		//set render mode
		this.placeholder.renderMode = RenderMode.ScreenSpaceOverlay;		
 		//set canvas scaler
		 CanvasScaler canvasScaler = placeholder.AddComponent<CanvasScaler>();
		 // Scales against a 1600 by 900 reference, so the stretched, quarter-opaque white panel
		 // covers the whole screen at any resolution.
		 canvasScaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
        canvasScaler.referenceResolution = new Vector2(1600f, 900f);
		placeholder.AddComponent<GraphicRaycaster>();

        RectTransform placeholderRect = this.placeholder.GetComponent<RectTransform>();

		placeholderRect.anchorMin = new Vector2(0, 0);
        placeholderRect.anchorMax = new Vector2(1, 1);
        placeholderRect.pivot = new Vector2(0.5f, 0.5f);

		//create panel for warning
		GameObject panel = new GameObject("Panel");
		panel.AddComponent<CanvasRenderer>();
		panel.transform.SetParent(placeholder.transform, false);
		Image panelImage =  panel.AddComponent<Image>();
		panelImage.color = new Color(1f, 1f,1f,0.25f);
        RectTransform rectTransform = panel.GetComponent<RectTransform>();
		rectTransform.anchorMin = new Vector2(0, 0);
        rectTransform.anchorMax = new Vector2(1, 1);
        rectTransform.pivot = new Vector2(0.5f, 0.5f);


		//attach placeholder to original canvas	
		placeholder.transform.SetParent(main.transform,false);



		//CREATE WARNING CANVAS 
		GameObject warning = new GameObject("Warning Canvas");
		this.warning_canvas = warning.AddComponent<Canvas>();
		//set canvas scaler for warning canvas
		CanvasScaler warningCanvasScaler = warning.AddComponent<CanvasScaler>();
		// Constant pixel size keeps the 830 by 70 banner, centred by its 0.5 anchors and pivot,
		// the same pixel size on any screen.
		warningCanvasScaler.uiScaleMode = CanvasScaler.ScaleMode.ConstantPixelSize;
		warning.AddComponent<GraphicRaycaster>();
		RectTransform warningRect = this.warning_canvas.GetComponent<RectTransform>();
		warningRect.anchorMin = new Vector2(0.5f, 0.5f);
        warningRect.anchorMax = new Vector2(0.5f, 0.5f);
        warningRect.pivot = new Vector2(0.5f, 0.5f);
		warningRect.sizeDelta = new Vector2(830,70);
		
		//create panel 
		GameObject warningPanel = new GameObject("Panel");
		warningPanel.AddComponent<CanvasRenderer>();
		Image warningPanelImage =  warningPanel.AddComponent<Image>();
		warningPanelImage.sprite = warning_sprite;

		RectTransform imgRect = warningPanel.GetComponent<RectTransform>();
		imgRect.sizeDelta = new Vector2(830,70);

		imgRect.anchorMin = new Vector2(0.5f, 0.5f);
        imgRect.anchorMax = new Vector2(0.5f, 0.5f);
        imgRect.pivot = new Vector2(0.5f, 0.5f);
		warningPanel.transform.SetParent(warning.transform,false);
		GameObject myText = new GameObject("Text");
        myText.transform.SetParent(this.warning_canvas.transform, false);
        Text text = myText.AddComponent<Text>();
		text.text = "Please connect to the internet";
        text.color = new Color(1f, 1f, 1f, 1f);
        text.font = Resources.GetBuiltinResource(typeof(Font), "Arial.ttf") as Font;
        text.fontSize = 25;
		RectTransform textRect = text.GetComponent<RectTransform>();
		textRect.sizeDelta = new Vector2(830,70);
		text.alignment = TextAnchor.MiddleCenter;

		warning.transform.SetParent(main.transform,false);
		
		this.placeholder.enabled = true;
		this.warning_canvas.enabled = true;
	}




	void EnableCanvas(){
		placeholder.enabled = true;
		warning_canvas.enabled = true;
	}

	public bool IsInternetAvailable(){
		return internetAvail;
	}

	/// <summary>
	/// Counts timer down once a second while it is at least zero; from the starting 5 that takes
	/// six waits and leaves timer at -1.
	/// </summary>
	IEnumerator startTimer(){
        while (timer >= 0)
        {
            yield return new WaitForSeconds(1);
            timer--;
        }
	}
}
