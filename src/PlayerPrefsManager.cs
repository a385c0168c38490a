/*
 * Static wrappers keep settings, progress and purchase flags in PlayerPrefs. Per-story and
 * per-level entries are keyed by appending numbers to a base key, and flags are stored as 1. A key
 * never written reads as 0, so 0 stands for unset: no checkpoint, an unlocked level, no pack.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerPrefsManager: MonoBehaviour {
	const string MASTER_VOLUME_KEY = "master_volume";
	const string LEVEL_KEY = "level_unlocked_";
	const string LEVEL_LOCK_KEY = "level_locked_";
	const string DIFFICULTY_KEY = "difficulty";
	const string MISTAKES_KEY = "mistakes";
	const string CHECKPOINT_KEY = "checkpoint";
	const string HINT_KEY = "hint";
	const string STORY_COMPLETE = "story_complete";
	const string HINT = "hints" ;
	const string LIFE = "life";
	const string ANSWERS_PACK = "answer_pack";
	const string ANSWERS = "answers";
	const string ENDING = "story_ending";
	const string STORY_PACK = "story_pack";
	const string GETUSED_ANSWERS = "used_answers";
	
	public static void SetMasterVolume(float volume){
		// Both ends are taken, as in SetDifficulty; anything outside 0..1 is rejected and logged.
		if(volume >= 0f && volume <= 1f){
			PlayerPrefs.SetFloat(MASTER_VOLUME_KEY, volume);
		}
		else{
			Debug.LogError("Master Volume Out of Range");
		}
	}

	public static float GetMasterVolume(){
		return PlayerPrefs.GetFloat(MASTER_VOLUME_KEY);
	}
	
	/// <summary>
	/// Unlocking deletes the lock key instead of writing 0. With 5 scenes in the build, levels up
	/// to 4 pass, and any negative level passes too.
	/// </summary>
	public static void UnlockLevel(int level){
		if(level <= SceneManager.sceneCountInBuildSettings - 1){ //to easily unlock all levels in build setting
			Debug.Log("unlocking level " + level);
			PlayerPrefs.DeleteKey(LEVEL_LOCK_KEY + level.ToString());
		}
		else{
			Debug.LogError("Trying to unlock level not in build settings");
		}
	}

	public static void LockLevel(int level){
		PlayerPrefs.SetInt(LEVEL_LOCK_KEY + level.ToString(), 1);

	}

	/// <summary>
	/// Only a stored 1 counts as locked, so a level is unlocked unless LockLevel was called for it.
	/// </summary>
	public static bool IsLevellocked(int level){
		int isLocked = PlayerPrefs.GetInt(LEVEL_LOCK_KEY + level.ToString());
		bool isLevelLocked = false;
		if(isLocked.Equals(1)){
			isLevelLocked = true;
		}else{
			return false;
		}

		return isLevelLocked;
	}

	/// <summary>
	/// Values outside 0..1 are dropped without any log.
	/// </summary>
	public static void SetDifficulty(float difficulty){
		if(difficulty >= 0 && difficulty <= 1){
			PlayerPrefs.SetFloat(DIFFICULTY_KEY, difficulty);
		}else{}
	}

	public static float GetDifficulty(){
		return PlayerPrefs.GetFloat(DIFFICULTY_KEY);
	}
	public static void SetLevelMistakes(int mistakes){
		PlayerPrefs.SetInt(MISTAKES_KEY,mistakes);
	}

	public static int GetLevelMistakes(){
		return PlayerPrefs.GetInt(MISTAKES_KEY);
	}

	/// <summary>
	/// The key is the base plus the story number, so story 2 uses "checkpoint2". A stored 0 and a
	/// missing key both mean no checkpoint, as TextController's Start treats it.
	/// </summary>
	public static void SetCheckpoint(int story, int build){
		PlayerPrefs.SetInt(CHECKPOINT_KEY+story, build);
	}

	public static int GetCheckpoint(int story){
		return PlayerPrefs.GetInt(CHECKPOINT_KEY+story);
	}

	/// <summary>
	/// Stores the story number itself as the marker, and IsStoryComplete compares the value it
	/// reads with that number. Since a missing key reads as 0, story 0 counts as complete even
	/// before this is called.
	/// </summary>
	public static void SetStoryComplete(int story){
		PlayerPrefs.SetInt(STORY_COMPLETE+story,story);
		Debug.Log("SETTING STORY "+story+"COMPLETE");
	}
	public static bool IsStoryComplete(int story){
		int complete = PlayerPrefs.GetInt(STORY_COMPLETE +story);
		bool storyComplete = false;
		if (complete == story){
			storyComplete = true;
			return storyComplete;	
		}
		return storyComplete;
	}

	public static void SetLife(int life){
		PlayerPrefs.SetInt(LIFE, life);
	}
	public static int GetLife(){
		return PlayerPrefs.GetInt(LIFE);
	}
	public static void SetHint(int hints){
		PlayerPrefs.SetInt(HINT,hints);
	}

	public static int GetHint(){
		return PlayerPrefs.GetInt(HINT);
	}

	/// <summary>
	/// Removes only the checkpoint key; completion and used-hint entries stay.
	/// </summary>
	public static void DeleteStoryPref(int storykey){
		PlayerPrefs.DeleteKey(CHECKPOINT_KEY+storykey);
	}
	public static void SetAnswerPack(){
		PlayerPrefs.SetInt(ANSWERS_PACK,1);
	}

	public static bool CheckIfHasAnswerPack(){
		bool hasAnswerPack = false;
		if (PlayerPrefs.GetInt(ANSWERS_PACK).Equals(1))
		{
			hasAnswerPack =  true;
		}
		return hasAnswerPack;
	}

	public static void SetAnswersAvail(int answer){
		PlayerPrefs.SetInt(ANSWERS,answer);
	}

	public static int GetAnswersAvail(){
		return PlayerPrefs.GetInt(ANSWERS);
	}

	/// <summary>
	/// Keys join base, story and position with no separator, so story 2 and position 5 give
	/// "hint25".
	/// </summary>
	public static void SetUsedHints(int story, int pos,int usedHints){
		PlayerPrefs.SetInt(HINT_KEY+story+pos,usedHints);
	}
	public static int GetUsedHints(int story, int pos){
		return PlayerPrefs.GetInt(HINT_KEY+story+pos);
	}

	public static void BuyStoryEnding(){
		PlayerPrefs.SetInt(ENDING,1);
	}

	public static bool HasStoryEnding(){
		return PlayerPrefs.GetInt(ENDING).Equals(1);
	}
	public static void SetChapterStoryPack(){
		PlayerPrefs.SetInt(STORY_PACK,1);
	}
	
	public static bool HasStoryPack(){
		return PlayerPrefs.GetInt(STORY_PACK).Equals(1);
	}

	public static void SetUsedAnswer(int story, int pos){
		PlayerPrefs.SetInt(GETUSED_ANSWERS+story+pos, 1);
	}

	public static bool GetUsedAnswer(int story, int pos){
		return PlayerPrefs.GetInt(GETUSED_ANSWERS+story+pos).Equals(1);
	}

}
