/*
 * Controls the player character: movement from on-screen button flags, a jump, five attacks gated
 * by mana, and a mana bar that refills over time and when enemy attacks touch the player. Button
 * callbacks only set flags, deadlines and object positions. Update then moves the player within
 * the camera's width, releases timed attacks and hides projectiles once they leave the screen.
 * FixedUpdate handles mana, falling out of the level and the victory check. IsAttack blocks
 * movement and the other attacks until a timer, StopAttack or death clears it.
 */
using UnityEngine;
using UnityEngine.UI; // Importa o jogo a biblioteca de UI do Unity

using System; // Importa a biblioteca para enviar tempo personalizado, função next 

public class PlayerController : MonoBehaviour {
	
	// Varíaveis de animações, atributo Animator do unity
	Animator playerAnimator;
	/// <summary>
	/// Scratch copy of the position, changed and written back in Update.
	/// </summary>
	Vector3 newPos;

	//Varíaveis das triggers
	public GameObject OneAttack;
	public GameObject KichAttack;
	public GameObject JumpAttack;

	bool IsJump;
	bool IsAttack;
	/// <summary>
	/// Seconds since the jump began, summed from Time.deltaTime.
	/// </summary>
	float timeJump;

	bool IsOneAttack;
	/// <summary>
	/// Wall-clock deadline built from DateTime.Now. The other DateTime fields work the same way and
	/// are compared against DateTime.Now in Update.
	/// </summary>
	DateTime oneAttackTime;

	bool IsKichAttack;
	DateTime kichAttackTime;

	bool IsBlast;
	DateTime blastTime;

	public GameObject LeftBlast;
	public GameObject RightBlast;

	bool IsShoot;
	DateTime shootTime;


	public GameObject BlueBullet;

	bool IsLaser;
	DateTime laserTime;
	
	
	public GameObject Laser;
	/// <summary>
	/// Seconds the laser has been visible; reset to 0 when the laser turns off after 0.8 s.
	/// </summary>
	float laserAtive;




	public GameObject txtMana;
	public Button btnKichAttack;
	public Button btnShootAttack;
	public Button btnLaserAttack;
	public Button btnBlastAttack;


	bool IsMoveLeft;
	bool IsMoveRight;

	/// <summary>
	/// Clamped to 500 in FixedUpdate. Each attack cost below is subtracted when that attack starts.
	/// </summary>
	public float manaPoints;
	public  Image manaBar;
	float manaTime;

	float manaKichAttack = 40f;
	float manaShootAttack = 50f;
	float manaBlastAttack = 300f;
	float manaLaserAttack = 110f;
	

	/// <summary>
	/// Half the visible width in world units; for example, aspect 16/9 with orthographic size 5
	/// gives about 8.89.
	/// </summary>
	float cameraWidth;

	SpriteRenderer renderOrder;

    public AudioSource sfx_bullet;
    public AudioSource sfx_jump;
    public AudioSource sfx_blast;
    public AudioSource sfx_laser;

    public AudioSource sfx_stickman_die;



    void Start () {
		// atribui o Animator do unity ao atributo criado player acima
		playerAnimator = GetComponent<Animator> ();

		cameraWidth = (Camera.main.aspect) * Camera.main.orthographicSize;

		renderOrder = GetComponent <SpriteRenderer>();


		// Attack buttons unlock with progress: above 1 shows shoot, above 3 shows laser, and above
		// 5 shows blast. So a "LevelUnlocked" of 4 shows shoot and laser.
		int levelUnlock = PlayerPrefs.GetInt ("LevelUnlocked", 1);

		if (levelUnlock > 1)
		{
			btnShootAttack.gameObject.SetActive (true);

			if (levelUnlock > 3)
			{
				btnLaserAttack.gameObject.SetActive (true);

				if (levelUnlock > 5)
				{
					btnBlastAttack.gameObject.SetActive (true);
				}
			}
		}

    }
    // Update is called once per frame
    void Update () {

		if (!GameValues.PlayerDie) {


			newPos = transform.position;

			if (!GameValues.PlayerDie && !IsAttack && IsMoveRight) {
                
				playerAnimator.Play ("Run");

				// Moves 0.07 units per frame, not scaled by Time.deltaTime, and stops 0.5 units
				// inside the screen edge.
				if (transform.position.x < (cameraWidth - 0.5f)) {

					newPos.x = newPos.x + 0.07f;

					// Slerp clamps t to 1, so a t of 5 turns the player to face right at once.
					transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.Euler (0, 0, 0), 5f);

					transform.position = newPos;
				}
			}

			if (!GameValues.PlayerDie && !IsAttack && IsMoveLeft) {

				playerAnimator.Play ("Run");

				if (transform.position.x > (-cameraWidth + 0.5f)) {
				
					newPos.x = newPos.x - 0.07f;

					transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.Euler (0, 180, 0), 5f);

					transform.position = newPos;
				}
			
			
			}

