/*
 * Fight tests load a level or endless mode through GameTest, press controller buttons or hand
 * contacts straight to OnTriggerEnter, and run real-time 0.02 s frames. They then read health,
 * mana, positions and animator states. Health() adds 500 to the bar's offset, so 485 is an offset
 * of -15.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FightTests : GameTest
{
	static EnemyController Enemy(string name) { return Find(name).GetComponent<EnemyController>(); }
	static Transform Player() { return Find("Player").transform; }

	[Fact]
	public void LevelWavesBringTheNextEnemyWhenOneDies()
	{
		Play(1);
		Assert.Equal(2, GameValues.enemyNumber);
		Assert.True(Shown("Enemy1") && !Shown("Enemy2"));
		// One Blast is enough to end Enemy1; the two seconds cover the EnemyDie clip, whose
		// EnemyDie event comes 0.8 s in.
		Hit(Find("Enemy1"), "Blast");
		Assert.True(RunUntil(2, () => Shown("Enemy2")));
		Assert.Equal(1, GameValues.enemyNumber);
		Assert.Equal(20, Find("Enemy1").transform.position.x);
	}

	[Fact]
	public void StickmanMovesTurnsShootsHitsAndJumps()
	{
		Play(1);
		Find<PlayerController>().ButtonMoveRightDown();
		Run(0.2f);
		Find<PlayerController>().ButtonMoveRightUp();
		Assert.True(Player().position.x > -3.8f);
		// A rotation.y of 0 is the facing that Host treats as right when it carries attack boxes
		// 0.8 ahead of a fighter.
		Assert.Equal(0, Player().rotation.y);

		Find<PlayerController>().manaPoints = 500;
		Find<PlayerController>().ButtonShootAttack();
		// The shot costs 50 of the 500 mana, and the bullet is expected to take 25 of Enemy1's 63
		// health.
		Assert.Equal(450, Find<PlayerController>().manaPoints);
		Assert.False(Find<PlayerController>().btnShootAttack.interactable);
		Assert.True(RunUntil(1, () => Shown("BlueBullet")));
		Assert.True(RunUntil(3, () => !Shown("BlueBullet")));
		Assert.True(Find<PlayerController>().btnShootAttack.interactable);
		Assert.Equal(63 - 25, Enemy("Enemy1").defaultHealth);
		Assert.True(RunUntil(4, () => Find("Enemy1").transform.position.x - Player().position.x < 1.6f));
		Find<PlayerController>().ButtonHandAttack();
		Assert.True(RunUntil(1, () => Enemy("Enemy1").defaultHealth == 63 - 25 - 20));
		Run(0.4f);

		Find<PlayerController>().ButtonJump();
		Run(0.5f);
		Assert.True(Player().position.y > Host.Floor + 1);
		// After 1.2 s more, the floor clamp in Host.Frame has set y to exactly Host.Floor, which
		// is why exact equality can be asserted.
		Run(1.2f);
		Assert.Equal(Host.Floor, Player().position.y);

		Find<PlayerController>().ButtonMoveLeftDown();
		Run(0.2f);
		Assert.True(Player().rotation.y != 0);

		// Engine.Frame runs Update before Host clamps bodies to the floor, so the scripts see y
		// -11 within this one frame.
		Player().position = new Vector3(0, -11, 0);
		Host.Frame();
		Assert.True(GameValues.PlayerDie);
	}

	[Fact]
	public void ManaRegeneratesIsCappedAndGrowsWhenHit()
	{
		Play(1);
		PlayerController pc = Find<PlayerController>();
		Run(1.6f);
		Assert.Equal(29, pc.manaPoints);
		Hit(Find("Player"), "EnemyKichAttack");
		// A kick from an enemy adds 39 mana; the 600 set below is cut back to the 500 cap by the
		// next frame.
		Assert.Equal(29 + 39, pc.manaPoints);
		pc.manaPoints = 600;
		Host.Frame();
		Assert.Equal(500, pc.manaPoints);
		Host.Frame();
		Assert.Equal(-4, Find("manaBar").GetComponent<Image>().rectTransform.offsetMax.x);
	}

	[Fact]
	public void NinjaMovesAttacksAndThrowsTheKnife()
	{
		Play(9, true);
		StickmanNinjaController nc = Find<StickmanNinjaController>();
		nc.ButtonMoveRightDown();
		Run(0.2f);
		nc.ButtonMoveRightUp();
		Assert.True(Player().position.x > -3.8f);

		nc.ButtonNormalAttack();
		Assert.True(Shown("StickmanNinjaNormal"));
		Assert.True(RunUntil(1, () => !Shown("StickmanNinjaNormal")));

		float health = Enemy("Enemy1").defaultHealth;
		nc.manaPoints = 500;
		nc.ButtonKnifeAttack();
		// The knife costs 110 mana and takes 70 health from Enemy1 before it is hidden.
		Assert.Equal(390, nc.manaPoints);
		Assert.True(RunUntil(1, () => Shown("StickmanNinjaKnife")));
		Assert.True(Find("StickmanNinjaKnife").transform.position.x > Player().position.x);
		Assert.True(RunUntil(2, () => !Shown("StickmanNinjaKnife")));
		Assert.True(nc.btnKnifeAttack.interactable);
		Assert.Equal(health - 70, Enemy("Enemy1").defaultHealth);
	}

	[Fact]
	public void EnemyRunsAtThePlayerAttacksTakesDamageAndDies()
	{
		Play(1);
		Run(0.5f);
		Assert.True(Find("Enemy1").transform.position.x < 6);
		Assert.True(Find("Enemy1").transform.rotation.y != 0);
		Assert.True(RunUntil(4, () => Health() < 500));
		Assert.Equal(485, Health());

		EnemyController enemy = Enemy("Enemy1");
		// Both hits land in one frame with no frame between them, taking 63 to 43, 10 each.
		Hit(Find("Enemy1"), "PlayerOneAttack");
		Hit(Find("Enemy1"), "PlayerOneAttack");
		Assert.Equal(43, enemy.defaultHealth);
		Run(0.6f);
		Hit(Find("Enemy1"), "PlayerJumpAttack");
		Assert.True(RunUntil(2, () => enemy.IsNextEnemy));
		Assert.True(enemy.IsDie);
		Assert.Equal(1, GameValues.enemyNumber);
	}

	// Level 4 opens with a shooter, level 5 with a laser, level 9 with a bomb thrower.
	[Fact]
	public void EnemiesAttackBySkillType()
	{
		foreach ((int level, float damage) in new[] { (4, 40f), (5, 40f), (9, 100f) })
		{
			Play(level);
			// Only the opening enemy is left to hurt the player; the level number goes into the
			// failure message.
			for (int i = 2; i <= 7; i++) Find("Enemy" + i).SetActive(false);
			Assert.True(RunUntil(6, () => Health() < 500), "level " + level);
			Assert.Equal(500 - damage, Health());
		}
	}

	[Fact]
	public void BossCyclesSplashBombRotateAndComesBackInEndlessMode()
	{
		Load("EndlessMode");
		Find("Endless0").SetActive(false);
		GameObject boss = Find("Boss");
		boss.SetActive(true);
		List<string> states = new List<string>();
		bool thrown = false, burst = false;
		// This runs after every frame, logging each change of the boss's state until the second
		// BossSplash. Host turns a finished BossSplash into Idle, so states not starting with Boss
		// are filtered out below.
		RunUntil(12, () =>
		{
			string state = boss.GetComponent<Animator>().state;
			if (states.LastOrDefault() != state) states.Add(state);
			thrown |= state == "BossThrow" && Shown("BossBomb");
			burst |= Find("BossBomb").GetComponent<Animator>().state == "BossBombBurn";
			return states.Count(s => s == "BossSplash") == 2;
		});
		Assert.Equal(new[] { "BossSplash", "BossThrow", "BossRotate", "BossSplash" }, states.Where(s => s.StartsWith("Boss")));
		Assert.True(thrown && burst);

		BossController bc = boss.GetComponent<BossController>();
		Hit(boss, "StickmanNinjaRotate");
		Run(0.6f);
		Hit(boss, "Blast");
		Assert.True(RunUntil(2, () => bc.IsNextEnemy));
		Assert.False(bc.IsDie);
		// In endless mode the beaten boss is not dead: its health is back at 300, and within half
		// a second it is left of x 20.
		Assert.Equal(300, bc.defaultHealth);
		Run(0.5f);
		Assert.True(boss.transform.position.x < 20);
	}

	[Fact]
	public void BombIsKeptOnTheGroundAndSoundsWhenSoundIsOn()
	{
		Load("EndlessMode");
		GameObject bomb = Find("BossBomb");
		bomb.SetActive(true);
		bomb.transform.position = new Vector3(0, -5, 0);
		Host.Frame();
		// Host's clamp would have set -1, so the -3.2 ground is the bomb's own, compared to three
		// decimals.
		Assert.Equal(-3.2f, bomb.transform.position.y, 3);

		bomb.GetComponent<Animator>().Play("BossBombBurn");
		Run(0.2f);
		// GameTest resets IsSound to false, so the first burn makes no sound.
		Assert.Null(bomb.GetComponent<AudioSource>().clip);
		GameValues.IsSound = true;
		// Host dropped the clip's record when the state went to Idle, so this Play restarts it at
		// 0 and SfxBomb fires 0.1 s in, inside the 0.2 s run.
		bomb.GetComponent<Animator>().Play("BossBombBurn");
		Run(0.2f);
		Assert.Equal("sfx_bomb", bomb.GetComponent<AudioSource>().clip.name);
	}
}
