/*
 * Drives the player character from on-screen button events. The button handlers set flags and
 * deadlines, and Update acts on them: it moves the character within the camera's horizontal
 * bounds, ends jumps after 1.4 s, and turns attack hitbox objects off once each DateTime deadline
 * passes. One IsAttack flag blocks movement, jumping and any new attack while an attack runs.
 * FixedUpdate refills a mana pool capped at 500 and sizes the mana bar from it; special attacks
 * spend mana, and hits from tagged enemy colliders add mana.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class StickmanNinjaController : MonoBehaviour {

private Animator playerAnimator;
private Vector3 newPos;
private bool IsJump = false;
private bool IsAttack = false;
/// <summary>
/// Seconds since the jump began, summed from Time.deltaTime in Update; the jump ends once this
/// passes 1.4.
/// </summary>
private float timeJump = 0.0f;

public GameObject normalAttack;
public GameObject splashAttack;
public GameObject splash360Attack;
public GameObject rotationAttack;
public GameObject knifeAttack;
public Button btnSplashAttack;
public Button btnSplash360Attack;
public Button btnRotateAttack;
public Button btnKnifeAttack;
public GameObject txtMana;

/// <summary>
/// Mana costs; a special attack starts only when manaPoints is at least its cost, otherwise the
/// MPDisplay animation plays on txtMana.
/// </summary>
private float manaSplashAttack = 60.0f;
private float manaSplash360Attack = 80.0f;
private float manaRoatateAttack = 320.0f;
private float manaKnifeAttack = 110.0f;

private bool IsMoveLeft = false;
private bool IsMoveRight = false;
private bool IsNormalAttack = false;
/// <summary>
/// Attack deadlines are compared with DateTime.Now, a wall clock, so they keep advancing even while
/// Time.timeScale is 0.
/// </summary>
private DateTime timeNormalAttack;
private bool IsSplashAttack = false;
private DateTime timeSplashAttack;
private bool IsSplash360 = false;
private DateTime timeSplash360;
private bool IsSplashRotation = false;
private DateTime timeSplashRotation;
private bool IsKnifeAttack = false;
private DateTime timeKnifeAttack;
/// <summary>
/// Half the visible width in world units for an orthographic camera, aspect * orthographicSize:
/// with size 5 and aspect 16/9 this is about 8.89, so walking keeps x within about ±8.39.
/// </summary>
private float cameraWidth;
private SpriteRenderer renderOrder;

public float manaPoints = 0.0f;
public Image manaBar;
private float manaTime = 0.0f;

public AudioSource sfx_jump_rotate;
public AudioSource sfx_throw_knife;
public AudioSource sfx_die;

	void Start () {
		playerAnimator = GetComponent<Animator>();
		newPos = transform.position;
		cameraWidth = Camera.main.aspect * Camera.main.orthographicSize;
		renderOrder = GetComponent<SpriteRenderer>();
		// Buttons unlock in nested steps: above 9 shows 360, above 10 adds knife, above 12 adds
		// rotate; a value of 11 shows 360 and knife only.
		int unlocked = PlayerPrefs.GetInt("LevelUnlocked",1);
		if(unlocked>9){
			btnSplash360Attack.gameObject.SetActive(true);
			if(unlocked>10){
				btnKnifeAttack.gameObject.SetActive(true);
				if(unlocked>12){
					btnRotateAttack.gameObject.SetActive(true);
				}
			}
		}
	}
	
	void Update () {
		if(!GameValues.PlayerDie){
			newPos = transform.position;
			if(!GameValues.PlayerDie){
				if(!IsAttack){
					if(IsMoveRight){
						if(!IsJump){
							playerAnimator.Play("Run");
						}
						// Moves a fixed 0.07 units per frame, not scaled by deltaTime.
						if(transform.position.x<cameraWidth-0.5f){
							newPos.x += 0.07f;
							// Quaternion.Slerp clamps t to 1, so t = 5 snaps straight to the
							// target facing: identity for right, 180° about Y for left.
							transform.rotation = Quaternion.Slerp(transform.rotation,Quaternion.Euler(0.0f,0.0f,0.0f),5.0f);
							transform.position = newPos;
						}
					}
				}
			}
			if(!GameValues.PlayerDie){
				if(!IsAttack){
					if(IsMoveLeft){
						if(!IsJump){
							playerAnimator.Play("Run");
						}
						if(transform.position.x>-cameraWidth+0.5f){
							newPos.x -= 0.07f;
							transform.rotation = Quaternion.Slerp(transform.rotation,Quaternion.Euler(0.0f,180.0f,0.0f),5.0f);
							transform.position = newPos;
						}
					}
				}
			}
			// When the jump time runs out, the collider becomes solid again and StopAttack clears
			// any attack still shown.
			if(IsJump){
				timeJump += Time.deltaTime;
				if(timeJump>1.4f){
					IsJump = false;
					GetComponent<BoxCollider>().isTrigger = false;
					StopAttack();
				}
			}
			// Each timed attack ends only when its deadline has passed and its own flag is still
			// set; this clears IsAttack and, for specials, re-enables the button.
			if(DateTime.Now>timeNormalAttack){
				if(IsNormalAttack){
					IsNormalAttack = false;
					IsAttack = false;
					normalAttack.SetActive(false);
				}	
			}
			if(DateTime.Now>timeSplashAttack){
				if(IsSplashAttack){
					IsSplashAttack = false;
					IsAttack = false;
					splashAttack.SetActive(false);
					btnSplashAttack.interactable = true;
				}
			}
			if(DateTime.Now>timeSplash360){
				if(IsSplash360){
					IsSplash360 = false;
					IsAttack = false;
					splash360Attack.SetActive(false);
					btnSplash360Attack.interactable = true;
				}
			}
			if(DateTime.Now>timeSplashRotation){
				if(IsSplashRotation){
					IsSplashRotation = false;
					IsAttack = false;
					rotationAttack.SetActive(false);
					btnRotateAttack.interactable = true;
				}
			}
			// The knife is shown only after the 0.5 s throw delay, then flies until it is more
			// than 2 units past either screen edge. Leaving the screen hides it and re-enables its
			// button.
			if(DateTime.Now>timeKnifeAttack){
				if(IsKnifeAttack){
					knifeAttack.SetActive(true);
				}
			}
			if(knifeAttack.transform.position.x>cameraWidth+2f ||
				knifeAttack.transform.position.x<-cameraWidth-2f){
				knifeAttack.SetActive(false);
				IsKnifeAttack = false;
				btnKnifeAttack.interactable = true;
			}
		}else{
			// While dead, Die is replayed and StopAttack runs on every frame.
			playerAnimator.Play("Die");
			StopAttack();
		}
	}

	void FixedUpdate(){
		if(!GameValues.PlayerDie){
			if(manaPoints >= 500.0f){
				manaPoints = 500.0f;
			}
			// The bar's right edge is set to manaPoints − 504: 500 mana leaves a 4-unit inset and
			// 0 mana a 504-unit inset, so the bar's width follows mana.
			manaBar.rectTransform.offsetMax = new Vector2(manaPoints-504,manaBar.rectTransform.offsetMax.y);
			// Every 1.5 s of physics time, 30 − level mana is added; at level 5 that is 25 per
			// tick.
			if(manaTime<1.5f){
				manaTime += Time.deltaTime;
			}else{
				manaPoints += 30-GameValues.level;
				manaTime = 0.0f;
			}
		}
		// Victory needs no enemies left and no attack running, including the rotation attack.
		if(GameValues.enemyNumber<=0){
			if(!IsAttack){
				if(!IsSplashRotation){
					GameValues.IsVictory = true;
				}
			}
		}
	}

	/// <summary>
	/// Hides the four melee hitboxes and restores sorting order 2. It leaves the knife object and
	/// the per-attack flags alone, so those still end on their deadlines in Update.
	/// </summary>
	public void StopAttack(){
		normalAttack.SetActive(false);
		splashAttack.SetActive(false);
		splash360Attack.SetActive(false);
		rotationAttack.SetActive(false);
		renderOrder.sortingOrder = 2;
		IsAttack = false;
	}

	public void ButtonMoveLeftDown(){
		IsMoveLeft = true;
	}	

	public void ButtonMoveLeftUp(){
		IsMoveLeft = false;
	}	

	public void ButtonMoveRightDown(){
		renderOrder.sortingOrder = 2;
		IsMoveRight = true;
	}	

	public void ButtonMoveRightUp(){
		renderOrder.sortingOrder = 2; 
		IsMoveRight = false;
	}	

	/// <summary>
	/// A jump starts only when the player is standing still, not attacking and not already jumping.
	/// The trigger collider lets the body pass through colliders until the jump ends.
	/// </summary>
	public void ButtonJump(){
		if(!GameValues.PlayerDie){
			if(!IsJump){
				if(!IsAttack){
					if(!IsMoveLeft){
						if(!IsMoveRight){
							GetComponent<Rigidbody>().velocity = new Vector3(0.0f, 7.0f, 0.0f);
							GetComponent<BoxCollider>().isTrigger = true;
							IsJump = true;
							timeJump = 0.0f;
							playerAnimator.Play("Jump");
							renderOrder.sortingOrder = 2;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// The normal attack costs no mana and lasts 0.7 s. Sorting order 3 draws the player in front
	/// while any attack runs.
	/// </summary>
	public void ButtonNormalAttack(){	
		if(!GameValues.PlayerDie){
			if(!IsNormalAttack){
				if(!IsAttack){
					playerAnimator.Play("NormalAttack");
					normalAttack.SetActive(true);
					timeNormalAttack = DateTime.Now + TimeSpan.FromSeconds(0.7f);
					IsNormalAttack = true;
					IsAttack = true;
					renderOrder.sortingOrder = 3;
				}
			}
		}
	}

	/// <summary>
	/// Mana is checked before anything else, so too little mana plays MPDisplay even when the
	/// player is dead or busy.
	/// </summary>
	public void ButtonSplashAttack(){
		if(manaPoints >= manaSplashAttack){
			if(!GameValues.PlayerDie){
				if(!IsSplashAttack){
					if(!IsAttack){
						playerAnimator.Play("SplashAttack");
						splashAttack.SetActive(true);
						timeSplashAttack = DateTime.Now + TimeSpan.FromSeconds(0.7f);
						manaPoints -= manaSplashAttack;
						IsSplashAttack = true;
						IsAttack = true;
						btnSplashAttack.interactable = false;
						renderOrder.sortingOrder = 3;
					}
				}
			}
		}else{
			txtMana.GetComponent<Animator>().Play("MPDisplay");
		}
	}

	public void ButtonRotateAttack(){
		if(manaPoints >= manaRoatateAttack){
			if(!GameValues.PlayerDie){
				if(!IsSplashRotation){
					if(!IsAttack){
						if(GameValues.IsSound){
							sfx_jump_rotate.Play();
						}
						playerAnimator.Play("SplashRotateAttack");
						rotationAttack.SetActive(true);
						timeSplashRotation = DateTime.Now + TimeSpan.FromSeconds(1.6f);
						manaPoints -= manaRoatateAttack;
						IsSplashRotation = true;
						IsAttack = true;
						btnRotateAttack.interactable = false;
						renderOrder.sortingOrder = 3;
					}
				}
			}
		}else{
			txtMana.GetComponent<Animator>().Play("MPDisplay");
		}
	}

	public void Button360Attack(){
		if(manaPoints >= manaSplash360Attack){
			if(!GameValues.PlayerDie){
				if(!IsSplash360){
					if(!IsAttack){
						playerAnimator.Play("Splash360");
						splash360Attack.SetActive(true);
						timeSplash360 = DateTime.Now + TimeSpan.FromSeconds(0.8f);
						manaPoints -= manaSplash360Attack;
						IsSplash360 = true;
						IsAttack = true;
						btnSplash360Attack.interactable = false;
						renderOrder.sortingOrder = 3;
					}
				}
			}
		}else{
			txtMana.GetComponent<Animator>().Play("MPDisplay");
		}
	}

	public void ButtonKnifeAttack(){
		if(manaPoints >= manaKnifeAttack){
			if(!GameValues.PlayerDie){
				if(!IsKnifeAttack){
					if(!IsAttack){
						playerAnimator.Play("ThrowAttack");
						timeKnifeAttack = DateTime.Now + TimeSpan.FromSeconds(0.5f);
						IsKnifeAttack = true;
						IsAttack = true;
						manaPoints -= manaKnifeAttack;
						btnKnifeAttack.interactable = false;
						renderOrder.sortingOrder = 3;
						// This compares the quaternion's y component, which is 0 when facing
						// right. The knife spawns 1.5 units ahead and 1.6 units up, moving at 12
						// units/s in the facing direction.
						if(transform.rotation.y==0){
							knifeAttack.transform.rotation = Quaternion.Slerp(transform.rotation,Quaternion.Euler(0.0f,0.0f,0.0f),5.0f);
							knifeAttack.transform.position = new Vector3(transform.position.x+1.5f,transform.position.y+1.6f,0.0f);
							knifeAttack.GetComponent<Rigidbody>().velocity = new Vector3(12.0f, 0.0f, 0.0f);
						}else{
							knifeAttack.transform.rotation = Quaternion.Slerp(transform.rotation,Quaternion.Euler(0.0f,180.0f,0.0f),5.0f);
							knifeAttack.transform.position = new Vector3(transform.position.x-1.5f,transform.position.y+1.6f,0.0f);
							knifeAttack.GetComponent<Rigidbody>().velocity = new Vector3(-12.0f, 0.0f, 0.0f);
						}
					}
				}
			}
		}else{
			txtMana.GetComponent<Animator>().Play("MPDisplay");
		}
	}

	/// <summary>
	/// The tags are checked one by one, and most gains shrink with level: at level 10 a hand hit
	/// gives 10 mana. Boss hits always give a flat 20.
	/// </summary>
	void OnTriggerEnter(Collider collider){
		if(collider.CompareTag("EnemyHandAttack")){
			manaPoints += 20.0f-GameValues.level;
		}
		if(collider.CompareTag("EnemyKichAttack")){
			manaPoints += 40.0f-GameValues.level;
		}
		if(collider.CompareTag("EnemyKnifeAttack")){
			manaPoints += 50.0f-GameValues.level;
		}
		if(collider.CompareTag("EnemyBullet")){
			manaPoints += 45.0f-GameValues.level;
		}
		if(collider.CompareTag("EnemyNinjaNormal")){
			manaPoints += 40.0f-GameValues.level;
		}
		if(collider.CompareTag("EnemyBomb")){
			manaPoints += 50.0f-GameValues.level;
		}
		if(collider.CompareTag("BossAttack") || collider.CompareTag("BossBomb")){
			manaPoints += 20.0f;
		}
	}

	void SfxDie(){
		if(GameValues.IsSound){
			sfx_die.Play();
		}
	}
	void SfxThrow(){
		if(GameValues.IsSound){
			sfx_throw_knife.Play();
		}
	}

}
