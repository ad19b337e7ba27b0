/*
 * Drives a boss that cycles through three attacks (splash, bomb throw, spin) chosen by
 * statusAttack, each started from Update whenever IsAttack is clear. StopSplash moves state 1 to
 * 2, and FixedUpdate times the bomb and spin, moving 2 to 3 and 3 back to 1. OnTriggerEnter
 * subtracts damage from defaultHealth, and Update turns health at or below zero into the death
 * state. EnemyDie then parks the boss, raises IsNextEnemy for the spawner and, in endless mode,
 * restores the health saved in enemyHealth.
 */
using UnityEngine;

public class BossController : MonoBehaviour {
	public float defaultHealth;
	/// <summary>
	/// Starting health copied in Start, used to refill defaultHealth when the boss is revived in
	/// endless mode.
	/// </summary>
	private float enemyHealth;
	public GameObject bloodAttack;
	public GameObject attackCollider;//attack player
	public GameObject mcPlayer;//vi tri player-> boss move
	private int statusAttack = 0;// 1: splash attack, 2: bomb attack, 3: boss rotate
	/// <summary>
	/// While set, Update starts no new attack; it is cleared when an attack ends, by a Laser hit,
	/// or by revival.
	/// </summary>
	private bool IsAttack;
	public bool IsDie;
	public bool IsNextEnemy;
	private float distance;// khoang 
	public float mcDistance = 0.5f;// khoang cach player - enemy 
	public float moveDistance = 3;// khoang cach den khi gap player
	public float attackDistance;
	private float bombTime;//quang bomb
	public GameObject bossBomb;//bom boss
	private bool IsBombAttack;//tan cong bommb
	private float rotateTime;//quay
	private bool IsRotate;//quay
	private float timeRotate; // dem thoi gian quay
	private float cameraWidth;//chieu dai man hinh
	private Animator enemyAnimator;
	private Vector3 newPos;//vi tri hien dang hien tai
	private SpriteRenderer renderOrder;//de render
	private float invisibleTime;//thoi gian vo di
	/// <summary>
	/// Set by any counted hit; OnTriggerEnter ignores further hits until Update clears it 0.5 s
	/// later.
	/// </summary>
	private bool IsGetDamge;//bi tan cong

	public AudioClip sfx_hit;
	public AudioClip sfx_kich;
	public AudioClip sfx_sword;
	public AudioClip sfx_enemy_die;

	// Use this for initialization
	void Start () {
		IsAttack = false;
		IsBombAttack = false;
		IsRotate = false;
		IsGetDamge = false;
		attackCollider.SetActive (false);
		enemyAnimator = GetComponent<Animator> ();
		newPos = transform.position;
		renderOrder = GetComponent<SpriteRenderer> ();

		// Half the width of the orthographic view in world units, e.g. aspect 16/9 with size 5
		// gives about 8.89; x inside (-cameraWidth, cameraWidth) is treated as on screen.
		cameraWidth = Camera.main.aspect * Camera.main.orthographicSize;// vi tri camera
		statusAttack = 1;
		enemyHealth = defaultHealth;
	}

	// Update is called once per frame
	void Update () {
		if (!IsDie) {//dang khong chet
			if (defaultHealth <= 0) {
				IsDie = true;
				// Setting IsAttack keeps the attack branches below from running in this same
				// frame.
				IsAttack = true;
			}

			if (IsGetDamge) {
				// invisibleTime advances only while the flag is set and resets to 0 when the
				// window closes, so each hit gets a full 0.5 s.
				if (invisibleTime < 0.5f) {
					invisibleTime += Time.deltaTime;
				} else {
					IsGetDamge = false;
					invisibleTime = 0;
				}
			}
			
			if (!IsAttack) {//khong trong trang thai tan cong
				//tan cong thuong
				if (statusAttack == 1) {
					//quay mat theo huong player
					if (mcPlayer.transform.position.x > transform.position.x) {
						// Slerp clamps t to 1, so t = 5 snaps straight to facing right (0°) or
						// left (180°).
						transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler (0, 0, 0), 5);
					} else {
						transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler (0, 180, 0), 5);
					}

					distance = Mathf.Abs (transform.position.x - mcPlayer.transform.position.x);// lay khich cach player enemy
					// Too close: the target is moveDistance to the left of the player whichever
					// side the boss is on; Lerp by Time.deltaTime closes about 1/60 of the gap per
					// frame at 60 fps.
					if (distance < mcDistance) {// di chuyen den player
						newPos.x = mcPlayer.transform.position.x - moveDistance;
						enemyAnimator.Play ("EnemyRun");
						transform.position = Vector3.Lerp (transform.position, newPos, Time.deltaTime);
					} else if (distance > attackDistance || transform.position.x > cameraWidth - 0.5f || transform.position.x < -cameraWidth + 0.5f) {// khi gan player
						newPos.x = mcPlayer.transform.position.x;
						transform.position = Vector3.Lerp (transform.position, newPos, Time.deltaTime);
						enemyAnimator.Play ("EnemyRun");
					} else {
						// The splash lasts until StopSplash; sortingOrder 2 draws the boss above
						// sprites at order 1 during the attack.
						enemyAnimator.Play ("BossSplash");
						attackCollider.SetActive (true);
						IsAttack = true;
						renderOrder.sortingOrder = 2;
					}
				}
				//tan cong xa
				if (statusAttack == 2) {
					// The bomb is hidden and placed 0.8 in front of the boss at y = -3;
					// FixedUpdate shows and launches it 0.7 s later.
					bossBomb.SetActive (false);

					if (mcPlayer.transform.position.x > transform.position.x) {
						transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.Euler (0, 0, 0), 5);
					} else {
						transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.Euler (0, 180, 0), 5);
					}

