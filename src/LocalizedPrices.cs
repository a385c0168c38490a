using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using System;

/// <summary>
/// Swaps the digits 1, 2 and 3 in this label's text for store prices, indexed from one (the digit 1
/// becomes prices[0]).
/// </summary>
public class LocalizedPrices : MonoBehaviour
{
	private Text text;
	private List<string> prices; 
	// Use this for initialization
	void Start()
	{
		text = GetComponent<Text>();
		

		prices = IAPManager.instance.prices;
		if (text.text.Contains("1"))
		{

			Debug.Log("text contains 1");
			// Only the label's own digit is swapped, so a digit that a price string brings in
			// is left as it is.
			text.text = text.text.Replace("1", prices[0]);

		}
		else if (text.text.Contains("2"))
		{
			Debug.Log("text contains 2");
			text.text = text.text.Replace("2", prices[1]);

		}
		else if (text.text.Contains("3"))
		{
			Debug.Log("text contains 3");
			text.text = text.text.Replace("3",prices[2]);

		}


		Debug.Log("prices "+prices[0]);
	}

    // Update is called once per frame
    void Update()
	{
	}
}
