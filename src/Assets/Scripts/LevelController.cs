/*
 * Spawns a level's enemies in sequence by activating pre-placed, inactive enemy objects. Start
 * publishes the level's total to GameValues.enemyNumber and activates the first one to four
 * enemies according to levelType. After that, Update calls SetEnemy every frame until
 * currentEnemys reaches enemyTotals. SetEnemy watches the enemy whose number equals currentEnemys;
 * once that enemy's EnemyController reports IsNextEnemy, it activates the next one or two enemies
 * and advances the count. The count doubles as the index of the watched enemy, so enemies must be
 * assigned to enemy1 through enemy7 in spawn order.
 */
using UnityEngine;

public class LevelController : MonoBehaviour {

	public int enemyTotals;
	/// <summary>
	/// Number of enemies activated so far. It also picks the case in SetEnemy, so it doubles as the
	/// index of the enemy being watched.
	/// </summary>
	int currentEnemys;
	/// <summary>
	/// Chooses how many enemies Start activates at once (1 to 4). Any other value activates none
	/// and leaves currentEnemys at 0, which matches no case in SetEnemy.
	/// </summary>
	public int levelType;

    public GameObject enemy1;
    public GameObject enemy2;
    public GameObject enemy3;
    public GameObject enemy4;
    public GameObject enemy5;
    public GameObject enemy6;
    public GameObject enemy7;

    /// <summary>
    /// When 2, each step of SetEnemy activates two enemies if at least two remain. Any other value
    /// activates one.
    /// </summary>
    public int enemyAppear = 1;

    void Start () {

		// Shared counter read by other scripts; PlayerController treats a value of 0 or below as
		// one of its victory conditions.
		GameValues.enemyNumber = enemyTotals;

		if (levelType == 1) {
		    
            enemy1.SetActive (true);
            currentEnemys = 1;

            
		} 

		if (levelType == 2) {
		    
            enemy1.SetActive (true);
            enemy2.SetActive (true);
            currentEnemys = 2;

            
		}

		if (levelType == 3) {

            enemy1.SetActive (true);
            enemy2.SetActive (true);
            enemy3.SetActive (true);
            currentEnemys = 3;

            
		}

		if (levelType == 4) {

            enemy1.SetActive(true);
            enemy2.SetActive(true);
            enemy3.SetActive(true);
            enemy4.SetActive(true);
            currentEnemys = 4;
            
		}


        
	}

	// Update is called once per frame
	void Update () {

        // Once every enemy has been activated, SetEnemy is no longer called.
        if (currentEnemys < enemyTotals) {
			SetEnemy ();
		} 

        
	}

    /// <summary>
    /// Reads the IsNextEnemy flag from the EnemyController on the given object, so each enemy
    /// object must carry that component.
    /// </summary>
    bool GetEnemyNext (GameObject enemy)
    {
        return enemy.GetComponent<EnemyController>().IsNextEnemy;

    }

    /// <summary>
    /// Each case waits on the most recently activated enemy, then activates the following ones.
    /// Example with enemyTotals 5 and enemyAppear 2: from currentEnemys 1, the test 1 &lt; 4
    /// passes, so enemy2 and enemy3 start and the count becomes 3. At case 3, 3 &lt; 4 passes, so
    /// enemy4 and enemy5 start and the count becomes 5, which ends the calls from Update. With
    /// enemyTotals 4, that second step finds 3 &lt; 3 false and activates only enemy4.
    /// </summary>
    void SetEnemy ()
    {
        switch (currentEnemys)
        {
            case 1:
                if (GetEnemyNext (enemy1))
                {
                    // Two enemies fit only if currentEnemys + 2 <= enemyTotals; otherwise the
                    // single-enemy branch below runs.
                    if (currentEnemys < enemyTotals - 1)
                    {
                        if (enemyAppear == 2)
                        {
                            enemy2.SetActive(true);
                            enemy3.SetActive(true);
                            currentEnemys += 2;
                        }
                        else
                        {
                            enemy2.SetActive(true);
                            currentEnemys += 1;
                        }                       
                    }
                    else
                    {
                        enemy2.SetActive(true);
                        currentEnemys += 1;
                    }
                }

                break;

            case 2:
                if (GetEnemyNext (enemy2))
                {
                    if (currentEnemys < enemyTotals - 1)
                    {
                        if (enemyAppear == 2)
                        {
                            enemy3.SetActive(true);
                            enemy4.SetActive(true);
                            currentEnemys += 2;
                           
						}
                        else
                        {
                            currentEnemys += 1;
                            enemy3.SetActive(true);
                        }
                    }
                    else
                    {
                        enemy3.SetActive(true);
                        currentEnemys += 1;
                    }
                }

                break;

            case 3:
                if (GetEnemyNext (enemy3))
                {
                    if (currentEnemys < enemyTotals - 1)
                    {
                        if (enemyAppear == 2)
                        {
                            enemy4.SetActive(true);
                            enemy5.SetActive(true);
                            currentEnemys += 2;
                            
						}
                        else
                        {
                            currentEnemys += 1;
                            enemy4.SetActive(true);
                        }
                    }
                    else
                    {
                        enemy4.SetActive(true);
                        currentEnemys += 1;
                    }
                }

                break;

            case 4:
                if (GetEnemyNext (enemy4))
                {
                    if (currentEnemys < enemyTotals - 1)
                    {
                        if (enemyAppear == 2)
                        {
                            enemy5.SetActive(true);
                            enemy6.SetActive(true);
                            currentEnemys += 2;
                            
                            
						}
                        else
                        {
                            currentEnemys += 1;
                            enemy5.SetActive(true);
                        }
                    }
                    else
                    {
                        enemy5.SetActive(true);
						currentEnemys += 1;
                    }
                }

                break;

            case 5:
                if (GetEnemyNext (enemy5))
                {
                    if (currentEnemys < enemyTotals - 1)
                    {
                        if (enemyAppear == 2)
                        {
                            enemy6.SetActive(true);
                            enemy7.SetActive(true);
                            currentEnemys += 2;
                            
						}
                        else
                        {
                            currentEnemys += 1;
                            enemy6.SetActive(true);
                        }
                    }
                    else
                    {
                        enemy6.SetActive(true);
                        currentEnemys += 1;
                    }
                }

                break;

            // enemy7 is the last assignable enemy, so this case activates at most one more,
            // whatever enemyAppear is.
            case 6:
                if (GetEnemyNext (enemy6))
                {
                    if (currentEnemys < enemyTotals)
                    {
                        currentEnemys += 1;
                        enemy7.SetActive(true);
                        
					}
                    else
                    {
                        currentEnemys += 1;
                    }                   
                }

                break;

            // There is no eighth enemy field, so this case only advances the count.
            case 7:
                if (GetEnemyNext (enemy7))
                {
                    currentEnemys += 1;
                    
				}
                break;

        }

    }
}
