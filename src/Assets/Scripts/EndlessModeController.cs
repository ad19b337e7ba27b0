/*
 * Runs endless mode. Up to three enemy slots are refilled whenever the enemy in a slot raises
 * IsNextEnemy, and each refill adds one to enemyCount. The second slot opens at count 2 and the
 * third at count 6; the third alternates between the boss and a splash or bomb enemy through
 * enemyAppear values 3 and 4. Once GameValues.IsGameOver is set, FixedUpdate freezes play, shows
 * the restart dialog with time and count, and stores a new best in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndlessModeController : MonoBehaviour {
	private int enemyCount = 0;//so luong enemy
	/// <summary>
	/// Number of open slots, 1 to 3; 4 marks the boss sitting in slot 3 waiting to be replaced.
	/// </summary>
	private int enemyAppear = 1;
	private int minEnemy;
	private int maxEnemy;
	private int rdEnemies;//random so luong
	private GameObject currentEnemy1;
	private GameObject currentEnemy2;
	private GameObject currentEnemy3;
	public GameObject enemyHand;
	public GameObject enemyKich;
	public GameObject enemyShoot;
	public GameObject enemyKnife;
	public GameObject enemyLaser;
	public GameObject enemyNormal;
	public GameObject enemySplash;
	public GameObject enemySplash2;
	public GameObject enemyBomb;
	public GameObject enemyBoss;
	private bool IsCreateEnemy1;
	private bool IsCreateEnemy2;
	private bool IsCreateEnemy3;
	public GameObject btnIGM;
	public GameObject btnMainMenu;
	public GameObject btnNext;
	public GameObject btnReplay;
	public GameObject blurScreen;
	public Text txtCurrentTime;
	public Text txtEnemyKilled;
	public Text txtEnemyBest;
	public GameObject restartDialog;
	private System.DateTime startTime;

	// Use this for initialization
	void Start () {
		GameValues.IsEndlessMode = true;
		GameValues.IsGameOver = false;
		currentEnemy1 = enemyHand;
		currentEnemy2 = enemyKnife;
		currentEnemy3 = enemySplash2;
		currentEnemy1.SetActive (true);
		currentEnemy2.SetActive (false);
		currentEnemy3.SetActive (false);
		startTime = System.DateTime.Now;
	}
	
	// Update is called once per frame
	void Update () {
		//up cap do enemy , tang so luong enemy
		if (enemyCount == 2) {
			enemyAppear = 2;
			currentEnemy2.SetActive (true);
			minEnemy = 1;
			maxEnemy = 8;
		}
		if (enemyCount == 6) {
			enemyAppear = 3;
			minEnemy = 3;
			maxEnemy = 9;
			currentEnemy3.SetActive (true);
		}
		if (enemyAppear > 0) {
			if (currentEnemy1.GetComponent<EnemyController>().IsNextEnemy) {//sinh enemy 1 
				currentEnemy1.GetComponent<EnemyController>().IsNextEnemy = false;
				currentEnemy1.SetActive (false);
				// Integer Random.Range excludes its upper bound, so this picks minEnemy to 3: 0–3
				// at first, 1–3 after count 2, only 3 (enemyShoot) after count 6; a 0 matches no
				// branch and the same enemy is reused.
				rdEnemies = Random.Range (minEnemy, 4);
				if (rdEnemies == 1) {
					currentEnemy1 = enemyHand;
				}
				if (rdEnemies == 2) {
					currentEnemy1 = enemyKich;
				}
				if (rdEnemies == 3) {
					currentEnemy1 = enemyShoot;
				}
				if (rdEnemies == 4) {
					currentEnemy1 = enemyKnife;
				}
				// Range(-1, 1) yields -1 or 0, an even chance of spawning off the right or left
				// side, e.g. roll 2 gives x = 17 or -17.
				if (Random.Range (-1, 1) < 0) {
					currentEnemy1.transform.position = new Vector3 (15 + rdEnemies,-1,0);
				} else {
					currentEnemy1.transform.position = new Vector3 (-15 - rdEnemies,-1,0);
				}
				enemyCount++;
				currentEnemy1.SetActive (true);
				currentEnemy1.GetComponent<Animator> ().Play ("EnemyIdle");
				Debug.Log ("Enemy 1" + currentEnemy1);
			}
			if (enemyAppear > 1) {//sinh qui vi tri sau khi enemy 1 chet - hoen trong khi enemy 1 song
				
				if (currentEnemy2.GetComponent<EnemyController>().IsNextEnemy) {//enemy2
					currentEnemy2.GetComponent<EnemyController>().IsNextEnemy = false;
					currentEnemy2.SetActive (false);
					// Slot 2 picks 5, 6 or 7 and spawns farther out, at ±(80 + roll).
					rdEnemies = Random.Range (5, 8);
					if (rdEnemies == 5) {
						currentEnemy2 = enemyLaser;
					}
					if (rdEnemies == 6) {
						currentEnemy2 = enemyNormal;
					}
					if (rdEnemies == 7) {
						currentEnemy2 = enemySplash;
					}
					if (Random.Range (-1, 1) < 0) {
						currentEnemy2.transform.position = new Vector3 (80 + rdEnemies,-1,0);
					} else {
						currentEnemy2.transform.position = new Vector3 (-80 - rdEnemies,-1,0);
					}
					enemyCount++;
					currentEnemy2.SetActive (true);
					currentEnemy2.GetComponent<Animator> ().Play ("EnemyIdle");
					Debug.Log ("Enemy 2" + currentEnemy2);
				}


				// Slot 3 starts as enemySplash2; when it finishes, the boss takes its place,
				// positioned with whatever rdEnemies holds from the last roll.
				if (enemyAppear == 3) {//sinh ra boss khi enemy 2 chet,
					if (currentEnemy3.GetComponent<EnemyController> ().IsNextEnemy) {//enemy3
						currentEnemy3.GetComponent<EnemyController> ().IsNextEnemy = false;
						currentEnemy3.SetActive (false);
						currentEnemy3 = enemyBoss;
						enemyAppear = 4;
						if (Random.Range (-1, 1) < 0) {
							currentEnemy3.transform.position = new Vector3 (150 + rdEnemies, -1, 0);
						} else {
							currentEnemy3.transform.position = new Vector3 (-150 - rdEnemies, -1, 0);
						}
						enemyCount++;
						currentEnemy3.SetActive (true);
						currentEnemy3.GetComponent<Animator> ().Play ("EnemyIdle");
						Debug.Log ("Enemy 3" + currentEnemy3);
					}
				}

				if (enemyAppear == 4) {//sinh qui vi tri sau khi enemy 3, boss chet
					// The boss reports through BossController, not EnemyController, so state 4
					// polls a different component.
					if (currentEnemy3.GetComponent<BossController> ().IsNextEnemy) {//enemy4
						currentEnemy3.GetComponent<BossController> ().IsNextEnemy = false;
						currentEnemy3.SetActive (false);
						// maxEnemy is 9 by now, so this picks 8 (enemySplash2) or 9 (enemyBomb)
						// and returns slot 3 to state 3, so a boss follows each of them.
						rdEnemies = Random.Range (8, maxEnemy + 1);
						if (rdEnemies == 8) {
							currentEnemy3 = enemySplash2;
						}
						if (rdEnemies == 9) {
							currentEnemy3 = enemyBomb;
						}
						enemyAppear = 3;
						if (Random.Range (-1, 1) < 0) {
							currentEnemy3.transform.position = new Vector3 (250 + rdEnemies, -1, 0);
						} else {
							currentEnemy3.transform.position = new Vector3 (-250 - rdEnemies, -1, 0);
						}
						enemyCount++;
						currentEnemy3.SetActive (true);
						currentEnemy3.GetComponent<Animator> ().Play ("EnemyIdle");
						Debug.Log ("Enemy 3" + currentEnemy3);
					}
				}


			}
		}
	}

	void FixedUpdate()
	{
		if (GameValues.IsGameOver) {
			btnIGM.SetActive (false);
			blurScreen.SetActive (true);
			// Setting timeScale to 0 stops further fixed steps, so this block and its relative
			// position shifts run once rather than piling up.
			Time.timeScale = 0;
			restartDialog.SetActive (true);
			btnNext.SetActive (false);
			btnMainMenu.SetActive (true);
			btnReplay.SetActive (true);
			btnMainMenu.transform.localPosition = new Vector3 (btnMainMenu.transform.localPosition.x + 40, btnMainMenu.transform.localPosition.y);
			btnReplay.transform.localPosition = new Vector3 (60, btnMainMenu.transform.localPosition.y);
			txtCurrentTime.transform.localPosition = new Vector3 (txtCurrentTime.transform.localPosition.x, txtCurrentTime.transform.localPosition.y + 130);
			//set time
			System.TimeSpan timeSpan = System.DateTime.Now - startTime;
			SetTime (timeSpan);
			//set Point
			txtEnemyKilled.enabled = true;
			txtEnemyBest.enabled = true;
				
			txtEnemyKilled.text = "Enemies Defeated: "+ enemyCount;
			// The best count is stored under the EndlessMode key, default 0, and rewritten only
			// when beaten, e.g. best 10 and count 12 saves and shows 12.
			int maxEnemyCount = PlayerPrefs.GetInt ("EndlessMode", 0);
			if (maxEnemyCount < enemyCount) {
				PlayerPrefs.SetInt ("EndlessMode", enemyCount);
				PlayerPrefs.Save ();
				maxEnemyCount = enemyCount;
			}
			txtEnemyBest.text = "Best: " + maxEnemyCount;
		}
	}

	/// <summary>
	/// Formats minutes and seconds as two digits each; TimeSpan.Minutes drops whole hours, so 125 s
	/// shows TIME: 02:05, and so does 1 h 2 min 5 s.
	/// </summary>
	void SetTime(System.TimeSpan currentTime)
	{
		if (currentTime.Minutes < 10) {
			txtCurrentTime.text = "TIME: 0" + currentTime.Minutes + ":";
		} else {
			txtCurrentTime.text = "TIME: " + currentTime.Minutes + ":";
		}

		if (currentTime.Seconds < 10) {
			txtCurrentTime.text = txtCurrentTime.text + "0" + currentTime.Seconds;
		} else {
			txtCurrentTime.text += currentTime.Seconds;
		}
	}
}
