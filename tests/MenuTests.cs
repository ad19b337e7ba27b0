/*
 * Drives the main menu and the Logo scene through the test harness and checks what the player sees
 * and what is stored. Each test sets PlayerPrefs or GameValues first and then loads a scene,
 * because the menu reads them on load: the Ninja test clears IsNinja in memory and gets it back
 * from the stored "IsNinja" after a reload. Menu actions are called straight on MainMenuController
 * or LevelSelection. Results are read back from shown objects, the audio source, PlayerPrefs and
 * the Engine's quit flag.
 */
using System;
using System.Linq;
using StartApp;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
	/// <summary>
	/// Looked up on every call, so after a Load it returns the controller of the new scene.
	/// </summary>
	static MainMenuController Menu() { return Find<MainMenuController>(); }
	/// <summary>
	/// First throws if no LevelSelection in the scene has level n; objects without the component
	/// give null and are skipped.
	/// </summary>
	static LevelSelection Level(int n) { return Engine.objects.Select(o => o.GetComponent<LevelSelection>()).First(l => l != null && l.level == n); }

	[Fact]
	public void LogoLoadsTheMainMenuOnceATenthOfASecondHasPassed()
	{
		Load("Logo");
		DateTime start = DateTime.Now;
		Assert.True(RunUntil(2, () => Application.loadedLevelName == "MainMenu"));
		// Allows 0.07 seconds rather than a full tenth, which leaves some slack for timing.
		Assert.True(DateTime.Now - start >= TimeSpan.FromSeconds(0.07));
	}

	[Fact]
	public void SoundSettingIsReadSavedShownAndPlayed()
	{
		// Stored before Load so the menu starts muted.
		PlayerPrefs.SetFloat("Sound", 0);
		Load("MainMenu");
		AudioSource music = Menu().GetComponent<AudioSource>();
		Assert.False(GameValues.IsSound);
		Assert.True(Shown("btnSoundOff") && !Shown("btnSoundOn"));
		Assert.False(music.isPlaying);

		Menu().SoundOn();
		Assert.True(GameValues.IsSound);
		Assert.Equal(1, PlayerPrefs.GetFloat("Sound"));
		Assert.True(Shown("btnSoundOn") && !Shown("btnSoundOff"));
		Assert.Equal("music_mainmenu", music.clip.name);
		Assert.True(music.isPlaying);

		Menu().SoundOff();
		// The default of 1 means a missing key fails the check; only a stored 0 passes.
		Assert.Equal(0, PlayerPrefs.GetFloat("Sound", 1));
		Assert.False(music.isPlaying);
	}

	[Fact]
	public void PanelsOpenAndCloseAndTheBackKeyFollowsThem()
	{
		Load("MainMenu");
		string[] buttons = { "btnPlay", "btnEndless", "btnCharacters", "btnSound" };
		// With no panel open, Escape opens the exit panel over a blur and hides all four main
		// buttons; a second Escape restores them.
		Escape();
		Assert.True(Shown("panelExit") && Shown("blurScreen"));
		Assert.DoesNotContain(buttons, Shown);
		Escape();
		Assert.False(Shown("panelExit"));
		Assert.All(buttons, b => Assert.True(Shown(b)));

		Menu().OpenLevelsPanel();
		Assert.True(Shown("panelLevels"));
		// Escape from the levels panel only closes it and does not go on to open the exit panel.
		Escape();
		Assert.False(Shown("panelLevels") || Shown("panelExit"));

		Menu().OpenCharactersPanel();
		Menu().OpenStickmanSkills();
		// The skills panel replaces the characters panel, and Escape steps back to it.
		Assert.True(Shown("panelStickmanSkills") && !Shown("panelCharacters"));
		Escape();
		Assert.True(Shown("panelCharacters") && !Shown("panelStickmanSkills"));
		Menu().SelectCharacters();
		Assert.False(Shown("panelCharactersSelect"));

		Menu().OpenExitGame();
		Menu().AcceptExitGame();
		Assert.True(Engine.quit);
	}

	[Fact]
	public void NinjaIsChosenOnlyOnceLevelEightIsUnlockedAndTheChoiceIsRestored()
	{
		// With 7 levels unlocked the Ninja is still locked, so SelectNinja changes neither the
		// flag nor the button colour.
		PlayerPrefs.SetInt("LevelUnlocked", 7);
		Load("MainMenu");
		Assert.True(Shown("txtNinjaUnlock"));
		Menu().SelectNinja();
		Assert.False(GameValues.IsNinja);
		Assert.Equal(Color.white, Menu().btnNinja.color);

		PlayerPrefs.SetInt("LevelUnlocked", 8);
		Load("MainMenu");
		Assert.False(Shown("txtNinjaUnlock"));
		Menu().OpenCharactersPanel();
		Menu().SelectNinja();
		Menu().SelectCharacters();
		Assert.True(GameValues.IsNinja);
		Assert.Equal(Color.yellow, Menu().btnNinja.color);
		Assert.Equal(1, PlayerPrefs.GetInt("IsNinja"));

		// Cleared only in memory, so the reload has to restore it from the stored preference.
		GameValues.IsNinja = false;
		Load("MainMenu");
		Assert.True(GameValues.IsNinja);
		Menu().SelectStickman();
		Menu().SelectCharacters();
		Assert.False(GameValues.IsNinja);
		Assert.Equal(0, PlayerPrefs.GetInt("IsNinja", 1));
	}

	[Fact]
	public void LevelSelectShowsStarsAndLocksAndLoadsTheCharactersLevel()
	{
		// With 3 unlocked, level 4 is locked. LevelStart1 = 2 shows imgStart2-1. LevelStart2 = 3
		// shows imgStart3-2. Level 3 has no stored stars and shows imgStart0-3.
		PlayerPrefs.SetInt("LevelUnlocked", 3);
		PlayerPrefs.SetInt("LevelStart1", 2);
		PlayerPrefs.SetInt("LevelStart2", 3);
		Load("MainMenu");
		Assert.True(Shown("imgStart2-1") && !Shown("imgStart0-1") && !Shown("imgStart3-1"));
		Assert.True(Shown("imgStart3-2") && Shown("btnClick-2") && !Shown("imgLevelLock-2"));
		Assert.True(Shown("imgStart0-3") && Shown("btnClick-3"));
		Assert.True(Shown("imgLevelLock-4") && !Shown("btnClick-4") && !Shown("imgStart0-4"));
		Assert.False(Find("txtLevel-4").GetComponent<Text>().enabled);

		Level(2).GoLevel();
		// The scene change is checked only after one more frame.
		Host.Frame();
		Assert.Equal("Level2", Application.loadedLevelName);
		Assert.Equal(2, GameValues.level);
		Assert.False(GameValues.IsEndlessMode);

		GameValues.IsNinja = true;
		Load("MainMenu");
		Level(3).GoLevel();
		Host.Frame();
		// With the Ninja chosen, the same level loads the "A" variant of its scene.
		Assert.Equal("Level3A", Application.loadedLevelName);
	}

	[Fact]
	public void EndlessModeIsEnteredWithTheChosenCharacter()
	{
		Load("MainMenu");
		Menu().GoEnedlessMode();
		Host.Frame();
		Assert.True(GameValues.IsEndlessMode);
		Assert.Equal("EndlessMode", Application.loadedLevelName);
		Assert.NotNull(Find<PlayerController>());

		GameValues.IsNinja = true;
		Load("MainMenu");
		Menu().GoEnedlessMode();
		Host.Frame();
		Assert.Equal("EndlessModeA", Application.loadedLevelName);
		Assert.NotNull(Find<StickmanNinjaController>());
	}

	[Fact]
	public void BackButtonLoadsAnAdAndQuitsWhenNoExitAdShows()
	{
		Load("MainMenu");
		// Opening the menu loads exactly one ad.
		Assert.Equal(1, StartAppWrapper.adsLoaded);
		// Releasing Escape when no exit ad shows quits after one frame.
		Input.Release(KeyCode.Escape);
		Host.Frame();
		Assert.True(Engine.quit);
	}
}
