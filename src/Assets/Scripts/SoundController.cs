/*
 * Plays one of four clips through this object's AudioSource on request. Each public method uses
 * PlayOneShot, so sounds can overlap; Start and Update do nothing.
 */
using UnityEngine;

public class SoundController : MonoBehaviour {

    public AudioClip sfx_stickman_hurt;
    public AudioClip sfx_stickman_die;
    public AudioClip sfx_hit;
    public AudioClip sfx_enemy_die;



    void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Each method needs an AudioSource on the same object.
    /// </summary>
    public void SoundStickmanHurt ()
    {
        GetComponent<AudioSource>().PlayOneShot(sfx_stickman_hurt);
    }

    public void SoundStickmanDie()
    {

        GetComponent<AudioSource>().PlayOneShot(sfx_stickman_die);

    }

    public void SoundStickmanHit()
    {

        GetComponent<AudioSource>().PlayOneShot(sfx_hit);

    }

    public void SoundEnemyDie()
    {

        GetComponent<AudioSource>().PlayOneShot(sfx_enemy_die);

    }


}
