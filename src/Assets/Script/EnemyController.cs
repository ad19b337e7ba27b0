/*
 * Runs one enemy's behaviour each frame. Update turns the enemy to face the player and moves it
 * toward or away from the player. Once the enemy is in range, Update counts up to timeDelay and
 * then plays a skill animation. While IsAttack is set, FixedUpdate runs the timed shot, laser or
 * bomb sequence, and OnTriggerEnter takes away health for each tag of the player's hitting
 * collider. The flags are shared state: IsAttack stops movement in Update and drives the timers in
 * FixedUpdate, IsStun pauses movement for about 2.2 seconds, and IsGetDamge gives half a second of
 * immunity after a hit. Current health lives in defaultHealth, and at zero or below the enemy
 * plays its death animation until something restores it.
 */
using UnityEngine;

public class EnemyController : MonoBehaviour
{
    /// <summary>
    /// Serves as the enemy's current health. Start raises it by three per level, and each hit
    /// lowers it. For example, a base of 100 at level 4 becomes 112.
    /// </summary>
    public float defaultHealth;
    /// <summary>
    /// Holds the scaled starting health that Start captures. EnemyDie uses it to refill
    /// defaultHealth in endless mode.
    /// </summary>
    private float enemyHealth;
    public GameObject bloodAttack;
    /// <summary>
    /// IsRangeEnemy, IsLaser and IsBomb pick the attack path. A range enemy without IsLaser fires a
    /// moving bullet, with IsLaser it holds a collider 6 units ahead, and IsBomb throws an arcing
    /// bomb. IsBomb is checked on its own, so it can be combined with IsRangeEnemy.
    /// </summary>
    public bool IsRangeEnemy;
    public bool IsLaser; 
    /// <summary>
    /// Counts seconds since a ranged attack started. PlaySkill case 4 resets it, and so does the
    /// end of each shot in FixedUpdate.
    /// </summary>
    private float shootTime;
    public bool IsBomb = false;
    /// <summary>
    /// Counts seconds through one bomb sequence, from the throw to the cleanup at 6 seconds.
    /// </summary>
    private float bombTime;
    /// <summary>
    /// Ensures the BombBurn animation starts only once per throw.
    /// </summary>
    private bool IsBurn;

    /// <summary>
    /// The trigger object that hurts the player. It stays inactive except during an attack window,
    /// and Update places it in front of the enemy for the current facing.
    /// </summary>
    public GameObject attackCollider;
    public GameObject mcPlayer;
    /// <summary>
    /// Horizontal gap to the player, last measured in Update. FixedUpdate also reuses it as the
    /// bomb's horizontal throw speed.
    /// </summary>
    private float distance;
    public float attackDistance;
    /// <summary>
    /// Seconds the enemy waits inside attackDistance before each attack. Start adds a level-based
    /// amount to it.
    /// </summary>
    public float timeDelay;
    private float attackRepeatTime;
    /// <summary>
    /// When the gap is under mcDistance, the enemy retreats toward a point moveDistance to the left
    /// of the player. The left side is used whichever side the enemy is on.
    /// </summary>
    public float mcDistance = 0.5f;
    public float moveDistance = 3;
    /// <summary>
    /// Selects the animation in PlaySkill, using values 1 to 8. Any other value plays nothing but
    /// still sets IsAttack.
    /// </summary>
    public int enemySkillType;
    private bool IsAttack;
    /// <summary>
    /// Counts up the 0.5 second immunity window while IsGetDamge is true.
    /// </summary>
    private float invisibleTime;
    private bool IsGetDamge;
    public bool IsDie;
    /// <summary>
    /// Only EnemyDie sets this to true; Start clears it.
    /// </summary>
    public bool IsNextEnemy;
    private bool IsStun;
    private float stunTime;
    /// <summary>
    /// Half the width of the orthographic view in world units. For example, orthographicSize 5 with
    /// a 16:9 aspect gives about 8.89.
    /// </summary>
    private float cameraWidth;
    private Animator enemyAnimator;
    /// <summary>
    /// Movement target. It keeps the start position's y and z, and only its x is rewritten each
    /// frame.
    /// </summary>
    private Vector3 newPos;
    /// <summary>
    /// The sprite's sortingOrder is 1 when idle, 2 during a ranged or bomb attack, and 3 after
    /// SetAttack.
    /// </summary>
    private SpriteRenderer renderOrder;
    public AudioClip sfx_hit;
    public AudioClip sfx_kich;
    public AudioClip sfx_sword;
    public AudioClip sfx_enemy_die;

