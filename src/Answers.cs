using System.Collections.Generic;
using UnityEngine;

/*
 * 1. Add the story key in the first swtich case TO CHECK IF THE PLAYER GOT THE DOMAIN ANSWER
 * 2. Put the parameter  ( story key/domain key, pos ) pos = what scene mini answer you are getting. EX. story 1 for scene 5,8, 15, pos = 3. That is not an assurance that they will get it
*/
public class Answers : MonoBehaviour {

	/// <summary>
	/// One list per story key. GetAnswer's key picks the list and pos indexes it from zero.
	/// </summary>
	List<string> Chapter_1_ans = new List<string>();
    List<string> Chapter_2_ans = new List<string>();
    List<string> Chapter_3_ans = new List<string>();
    List<string> Chapter_4_ans = new List<string>();

    public static Answers Instance
    {
        get;
        set;
    }
    

    void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    // Use this for initialization
    void Start () {
		// The order of the Add calls defines pos, so inserting in the middle shifts every later
		// position. Chapter 4 holds repeated values at separate positions.
		Chapter_1_ans.Add ("widow");//store 1
		Chapter_1_ans.Add ("piano");
		Chapter_1_ans.Add ("606");
		Chapter_1_ans.Add ("doll");
		Chapter_2_ans.Add ("Elizabeth Magdalene Rothschild");
        Chapter_3_ans.Add("Asmodeus");//store 3
        Chapter_4_ans.Add("2");//store 4
        Chapter_4_ans.Add("4");
        Chapter_4_ans.Add("6");
        Chapter_4_ans.Add("6");
        Chapter_4_ans.Add("0");
        Chapter_4_ans.Add("6");
    }

	/// <summary>
	/// An unknown key returns null, and a pos outside the list throws. Before Start runs, every
	/// list is empty.
	/// </summary>
	public string GetAnswer(int key, int pos)
	{
        string ans = null;
        switch (key) {
		case 1:
			ans = Chapter_1_ans [pos];
			break;
		case 2:
			ans = Chapter_2_ans [pos];
			break;
		case 3:
			ans = Chapter_3_ans [pos];
			break;
        case 4:
            ans = Chapter_4_ans[pos];
            break;
        }

		return ans;
	}

	public bool HasAnswerPack()
	{
        return PlayerPrefsManager.CheckIfHasAnswerPack();
    }
}
