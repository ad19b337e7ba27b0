/*
 * Holds the object at or just under the ground collider's center height, and plays the bomb sound
 * through its AudioSource when sound is on.
 */
using UnityEngine;

public class BombController : MonoBehaviour {
	public GameObject ground;
	private float groundY;
	public AudioClip sfx_bomb;

	// Use this for initialization
	void Start () {
		// Reads the collider's local center, not its world position.
		groundY = ground.GetComponent<BoxCollider> ().center.y;
	}
	
	// Update is called once per frame
	void Update () {
		if (this.transform.position.y < groundY) {
			this.transform.position = new Vector3 (this.transform.position.x,groundY - 0.2f,0);
		}
	}

	void SfxBomb(){
		if (GameValues.IsSound) {
			GetComponent<AudioSource> ().PlayOneShot (sfx_bomb);
		}
	}
}
