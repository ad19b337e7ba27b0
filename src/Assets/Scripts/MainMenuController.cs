/*
 * Runs the main menu. Start restores the saved sound setting and character choice, and button
 * callbacks open and close overlay panels. Opening a panel shows the blur screen and hides the
 * four main buttons; closing it restores them. IsExit records whether no panel is open, which
 * decides what the Escape key does in Update. The character choice and sound state are written
 * both to GameValues, for other scenes, and to PlayerPrefs, for later sessions.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuController : MonoBehaviour {

	public GameObject btnPlay;
	public GameObject btnEndless;
	public GameObject btnCharacters;
	public GameObject btnSound;
    public GameObject btnSoundOn;
    public GameObject btnSoundOff;

    public GameObject blurScreen;
	public GameObject panelLevels;
	public GameObject panelStickmanSkills;
	public GameObject panelNinjaSkills;
	public GameObject panelCharactersSelect;
	public GameObject panelCharacters;
	public GameObject panelExit;
    public GameObject txtNinjaUnlock;

    public Image btnStickman;
    public Image btnNinja;

    /// <summary>
    /// Highest unlocked level, read from "LevelUnlocked"; the ninja can only be chosen when this is
    /// above 7.
    /// </summary>
    int levelCompleted;

    /// <summary>
    /// True while the plain menu is showing, so Escape opens the exit panel instead of closing a
    /// panel.
    /// </summary>
    bool IsExit;



    public AudioClip music_mainmenu;



	// Use this for initialization
	void Start () {

        // Stored as a float: 1 means on, 0 means off, and a missing key counts as on.
        float soundSetting = PlayerPrefs.GetFloat("Sound", 1); 

        if (soundSetting == 1)
        {
            GetComponent<AudioSource>().PlayOneShot(music_mainmenu);
            SoundOn();
        }
        else
        {
            SoundOff();
        }


        levelCompleted = PlayerPrefs.GetInt("LevelUnlocked", 1);

        // Example: with "LevelUnlocked" at 8, the saved "IsNinja" choice is restored. At 7 or
        // below, the unlock hint stays visible and GameValues.IsNinja is not changed here.
        if (levelCompleted > 7)
        {
            int isNinja = PlayerPrefs.GetInt("IsNinja", 0);

            if (isNinja == 0)
            {
                SelectStickman ();
            }
            else
            {
               SelectNinja ();
            }

            txtNinjaUnlock.SetActive(false);
        }
        else
        {
            txtNinjaUnlock.SetActive(true);
        }

        IsExit = true;


    }
	
	// Update is called once per frame
	void Update () {


        if (Input.GetKeyDown(KeyCode.Escape)) // Seta que o botão pra ser clicado é o botão de voltar do Android ou o ESC
        {
            if (IsExit)
            {
                if (!panelExit.activeSelf)
                {
                    OpenExitGame();
                }
            }
            else
            {
                // Closes whichever of the levels, skills and exit panels is open. The character
                // selection panel is not checked, so Escape leaves it open.
                if (panelLevels.activeSelf)
                {
                    CloseLevelsPanel();
                }

                if (panelNinjaSkills.activeSelf)
                {
                    CloseNinjaSkills();
                }

                if (panelStickmanSkills.activeSelf)
                {
                    CloseStickmanSkills();
                }

                if (panelExit.activeSelf)
                {
                    CloseExitGame();
                }
            }
        }

    }

	public void OpenLevelsPanel ()
	{
        IsExit = false;

        blurScreen.SetActive (true);
		btnPlay.SetActive (false);
		btnEndless.SetActive (false);
		btnCharacters.SetActive (false);
		btnSound.SetActive (false);
		
        panelLevels.SetActive (true);


    }

	public void CloseLevelsPanel ()
	{
        IsExit = true;

        blurScreen.SetActive (false);
		btnPlay.SetActive (true);
		btnEndless.SetActive (true);
		btnCharacters.SetActive (true);
		btnSound.SetActive (true);

        panelLevels.SetActive(false);
    }

	public void OpenCharactersPanel ()
	{
        IsExit = false;

        blurScreen.SetActive (true);
		btnPlay.SetActive (false);
		btnEndless.SetActive (false);
		btnCharacters.SetActive (false);
		btnSound.SetActive (false);

		panelCharactersSelect.SetActive (true);

        // Highlights the current choice. The stickman branch tests GameValues.level rather than
        // levelCompleted, and when neither condition holds the button colours stay as they were.
        if (GameValues.IsNinja)
        {
            btnNinja.color = Color.yellow;
            btnStickman.color = Color.white;
        }
        else if (GameValues.level > 7)
        {
            btnNinja.color = Color.white;
            btnStickman.color = Color.yellow;
        }


    }

    /// <summary>
    /// Saves GameValues.IsNinja as 1 or 0 under "IsNinja", then closes the selection and restores
    /// the main buttons.
    /// </summary>
    public void SelectCharacters()
    {
        if (GameValues.IsNinja)
        {
            PlayerPrefs.SetInt("IsNinja", 1);
        }
        else
        {
            PlayerPrefs.SetInt("IsNinja", 0);
        }

        IsExit = true;

        blurScreen.SetActive(false);
        btnPlay.SetActive(true);
        btnEndless.SetActive(true);
        btnCharacters.SetActive(true);
        btnSound.SetActive(true);

        panelCharactersSelect.SetActive(false);
    }

    /// <summary>
    /// The skill panels swap with panelCharacters and touch neither IsExit nor the main buttons.
    /// </summary>
    public void OpenStickmanSkills ()
	{
		panelCharacters.SetActive (false);
		panelStickmanSkills.SetActive (true);
	}

	public void CloseStickmanSkills ()
	{
		panelCharacters.SetActive (true);
		panelStickmanSkills.SetActive (false);
	}

	public void OpenNinjaSkills ()
	{
		panelCharacters.SetActive (false);
		panelNinjaSkills.SetActive (true);
	}

	public void CloseNinjaSkills ()
	{
		panelCharacters.SetActive (true);
		panelNinjaSkills.SetActive (false);
	}

	/// <summary>
	/// The stickman button is highlighted even when the ninja is locked; the ninja button and
	/// GameValues.IsNinja only change once more than 7 levels are unlocked.
	/// </summary>
	public void SelectStickman ()
	{
        
        btnStickman.color = Color.yellow; 

        if (levelCompleted > 7)
        {
            btnNinja.color = Color.white;
            GameValues.IsNinja = false;
        }
            

    }

	/// <summary>
	/// Does nothing until more than 7 levels are unlocked.
	/// </summary>
	public void SelectNinja ()
	{
        if (levelCompleted > 7)
        {
            btnStickman.color = Color.white;
            btnNinja.color = Color.yellow;
            GameValues.IsNinja = true;
        }
	}

    /// <summary>
    /// Persists the setting, sets GameValues.IsSound for other scripts, and starts the menu music
    /// clip.
    /// </summary>
    public void SoundOn()
    {
        btnSoundOn.SetActive(true);
        btnSoundOff.SetActive(false);

        PlayerPrefs.SetFloat("Sound", 1);
        GameValues.IsSound = true;

        GetComponent<AudioSource>().PlayOneShot(music_mainmenu);
    }


    /// <summary>
    /// Persists the setting, clears GameValues.IsSound, and stops this object's AudioSource.
    /// </summary>
    public void SoundOff()
    {
        btnSoundOn.SetActive(false);
        btnSoundOff.SetActive(true);

        PlayerPrefs.SetFloat("Sound", 0);
        GameValues.IsSound = false;

        GetComponent<AudioSource>().Stop();
    }

    public void OpenExitGame ()
	{
        IsExit = false;

        blurScreen.SetActive(true);
		btnPlay.SetActive (false);
		btnEndless.SetActive (false);
		btnCharacters.SetActive (false);
		btnSound.SetActive (false);

		panelExit.SetActive (true);
	}

	public void CloseExitGame ()
	{
        IsExit = true;

        blurScreen.SetActive(false);
		btnPlay.SetActive (true);
		btnEndless.SetActive (true);
		btnCharacters.SetActive (true);
		btnSound.SetActive (true);

        panelExit.SetActive (false);
	}

	/// <summary>
	/// Application.Quit has no effect when running inside the Unity editor.
	/// </summary>
	public void AcceptExitGame ()
	{
		Application.Quit ();
	}


	/// <summary>
	/// Endless mode leaves GameValues.level unchanged and loads the "A" scene for the ninja.
	/// </summary>
	public void GoEnedlessMode ()
	{

        GameValues.IsEndlessMode = true;

        if (GameValues.IsNinja)
        {
            Application.LoadLevel("EndlessModeA");
        }
        else
        {
            Application.LoadLevel("EndlessMode");
        }


    }
}
