/*
 * Counts down five seconds from level load. If the countdown is not stopped first, it adds a
 * mistake to DataManager and sends the player back one scene in build order.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CountDownTimer : MonoBehaviour {
	public Text timerText;
	public float startTime;

	private bool answerIsCorrect;
	private bool keepTiming;

	public float timer;

	// Use this for initialization
	void Start () {
        timer = 0;
        startTime = 0;
		StartTimer ();
	}

	// Update is called once per frame
	void Update () 
	{
		if (answerIsCorrect == true) {
			StopTimer ();
		}
		if (keepTiming == true) {
			UpdateTime ();
		} 

		// Checked after UpdateTime, so the 0 set in Start does not trigger a timeout on the first
		// frame. A stopped timer keeps its last positive value.
		if (timer <= 0) {
			TimerOut ();
		}
	}

	void UpdateTime()
	{
		// At 3.4 s after load, timer is 1.6 and the label shows 1, because the cast truncates.
		timer = startTime - Time.timeSinceLevelLoad;
		timerText.text = ((int)timer).ToString ();
	}

	void StopTimer ()
	{
		keepTiming = false;
	}

	void TimerOut()
	{
		keepTiming = false;
        DataManager.Instance.finMistakes++;
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex - 1);
    }

	void ResumeTimer()
	{
		keepTiming = true;
		startTime = Time.time - timer;
	}

	void StartTimer()
	{
		keepTiming = true;
		startTime = 5;
	}

	void TimerCheck()
	{
		answerIsCorrect = true;
	}
}