					enemyAnimator.Play ("BossThrow");
					IsAttack = true;
					IsBombAttack = true;

					// The quaternion's y component is 0 when facing right (Euler 0,0,0) and 1 when
					// turned 180° about y.
					if (transform.rotation.y == 0) {
						bossBomb.transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.Euler (0, 0, 0), 5);
						bossBomb.transform.position = new Vector3(transform.position.x + 0.8f,-3,0);
					} else {
						bossBomb.transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.Euler (0, 180, 0), 5);
						bossBomb.transform.position = new Vector3(transform.position.x - 0.8f,-3,0);
					}
					// Horizontal gap to the player, read by FixedUpdate to scale the bomb's launch
					// speed.
					distance = Mathf.Abs (transform.position.x - mcPlayer.transform.position.x);
				}
				//tan cong quay
				if (statusAttack == 3) {
					if (mcPlayer.transform.position.x > transform.position.x) {
						transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.Euler (0, 0, 0), 5);
					} else {
						transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.Euler (0, 180, 0), 5);
					}

					enemyAnimator.Play ("BossRotate");
					IsAttack = true;
					IsRotate = true;
					attackCollider.SetActive (true);
				}
			}
		} else {
			enemyAnimator.Play ("EnemyDie");
			attackCollider.SetActive (false);
		}
	}

	void FixedUpdate()
	{
		if (IsBombAttack && IsAttack) {
			renderOrder.sortingOrder = 2;
			// Inside FixedUpdate, Time.deltaTime returns the fixed step, so these timers count
			// game seconds.
			bombTime += Time.deltaTime;
			// Each fixed step between 0.7 s and 0.8 s re-shows the bomb and re-sets its velocity,
			// e.g. a gap of 4 gives (3.5, 8, 0) facing right or (-3.5, 8, 0) facing left.
			if (bombTime > 0.7f && bombTime < 0.8f) {
				bossBomb.GetComponent<Animator> ().Play ("BossBomb");
				bossBomb.SetActive (true);
				if (transform.rotation.y == 0) {
					bossBomb.GetComponent<Rigidbody> ().velocity = new Vector3 (distance -0.5f, 8f, 0);
				} else {
					bossBomb.GetComponent<Rigidbody> ().velocity = new Vector3 (-distance + 0.5f, 8f, 0);
				}
			}
			if (bombTime > 3) {//bom no
				bossBomb.GetComponent<Animator> ().Play ("BossBombBurn");
				IsBombAttack = false;
				IsAttack = false;
				renderOrder.sortingOrder = 1;
				statusAttack = 3;
				bombTime = 0;
			}
		}

		if (IsRotate && IsAttack) {
			renderOrder.sortingOrder = 2;
			timeRotate += Time.deltaTime;
			// After 3 s of spinning, the boss returns to idle and to the splash state, closing the
			// 1 → 2 → 3 → 1 cycle.
			if (timeRotate > 3f) {
				IsAttack = false;
				IsRotate = false;
				statusAttack = 1;
				enemyAnimator.Play ("EnemyIdle");
				attackCollider.SetActive (false);
				renderOrder.sortingOrder = 1;
				timeRotate = 0;
			}
		}
	}

	public void StopSplash()
	{
		attackCollider.SetActive (false);
		IsAttack = false;
		statusAttack = 2;
		renderOrder.sortingOrder = 1;
	}

	void EnemyDie()
	{
		// Lowers the shared enemy count, moves the boss to x = 20 and raises IsNextEnemy, which
		// EndlessModeController polls to refill this slot.
		GameValues.enemyNumber--;
		transform.position = new Vector3 (20,-2,0);//chuyen ra khoi trong game
		IsNextEnemy = true;
		// Only endless mode revives the boss, clearing IsDie and IsAttack and restoring full
		// health so the same object can be reused.
		if (GameValues.IsEndlessMode) {//endless mode
			IsDie = false;
			IsAttack = false;
			defaultHealth = enemyHealth;
		}
	}

	void SfxEnemyDie()
	{
		if (GameValues.IsSound) {
			GetComponent<AudioSource> ().PlayOneShot (sfx_enemy_die);
		}
	}

	void OnTriggerEnter(Collider collider)
	{
		// Hits count only while alive, outside the 0.5 s window after the last hit, and with the
		// boss's x inside ±cameraWidth.
		if (!IsGetDamge && !IsDie) {
			if (transform.position.x < cameraWidth) {//man hinh
				if (transform.position.x > -cameraWidth) {
					// Each tag deals a fixed damage, from 10 for PlayerHandAttack to 200 for
					// StickmanNinjaRotate; a collider has one tag, so at most one branch applies.
					if (collider.CompareTag ("PlayerOneAttack")) {
						defaultHealth -= 15;
						IsGetDamge = true;
						bloodAttack.GetComponent<Animator> ().Play ("BloodAttack");
						if (GameValues.IsSound) {
							GetComponent<AudioSource> ().PlayOneShot (sfx_hit);
						}
					}
					if (collider.CompareTag ("PlayerHandAttack")) {
						defaultHealth -= 10;
						IsGetDamge = true;
						bloodAttack.GetComponent<Animator> ().Play ("BloodAttack");
						if (GameValues.IsSound) {
							GetComponent<AudioSource> ().PlayOneShot (sfx_kich);
						}
					}
					if (collider.CompareTag ("Blast") || collider.CompareTag ("PlayerJumpAttack")) {
						defaultHealth -= 150;
						IsGetDamge = true;
						bloodAttack.GetComponent<Animator> ().Play ("BloodAttack");
						if (GameValues.IsSound) {
							GetComponent<AudioSource> ().PlayOneShot (sfx_kich);
						}
					}
					if (collider.CompareTag ("BlueBullet")) {
						defaultHealth -= 25;
						IsGetDamge = true;
						bloodAttack.GetComponent<Animator> ().Play ("BloodAttack");
						if (GameValues.IsSound) {
							GetComponent<AudioSource> ().PlayOneShot (sfx_hit);
						}
					}
					// A Laser hit also clears IsAttack, so Update restarts the current attack type
					// on its next frame.
					if (collider.CompareTag ("Laser")) {
						defaultHealth -= 20;
						IsGetDamge = true;
						IsAttack = false;
						bloodAttack.GetComponent<Animator> ().Play ("BloodAttack");
						if (GameValues.IsSound) {
							GetComponent<AudioSource> ().PlayOneShot (sfx_hit);
						}
					}
					if (collider.CompareTag ("StickmanNinjaNormal")) {
						defaultHealth -= 20;
						IsGetDamge = true;
						bloodAttack.GetComponent<Animator> ().Play ("BloodAttack");
						if (GameValues.IsSound) {
							GetComponent<AudioSource> ().PlayOneShot (sfx_sword);
						}
					}
					if (collider.CompareTag ("StickmanNinjaSplash")) {
						defaultHealth -= 30;
						IsGetDamge = true;
						bloodAttack.GetComponent<Animator> ().Play ("BloodAttack");
						if (GameValues.IsSound) {
							GetComponent<AudioSource> ().PlayOneShot (sfx_sword);
						}
					}
					if (collider.CompareTag ("StickmanNinja360")) {
						defaultHealth -= 40;
						Debug.Log ("Enemy health"+defaultHealth);
						IsGetDamge = true;
						bloodAttack.GetComponent<Animator> ().Play ("BloodAttack");
						if (GameValues.IsSound) {
							GetComponent<AudioSource> ().PlayOneShot (sfx_sword);
						}
					}
					if (collider.CompareTag ("StickmanNinjaKnife")) {
						defaultHealth -= 30;
						IsGetDamge = true;
						bloodAttack.GetComponent<Animator> ().Play ("BloodAttack");
						if (GameValues.IsSound) {
							GetComponent<AudioSource> ().PlayOneShot (sfx_hit);
						}
					}
					if (collider.CompareTag ("StickmanNinjaRotate")) {
						defaultHealth -= 200;
						IsGetDamge = true;
						bloodAttack.GetComponent<Animator> ().Play ("BloodAttack");
						if (GameValues.IsSound) {
							GetComponent<AudioSource> ().PlayOneShot (sfx_sword);
						}
					}
				}
			}
		}
	}
}
