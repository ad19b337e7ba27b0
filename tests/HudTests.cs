/*
 * HUD tests check health, the end dialog, stars and saved progress, ads, the in-game menu and
 * sound. Most of them hand contacts to the player or call UIInGameController and HUDController
 * methods. They then read what the screen objects show, PlayerPrefs and the StartAppWrapper
 * counters.
 */
using System;
using System.Linq;
using System.Reflection;
using StartApp;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HudTests : GameTest
{
	// Five bomb hits, each after the last one's safe half second, and the dying clip's end.
	static void Defeat()
	{
		for (int i = 0; i < 5; i++)
		{
			Hit(Find("Player"), "BossBomb");
			// 0.55 s clears the half second in which a new hit is ignored, so each of the five
			// bombs counts.
			Run(0.55f);
		}
		// The holding Die clip fires RestartGame 1 s in, within the two seconds.
		Assert.True(RunUntil(2, () => Shown("restartDialog")));
	}

	static int Stars() { return new[] { "start1", "start2", "start3" }.Count(Shown); }
	static UIInGameController Ui() { return Find<UIInGameController>(); }

	[Fact]
	public void HitsTakeHealthBleedSoundAndLeaveHalfASecondSafe()
	{
		GameValues.IsSound = true;
		Play(1);
		Find("Enemy1").SetActive(false);
		GameObject player = Find("Player");
		Hit(player, "EnemyHandAttack");
		Hit(player, "EnemyHandAttack");
		// The second hit lands inside the safe half second, so only one costs 15: 500 becomes 485.
		Assert.Equal(485, Health());
		Assert.Equal("BloodAttack", Find("bloodShoot").GetComponent<Animator>().state);
		Assert.Equal("sfx_stickman_hurt", player.GetComponent<AudioSource>().clip.name);
		Run(0.6f);
		// After 0.6 s a health item raises health to 499, and the item is put at y 70.
		Hit(player, "HealthItem");
		Assert.Equal(499, Health());
		Assert.Equal(70, Find("healthItem").transform.position.y);
		Assert.Equal("sfx_get_health", player.GetComponent<AudioSource>().clip.name);

		Load("EndlessMode");
		Find("healthItem").transform.position = new Vector3(0, -11, 0);
		// In endless mode, an item dropped to y -11 is back at y 50 after one frame.
		Host.Frame();
		Assert.Equal(50, Find("healthItem").transform.position.y);
	}

	[Fact]
	public void HealthAtZeroShowsTheDefeatDialogAndPauses()
	{
		Play(1);
		Find("Enemy1").SetActive(false);
		Defeat();
		Assert.True(GameValues.PlayerDie && GameValues.IsGameOver);
		Assert.Equal("DEFEATED", Text("txtTitle"));
		Assert.Matches(@"^TIME: 00:0\d$", Text("txtCurrentTime"));
		Assert.True(Shown("iconDefeat") && !Shown("iconVictory") && !Shown("btnNext") && !Shown("btnIGM"));
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void VictoryShowsTimeAndStarsSavesThemAndUnlocksTheNextLevel()
	{
		Play(1);
		Hit(Find("Enemy1"), "Blast");
		Assert.True(RunUntil(2, () => Shown("Enemy2")));
		Run(0.1f);
		Hit(Find("Enemy2"), "Blast");
		Assert.True(RunUntil(3, () => Shown("restartDialog")));
		Assert.Equal("VICTORY", Text("txtTitle"));
		Assert.Matches(@"^TIME: 00:0\d$", Text("txtCurrentTime"));
		Assert.Equal(3, Stars());
		Assert.Equal(3, PlayerPrefs.GetInt("LevelStart1"));
		Assert.Equal(2, PlayerPrefs.GetInt("LevelUnlocked"));
		Assert.Equal(0, Time.timeScale);
	}

	// Stars come from the seconds the level lasted, less the level's number; the best stars stay saved.
	[Fact]
	public void StarThresholdsAndBestStars()
	{
		PlayerPrefs.SetInt("LevelUnlocked", 5);
		FieldInfo startTime = typeof(HUDController).GetField("startTime", BindingFlags.NonPublic | BindingFlags.Instance);
		foreach ((int seconds, int stars, int saved) in new[] { (43, 2, 2), (58, 1, 2), (73, 0, 2), (42, 3, 3) })
		{
			Play(3);
			// Moving the private startTime back makes the level seem to have lasted that many
			// seconds and a half. At level 3, 42 s leaves 39 for 3 stars, 43 leaves 40 for 2, 58
			// gives 1 and 73 gives 0, while the saved best only rises.
			startTime.SetValue(Find<HUDController>(), DateTime.Now - TimeSpan.FromSeconds(seconds + 0.5));
			Find<HUDController>().LevelVictory();
			Assert.Equal(stars, Stars());
			Assert.Equal(saved, PlayerPrefs.GetInt("LevelStart3"));
		}
		Assert.Equal(5, PlayerPrefs.GetInt("LevelUnlocked"));
	}

	[Fact]
	public void BannerAtLevelStartAndAnInterstitialEveryFifthResult()
	{
		Play(1);
		Assert.True(StartAppWrapper.initialized && StartAppWrapper.bannerShown);
		for (int i = 0; i < 4; i++)
		{
			Ui().OpenIGM();
			Ui().CloseIGM();
		}
		// Four menu openings bring adsCount to 4 without showing an ad.
		Assert.Equal(4, GameValues.adsCount);
		Assert.Equal(0, StartAppWrapper.adsShown);
		// A count of 0 ends the level; that result is the fifth count, which shows one
		// interstitial, resets the count and takes the banner down.
		GameValues.enemyNumber = 0;
		Assert.True(RunUntil(1, () => Shown("restartDialog")));
		Assert.Equal(1, StartAppWrapper.adsShown);
		Assert.Equal(0, GameValues.adsCount);
		Assert.False(StartAppWrapper.bannerShown);

		Play(2);
		Assert.True(StartAppWrapper.bannerShown);
		Ui().OpenIGM();
		Ui().OpenBackMainMenu();
		Ui().AcceptBackToMenu();
		// The load asked for applies at the end of the next frame.
		Host.Frame();
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.False(StartAppWrapper.bannerShown);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void InGameMenuPausesRestartsGoesOnAndKeepsTheSound()
	{
		GameValues.IsSound = true;
		Play(1);
		Assert.Equal("LEVEL 1", Text("txtLevel"));
		AudioSource music = Ui().GetComponent<AudioSource>();
		Assert.Equal("music_stickman", music.clip.name);
		Assert.True(RunUntil(4, () => !Find("txtLevel").GetComponent<Text>().enabled));

		// Escape holds the key down for one frame; a first press opens the menu and pauses, and a
		// second press closes it.
		Escape();
		Assert.True(Shown("dlgIgm") && !Shown("btnIGM"));
		Assert.Equal(0, Time.timeScale);
		Assert.True(music.isPaused);
		Escape();
		Assert.True(!Shown("dlgIgm") && Shown("btnIGM"));
		Assert.Equal(1, Time.timeScale);
		Assert.False(music.isPaused);

		Ui().SoundOff();
		// The default of 1 makes this check fail if the Sound key was never written.
		Assert.Equal(0, PlayerPrefs.GetFloat("Sound", 1));
		Assert.Equal(Color.green, Ui().btnSoundOff.image.color);
		Assert.False(music.isPlaying);

		Find("UIInGame").SendMessage("OnApplicationPause", true);
		Assert.True(Shown("dlgIgm"));
		Ui().OpenRestartGame();
		Assert.True(Shown("dlgRestartGame") && !Shown("dlgIgm"));
		Escape();
		Assert.True(Shown("dlgIgm") && !Shown("dlgRestartGame"));
		Ui().OpenRestartGame();
		GameObject before = Find("Player");
		Ui().RestartGame();
		// The reload at the end of this frame clears every object and builds the scene again, so
		// the player is a new object.
		Host.Frame();
		Assert.Equal("Level1", Application.loadedLevelName);
		Assert.NotSame(before, Find("Player"));

		Ui().NextLevel();
		Host.Frame();
		Assert.Equal("Level2", Application.loadedLevelName);
		Assert.Equal(2, GameValues.level);
	}

	[Fact]
	public void SoundControllerPlaysEachOfItsClips()
	{
		Play(1);
		SoundController sound = Find<SoundController>();
		AudioSource source = sound.GetComponent<AudioSource>();
		foreach ((Action call, string clip) in new (Action, string)[] { (sound.SoundStickmanHurt, "sfx_stickman_hurt"),
			(sound.SoundStickmanDie, "sfx_stickman_die"), (sound.SoundStickmanHit, "sfx_hit"), (sound.SoundEnemyDie, "sfx_enemy_die") })
		{
			call();
			Assert.Equal(clip, source.clip.name);
		}
	}

	[Fact]
	public void EndlessGameOverShowsTimeEnemiesDefeatedAndTheBest()
	{
		PlayerPrefs.SetInt("EndlessMode", 1);
		GameValues.IsEndlessMode = true;
		Load("EndlessMode");
		Assert.Equal("START", Text("txtLevel"));
		Kill(Find("Endless0"));
		// The first shown Enemy-tagged object is the one the endless mode brought in after
		// Endless0 died.
		Kill(Engine.objects.First(o => o.activeSelf && o.tag == "Enemy"));
		Defeat();
		Assert.True(GameValues.IsGameOver);
		Assert.Equal("Enemies Defeated: 2", Text("txtEnemyKilled"));
		Assert.Equal("Best: 2", Text("txtEnemyBest"));
		// Two kills beat the saved best of 1, which is then written as 2.
		Assert.Equal(2, PlayerPrefs.GetInt("EndlessMode"));
		Assert.Matches(@"^TIME: 00:0\d$", Text("txtCurrentTime"));
		Assert.Equal(0, Time.timeScale);
	}
}
