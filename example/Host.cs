// Unity's part at run time, and no more: it runs the engine stand-in's frames and, after each, fires the
// animation clips' events, keeps attack objects on their fighters, keeps bodies on the ground and delivers contacts.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Host
{
	public const float Floor = -1f;

	// Each clip's events: the time into the clip and the method its event calls. A clip that holds stays on its last frame;
	// the others go back to idle when they end.
	static readonly Dictionary<string, (float time, string method)[]> clips = new Dictionary<string, (float, string)[]>
	{
		{ "OneAttack", new[] { (0.1f, "EnableOneAttack"), (0.3f, "StopAttack") } },
		{ "HandAttack", new[] { (0.2f, "EnableKichAttack"), (0.6f, "StopAttack") } },
		{ "JumpAttack", new[] { (0.5f, "EnableJumpAttack"), (0.9f, "SfxBlast"), (1.1f, "StopAttack") } },
		{ "ShootAttack", new[] { (0.5f, "SfxBullet"), (0.7f, "StopAttack") } },
		{ "LaserAttack", new[] { (0.5f, "SfxBullet"), (0.7f, "StopAttack") } },
		{ "Die", new[] { (0.1f, "SfxDie"), (1f, "RestartGame") } },
		{ "NormalAttack", new[] { (0.6f, "StopAttack") } },
		{ "SplashAttack", new[] { (0.6f, "StopAttack") } },
		{ "Splash360", new[] { (0.7f, "StopAttack") } },
		{ "SplashRotateAttack", new[] { (1.5f, "StopAttack") } },
		{ "ThrowAttack", new[] { (0.4f, "SfxThrow"), (0.6f, "StopAttack") } },
		{ "EnemyAttack", new[] { (0.2f, "SetAttack"), (0.5f, "StopAttack") } },
		{ "EnemyKich", new[] { (0.2f, "SetAttack"), (0.5f, "StopAttack") } },
		{ "EnemyKnife", new[] { (0.2f, "SetAttack"), (0.5f, "StopAttack") } },
		{ "EnemyNormalAttack", new[] { (0.2f, "SetAttack"), (0.5f, "StopAttack") } },
		{ "EnemySplash", new[] { (0.2f, "SetAttack"), (0.5f, "StopAttack") } },
		{ "EnemySplash2", new[] { (0.2f, "SetAttack"), (0.5f, "StopAttack") } },
		{ "EnemyDie", new[] { (0.1f, "SfxEnemyDie"), (0.8f, "EnemyDie") } },
		{ "BossSplash", new[] { (0.8f, "StopSplash") } },
		{ "BombBurn", new[] { (0.1f, "SfxBomb") } },
		{ "BossBombBurn", new[] { (0.1f, "SfxBomb") } },
	};
	static readonly string[] holding = { "Die", "EnemyDie" };

	public static readonly string[] PlayerAttacks = { "PlayerOneAttack", "PlayerHandAttack", "PlayerJumpAttack", "Blast", "BlueBullet", "Laser",
		"StickmanNinjaNormal", "StickmanNinjaSplash", "StickmanNinja360", "StickmanNinjaRotate", "StickmanNinjaKnife" };
	public static readonly string[] EnemyAttacks = { "EnemyHandAttack", "EnemyKichAttack", "EnemyKnifeAttack", "EnemyBullet", "EnemyNinjaNormal",
		"EnemyNinjaSplash", "EnemyNinjaSplash2", "EnemyBomb", "BossAttack", "BossBomb", "HealthItem" };

	static readonly Dictionary<Animator, (string state, float time)> playing = new Dictionary<Animator, (string, float)>();
	static readonly Dictionary<GameObject, GameObject> owners = new Dictionary<GameObject, GameObject>();
	static HashSet<(GameObject, GameObject)> touching = new HashSet<(GameObject, GameObject)>();

	public static void Clear()
	{
		playing.Clear();
		owners.Clear();
		touching.Clear();
	}

	// An attack object that a fighter carries in front of it, as a child object in a Unity scene.
	public static void Carry(GameObject fighter, GameObject attack) { owners[attack] = fighter; }

	public static void Frame()
	{
		Engine.Frame();
		List<GameObject> live = Engine.objects.Where(o => o.activeSelf).ToList();
		foreach (Animator animator in live.Select(o => o.GetComponent<Animator>()).Where(a => a != null))
			Animate(animator);
		foreach (KeyValuePair<GameObject, GameObject> carried in owners)
		{
			Transform fighter = carried.Value.transform;
			carried.Key.transform.position = fighter.position + new Vector3(fighter.rotation.y == 0 ? 0.8f : -0.8f, 0);
		}
		foreach (GameObject o in live)
		{
			Rigidbody body = o.GetComponent<Rigidbody>();
			BoxCollider box = o.GetComponent<BoxCollider>();
			if (body != null && body.useGravity && box != null && !box.isTrigger && o.transform.position.y < Floor)
			{
				o.transform.position.y = Floor;
				body.velocity.y = 0;
			}
		}
		Touch(live);
	}

	static void Animate(Animator animator)
	{
		(string state, float time) was;
		if (animator.state == null || !clips.ContainsKey(animator.state)) { playing.Remove(animator); return; }
		if (!playing.TryGetValue(animator, out was) || was.state != animator.state)
		{
			playing[animator] = (animator.state, 0);
			return;
		}
		float now = was.time + Time.deltaTime;
		playing[animator] = (was.state, now);
		(float time, string method)[] events = clips[was.state];
		foreach ((float time, string method) e in events.Where(e => e.time > was.time && e.time <= now))
			animator.gameObject.SendMessage(e.method);
		if (now >= events.Last().time && !holding.Contains(was.state) && animator.state == was.state)
			animator.state = "Idle";
	}

	// Unity's OnTriggerEnter: once, when an attack object's box comes to overlap the box of a fighter that it can hit.
	static void Touch(List<GameObject> live)
	{
		GameObject[] enemies = live.Where(o => o.GetComponent<EnemyController>() != null || o.GetComponent<BossController>() != null).ToArray();
		GameObject[] players = live.Where(o => o.tag == "Player").ToArray();
		HashSet<(GameObject, GameObject)> now = new HashSet<(GameObject, GameObject)>();
		foreach (GameObject attack in live)
		{
			GameObject[] targets = PlayerAttacks.Contains(attack.tag) ? enemies : EnemyAttacks.Contains(attack.tag) ? players : new GameObject[0];
			foreach (GameObject target in targets.Where(t => Overlap(attack, t)))
			{
				now.Add((attack, target));
				if (!touching.Contains((attack, target)))
					Hit(target, attack);
			}
		}
		touching = now;
	}

	static bool Overlap(GameObject a, GameObject b)
	{
		Vector3 sa = a.GetComponent<BoxCollider>().size, sb = b.GetComponent<BoxCollider>().size;
		return Math.Abs(a.transform.position.x - b.transform.position.x) < (sa.x + sb.x) / 2
			&& Math.Abs(a.transform.position.y - b.transform.position.y) < (sa.y + sb.y) / 2;
	}

	public static void Hit(GameObject target, GameObject attack)
	{
		target.SendMessage("OnTriggerEnter", attack.GetComponent<Collider>());
	}

	// Runs frames for that many seconds of real time, or until the condition holds or the game quits.
	public static bool Run(float seconds, Func<bool> until = null)
	{
		DateTime end = DateTime.Now + TimeSpan.FromSeconds(seconds);
		while (DateTime.Now < end && !Engine.quit)
		{
			Frame();
			if (until != null && until()) return true;
		}
		return false;
	}

	public static GameObject Find(string name) { return Engine.objects.FirstOrDefault(o => o.name == name); }
	public static T Find<T>() where T : class { return Engine.objects.Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null); }
}
