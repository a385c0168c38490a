/*
 * Drives one story button in level select: each frame it locks or unlocks the button and overlay
 * image from the saved lock state for Level. On start a completed story gets the completion sprite
 * and unlocks another level: story 1 unlocks 3, and 3 unlocks 2.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelModal : MonoBehaviour {
    public int Level;
    public Sprite lockSprite;
    public Sprite compSprite;

    float TouchTime;
    float touchTime;

    Text description;
    //taskbar for announcement and launching
    public Image placeholder;
    Button button;

    private void Start()
    {
        button = GetComponent<Button>();

        //Now with one placeholder
        placeholder = placeholder.GetComponent<Image>();

        //check if the story is complete
        if (PlayerPrefsManager.IsStoryComplete(Level))
        {
            button.interactable = true;
            Image s = this.GetComponent<Image>();
            s.sprite = compSprite;
            UnlockLevel();
        }
    }

    void UnlockLevel() {
        switch (Level)
        {
            case 1:
                PlayerPrefsManager.UnlockLevel(3);
                break;
            case 3:
                PlayerPrefsManager.UnlockLevel(2);
                break;
        }
    }

    void LockLevel(int level)
    {
        button.interactable = false;
        placeholder.sprite = lockSprite;
        placeholder.enabled = true;
    }

	void Update() {
        // check if some level is locked, prevent prsess
        if (PlayerPrefsManager.IsLevellocked(Level))
        {
            placeholder.enabled = true;
            placeholder.sprite = lockSprite;
            button.interactable = false;
        }
        else {
            button.interactable = true;
            placeholder.sprite = null;
            placeholder.enabled = false;
        }
    }
}
