// The scenes that the scripts load by name, built in code as a Unity scene would hold them: the objects that the
// scripts' public fields need, with the project's own components. Registered with the engine stand-in.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	public const int Levels = 13;

	public static void Register()
	{
		Add("Logo", () => Obj("Logo").AddComponent<LogoController>());
		Add("MainMenu", MainMenu);
		// Each level gets a stickman scene, such as Level3, and a ninja scene with an A suffix,
		// such as Level3A.
		for (int n = 1; n <= Levels; n++)
		{
			// The copy gives each lambda its own level. All lambdas built in a for loop share its
			// one variable n, which ends at 14.
			int level = n;
			Add("Level" + n, () => Level(level, false));
			Add("Level" + n + "A", () => Level(level, true));
		}
		Add("EndlessMode", () => Endless(false));
		Add("EndlessModeA", () => Endless(true));
	}

	static void Add(string name, Action build)
	{
		// Engine.Frame already empties its object list before building a scene; Host.Clear also
		// drops the old scene's clip timers, carried attacks and open contacts, so they do not act
		// on the new objects.
		Engine.scenes[name] = () => { Host.Clear(); build(); };
	}

	/// <summary>
	/// The GameObject constructor adds the object to Engine.objects, so everything built here
	/// belongs to the scene being loaded.
	/// </summary>
	static GameObject Obj(string name, string tag = "Untagged", bool active = true, params Type[] types)
	{
		GameObject o = new GameObject(name, types);
		o.tag = tag;
		o.SetActive(active);
		return o;
	}

	/// <summary>
	/// Passing RectTransform makes it the object's transform instead of a plain Transform.
	/// </summary>
	static GameObject Ui(string name, bool active = true) { return Obj(name, "Untagged", active, typeof(RectTransform)); }
	static Text Txt(string name) { return Ui(name).AddComponent<Text>(); }
	static Image Img(string name) { return Ui(name).AddComponent<Image>(); }

	static Button Btn(string name, bool active = true)
	{
		GameObject o = Ui(name, active);
		o.AddComponent<Image>();
		return o.AddComponent<Button>();
	}

	static AudioClip Clip(string name) { return new AudioClip { name = name }; }
	static AudioSource Sfx(string name) { return Obj(name).AddComponent<AudioSource>(); }

	// An attack's box: a trigger of that tag, inactive until its script or clip shows it.
	static GameObject Attack(string tag, float width = 1, float height = 1, bool body = false)
	{
		// Name and tag are both the attack's tag; Host.Touch picks its targets by this tag.
		GameObject o = Obj(tag, tag, false, typeof(BoxCollider));
		o.GetComponent<BoxCollider>().isTrigger = true;
		// Host's Overlap compares only x and y, so the depth of 1 has no effect.
		o.GetComponent<BoxCollider>().size = new Vector3(width, height, 1);
		// A body without gravity moves only by its velocity in Engine.Frame. Host's floor clamp
		// skips it, since that clamp needs gravity and a box that is not a trigger.
		if (body) o.AddComponent<Rigidbody>().useGravity = false;
		return o;
	}

	static void MainMenu()
	{
		// The menu's AudioSource sits on the same object as MainMenuController.
		GameObject menu = Obj("MainMenu", "Untagged", true, typeof(AudioSource));
		MainMenuController mm = menu.AddComponent<MainMenuController>();
		mm.music_mainmenu = Clip("music_mainmenu");
		mm.btnPlay = Ui("btnPlay");
		mm.btnEndless = Ui("btnEndless");
		mm.btnCharacters = Ui("btnCharacters");
		mm.btnSound = Ui("btnSound");
		mm.btnSoundOn = Ui("btnSoundOn");
		mm.btnSoundOff = Ui("btnSoundOff");
		mm.blurScreen = Ui("blurScreen", false);
		mm.panelLevels = Ui("panelLevels", false);
		mm.panelStickmanSkills = Ui("panelStickmanSkills", false);
		mm.panelNinjaSkills = Ui("panelNinjaSkills", false);
		mm.panelCharactersSelect = Ui("panelCharactersSelect", false);
		mm.panelCharacters = Ui("panelCharacters");
		mm.panelExit = Ui("panelExit", false);
		mm.txtNinjaUnlock = Ui("txtNinjaUnlock");
		mm.btnStickman = Img("btnStickman");
		mm.btnNinja = Img("btnNinja");
		for (int n = 1; n <= Levels; n++)
		{
			LevelSelection ls = Ui("btnLevel" + n).AddComponent<LevelSelection>();
			ls.level = n;
			ls.imgStart0 = Ui("imgStart0-" + n);
			ls.imgStart1 = Ui("imgStart1-" + n);
			ls.imgStart2 = Ui("imgStart2-" + n);
			ls.imgStart3 = Ui("imgStart3-" + n);
			// The -n suffix keeps each level's parts apart for Host.Find, which Program uses to
			// look up imgLevelLock-2.
			ls.imgLevelLock = Ui("imgLevelLock-" + n);
			ls.btnClick = Ui("btnClick-" + n);
			ls.txtLevel = Txt("txtLevel-" + n);
			ls.txtLevel.text = "" + n;
		}
		Obj("StartAppBackPlugin").AddComponent<StartAppBackPlugin>();
	}

	// Enemy kinds: animation skill, attack tag, range, laser, bomb, attack distance.
	static readonly (int skill, string tag, bool range, bool laser, bool bomb, float reach)[] kinds =
	{
		(1, "EnemyHandAttack", false, false, false, 1.5f), (2, "EnemyKichAttack", false, false, false, 1.5f),
		(3, "EnemyKnifeAttack", false, false, false, 1.5f), (4, "EnemyBullet", true, false, false, 6f),
		(4, "EnemyBullet", true, true, false, 6f), (5, "EnemyNinjaNormal", false, false, false, 1.5f),
		(6, "EnemyNinjaSplash", false, false, false, 1.5f), (7, "EnemyNinjaSplash2", false, false, false, 1.5f),
		(8, "EnemyBomb", false, false, true, 4f),
	};

	static GameObject Fighter(string name, string tag, float x, bool active)
	{
		GameObject o = Obj(name, tag, active, typeof(Animator), typeof(SpriteRenderer), typeof(AudioSource), typeof(BoxCollider));
		// Fighters stand at Host.Floor with a 1 by 2 box. Only the player gets a Rigidbody, so
		// enemies and the boss neither fall nor are clamped.
		o.transform.position = new Vector3(x, Host.Floor, 0);
		o.GetComponent<BoxCollider>().size = new Vector3(1, 2, 1);
		return o;
	}

	static GameObject Enemy(int kind, string name, float x, bool active, GameObject player, GameObject ground)
	{
		GameObject o = Fighter(name, "Enemy", x, active);
		EnemyController ec = o.AddComponent<EnemyController>();
		// kind indexes the kinds table, 0 to 8; indexes 3 and 4 share skill and tag and differ
		// only in the laser flag.
		var k = kinds[kind];
		ec.defaultHealth = 60;
		ec.bloodAttack = Obj(name + "Blood", "Untagged", true, typeof(Animator));
		ec.mcPlayer = player;
		ec.enemySkillType = k.skill;
		ec.IsRangeEnemy = k.range;
		ec.IsLaser = k.laser;
		ec.IsBomb = k.bomb;
		ec.attackDistance = k.reach;
		ec.timeDelay = 0.3f;
		// The laser's box is 10 wide and a bomb's is 3 tall. Ranged and bomb attacks get a body so
		// they can fly or fall. For example, kind 4 gives Attack("EnemyBullet", 10, 1, true).
		ec.attackCollider = Attack(k.tag, k.laser ? 10 : 1, k.bomb ? 3 : 1, k.range || k.bomb);
		// Bombs get a BombController and melee attacks ride 0.8 in front of the enemy; ranged
		// attacks are left free to move.
		if (k.bomb) Bomb(ec.attackCollider, ground);
		else if (!k.range) Host.Carry(o, ec.attackCollider);
		ec.sfx_hit = Clip("sfx_hit");
		ec.sfx_kich = Clip("sfx_kich");
		ec.sfx_sword = Clip("sfx_sword");
		ec.sfx_enemy_die = Clip("sfx_enemy_die");
		return o;
	}

	static void Bomb(GameObject bomb, GameObject ground)
	{
		bomb.AddComponent<Animator>();
		bomb.AddComponent<AudioSource>();
		// The bomb must have been made with body set to true; otherwise GetComponent returns null
		// and this line throws. With gravity on, Engine.Frame makes it fall, and as a trigger Host
		// does not stop it at Floor.
		bomb.GetComponent<Rigidbody>().useGravity = true;
		BombController bc = bomb.AddComponent<BombController>();
		bc.ground = ground;
		bc.sfx_bomb = Clip("sfx_bomb");
	}

	// The parts that every fighting scene shares: camera, player with its HUD, in-game UI. Returns the player.
	static GameObject Arena(bool ninja, out HUDController hud, out GameObject ground)
	{
		// The MainCamera tag is what Camera.main looks for.
		Obj("Main Camera", "MainCamera").AddComponent<Camera>();
		ground = Obj("Ground", "Ground", true, typeof(BoxCollider));
		ground.GetComponent<BoxCollider>().center = new Vector3(0, -3, 0);
		// The player's Rigidbody keeps gravity and its box is not a trigger, so Host holds it at
		// Floor after each frame.
		GameObject player = Fighter("Player", "Player", -4, true);
		player.AddComponent<Rigidbody>();
		SoundController sound = player.AddComponent<SoundController>();
		sound.sfx_stickman_hurt = Clip("sfx_stickman_hurt");
		sound.sfx_stickman_die = Clip("sfx_stickman_die");
		sound.sfx_hit = Clip("sfx_hit");
		sound.sfx_enemy_die = Clip("sfx_enemy_die");

		hud = player.AddComponent<HUDController>();
		hud.healthBar = Img("healthBar");
		hud.restartDialog = Ui("restartDialog", false);
		hud.txtTitle = Txt("txtTitle");
		hud.txtCurrentTime = Txt("txtCurrentTime");
		hud.btnIGM = Ui("btnIGM");
		hud.iconDefeat = Ui("iconDefeat", false);
		hud.iconVictory = Ui("iconVictory", false);
		hud.start1 = Ui("start1", false);
		hud.start2 = Ui("start2", false);
		hud.start3 = Ui("start3", false);
		hud.emptyStart1 = Ui("emptyStart1");
		hud.emptyStart2 = Ui("emptyStart2");
		hud.emptyStart3 = Ui("emptyStart3");
		hud.btnMainMenu = Ui("btnMainMenu");
		hud.btnReplay = Ui("btnReplay");
		hud.btnNext = Ui("btnNext");
		hud.bloodShoot = Obj("bloodShoot", "Untagged", true, typeof(Animator));
		hud.bloodKnife = Obj("bloodKnife", "Untagged", true, typeof(Animator));
		// The HealthItem tag is one of Host's enemy attacks, so its touch reaches the player's
		// OnTriggerEnter. It is a trigger with gravity, so Host does not stop it at Floor.
		hud.healthItem = Obj("healthItem", "HealthItem", false, typeof(BoxCollider), typeof(Rigidbody));
		hud.healthItem.GetComponent<BoxCollider>().isTrigger = true;
		hud.blurScreen = Ui("blurScreen", false);
		hud.sfx_stickman_hurt = Clip("sfx_stickman_hurt");
		hud.sfx_ninja_hurt = Clip("sfx_ninja_hurt");
		hud.sfx_get_health = Clip("sfx_get_health");
		hud.music_victory = Clip("music_victory");
		hud.music_defeat = Clip("music_defeat");

		UIInGameController ui = Obj("UIInGame", "Untagged", true, typeof(AudioSource)).AddComponent<UIInGameController>();
		// The in-game menu button and blur screen are the HUD's own objects, so both controllers
		// show and hide the same ones.
		ui.btnIgm = hud.btnIGM;
		ui.dlgIgm = Ui("dlgIgm", false);
		ui.dlgBackMM = Ui("dlgBackMM", false);
		ui.dlgRestartGame = Ui("dlgRestartGame", false);
		ui.blurScreen = hud.blurScreen;
		ui.btnSoundOn = Btn("btnSoundOn");
		ui.btnSoundOff = Btn("btnSoundOff");
		ui.txtLevel = Txt("txtLevel");
		ui.music_ninja = Clip("music_ninja");
		ui.music_stickman = Clip("music_stickman");

		if (ninja) Ninja(player);
		else Stickman(player);
		return player;
	}

	static void Stickman(GameObject player)
	{
		PlayerController pc = player.AddComponent<PlayerController>();
		pc.OneAttack = Attack("PlayerOneAttack");
		pc.KichAttack = Attack("PlayerHandAttack");
		pc.JumpAttack = Attack("PlayerJumpAttack", 2, 2);
		// Carried attacks are set 0.8 ahead of the player on the side it faces, after every frame.
		Host.Carry(player, pc.OneAttack);
		Host.Carry(player, pc.KichAttack);
		Host.Carry(player, pc.JumpAttack);
		pc.LeftBlast = Attack("Blast", 1, 2, true);
		pc.RightBlast = Attack("Blast", 1, 2, true);
		pc.BlueBullet = Attack("BlueBullet", 1, 1, true);
		// The laser is 8 wide, but it is neither carried nor moved by a body.
		pc.Laser = Attack("Laser", 8, 1);
		pc.txtMana = Obj("txtMana", "Untagged", true, typeof(Animator));
		pc.btnKichAttack = Btn("btnKichAttack");
		// Only the kick button starts out active; the other skill buttons are made inactive.
		pc.btnShootAttack = Btn("btnShootAttack", false);
		pc.btnLaserAttack = Btn("btnLaserAttack", false);
		pc.btnBlastAttack = Btn("btnBlastAttack", false);
		pc.manaBar = Img("manaBar");
		pc.sfx_bullet = Sfx("sfx_bullet");
		pc.sfx_jump = Sfx("sfx_jump");
		pc.sfx_blast = Sfx("sfx_blast");
		pc.sfx_laser = Sfx("sfx_laser");
		pc.sfx_stickman_die = Sfx("sfx_stickman_die");
	}

	static void Ninja(GameObject player)
	{
		StickmanNinjaController nc = player.AddComponent<StickmanNinjaController>();
		nc.normalAttack = Attack("StickmanNinjaNormal");
		nc.splashAttack = Attack("StickmanNinjaSplash", 2);
		nc.splash360Attack = Attack("StickmanNinja360", 3);
		nc.rotationAttack = Attack("StickmanNinjaRotate", 4, 2);
		foreach (GameObject attack in new[] { nc.normalAttack, nc.splashAttack, nc.splash360Attack, nc.rotationAttack })
			Host.Carry(player, attack);
		nc.knifeAttack = Attack("StickmanNinjaKnife", 1, 3, true); // thrown at the player's y + 1.6, it still meets a fighter
		nc.btnSplashAttack = Btn("btnSplashAttack");
		nc.btnSplash360Attack = Btn("btnSplash360Attack", false);
		nc.btnRotateAttack = Btn("btnRotateAttack", false);
		nc.btnKnifeAttack = Btn("btnKnifeAttack", false);
		nc.txtMana = Obj("txtMana", "Untagged", true, typeof(Animator));
		nc.manaBar = Img("manaBar");
		nc.sfx_jump_rotate = Sfx("sfx_jump_rotate");
		nc.sfx_throw_knife = Sfx("sfx_throw_knife");
		nc.sfx_die = Sfx("sfx_die");
	}

	// One layout for every level: seven enemies coming from the right, their kinds turning with n;
	// more of them, more at a time and two at once as n grows.
	static void Level(int n, bool ninja)
	{
		HUDController hud;
		GameObject ground;
		GameObject player = Arena(ninja, out hud, out ground);
		LevelController lc = Obj("LevelController").AddComponent<LevelController>();
		// For example, n = 1 gives 2 enemies and n = 6 or more gives 7, but all seven enemies are
		// built either way.
		lc.enemyTotals = Math.Min(n + 1, 7);
		// Levels 1 to 4 give type 1, 5 to 8 type 2, 9 to 12 type 3, and 13 type 4.
		lc.levelType = 1 + (n - 1) / 4;
		lc.enemyAppear = n >= 8 ? 2 : 1;
		GameObject[] e = new GameObject[7];
		for (int i = 0; i < 7; i++)
			e[i] = Enemy((n + i - 1) % kinds.Length, "Enemy" + (i + 1), 6 + i % 3, false, player, ground);
		lc.enemy1 = e[0]; lc.enemy2 = e[1]; lc.enemy3 = e[2]; lc.enemy4 = e[3];
		lc.enemy5 = e[4]; lc.enemy6 = e[5]; lc.enemy7 = e[6];
	}

	// The endless arena: the nine enemy kinds and the boss, the health item falling from above. Its LevelController
	// starts no wave; its enemyTotals keeps the level's victory check (enemyNumber <= 0) away from this mode.
	static void Endless(bool ninja)
	{
		HUDController hud;
		GameObject ground;
		GameObject player = Arena(ninja, out hud, out ground);
		LevelController lc = Obj("LevelController").AddComponent<LevelController>();
		lc.enemyTotals = int.MaxValue;
		// The item starts at y 50 and falls under Engine.Frame's gravity.
		hud.healthItem.SetActive(true);
		hud.healthItem.transform.position = new Vector3(0, 50, 0);

		EndlessModeController em = Obj("EndlessMode").AddComponent<EndlessModeController>();
		GameObject[] e = new GameObject[kinds.Length];
		for (int i = 0; i < kinds.Length; i++)
			e[i] = Enemy(i, "Endless" + i, 8, false, player, ground);
		em.enemyHand = e[0]; em.enemyKich = e[1]; em.enemyKnife = e[2]; em.enemyShoot = e[3]; em.enemyLaser = e[4];
		em.enemyNormal = e[5]; em.enemySplash = e[6]; em.enemySplash2 = e[7]; em.enemyBomb = e[8];

		// The boss has the Enemy tag, and Host.Touch also finds it through its BossController, so
		// player attacks can hit it.
		GameObject boss = Fighter("Boss", "Enemy", 8, false);
		BossController bc = boss.AddComponent<BossController>();
		bc.defaultHealth = 300;
		bc.bloodAttack = Obj("BossBlood", "Untagged", true, typeof(Animator));
		bc.attackCollider = Attack("BossAttack", 2, 2);
		Host.Carry(boss, bc.attackCollider);
		bc.mcPlayer = player;
		bc.attackDistance = 2;
		// The boss bomb is made with body set to true because Bomb reads its Rigidbody.
		bc.bossBomb = Attack("BossBomb", 1, 3, true);
		Bomb(bc.bossBomb, ground);
		bc.sfx_hit = Clip("sfx_hit");
		bc.sfx_kich = Clip("sfx_kich");
		bc.sfx_sword = Clip("sfx_sword");
		bc.sfx_enemy_die = Clip("sfx_enemy_die");
		em.enemyBoss = boss;

		em.btnIGM = hud.btnIGM;
		em.btnMainMenu = hud.btnMainMenu;
		em.btnNext = hud.btnNext;
		em.btnReplay = hud.btnReplay;
		em.blurScreen = hud.blurScreen;
		em.txtCurrentTime = hud.txtCurrentTime;
		em.txtEnemyKilled = Txt("txtEnemyKilled");
		em.txtEnemyBest = Txt("txtEnemyBest");
		// Both score texts start disabled.
		em.txtEnemyKilled.enabled = false;
		em.txtEnemyBest.enabled = false;
		em.restartDialog = hud.restartDialog;
	}
}