			if (IsJump) {
				timeJump = timeJump + Time.deltaTime;

				// After 1.4 s the collider becomes solid again, and StopAttack turns off the
				// hitboxes and clears IsAttack.
				if (timeJump > 1.4f) {
					IsJump = false;
					GetComponent<BoxCollider>().isTrigger = false;
					StopAttack();
				}
			}
		


			if (DateTime.Now > oneAttackTime && IsOneAttack) { // se o horário total do relógio for maior que o dagora
			
				IsAttack = false;
				IsOneAttack = false;
			
			}

			if (DateTime.Now > kichAttackTime && IsKichAttack) { // se o horário total do relógio for maior que o dagora
			
				IsAttack = false;
				IsKichAttack = false;

				btnKichAttack.interactable = true;

			}

			// Velocity is reassigned every frame while IsBlast is set and the 1 s delay has
			// passed.
			if (IsBlast && DateTime.Now > blastTime) {
			
				LeftBlast.SetActive (true);
				RightBlast.SetActive (true);

				LeftBlast.GetComponent<Rigidbody> ().velocity = new Vector3 (-11, 0, 0);
				RightBlast.GetComponent<Rigidbody> ().velocity = new Vector3 (11, 0, 0);
			
			}

			// The blast ends only when both halves are more than 2 units beyond opposite screen
			// edges.
			if (LeftBlast.transform.position.x < -cameraWidth - 2 && RightBlast.transform.position.x > cameraWidth + 2) {
			
				LeftBlast.SetActive (false);
				RightBlast.SetActive (false);
			
			
				IsBlast = false;

				btnBlastAttack.interactable = true;
			}

			if (IsShoot && DateTime.Now > shootTime) {

				BlueBullet.SetActive (true);
			}

			// Runs even when IsShoot is false, so a bullet anywhere off screen is hidden and the
			// shoot button re-enabled.
			if (BlueBullet.transform.position.x > cameraWidth + 2 || BlueBullet.transform.position.x < -cameraWidth - 2) {

				BlueBullet.SetActive (false);
			
				IsShoot = false;

				btnShootAttack.interactable = true;
			}

