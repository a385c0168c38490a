/*
 * Connects the store UI to purchasing. Button handlers forward purchases to IAPManager. GetInput
 * stores a promo code that changes what the chapter 2 button does. HandleSuccessPurchases turns
 * successful purchases into GameController rewards and, for most products, a two-second status
 * canvas.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class IAPModal : MonoBehaviour {
    public static IAPModal instance;
	public Canvas GetMorePanel;
	public bool morePanelOpen;
    public Canvas IAPCanvas;
    private string pCode = string.Empty;

    private void Awake()
    {
        instance = this;
    }
    // Use this for initialization
    void Start () {
	}

	public void buyAnswers()
	{
		IAPManager.instance.BuyUnliAnswers ();
        
    }

    public void buyChapter1()
    {
        IAPManager.instance.BuyChapter1();
    }

    public void buyChapter2Promo()
    {
        // With no promo code typed, this button makes a real purchase. The one accepted code
        // grants the pack directly through the same handler a chapter 2 purchase uses. Any other
        // code shows an error on TextController's status canvas.
        if (pCode.Equals(string.Empty))
        {   
            IAPManager.instance.BuyChapter2();
        }
        else if (pCode.Equals("ESSEXSTREET"))
        {
            GameController.Instance.HandleSuccessExorPack();
        }
        else
        {
            TextController.instance.statusCanvas.GetComponentInChildren<Text>().text = "PROMO CODE INVALID";
            GameController.Instance.EnableStatusCanvas();
        }
    }

	public void GetMore()
	{
        GameController.Instance.storeOpen = true;
		GetMorePanel.enabled = true;
		morePanelOpen = true;
	}

	// Update is called once per frame
	void Update () {
		// Keeps the panel hidden every frame until GetMore sets morePanelOpen; nothing in this
		// class sets it back to false.
		if(GetMorePanel != null && morePanelOpen == false)
			GetMorePanel.enabled = false;
	}

    public void HandleSuccessPurchases(string purchase)
    {
        switch (purchase)
        {
            case IAPManager.unliAnswers:
                GameController.Instance.HandleUnliAnswer();
                ShowPurchaseStatus();    
                break;
            case IAPManager.Chapter1:
                GameController.Instance.HandleChapter1Purchase();
                ShowPurchaseStatus();
                break;
            case IAPManager.Chapter2:
                // Unlike the other purchases, chapter 2 grants the pack without showing the status
                // canvas.
                GameController.Instance.HandleSuccessExorPack();
                break;
        }
    }

    public void FailPurchases(string purchase)
    {
    }

    public void ShowPurchaseStatus()
    {
        IAPCanvas.enabled = true;
        // TimerCanvas hides the canvas again two seconds later.
        StartCoroutine(TimerCanvas(IAPCanvas));
    }

    IEnumerator TimerCanvas(Canvas canvas)
    {
        yield return new WaitForSeconds(2);
        canvas.enabled = false;
    }

    public void GetInput(string code)
    {
        pCode = code;
    }
}
