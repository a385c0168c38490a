/*
 * Holds hint sprites and hint texts for each chapter and returns one by chapter key and question
 * index. Awake publishes the instance, and Start fills the lists from the Inspector array, so
 * lookups work only after Start has run. Chapter 1 keeps a sprite list and a text list in
 * parallel: each index holds a value in one list and null in the other.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Hints : MonoBehaviour {
	public static Hints Instance { get; set; }
	public Sprite[] spriteHints;

	//Chpt1
	List<Sprite> Chapter_1_hint_sprite = new List<Sprite>();
	List<string> Chapter_1_hint_text = new List<string>();

	List<Sprite> Chapter_3_hint = new List<Sprite> ();
	List<string> Chapter_3_hint_text = new List<string> ();

	List<string> Chapter_4_hint = new List<string>();
	
	private void Awake() {

		Instance = this;
	}

	private void Start() {
		// The Inspector array needs at least four sprites; chapter 3 takes index 3.
		Chapter_1_hint_sprite.Add(spriteHints[0]);
		Chapter_1_hint_sprite.Add (spriteHints[1]);
		// The null keeps index 2 aligned with the text hint stored at the same index.
		Chapter_1_hint_sprite.Add (null);
		Chapter_1_hint_sprite.Add (spriteHints [2]);

		Chapter_1_hint_text.Add (null);
        Chapter_1_hint_text.Add(null);
        Chapter_1_hint_text.Add("three numbers combining the age of dad and the age of son summing up to 66");
        Chapter_1_hint_text.Add (null);

		Chapter_3_hint.Add (spriteHints [3]);
		Chapter_3_hint_text.Add("A scene from Essex Street");

		Chapter_4_hint.Add("Thomas have seen Elizabeth inputting the code 244 prior to entering the library. \n The last 3 digit code is the same code Thomas inputted at the steel door on Essex street.");
	}

    // key means the chapter, pos the question
	public string GetHint(int key, int pos) {
		string result = null ;

		// Keys without a case, such as 2, return null.
		switch (key) {
			case 1:
				result = Chapter_1_hint_text [pos];
				break;
			case 3:
				result = Chapter_3_hint_text [pos];
				break;
			case 4:
				result = Chapter_4_hint [pos];
				break;
		}

		return result;
	}
		
	public Sprite GetSpriteHint(int key, int pos) {
		Debug.Log("key" + key + "pos" + pos);
		Sprite result = null;

		switch (key) 
		{
			case 1:
				result = Chapter_1_hint_sprite [pos];
				break;
			case 3:
				result = Chapter_3_hint [pos];
				break;
		}

		return result;
	}
	
}
