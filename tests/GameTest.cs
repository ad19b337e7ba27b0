using System;
using System.Linq;
using System.Reflection;
using StartApp;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a clean game: no objects, no saved settings, GameValues and the ad stand-in as at launch.
public abstract class GameTest
{
	protected GameTest()
	{
		// Engine, time scale and saved settings are process-wide and outlive a test.
		Engine.objects.Clear();
		Engine.quit = false;
		Time.timeScale = 1;
		PlayerPrefs.DeleteAll();
		// Every public static field goes back to its default: 0, false or null.
		foreach (FieldInfo f in typeof(GameValues).GetFields(BindingFlags.Public | BindingFlags.Static).Concat(typeof(StartAppWrapper).GetFields()))
			f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
		Scenes.Register();
	}

	// Loads the scene and runs its first frames: the objects that Start shows start in the next one.
	protected static void Load(string scene)
	{
		Application.LoadLevel(scene);
		Host.Frame();
		Host.Frame();
		Host.Frame();
		Assert.Equal(scene, Application.loadedLevelName);
	}

	// A level as the level select loads it.
	protected static void Play(int level, bool ninja = false)
	{
		GameValues.level = level;
		Load("Level" + level + (ninja ? "A" : ""));
	}

	// The back key, down for one frame.
	protected static void Escape()
	{
		Input.Press(KeyCode.Escape);
		Host.Frame();
	}

	protected static GameObject Find(string name) { return Host.Find(name); }
	protected static T Find<T>() where T : class { return Host.Find<T>(); }
	protected static string Text(string name) { return Find(name).GetComponent<Text>().text; }
	protected static bool Shown(string name) { return Find(name).activeSelf; }
	protected static void Run(float seconds) { Host.Run(seconds); }
	protected static bool RunUntil(float seconds, Func<bool> until) { return Host.Run(seconds, until); }

	// A contact from an attack box of that tag, as the host delivers it.
	protected static void Hit(GameObject target, string tag)
	{
		GameObject attack = new GameObject(tag, typeof(BoxCollider));
		attack.tag = tag;
		// It is kept inactive, so the contact reaches the target only through Host.Hit.
		attack.SetActive(false);
		Host.Hit(target, attack);
	}

	// The enemy's dying clip ends (its EnemyDie event), once all that is shown has started; the endless mode answers.
	protected static void Kill(GameObject enemy)
	{
		// One frame first, so that whatever the dying enemy shows has already started.
		Host.Frame();
		enemy.SendMessage("EnemyDie");
		Host.Frame();
		Host.Frame();
	}

	// The player's health, as its bar shows it.
	protected static float Health() { return Find("healthBar").GetComponent<Image>().rectTransform.offsetMax.x + 500; }
}
