/*
 * Wraps Unity Ads. ShowAd plays an ad whose result comes back to AdCallbackhandler, which either
 * pays out the answer or hint reward GameController has pending or advances the story scene.
 * PlayAd shows an ad with no result handling. Skipped or failed ads go through DropPendingReward.
 * Other scripts reach this object through the static instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class AdManager : MonoBehaviour {
	public static AdManager instance;
    [SerializeField]
    string gameID = "YOUR_UNITY_ADS_GAME_ID";
    public bool adFinished;
	// Use this for initialization
	void Start () {
		// instance is assigned in both Awake and Start with no duplicate check, so whichever
		// AdManager ran these last becomes instance.
		instance = this;
        // The second argument is the test-mode flag, which is off here.
        Advertisement.Initialize (gameID, false);
	}

    private void Awake()
    {
        instance = this;
    }

    public void ShowAd(string zone = "")
    {
        Debug.Log("Show ad");
        // An empty zone becomes null so the SDK uses its default placement.
        if (System.String.Equals(zone, string.Empty))
            zone = null;
        
        ShowOptions options = new ShowOptions();
        options.resultCallback = AdCallbackhandler;
        // If no ad is ready, nothing is shown and no callback fires, so any pending answer or hint
        // flag stays as it was.
        if (Advertisement.IsReady(zone))
        {
            Advertisement.Show(zone, options);
        }
   
    }

    public void PlayAd(string zone = "")
    {
        if (System.String.Equals(zone, string.Empty))
            zone = null;
        if (Advertisement.IsReady(zone))
        {
            // No ShowOptions are passed, so the result never reaches AdCallbackhandler and no
            // reward is paid.
            Advertisement.Show(zone);
        }
    }

    void AdCallbackhandler(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                adFinished = true;
                // With a store canvas present, each pending flag that reads true has its setter
                // called before the matching reward handler runs, the same pairing
                // DropPendingReward uses. Both rewards can pay out from one ad.
                if (GameController.Instance.storeCanvas != null)//for storyboard
                {
                    if (GameController.Instance.GetHandleAnswerAd())
                    {
                        GameController.Instance.SetHandleAnswerAd();
                        GameController.Instance.HandleAnswerWatchAd();
                    }
                    if (GameController.Instance.GetHandleHintAd())
                    {
                        GameController.Instance.SetHandleHintAd();
                        GameController.Instance.HandleWatchAd();
                    }
                }
                else if(DataManager.Instance.story_key.Equals(1))
                {
                    // Reached only when there is no store canvas and the story is 1: a finished ad
                    // loads the next scene in build order, for example index 7 then 8.
                    SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex+1);
                }
                break;
            case ShowResult.Skipped:
                Debug.Log("Ad skipped. Son, I am dissapointed in you");
                DropPendingReward();
                break;
            case ShowResult.Failed:
                Debug.Log("I swear this has never happened to me before");
                DropPendingReward();
                break;
        }
        
    }

    // A skipped or failed ad gives nothing and drops the pending reward, so the next ad pays only its own.
    void DropPendingReward()
    {
        if (GameController.Instance.GetHandleAnswerAd())
            GameController.Instance.SetHandleAnswerAd();
        if (GameController.Instance.GetHandleHintAd())
            GameController.Instance.SetHandleHintAd();
    }

    IEnumerator WaitForAd()
    {
        // Saves the current time scale so it can be restored afterwards, then freezes game time
        // while the ad plays.
        float currentTimeScale = Time.timeScale;
        Time.timeScale = 0f;
        // Yields one frame before polling so the ad has a chance to start showing.
        yield return null;

        while (Advertisement.isShowing)
            yield return null;

        Time.timeScale = currentTimeScale;

    }
}
