/*
 * Checks the combat rules: damage by tag for enemy, boss and player, skill mana costs, skill
 * buttons unlocking with progress, and enemy waves in level 8 and endless mode. The Table helper
 * reloads a fresh scene for each row, so earlier hits cannot affect later ones. Mana is set
 * through reflection on the fighter's public manaPoints field. Skills are fired with SendMessage
 * on the "Player" object.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests : GameTest
{
	// Each tag's damage, each on a fresh scene so that no hit falls in another's safe half second.
	static void Table(Action load, Func<GameObject> target, Func<float> health, (string tag, float damage)[] table)
	{
		foreach ((string tag, float damage) in table)
		{
			load();
			float before = health();
			Hit(target(), tag);
			// Floats are compared exactly, and the tag is passed as the failure message to name
			// the row.
			Assert.True(before - damage == health(), tag);
		}
	}

	[Fact]
	public void DamageTablesByTag()
	{
		Table(() => Play(1), () => Find("Enemy1"), () => Find("Enemy1").GetComponent<EnemyController>().defaultHealth, new[] {
			("PlayerOneAttack", 20f), ("PlayerHandAttack", 15f), ("Blast", 150f), ("PlayerJumpAttack", 150f), ("BlueBullet", 25f), ("Laser", 20f),
			("StickmanNinjaNormal", 15f), ("StickmanNinjaSplash", 30f), ("StickmanNinja360", 40f), ("StickmanNinjaKnife", 70f),
			("StickmanNinjaRotate", 200f), ("EnemyHandAttack", 0f) });
		Play(1);
		Hit(Find("Enemy1"), "Laser");
		// A Laser hit also puts the enemy into its dizzy animator state.
		Assert.Equal("EnemyDizzy", Find("Enemy1").GetComponent<Animator>().state);
		Play(1);
		// At x 10 on the floor, a Blast leaves 63 health rather than taking the table's flat 150.
		Find("Enemy1").transform.position = new Vector3(10, Host.Floor, 0);
		Hit(Find("Enemy1"), "Blast");
		Assert.Equal(63, Find("Enemy1").GetComponent<EnemyController>().defaultHealth);

		Action boss = () =>
		{
			// The boss starts inactive in the endless scene, so it is activated by hand and given
			// one frame.
			Load("EndlessMode");
			Find("Boss").SetActive(true);
			Host.Frame();
		};
		Table(boss, () => Find("Boss"), () => Find<BossController>().defaultHealth, new[] {
			("PlayerOneAttack", 15f), ("PlayerHandAttack", 10f), ("Blast", 150f), ("PlayerJumpAttack", 150f), ("BlueBullet", 25f), ("Laser", 20f),
			("StickmanNinjaNormal", 20f), ("StickmanNinjaSplash", 30f), ("StickmanNinja360", 40f), ("StickmanNinjaKnife", 30f),
			("StickmanNinjaRotate", 200f) });

		// Ninja with sound on, so the last hurt clip played can be checked after the player table.
		GameValues.IsSound = true;
		GameValues.IsNinja = true;
		Table(() => Play(1, true), () => Find("Player"), Health, new[] {
			("Blast", 0f), ("EnemyHandAttack", 15f), ("EnemyKichAttack", 30f), ("EnemyKnifeAttack", 45f), ("EnemyBullet", 40f), ("EnemyNinjaNormal", 30f),
			("EnemyNinjaSplash", 35f), ("EnemyNinjaSplash2", 40f), ("EnemyBomb", 100f), ("BossAttack", 40f), ("BossBomb", 110f) });
		Assert.Equal("sfx_ninja_hurt", Find("Player").GetComponent<AudioSource>().clip.name);
	}

	[Fact]
	public void SkillsCostTheirManaAndTooLittleFlashesIt()
	{
		// Each row gives the character, the SendMessage name and the exact mana cost of that
		// skill.
		foreach ((bool ninja, string skill, float cost) in new[] { (false, "ButtonKichAttack", 40f), (false, "ButtonShootAttack", 50f),
			(false, "ButtonLaserAttack", 110f), (false, "ButtonBlastAttack", 300f), (true, "ButtonSplashAttack", 60f), (true, "Button360Attack", 80f),
			(true, "ButtonRotateAttack", 320f), (true, "ButtonKnifeAttack", 110f) })
		{
			Play(1, ninja);
			MonoBehaviour fighter = ninja ? Find<StickmanNinjaController>() : Find<PlayerController>();
			var mana = fighter.GetType().GetField("manaPoints");
			// One point short: the skill is refused, mana is unchanged, and txtMana plays
			// MPDisplay.
			mana.SetValue(fighter, cost - 1);
			Find("Player").SendMessage(skill);
			Assert.Equal(cost - 1, mana.GetValue(fighter));
			Assert.Equal("MPDisplay", Find("txtMana").GetComponent<Animator>().state);
			mana.SetValue(fighter, cost);
			Find("Player").SendMessage(skill);
			// Exactly enough mana drains to zero.
			Assert.True(0f.Equals(mana.GetValue(fighter)), skill);
		}
	}

	[Fact]
	public void SkillButtonsUnlockWithTheLevelsDone()
	{
		// Stickman with 4 unlocked shows two buttons, shoot and laser, but not blast. The Ninja's
		// buttons start at 10 unlocked.
		foreach ((bool ninja, int unlocked, int shown) in new[] { (false, 1, 0), (false, 2, 1), (false, 3, 1), (false, 4, 2), (false, 5, 2),
			(false, 6, 3), (true, 9, 0), (true, 10, 1), (true, 11, 2), (true, 12, 2), (true, 13, 3) })
		{
			PlayerPrefs.SetInt("LevelUnlocked", unlocked);
			Play(1, ninja);
			string[] buttons = ninja ? new[] { "btnSplash360Attack", "btnKnifeAttack", "btnRotateAttack" } : new[] { "btnShootAttack", "btnLaserAttack", "btnBlastAttack" };
			// The first `shown` buttons must be visible and every later one hidden.
			Assert.True(buttons.Take(shown).All(Shown) && !buttons.Skip(shown).Any(Shown), unlocked + " unlocked");
		}
	}

	// Level 8 starts two enemies and brings them two at a time.
	[Fact]
	public void WavesComeTwoAtATimeWhenEnemyAppearIsTwo()
	{
		Play(8);
		Assert.True(Shown("Enemy1") && Shown("Enemy2") && !Shown("Enemy3"));
		// Removing one of the first pair brings in the next pair, Enemy3 and Enemy4.
		Hit(Find("Enemy2"), "Blast");
		Assert.True(RunUntil(2, () => Shown("Enemy3")));
		Assert.True(Shown("Enemy4") && !Shown("Enemy5"));
	}

	[Fact]
	public void EndlessModeGrowsToTwoThenThreeEnemiesAndTheBossTakesTheThirdPlace()
	{
		Load("EndlessMode");
		// Counts only active objects tagged Enemy.
		Func<GameObject[]> enemies = () => Engine.objects.Where(o => o.activeSelf && o.tag == "Enemy").ToArray();
		Assert.Equal(new[] { "Endless0" }, enemies().Select(o => o.name));
		Kill(Find("Endless0"));
		// After its kill, Endless0 is back with 65 health.
		Assert.Equal(65, Find("Endless0").GetComponent<EnemyController>().defaultHealth);
		Assert.Single(enemies());
		Kill(enemies()[0]);
		Assert.Equal(2, enemies().Length);
		// Alternates between the two places, so both advance.
		for (int i = 0; i < 4; i++)
			Kill(enemies()[i % 2]);
		Assert.Equal(3, enemies().Length);
		Assert.True(Shown("Endless7"));
		Kill(Find("Endless7"));
		// Killing Endless7 hands the third place to the boss, and killing the boss gives it back
		// to a regular enemy.
		Assert.True(Shown("Boss") && !Shown("Endless7"));
		Kill(Find("Boss"));
		Assert.False(Shown("Boss"));
		Assert.Equal(3, enemies().Length);
		// The second place's draw reaches its last kind, the splash enemy; after the boss, the third's reaches the bomb enemy.
		for (int i = 0; i < 40 && !Shown("Endless6"); i++)
			Kill(Find(new[] { "Endless2", "Endless4", "Endless5" }.First(Shown)));
		Assert.True(Shown("Endless6"));
		for (int i = 0; i < 40 && !Shown("Endless8"); i++)
			Kill(Find(Shown("Boss") ? "Boss" : "Endless7"));
		Assert.True(Shown("Endless8"));
	}
}
