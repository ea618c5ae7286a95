/*
 * Bullet behaviour: the bullet destroys itself after 5 seconds or on touching an ene1 or Enemy
 * trigger. On an Enemy it also spawns a hit effect and applies damage through that enemy's
 * Shooter.
 */
using UnityEngine;

public class PlayerFire : MonoBehaviour {
	public GameObject hitParticle;
	public float damage;
	[HideInInspector] public GameObject hitClone;

	// Use this for initialization
	void Start () {
		Destroy(this.gameObject, 5);
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void OnTriggerEnter(Collider other){
		if(other.gameObject.tag=="ene1"){
			print ("hurra!");
			Destroy (this.gameObject);
		}
		if(other.gameObject.tag=="Enemy"){
			print ("hurra!");
			hitClone = Instantiate(hitParticle, transform.position, transform.rotation) as GameObject;
			other.GetComponent<Shooter>().ApplyDamage(damage);
			Destroy (this.gameObject);
		}
	}
}