			// The laser appears 0.5 s after the button press and stays for 0.8 s of frame time.
			if (DateTime.Now > laserTime && IsLaser) {
				Laser.SetActive (true);

				laserAtive = laserAtive + Time.deltaTime;

				if (laserAtive > 0.8f) {
				
					Laser.SetActive (false);
					IsLaser = false;

					laserAtive = 0;


					btnLaserAttack.interactable = true;
				}
			}



		} else {
			// Runs every frame after death, keeping the Die animation playing and all hitboxes
			// off.
			playerAnimator.Play("Die");

			IsAttack = false;

			OneAttack.SetActive (false);
			KichAttack.SetActive (false);
			JumpAttack.SetActive (false);

		}
	
	}

	void FixedUpdate ()
	{
		if (!GameValues.PlayerDie) {

			if (manaPoints >= 500) {
			
				manaPoints = 500;
			}

			// Maps mana to the bar's right edge: 500 gives -4 and 0 gives -504, so the bar shrinks
			// one unit per mana point.
			manaBar.rectTransform.offsetMax = new Vector2 (manaPoints - 504, manaBar.rectTransform.offsetMax.y);

			if (manaTime < 1.5f) {
			
				manaTime = manaTime + Time.deltaTime;
			
			} else {
			
				// Refills 30 minus the level every 1.5 s; for example, 25 at level 5.
				manaPoints = manaPoints + (30 - GameValues.level);
				manaTime = 0;
			}


		
		}


		if (transform.position.y < -10f) {

			GameValues.PlayerDie = true;
		}

		// Victory waits until no enemies remain and no attack, blast or shot is still running.
		if (GameValues.enemyNumber <= 0 && !IsAttack && !IsBlast && !IsShoot) {
			
			GameValues.IsVictory = true;
		}

		
	}

	// Métodos dos botões de movimentação horizontal, usados no evento Event Trigger
	public void ButtonMoveLeftDown ()
	{
		IsMoveLeft = true;

	}

	public void ButtonMoveLeftUp ()
	{
		IsMoveLeft = false;
	}

	// Método do botão direito
	public void ButtonMoveRightDown ()
	{
		// Sorting order 2 is the resting layer; the attacks raise it to 3.
		renderOrder.sortingOrder = 2;

		IsMoveRight = true;
	}

	// Método do botão direito
	public void ButtonMoveRightUp ()
	{
		renderOrder.sortingOrder = 2;

		IsMoveRight = false;
	}





	// Método do botão jump
	public void ButtonJump ()
	{
		if (!GameValues.PlayerDie && !IsJump && !IsAttack) {
			
			// The collider is a trigger during the jump, so it passes through other colliders
			// until Update restores it after 1.4 s.
			GetComponent<Rigidbody>().velocity = new Vector3 (0, 7, 0);
			GetComponent<BoxCollider>().isTrigger = true;
			

			IsJump = true;
			timeJump = 0;

			playerAnimator.Play ("Jump");

			renderOrder.sortingOrder = 2;
		}
	}

	// Método do botão attack




	public void ButtonHandAttack ()
	{
		// Plays the "OneAttack" clip; the timer in Update clears IsAttack after 0.3 s.
		if (!GameValues.PlayerDie && !IsAttack && !IsOneAttack) {
			playerAnimator.Play ("OneAttack");

			oneAttackTime = DateTime.Now + TimeSpan.FromSeconds (0.3f);

			IsOneAttack = true;
			IsAttack = true;

			renderOrder.sortingOrder = 3;
		}
	}







	public void ButtonKichAttack ()
	{
		// Without enough mana, the label's "MPDisplay" animation plays instead; the other mana
		// attacks do the same.
		if (manaPoints >= manaKichAttack) {
			if (!GameValues.PlayerDie && !IsAttack && !IsKichAttack) {
				// The kick plays the "HandAttack" clip and locks out other attacks until its 1.5 s
				// timer in Update expires.
				playerAnimator.Play ("HandAttack");

				IsAttack = true;

				IsKichAttack = true;
				kichAttackTime = DateTime.Now + TimeSpan.FromSeconds (1.5);

				manaPoints = manaPoints - manaKichAttack;

				btnKichAttack.interactable = false;

				renderOrder.sortingOrder = 3;
			}
		} else {
			txtMana.GetComponent<Animator>().Play ("MPDisplay");
		}
	}





	public void ButtonShootAttack ()
	{
		if (manaPoints >= manaShootAttack) {
			if (!GameValues.PlayerDie && !IsShoot && !IsAttack) {
			
				playerAnimator.Play ("ShootAttack");

				shootTime = DateTime.Now + TimeSpan.FromSeconds (0.5);

				IsShoot = true;
				IsAttack = true;

				manaPoints = manaPoints - manaShootAttack;

				// The y component of the rotation quaternion is 0 when facing right (Euler 0, 0,
				// 0) and ±1 when turned 180 degrees, so this tests the facing side.
				if (transform.rotation.y == 0) {
				
					BlueBullet.transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.Euler (0, 0, 0), 5f);
					// The bullet starts 1.54 units ahead and 0.3 units below, moving at 10 units
					// per second; Update shows it after 0.5 s.
					BlueBullet.transform.position = new Vector3 (transform.position.x + 1.54f, transform.position.y - 0.3f, 0);
					BlueBullet.GetComponent<Rigidbody> ().velocity = new Vector3 (10, 0, 0);
				} else {
				
					BlueBullet.transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.Euler (0, 180, 0), 5f);
					BlueBullet.transform.position = new Vector3 (transform.position.x - 1.54f, transform.position.y - 0.3f, 0f);
					BlueBullet.GetComponent<Rigidbody> ().velocity = new Vector3 (-10, 0, 0); 
				}

				btnShootAttack.interactable = false;

				renderOrder.sortingOrder = 3;
			}
		} else {
			txtMana.GetComponent<Animator> ().Play ("MPDisplay");
		}
	}


	public void ButtonLaserAttack ()
	{
		if (manaPoints >= manaLaserAttack) {
			if (!GameValues.PlayerDie && !IsLaser && !IsAttack) {
			
			

				playerAnimator.Play ("LaserAttack");

				laserTime = DateTime.Now + TimeSpan.FromSeconds (0.5);

				IsAttack = true;
				IsLaser = true;

				manaPoints = manaPoints - manaLaserAttack;

				if (transform.rotation.y == 0) {
				
					// Placed 4.8 units ahead on the facing side and 0.28 units below the player.
					Laser.transform.position = new Vector3 (transform.position.x + 4.8f, transform.position.y - 0.28f, 0);

				} else {
				
				
					Laser.transform.position = new Vector3 (transform.position.x - 4.8f, transform.position.y - 0.28f, 0);
				}

				btnLaserAttack.interactable = false;

				renderOrder.sortingOrder = 3;
			}
		} else {
			txtMana.GetComponent<Animator>().Play ("MPDisplay");
		}
	}


	public void ButtonBlastAttack ()
	{
		if (manaPoints >= manaBlastAttack) {
			if (!GameValues.PlayerDie && !IsBlast && !IsAttack) {
			
			
				playerAnimator.Play ("JumpAttack");

				if (GameValues.IsSound)
                    sfx_jump.Play ();
			
				manaPoints = manaPoints - manaBlastAttack;
			
				blastTime = DateTime.Now + TimeSpan.FromSeconds (1f);


				IsAttack = true;
				IsBlast = true;

				// Both halves start 1 unit either side of the player at y -2. They stay hidden
				// until Update launches them 1 s later at 11 units per second.
				LeftBlast.transform.position = new Vector3 (transform.position.x - 1f, -2f, 0);
				RightBlast.transform.position = new Vector3 (transform.position.x + 1f, -2f, 0);

				btnBlastAttack.interactable = false;
			
				renderOrder.sortingOrder = 3;
			}
		} else {
			txtMana.GetComponent<Animator> ().Play ("MPDisplay");
		}

	}
	                              
	

	/// <summary>
	/// Hits from enemy attacks add mana, reduced by the level number; for example, a knife at level
	/// 3 gives 47. Boss attacks give a flat 20.
	/// </summary>
	void OnTriggerEnter(Collider collider)
	{
		if (collider.CompareTag ("EnemyHandAttack")) {
		
			manaPoints = manaPoints + (20 - GameValues.level);
		}

		if (collider.CompareTag ("EnemyKichAttack")) {
		
			manaPoints = manaPoints + (40 - GameValues.level);
		}
	

		if (collider.CompareTag ("EnemyKnifeAttack")) {
		
			manaPoints = manaPoints + (50 - GameValues.level);
		}


		if (collider.CompareTag ("EnemyBullet")) {
		
			manaPoints = manaPoints + (45 - GameValues.level);
		}


		if (collider.CompareTag ("EnemyNinjaNormal")) {
		

			manaPoints = manaPoints + (40 - GameValues.level);
		}

		if (collider.CompareTag ("EnemyBomb")) {
		
			manaPoints = manaPoints + (50 - GameValues.level);
		}

		if (collider.CompareTag ("BossAttack") || collider.CompareTag ("BossBomb")) {
			manaPoints = manaPoints + 20;
		}
	}


	// Métodos para Player Attack AttackPlayer faz todo controle
	// Métodos para eventos do Animator OneAttack

	public void EnableOneAttack ()
	{
		OneAttack.SetActive (true);
	}

	public void EnableKichAttack ()
	{
		KichAttack.SetActive (true);
	}

	public void EnableJumpAttack ()
	{
		JumpAttack.SetActive (true);
	}

	/// <summary>
	/// Besides the one-hit and kick timers and death, this is the only place that clears IsAttack.
	/// Shoot, laser and blast therefore keep blocking movement until it runs.
	/// </summary>
	public void StopAttack ()
	{
		OneAttack.SetActive (false);
		KichAttack.SetActive (false);
		JumpAttack.SetActive (false);
		
		renderOrder.sortingOrder = 2;
		
		
		IsAttack = false;
	}

    void SfxDie ()
    {
        if (GameValues.IsSound)
            sfx_stickman_die.Play ();
    }

    void SfxBullet ()
    {
        if (GameValues.IsSound) {
            // The laser and the bullet share this method; IsLaser decides which sound plays.
            if (IsLaser)
            {
                sfx_laser.Play();
            }
            else
            {
                sfx_bullet.Play();
            }
        }
    }

    void SfxBlast ()
    {
        if (GameValues.IsSound)
            sfx_blast.Play();
    }

}
