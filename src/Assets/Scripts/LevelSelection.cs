/*
 * Drives one level button on the level selection screen. Start reads this level's saved value and
 * the highest unlocked level from PlayerPrefs. An unlocked level shows its button and one of four
 * images chosen by that value. A locked level hides the images and label and shows the lock.
 * GoLevel records the level in GameValues and loads its scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelection : MonoBehaviour {

    public int level;
    /// <summary>
    /// Saved under "LevelStart" plus the level number, 0 by default; CheckStart shows the matching
    /// image for values 0 to 3.
    /// </summary>
    int start;

	public GameObject imgStart0;
	public GameObject imgStart1;
	public GameObject imgStart2;
	public GameObject imgStart3;

	public GameObject imgLevelLock;
	public GameObject btnClick;

    public Text txtLevel;




	void Start () {

		start = PlayerPrefs.GetInt ("LevelStart" + level, 0);

        int levelUnlock = PlayerPrefs.GetInt("LevelUnlocked", 1);

        // Level 1 is always open, because "LevelUnlocked" defaults to 1.
        if (level <= levelUnlock)
        {
            imgLevelLock.SetActive(false);
            btnClick.SetActive(true);

            CheckStart();
        }
        else
        {
            imgStart0.SetActive(false);
            imgStart1.SetActive(false);
            imgStart2.SetActive(false);
            imgStart3.SetActive(false);

            txtLevel.enabled = false;
            imgLevelLock.SetActive(true);
            btnClick.SetActive(false);
        }
	}

    /// <summary>
    /// Values outside 0 to 3 match no case and leave the four images as they are.
    /// </summary>
    void CheckStart ()
    {
        switch (start)
        {

            case 0:
                imgStart0.SetActive(true);
                imgStart1.SetActive(false);
                imgStart2.SetActive(false);
                imgStart3.SetActive(false);

                break;

            case 1:
                imgStart0.SetActive(false);
                imgStart1.SetActive(true);
                imgStart2.SetActive(false);
                imgStart3.SetActive(false);

                break;

            case 2:
                imgStart0.SetActive(false);
                imgStart1.SetActive(false);
                imgStart2.SetActive(true);
                imgStart3.SetActive(false);

                break;


            case 3:
                imgStart0.SetActive(false);
                imgStart1.SetActive(false);
                imgStart2.SetActive(false);
                imgStart3.SetActive(true);

                break;



        }
    }

    /// <summary>
    /// Scene names are "Level" plus the number, with an "A" suffix when the ninja is selected; for
    /// example, level 3 loads "Level3A" for the ninja.
    /// </summary>
    public void GoLevel ()
    {
        GameValues.level = level;
        GameValues.IsEndlessMode = false;

        if (GameValues.IsNinja)
        {
            Application.LoadLevel ("Level" + level +"A");
        }
        else
        {
            Application.LoadLevel("Level" + level);
        }
    }
}