    // Use this for initialization
    void Start()
    {
        // Keeps the attack collider off until an attack turns it on, so the enemy can't hurt the
        // player just by touching them.
        attackCollider.SetActive(false);
        enemyAnimator = GetComponent<Animator>();
        newPos = transform.position;
        IsGetDamge = false;
        invisibleTime = 0f;
        IsDie = false;
        IsNextEnemy = false;
        IsBurn = false;
        IsAttack = false;
        renderOrder = GetComponent<SpriteRenderer>();
        // Health grows with level before it is copied into enemyHealth below. That way endless
        // revives start from the scaled value.
        defaultHealth = defaultHealth + GameValues.level * 3;
        timeDelay += GameValues.level / 40;
        enemyHealth = defaultHealth;
        // Needs a main camera at Start. The edge checks in Update and OnTriggerEnter use this
        // value.
        cameraWidth = Camera.main.aspect * Camera.main.orthographicSize;
    }

	// Update is called once per frame
	void Update ()
    {
        if(!IsDie)
        {
            // Health is checked at the start of a frame, so a killing hit from OnTriggerEnter
            // takes effect on the next Update. Clearing IsAttack stops the FixedUpdate attack
            // timers.
            if(defaultHealth <= 0)
            {
                IsDie = true;
                IsAttack = false;
            }

            if(IsGetDamge)
            {
                // Half-second immunity. OnTriggerEnter ignores all hits until this window runs
                // out.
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

            // While stunned, the enemy does not move or turn, and the else branch counts down the
            // stun instead.
            if(!IsStun)
            {
                // Movement and facing happen only between attacks. Once an attack starts, the
                // enemy stays frozen until FixedUpdate or StopAttack clears IsAttack.
                if (!IsAttack)
                {
                    if (mcPlayer.transform.position.x > transform.position.x)
                    {
                        // Slerp clamps t to 1, so a t of 5 snaps straight to the target. The enemy
                        // faces right (no y rotation) when the player is to its right, and turns
                        // 180 degrees otherwise.
                        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0, 0, 0), 5f);
                    }
                    else
                    {
                        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0, 180, 0), 5f);
                    }

                    // Sorts the gap into three bands. Too close means back off. Too far, or within
                    // 0.5 of a screen edge, means close in. Anything else counts toward an attack.
                    distance = Mathf.Abs(transform.position.x - mcPlayer.transform.position.x);
                    if (distance < mcDistance)
                    {
                        // Lerp by deltaTime covers only a fraction of the remaining gap each
                        // frame, so the motion eases out. For example, a gap of 3 with a frame
                        // time of 0.02 moves 0.06 units.
                        newPos.x = mcPlayer.transform.position.x - moveDistance;
                        enemyAnimator.Play("EnemyRun");
                        transform.position = Vector3.Lerp(transform.position, newPos, Time.deltaTime);
                    }
                    else if (distance > attackDistance || transform.position.x > cameraWidth - 0.5f || transform.position.x < -cameraWidth + 0.5f)
                    {
                        // Being near a camera edge also forces this approach, even within attack
                        // range. This pulls the enemy back toward the player's x before it can
                        // attack.
                        newPos.x = mcPlayer.transform.position.x;
                        transform.position = Vector3.Lerp(transform.position, newPos, Time.deltaTime);
                        enemyAnimator.Play("EnemyRun");
                    }
                    else if (distance <= attackDistance)
                    {
                        // Wind-up phase. Every frame of the wind-up places the attack collider in
                        // front of the enemy for its current facing, and FixedUpdate does the
                        // actual firing later.
                        if (attackRepeatTime < timeDelay)
                        {
                            attackRepeatTime = attackRepeatTime + Time.deltaTime;

                            if (IsRangeEnemy)
                            {
                                if(!IsLaser)
                                {
                                    // This is the quaternion's y component. It is 0 when facing
                                    // right and 1 after the 180 degree turn about y, so this test
                                    // means facing right.
                                    if (transform.rotation.y == 0)
                                    {
                                        attackCollider.transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0, 0, 0), 5f);
                                        // The bullet spawns 1.54 units ahead of the enemy and 0.3
                                        // below it.
                                        attackCollider.transform.position = new Vector3(transform.position.x + 1.54f, transform.position.y - 0.3f, 0f);
                                    }
                                    else
                                    {
                                        attackCollider.transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0, 180, 0), 5f);
                                        attackCollider.transform.position = new Vector3(transform.position.x - 1.54f, transform.position.y - 0.3f, 0f);
                                    }
                                }
                                else
                                {
                                    if (transform.rotation.y == 0)
                                    {
                                        attackCollider.transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0, 0, 0), 5f);
                                        // The laser collider sits 6 units ahead, where FixedUpdate
                                        // turns it on for a fixed window.
                                        attackCollider.transform.position = new Vector3(transform.position.x + 6f, transform.position.y - 0.3f, 0f);
                                    }
                                    else
                                    {
                                        attackCollider.transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0, 180, 0), 5f);
                                        attackCollider.transform.position = new Vector3(transform.position.x - 6f, transform.position.y - 0.3f, 0f);
                                    }
                                }                                
                            }

                            // The bomb starts at a fixed height of y -3, 0.8 units ahead, whatever
                            // the enemy's own height.
                            if (IsBomb)
                            {
                                if (transform.rotation.y == 0)
                                {
                                    attackCollider.transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0, 0, 0), 5f);
                                    attackCollider.transform.position = new Vector3(transform.position.x + 0.8f, -3f, 0f);
                                }
                                else
                                {
                                    attackCollider.transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0, 180, 0), 5f);
                                    attackCollider.transform.position = new Vector3(transform.position.x - 0.8f, -3f, 0f);
                                }
                            }                            
                                                        
                        }
                        else
                        {
                            // Wind-up finished: the enemy plays its skill, resets the counter and
                            // enters the attack state that FixedUpdate times.
                            PlaySkill();
                            attackRepeatTime = 0f;
                            IsAttack = true;
                        }
                    }
                }
            }
            else
            {
                // Every stunned frame cancels a non-bomb attack. A bomb already thrown keeps
                // running its timeline in FixedUpdate.
                stunTime = stunTime + Time.deltaTime;
                if(!IsBomb)
                {
                    StopAttack();
                }
                
                // The stun ends after 2.2 seconds of accumulated frame time.
                if(stunTime > 2.2f)
                {
                    IsStun = false;
                    stunTime = 0;
                }
            }            
        }
        else
        {
            // While dead, the death animation and a disabled collider are reapplied every frame.
            // In endless mode, EnemyDie clears IsDie to bring the enemy back.
            enemyAnimator.Play("EnemyDie");
            attackCollider.SetActive(false);
        }

	}

    void FixedUpdate()
    {
        // Attack timers advance only while IsAttack is set, which PlaySkill or SetAttack turns on.
        if(IsAttack)
        {
            if(IsRangeEnemy)
            {                
                renderOrder.sortingOrder = 2;
                // Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so this adds one
                // physics step per call.
                shootTime = shootTime + Time.deltaTime;
                // From 1.4 seconds on, the collider is active. A bullet gets its velocity re-set
                // to 11 units per second toward the facing side on every step.
                if (shootTime > 1.4f) // wait shoot animation play
                {
                    attackCollider.SetActive(true);
                    if (!IsLaser)
                    {
                        if (transform.rotation.y == 0)
                        {
                            attackCollider.GetComponent<Rigidbody>().velocity = new Vector3(11, 0, 0);
                        }
                        else
                        {
                            attackCollider.GetComponent<Rigidbody>().velocity = new Vector3(-11, 0, 0);
                        }
                    }
                }

                // A laser stays active from 1.4 to 2 seconds, or ends at once when stunned. This
                // cleanup is skipped when IsBomb is also set.
                if(IsLaser)
                {
                    if (shootTime > 2 || IsStun)
                    {
                        if(IsBomb == false)
                        {
                            IsAttack = false;
                            attackCollider.SetActive(false);
                            shootTime = 0;
                            renderOrder.sortingOrder = 1;
                        }                   
                    }
                }

                // The shot ends once the collider leaves x plus or minus 11. For example, a bullet
                // starting at x 1.54 reaches 11 after about 0.86 seconds of flight.
                if (attackCollider.transform.position.x > 11 || attackCollider.transform.position.x < -11) // max distance
                {
                    attackCollider.SetActive(false);
                    shootTime = 0;
                    IsAttack = false;
                    renderOrder.sortingOrder = 1;
                }                
            }

            // The bomb timeline: launch between 0.7 and 0.8 seconds, start burning after 3, end
            // after 6.
            if(IsBomb)
            {
                renderOrder.sortingOrder = 2;
                bombTime = bombTime + Time.deltaTime;
                // This narrow window sets the launch velocity on a few steps only. With a 0.02
                // second fixed step, that is about five calls.
                if(bombTime > 0.7f && bombTime < 0.8f)
                {
                    attackCollider.GetComponent<Animator>().Play("EnemyBomb");
                    attackCollider.SetActive(true);
                    if(transform.rotation.y == 0)
                    {                        
                        // Horizontal speed is the last measured gap minus 0.5, and upward speed is
                        // 9, so a farther player gets a faster throw. For example, a distance of 4
                        // gives a velocity of (3.5, 9, 0).
                        attackCollider.GetComponent<Rigidbody>().velocity = new Vector3(distance - 0.5f, 9, 0);
                    }
                    else
                    {                        
                        attackCollider.GetComponent<Rigidbody>().velocity = new Vector3(-distance + 0.5f, 9, 0);
                    }                    
                }

                if(bombTime > 3 && IsBurn == false)
                {
                    attackCollider.GetComponent<Animator>().Play("BombBurn");
                    IsBurn = true;
                }

                // After 6 seconds, everything resets so the next wind-up in Update can start a new
                // throw.
                if(bombTime > 6)
                {
                    bombTime = 0;
                    IsBurn = false;
                    StopAttack();
                    IsAttack = false;
                    renderOrder.sortingOrder = 1;
                }
            }
            
        }
    }

    /// <summary>
    /// Lowers the shared enemy count, parks the enemy at x 20 and flags IsNextEnemy. In endless
    /// mode it also revives the enemy. enemyHealth never changes, so every revive gets the same
    /// starting health plus 5.
    /// </summary>
    void EnemyDie()
    {
        GameValues.enemyNumber = GameValues.enemyNumber - 1;
        transform.position = new Vector3(20, 0, 0);
        IsNextEnemy = true;
        if(GameValues.IsEndlessMode)
        {
            IsDie = false;
            defaultHealth = enemyHealth + 5;
        }
    }

    /// <summary>
    /// Plays the death sound only when sound is enabled. The object needs an AudioSource.
    /// </summary>
    void SfxEnemyDie()
    {
        if (GameValues.IsSound)
        {
            GetComponent<AudioSource>().PlayOneShot(sfx_enemy_die);
        }
    }

    /// <summary>
    /// Maps enemySkillType to the animation for its attack. Case 4 resets shootTime so the 1.4
    /// second delay in FixedUpdate counts from this shot.
    /// </summary>
    void PlaySkill()
    {
        switch (enemySkillType)
        {
            case 1:                
                enemyAnimator.Play("EnemyAttack");
                break;
            case 2:               
                enemyAnimator.Play("EnemyKich");
                break;
            case 3:               
                enemyAnimator.Play("EnemyKnife");
                break;
            case 4:                
                enemyAnimator.Play("EnemyShoot");
                shootTime = 0;             
                break;
            case 5:
                enemyAnimator.Play("EnemyNormalAttack");
                break;
            case 6:
                enemyAnimator.Play("EnemySplash");
                break;
            case 7:
                enemyAnimator.Play("EnemySplash2");
                break;
            case 8: // bomb
                enemyAnimator.Play("EnemyThrow");
                break;
            default:                
                break;
        }
    }

    /// <summary>
    /// Opens a hit window: turns on the collider, marks the attack and draws the enemy on
    /// sortingOrder 3.
    /// </summary>
    public void SetAttack()
    {
        attackCollider.SetActive(true);
        IsAttack = true;
        renderOrder.sortingOrder = 3;
    }

    /// <summary>
    /// Closes any attack: turns off the collider, clears IsAttack and restores sortingOrder 1.
    /// Update calls this on every stunned frame, and FixedUpdate calls it at the end of a bomb.
    /// </summary>
    public void StopAttack()
    {
        attackCollider.SetActive(false);
        IsAttack = false;
        renderOrder.sortingOrder = 1;
    }

    /// <summary>
    /// A hit counts only when the enemy is not immune, not dead and strictly inside plus or minus
    /// cameraWidth. A GameObject has a single tag, so at most one block below runs per contact.
    /// Each block sets the 0.5 second immunity.
    /// </summary>
    void OnTriggerEnter(Collider collider)
    {
        if(!IsGetDamge)
        {
            if(!IsDie)
            {
                if(transform.position.x < cameraWidth && transform.position.x > -cameraWidth)
                {
                    if (collider.CompareTag("PlayerOneAttack"))
                    {
                        // For example, 112 health minus 20 leaves 92. Death is detected on the
                        // next Update once the value reaches 0 or below.
                        defaultHealth = defaultHealth - 20;
                        IsGetDamge = true;
                        bloodAttack.GetComponent<Animator>().Play("BloodAttack");
                        if (GameValues.IsSound)
                        {
                            GetComponent<AudioSource>().PlayOneShot(sfx_hit);
                        }
                    }

                    if (collider.CompareTag("PlayerHandAttack"))
                    {
                        defaultHealth = defaultHealth - 15;
                        IsGetDamge = true;
                        bloodAttack.GetComponent<Animator>().Play("BloodAttack");
                        if (GameValues.IsSound)
                        {
                            GetComponent<AudioSource>().PlayOneShot(sfx_kich);
                        }
                    }

                    if (collider.CompareTag("Blast") || collider.CompareTag("PlayerJumpAttack"))
                    {
                        // Blast and PlayerJumpAttack share this heavy 150 damage.
                        defaultHealth = defaultHealth - 150;
                        IsGetDamge = true;
                        bloodAttack.GetComponent<Animator>().Play("BloodAttack");
                        if (GameValues.IsSound)
                        {
                            GetComponent<AudioSource>().PlayOneShot(sfx_kich);
                        }
                    }

                    if (collider.CompareTag("BlueBullet"))
                    {
                        defaultHealth = defaultHealth - 25;
                        IsGetDamge = true;
                        bloodAttack.GetComponent<Animator>().Play("BloodAttack");
                        if (GameValues.IsSound)
                        {
                            GetComponent<AudioSource>().PlayOneShot(sfx_hit);
                        }
                    }

                    if (collider.CompareTag("Laser"))
                    {
                        // Besides damage, a laser hit stuns the enemy. Update then freezes it for
                        // 2.2 seconds, and any laser attack it is running ends in FixedUpdate.
                        enemyAnimator.Play("EnemyDizzy");
                        defaultHealth = defaultHealth - 20;
                        IsStun = true;
                        IsGetDamge = true;
                        bloodAttack.GetComponent<Animator>().Play("BloodAttack");
                        if (GameValues.IsSound)
                        {
                            GetComponent<AudioSource>().PlayOneShot(sfx_hit);
                        }
                    }
                    
                    if (collider.CompareTag("StickmanNinjaNormal"))
                    {
                        defaultHealth = defaultHealth - 15;
                        IsGetDamge = true;
                        bloodAttack.GetComponent<Animator>().Play("BloodAttack");
                        if (GameValues.IsSound)
                        {
                            GetComponent<AudioSource>().PlayOneShot(sfx_sword);
                        }                        
                    }

                    if (collider.CompareTag("StickmanNinjaSplash"))
                    {
                        defaultHealth = defaultHealth - 30;
                        IsGetDamge = true;
                        bloodAttack.GetComponent<Animator>().Play("BloodAttack");
                        if (GameValues.IsSound)
                        {
                            GetComponent<AudioSource>().PlayOneShot(sfx_sword);
                        }                        
                    }

                    if (collider.CompareTag("StickmanNinja360"))
                    {
                        defaultHealth = defaultHealth - 40;
                        Debug.Log("Enemy health" + defaultHealth);
                        IsGetDamge = true;
                        bloodAttack.GetComponent<Animator>().Play("BloodAttack");
                        if (GameValues.IsSound)
                        {
                            GetComponent<AudioSource>().PlayOneShot(sfx_sword);
                        }                        
                    }

                    if (collider.CompareTag("StickmanNinjaKnife"))
                    {
                        defaultHealth = defaultHealth - 70;
                        IsGetDamge = true;
                        bloodAttack.GetComponent<Animator>().Play("BloodAttack");
                        if (GameValues.IsSound)
                        {
                            GetComponent<AudioSource>().PlayOneShot(sfx_hit);
                        }                        
                    }

                    if (collider.CompareTag("StickmanNinjaRotate"))
                    {
                        // The largest single hit in this table at 200, enough to finish most
                        // enemies at low levels.
                        defaultHealth = defaultHealth - 200;
                        IsGetDamge = true;
                        bloodAttack.GetComponent<Animator>().Play("BloodAttack");
                        if (GameValues.IsSound)
                        {
                            GetComponent<AudioSource>().PlayOneShot(sfx_sword);
                        }                        
                    }
                }                
            }            
        }        
    }
}
