/*
 * Runs the in-game UI. It shows the level title for 3.5 s, plays the music chosen by
 * GameValues.IsNinja when sound is on, and opens a pause menu that sets Time.timeScale to 0 and
 * pauses audio. Escape and application pause both go through OpenIGM and CloseIGM. The restart and
 * back-to-menu dialogs each swap places with the pause dialog. The sound setting is written to
 * both PlayerPrefs "Sound" and GameValues.IsSound.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class UIInGameController : MonoBehaviour {

private bool IsIGM = false;
public GameObject btnIgm;
public GameObject dlgIgm;
public GameObject dlgBackMM;
public GameObject dlgRestartGame;
public GameObject blurScreen;
public Button btnSoundOn;
public Button btnSoundOff;
public Text txtLevel;

public AudioClip music_ninja;
public AudioClip music_stickman;
private DateTime txtTime;

	void Start () {
		// The timeScale is reset here because the pause menu sets it to 0, and RestartGame reloads
		// the scene without restoring it.
		Time.timeScale = 1.0f;
		IsIGM = false;
		if(!GameValues.IsEndlessMode){
			txtLevel.text = "LEVEL "+GameValues.level;
		}else{
			txtLevel.text = "START";
		}
		// The title deadline uses DateTime, so the title still hides on time while the game is
		// paused.
		txtTime = DateTime.Now + TimeSpan.FromSeconds(3.5f);
		if(GameValues.IsSound){
			btnSoundOn.image.color = Color.green;
			btnSoundOff.image.color = Color.gray;
			if(GameValues.IsNinja){
				GetComponent<AudioSource>().PlayOneShot(music_ninja);
			}else{
				GetComponent<AudioSource>().PlayOneShot(music_stickman);
			}
		}else{
			btnSoundOn.image.color = Color.gray;
			btnSoundOff.image.color = Color.green;
		}
		StartApp.StartAppWrapper.addBanner(StartApp.StartAppWrapper.BannerType.AUTOMATIC, StartApp.StartAppWrapper.BannerPosition.TOP);
	}

	void Update () {
		if(DateTime.Now>txtTime){
			txtLevel.enabled = false;
		}
		// With the menu open, Escape backs out of whichever dialog is showing. Otherwise it opens
		// the menu, but only while the pause button is visible.
		if(Input.GetKeyDown(KeyCode.Escape)){
			if(IsIGM){
				if(dlgIgm.activeSelf){
					CloseIGM();
				}
				if(dlgRestartGame.activeSelf){
					DontRestartGame();
				}
				if(dlgBackMM.activeSelf){
					DontBackMM();
				}
			}else{
				if(!dlgIgm.activeSelf){
					if(btnIgm.activeSelf){
						OpenIGM();
					}
				}
			}
		}
	}

	/// <summary>
	/// Runs on both pausing and resuming, and opens the menu whenever the pause button is visible,
	/// whatever pauseStatus is.
	/// </summary>
	void OnApplicationPause(bool pauseStatus){
		if(btnIgm.activeSelf){
			OpenIGM();
		}
	}

	public void OpenRestartGame(){
		dlgRestartGame.SetActive(true);
		dlgIgm.SetActive(false);
	}

	public void DontRestartGame(){
		dlgRestartGame.SetActive(false);
		dlgIgm.SetActive(true);
	}

	public void RestartGame(){
		btnIgm.SetActive(true);
		Application.LoadLevel(Application.loadedLevelName);
	}
		
	/// <summary>
	/// Scene names come from the incremented level: from level 3 this loads "Level4A" in ninja mode
	/// and "Level4" otherwise.
	/// </summary>
	public void NextLevel(){
		GameValues.level++;
		if(GameValues.IsNinja){
			Application.LoadLevel("Level"+GameValues.level+"A");
		}else{
			Application.LoadLevel("Level"+GameValues.level);
		}
	}

	public void SoundOn(){
		btnSoundOn.image.color = Color.green;
		btnSoundOff.image.color = Color.gray;
		PlayerPrefs.SetFloat("Sound",1);
		GameValues.IsSound = true;
		GetComponent<AudioSource>().Play();
		if(GameValues.IsNinja){
			GetComponent<AudioSource>().PlayOneShot(music_ninja);
		}else{
			GetComponent<AudioSource>().PlayOneShot(music_stickman);
		}
	}

	public void SoundOff(){
		btnSoundOn.image.color = Color.gray;
		btnSoundOff.image.color = Color.green;
		PlayerPrefs.SetFloat("Sound",0);
		GameValues.IsSound = false;
		GetComponent<AudioSource>().Stop();
	}

	public void OpenIGM(){
		IsIGM = true;
		Time.timeScale = 0f;
		btnIgm.SetActive(false);
		dlgIgm.SetActive(true);
		blurScreen.SetActive(true);
		GetComponent<AudioSource>().Pause();
		// Counts every time the menu opens.
		GameValues.adsCount++;
	}	

	public void CloseIGM(){
		IsIGM = false;
		btnIgm.SetActive(true);
		dlgIgm.SetActive(false);
		blurScreen.SetActive(false);
		Time.timeScale = 1.0f;
		GetComponent<AudioSource>().UnPause();
	}

	public void OpenBackMainMenu(){
		dlgIgm.SetActive(false);
		dlgBackMM.SetActive(true);
	}

	public void DontBackMM(){
		dlgBackMM.SetActive(false);
		dlgIgm.SetActive(true);
	}

	/// <summary>
	/// The timeScale is restored first, because the pause menu left it at 0 and the main menu would
	/// otherwise load frozen.
	/// </summary>
	public void AcceptBackToMenu(){
		Time.timeScale = 1.0f;
		StartApp.StartAppWrapper.removeBanner(StartApp.StartAppWrapper.BannerPosition.TOP);
		Application.LoadLevel("MainMenu");
	}
}
