// Plays the game as a player would, from the logo to the exit, through the scenes built in Scenes.cs, tapping the
// handlers that the scenes' buttons call, and prints what the screen shows at each step.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	/// <summary>
	/// Say prints these keys with its own defaults: Sound is read as a float with default 1,
	/// LevelUnlocked as an int with default 1, and the rest as ints with default 0.
	/// </summary>
	static readonly string[] prefs = { "Sound", "IsNinja", "LevelUnlocked", "LevelStart1", "LevelStart2", "EndlessMode" };
	/// <summary>
	/// The last prefs line Say built; it starts empty, so the first Say always prints the prefs and
	/// later ones print them only when a value changed.
	/// </summary>
	static string shown = "";

	public static void Main()
	{
		// Scenes must be registered first, because LoadLevel only sets Engine.next and the next
		// frame builds the scene by looking up its name in Engine.scenes.
		Scenes.Register();
		Application.LoadLevel("Logo");
		Scene("MainMenu");
		Find<MainMenuController>().OpenLevelsPanel();
		Say("tap Play: levels panel " + (Host.Find("panelLevels").activeSelf ? "open" : "closed")
			+ ", level 2 " + (Host.Find("imgLevelLock-2").activeSelf ? "locked" : "open"));
		// Picks the level-1 button among the menu's LevelSelection components; First throws if
		// there is none.
		Engine.objects.Select(o => o.GetComponent<LevelSelection>()).First(l => l != null && l.level == 1).GoLevel();
		Scene("Level1");
		Say(Host.Find("txtLevel").GetComponent<Text>().text);
		Fight(60);
		Dialog();

		Find<UIInGameController>().NextLevel();
		Scene("Level2");
		Say("the player does not fight back");
		Host.Run(90, () => Host.Find("restartDialog").activeSelf);
		Dialog();

		Find<UIInGameController>().AcceptBackToMenu();
		Scene("MainMenu");
		Find<MainMenuController>().GoEnedlessMode();
		Scene("EndlessMode");
		Fight(30);
		Say("the player stops fighting and backs off to x -6.5, where enemies from both sides reach it and the falling health items do not");
		Find<PlayerController>().ButtonMoveLeftDown();
		Host.Run(10, () => Find<PlayerController>().transform.position.x < -6.5f);
		Find<PlayerController>().ButtonMoveLeftUp();
		Host.Run(120, () => Host.Find("restartDialog").activeSelf);
		Dialog();
		Say(Host.Find("txtEnemyKilled").GetComponent<Text>().text + ", " + Host.Find("txtEnemyBest").GetComponent<Text>().text);

		Find<UIInGameController>().AcceptBackToMenu();
		Scene("MainMenu");
		Find<MainMenuController>().OpenExitGame();
		Say("tap Exit: exit panel " + (Host.Find("panelExit").activeSelf ? "open" : "closed"));
		Find<MainMenuController>().AcceptExitGame();
		Host.Run(1);
		Say("the game has quit: " + Engine.quit);
	}

	static T Find<T>() where T : class { return Host.Find<T>(); }

	static void Scene(string name)
	{
		// Waits up to five seconds of real time for the frame that swaps scenes. The extra 0.1 s,
		// about five frames at the 0.02 s step, lets the new scene's Start and a few Updates run
		// before its UI is read.
		Host.Run(5, () => Application.loadedLevelName == name);
		Host.Run(0.1f);
		Say("scene " + Application.loadedLevelName);
	}

	// Turns to the nearest enemy, taps the hand attack, and the kick once there is mana for it, until the dialog shows
	// or the time is up.
	static void Fight(float seconds)
	{
		DateTime end = DateTime.Now + TimeSpan.FromSeconds(seconds);
		while (DateTime.Now < end && !Host.Find("restartDialog").activeSelf)
		{
			PlayerController pc = Find<PlayerController>();
			Transform me = pc.transform;
			GameObject enemy = Engine.objects.Where(o => o.activeSelf && o.tag == "Enemy")
				.OrderBy(o => Math.Abs(o.transform.position.x - me.position.x)).FirstOrDefault();
			// A rotation.y of 0 means the player faces right, as in Host's carry offset. For
			// example, with the enemy to the left and rotation.y 0, the two sides differ, so the
			// player turns. One frame with the move button down is enough to turn it.
			if (enemy != null && (enemy.transform.position.x < me.position.x) != (me.rotation.y != 0))
			{
				if (enemy.transform.position.x < me.position.x) pc.ButtonMoveLeftDown(); else pc.ButtonMoveRightDown();
				Host.Frame();
				pc.ButtonMoveLeftUp();
				pc.ButtonMoveRightUp();
			}
			// The kick is used only at 40 mana or more; otherwise the hand attack is tapped, and
			// about 15 frames pass before the next tap.
			if (pc.manaPoints >= 40) pc.ButtonKichAttack();
			else pc.ButtonHandAttack();
			Host.Run(0.3f);
		}
	}

	static void Dialog()
	{
		// Counts how many of the three star objects are active.
		int stars = new[] { "start1", "start2", "start3" }.Count(s => Host.Find(s).activeSelf);
		Say("dialog '" + Host.Find("txtTitle").GetComponent<Text>().text + "', " + Host.Find("txtCurrentTime").GetComponent<Text>().text
			+ (Host.Find("iconVictory").activeSelf ? ", stars " + stars : ""));
	}

	static void Say(string text)
	{
		string now = string.Join(" ", prefs.Select(p => p + "=" + (p == "Sound" ? "" + PlayerPrefs.GetFloat(p, 1) : "" + PlayerPrefs.GetInt(p, p == "LevelUnlocked" ? 1 : 0))));
		Console.WriteLine("> " + text + (now != shown ? "   [PlayerPrefs " + now + "]" : ""));
		shown = now;
	}
}
