/*
 * Tracks the player's health, starting at 500. Each enemy attack tag subtracts a fixed amount,
 * redraws the health bar and starts half a second of immunity. Update raises GameValues.PlayerDie
 * at zero and calls LevelVictory when GameValues.IsVictory is set. Outside endless mode,
 * RestartGame and LevelVictory freeze time and open the end dialog with the elapsed time.
 * LevelVictory also rates the run from 0 to 3 stars and saves the best stars and the unlocked
 * level to PlayerPrefs. Both end paths bump a shared counter that shows an interstitial ad once it
 * passes 4.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUDController : MonoBehaviour
{
	/// <summary>
	/// Current health. The health bar offset is derived from it, measured against the maximum of
	/// 500.
	/// </summary>
	private float healthPoints;
	public Image healthBar;
	public GameObject restartDialog;
	public Text txtTitle;
	private System.DateTime startTime;
	public Text txtCurrentTime;
	public GameObject btnIGM;
	public GameObject iconDefeat;
	public GameObject iconVictory;	
	public GameObject start1;	
	public GameObject start2;	
	public GameObject start3;

	public GameObject emptyStart1;
	public GameObject emptyStart2;
	public GameObject emptyStart3;
	public GameObject btnMainMenu;
	public GameObject btnReplay;
	public GameObject btnNext;	
	public GameObject bloodShoot;
	public GameObject bloodKnife;
	public GameObject healthItem;
	private float invisibleTime;
	private bool IsGetDamge;
	public GameObject blurScreen;
	/// <summary>
	/// Stars earned on this victory, from 0 to 3. It is compared with the saved best for the level.
	/// </summary>
	private int levelStart;
	public AudioClip sfx_stickman_hurt;
	public AudioClip sfx_ninja_hurt;
	public AudioClip sfx_get_health;
	public AudioClip music_victory;
	public AudioClip music_defeat;
	
	/// <summary>
	/// Damage per enemy attack tag, applied in OnTriggerEnter.
	/// </summary>
	private float handDamge = 15f;
	private float kichDamge = 30f;
	private float knifeDamge = 45f;
	private float shootDamge = 40f;
	private float normalDamge = 30f;
	private float splashDamge = 35f;
	private float splash2Damge = 40f;
	private float bombDamge = 100f;
	private float bossAttack = 40f;
	private float bossBomb = 110f;

	// Use this for initialization
	void Start ()
	{
		GameValues.PlayerDie = false;
		GameValues.IsVictory = false;
		startTime = System.DateTime.Now;
		healthPoints = 500f;
		// Starts the ad wrapper and preloads an ad, so ShowInterstitialAds has one ready later.
		StartApp.StartAppWrapper.init();
		StartApp.StartAppWrapper.loadAd();
	}

	// Update is called once per frame
	void Update ()
	{
		// Death takes precedence: while health is at or below zero, the victory branch is skipped.
		if (healthPoints <= 0)
		{
			GameValues.PlayerDie = true;
		}
		else if(GameValues.IsVictory)
		{
			// Outside endless mode, LevelVictory clears IsVictory itself, so the dialog opens
			// once.
			LevelVictory();
		}
		
		if(IsGetDamge)
		{
			if (invisibleTime < 0.5f)
			{
				invisibleTime = invisibleTime + Time.deltaTime;
			}
			else
			{
				IsGetDamge = false;
				invisibleTime = 0f;
			}
		}

		if(GameValues.IsEndlessMode)
		{
			// In endless mode, a health item that falls below y -10 is respawned at y 50. Its x is
			// a random whole number from -5 to 4, since the int overload of Random.Range excludes
			// its maximum.
			if(healthItem.transform.position.y < -10)
			{
				healthItem.transform.position = new Vector3(Random.Range(-5,5), 50, 0);
			}
		}
	}

    public void RestartGame()
    {
		// Set in every mode. The defeat dialog below is shown only outside endless mode.
		GameValues.IsGameOver = true;

		if(!GameValues.IsEndlessMode)
		{
			if (GameValues.IsSound)
			{
				GetComponent<AudioSource>().PlayOneShot(music_defeat);
			}

			btnIGM.SetActive(false);
			blurScreen.SetActive(true);
			// A timeScale of 0 stops Time.deltaTime-driven play while the dialog is open.
			Time.timeScale = 0f;
			restartDialog.SetActive(true);
			btnNext.SetActive(false);
			btnMainMenu.SetActive(true);
			btnReplay.SetActive(true);
			// With btnNext hidden, Main Menu moves 40 units right and Replay sits at x 60 on the
			// same row.
			btnMainMenu.transform.localPosition = new Vector3(btnMainMenu.transform.localPosition.x + 40, btnMainMenu.transform.localPosition.y, 0);
			btnReplay.transform.localPosition = new Vector3(60, btnMainMenu.transform.localPosition.y, 0);
			System.TimeSpan currentTime = System.DateTime.Now - startTime;
			SetTime(currentTime);

			iconDefeat.SetActive(true);
			iconVictory.SetActive(false);
			txtTitle.text = "DEFEATED";
		}
		GameValues.adsCount = GameValues.adsCount + 1;
		if(GameValues.adsCount > 4)
		{
			ShowInterstitialAds();
		}
    }

    public void LevelVictory()
    {
		if(!GameValues.IsEndlessMode)
		{
			if (GameValues.IsSound)
			{
				GetComponent<AudioSource>().PlayOneShot(music_victory);
			}

			btnIGM.SetActive(false);
			GameValues.IsVictory = false;
			blurScreen.SetActive(true);
			Time.timeScale = 0f;
			restartDialog.SetActive(true);
			iconDefeat.SetActive(false);
			iconVictory.SetActive(true);
			txtTitle.text = "VICTORY";
			System.TimeSpan currentTime = System.DateTime.Now - startTime;
			SetTime(currentTime);

			// Score in seconds: Minutes times 60 plus Seconds, minus the level number. For
			// example, 1:05 at level 10 gives 55. That misses the under-55 tier, so the run earns
			// 1 star.
			float timeCount = currentTime.Minutes * 60 + currentTime.Seconds - GameValues.level;

			if(timeCount <40)
			{
				start1.SetActive(true);
				start2.SetActive(true);
				start3.SetActive(true);
				emptyStart1.SetActive(false);
				emptyStart2.SetActive(false);
				emptyStart3.SetActive(false);
				levelStart = 3;
			}
			else if(timeCount <55)
			{
				start1.SetActive(true);
				start2.SetActive(true);
				start3.SetActive(false);
				emptyStart1.SetActive(false);
				emptyStart2.SetActive(false);
				emptyStart3.SetActive(true);
				levelStart = 2;
			}
			else if(timeCount <70)
			{
				start1.SetActive(true);
				start2.SetActive(false);
				start3.SetActive(false);
				emptyStart1.SetActive(false);
				emptyStart2.SetActive(true);
				emptyStart3.SetActive(true);
				levelStart = 1;
			}
			else
			{
				start1.SetActive(false);
				start2.SetActive(false);
				start3.SetActive(false);
				emptyStart1.SetActive(true);
				emptyStart2.SetActive(true);
				emptyStart3.SetActive(true);
				levelStart = 0;
			}
			// Saves under the key "LevelStart" plus the level number. The saved value is only ever
			// raised, so a slower replay keeps the earlier best.
			int homeStart = PlayerPrefs.GetInt("LevelStart" + GameValues.level, 0);
			if(homeStart < levelStart)
			{
				PlayerPrefs.SetInt("LevelStart" + GameValues.level, levelStart);
				PlayerPrefs.Save();
			}	
			// Unlocks the next level only when this level is the highest unlocked one; level 1 is
			// unlocked by default. Replaying an older level unlocks nothing.
			int levelUnlocked = PlayerPrefs.GetInt("LevelUnlocked", 1);
			if(levelUnlocked == GameValues.level)
			{
				PlayerPrefs.SetInt("LevelUnlocked", GameValues.level + 1);
				PlayerPrefs.Save();
			}
		}
		GameValues.adsCount = GameValues.adsCount + 1;
		if(GameValues.adsCount > 4)
		{
			ShowInterstitialAds();
		}
	}

	/// <summary>
	/// Shows the loaded ad, preloads the next one, removes the top banner and resets the shared
	/// counter.
	/// </summary>
	void ShowInterstitialAds()
	{
		StartApp.StartAppWrapper.showAd();
		StartApp.StartAppWrapper.loadAd();
		StartApp.StartAppWrapper.removeBanner(StartApp.StartAppWrapper.BannerPosition.TOP);
		GameValues.adsCount = 0;
	}

	/// <summary>
	/// Formats the time as zero-padded minutes and seconds. For example, 3 minutes 7 seconds gives
	/// "TIME: 03:07". It uses the Minutes component, so whole hours are dropped.
	/// </summary>
	void SetTime(System.TimeSpan currentTime)
	{
		if (currentTime.Minutes < 10)
		{
			txtCurrentTime.text = "TIME: 0" + currentTime.Minutes.ToString() + ":";
		}
		else
		{
			txtCurrentTime.text = "TIME: " + currentTime.Minutes.ToString() + ":";
		}
		if (currentTime.Seconds < 10)
		{
			txtCurrentTime.text += "0" + currentTime.Seconds.ToString();
		}
		else
		{
			txtCurrentTime.text += currentTime.Seconds.ToString();
		}
	}
	void OnTriggerEnter(Collider collider)
	{
		// A half-second immunity follows each hit. Health pickups are also ignored during that
		// window.
		if(!IsGetDamge)
		{
			if(collider.CompareTag("EnemyHandAttack"))
			{
				healthPoints -= handDamge;
				// The bar's right edge moves left by the health lost. It sits at 0 at full health
				// and at -15 after a 15 point hit.
				healthBar.rectTransform.offsetMax = new Vector2(healthPoints - 500f, healthBar.rectTransform.offsetMax.y);
				IsGetDamge = true;
				bloodShoot.GetComponent<Animator>().Play("BloodAttack");
				if (GameValues.IsSound)
				{
					if (!GameValues.IsNinja)
					{
						GetComponent<AudioSource>().PlayOneShot(sfx_stickman_hurt);
					}
					else
					{
						GetComponent<AudioSource>().PlayOneShot(sfx_ninja_hurt);
					}
				}
			}

			if (collider.CompareTag("EnemyKichAttack"))
			{
				healthPoints -= kichDamge;
				healthBar.rectTransform.offsetMax = new Vector2(healthPoints - 500f, healthBar.rectTransform.offsetMax.y);
				IsGetDamge = true;
				bloodKnife.GetComponent<Animator>().Play("BloodAttack");
				if (GameValues.IsSound)
				{
					if (!GameValues.IsNinja)
					{
						GetComponent<AudioSource>().PlayOneShot(sfx_stickman_hurt);
					}
					else
					{
						GetComponent<AudioSource>().PlayOneShot(sfx_ninja_hurt);
					}
				}
			}

			if (collider.CompareTag("EnemyKnifeAttack"))
			{
				healthPoints -= knifeDamge;
				healthBar.rectTransform.offsetMax = new Vector2(healthPoints - 500f, healthBar.rectTransform.offsetMax.y);
				IsGetDamge = true;
				bloodKnife.GetComponent<Animator>().Play("BloodAttack");
				if (GameValues.IsSound)
				{
					if (!GameValues.IsNinja)
					{
						GetComponent<AudioSource>().PlayOneShot(sfx_stickman_hurt);
					}
					else
					{
						GetComponent<AudioSource>().PlayOneShot(sfx_ninja_hurt);
					}
				}
			}

			if (collider.CompareTag("EnemyBullet"))
			{
				healthPoints -= shootDamge;
				healthBar.rectTransform.offsetMax = new Vector2(healthPoints - 500f, healthBar.rectTransform.offsetMax.y);
				IsGetDamge = true;
				bloodShoot.GetComponent<Animator>().Play("BloodAttack");
				if (GameValues.IsSound)
				{
					if (!GameValues.IsNinja)
					{
						GetComponent<AudioSource>().PlayOneShot(sfx_stickman_hurt);
					}
					else
					{
						GetComponent<AudioSource>().PlayOneShot(sfx_ninja_hurt);
					}
				}
			}

			if(collider.CompareTag("EnemyNinjaNormal"))
			{
				healthPoints -= normalDamge;
				healthBar.rectTransform.offsetMax = new Vector2(healthPoints - 500f, healthBar.rectTransform.offsetMax.y);
				IsGetDamge = true;
				bloodKnife.GetComponent<Animator>().Play("BloodAttack");
				if (GameValues.IsSound)
				{
					if (!GameValues.IsNinja)
					{
						GetComponent<AudioSource>().PlayOneShot(sfx_stickman_hurt);
					}
					else
					{
						GetComponent<AudioSource>().PlayOneShot(sfx_ninja_hurt);
					}
				}
			}

			if (collider.CompareTag("EnemyNinjaSplash"))
			{
				healthPoints -= splashDamge;
				healthBar.rectTransform.offsetMax = new Vector2(healthPoints - 500f, healthBar.rectTransform.offsetMax.y);
				IsGetDamge = true;
				bloodKnife.GetComponent<Animator>().Play("BloodAttack");
				if (GameValues.IsSound)
				{
					if (!GameValues.IsNinja)
					{
						GetComponent<AudioSource>().PlayOneShot(sfx_stickman_hurt);
					}
					else
					{
						GetComponent<AudioSource>().PlayOneShot(sfx_ninja_hurt);
					}
				}
			}

			if (collider.CompareTag("EnemyNinjaSplash2"))
			{
				healthPoints -= splash2Damge;
				healthBar.rectTransform.offsetMax = new Vector2(healthPoints - 500f, healthBar.rectTransform.offsetMax.y);
				IsGetDamge = true;
				bloodKnife.GetComponent<Animator>().Play("BloodAttack");
				if (GameValues.IsSound)
				{
					if (!GameValues.IsNinja)
					{
						GetComponent<AudioSource>().PlayOneShot(sfx_stickman_hurt);
					}
					else
					{
						GetComponent<AudioSource>().PlayOneShot(sfx_ninja_hurt);
					}
				}
			}

			if (collider.CompareTag("EnemyBomb"))
			{
				healthPoints -= bombDamge;
				healthBar.rectTransform.offsetMax = new Vector2(healthPoints - 500f, healthBar.rectTransform.offsetMax.y);
				IsGetDamge = true;
				bloodKnife.GetComponent<Animator>().Play("BloodAttack");
				if (GameValues.IsSound)
				{
					if (!GameValues.IsNinja)
					{
						GetComponent<AudioSource>().PlayOneShot(sfx_stickman_hurt);
					}
					else
					{
						GetComponent<AudioSource>().PlayOneShot(sfx_ninja_hurt);
					}
				}
			}

			if(collider.CompareTag("BossAttack"))
			{
				healthPoints -= bossAttack;
				healthBar.rectTransform.offsetMax = new Vector2(healthPoints - 500f, healthBar.rectTransform.offsetMax.y);
				IsGetDamge = true;
				bloodKnife.GetComponent<Animator>().Play("BloodAttack");
				if (GameValues.IsSound)
				{
					if (!GameValues.IsNinja)
					{
						GetComponent<AudioSource>().PlayOneShot(sfx_stickman_hurt);
					}
					else
					{
						GetComponent<AudioSource>().PlayOneShot(sfx_ninja_hurt);
					}
				}
			}

			if (collider.CompareTag("BossBomb"))
			{
				healthPoints -= bossBomb;
				healthBar.rectTransform.offsetMax = new Vector2(healthPoints - 500f, healthBar.rectTransform.offsetMax.y);
				IsGetDamge = true;
				bloodKnife.GetComponent<Animator>().Play("BloodAttack");
				if (GameValues.IsSound)
				{
					if (!GameValues.IsNinja)
					{
						GetComponent<AudioSource>().PlayOneShot(sfx_stickman_hurt);
					}
					else
					{
						GetComponent<AudioSource>().PlayOneShot(sfx_ninja_hurt);
					}
				}
			}

			if(collider.CompareTag("HealthItem"))
			{
				// Heals 350 but caps the result. For example, 300 becomes 650, which is then set
				// to 499.
				healthPoints = healthPoints + 350f;
				if(healthPoints > 500f)
				{
					healthPoints = 499;
				}
				healthBar.rectTransform.offsetMax = new Vector2(healthPoints - 500f, healthBar.rectTransform.offsetMax.y);
				// Sends the picked-up item back up to y 70 at a random x, so it falls again.
				healthItem.transform.position = new Vector3(Random.Range(-5, 5), 70, 0);
				if (GameValues.IsSound)
				{
					GetComponent<AudioSource>().PlayOneShot(sfx_get_health);
				}
			}
		}
	}
}
