/*
 * Watches for the player's death and adjusts one enemy's attack settings on levels 1 and 2. Start
 * finds GameManager and, one second later through getEnemy, an object tagged Enemy. Update then
 * tunes that enemy's Shooter by its yaw, and once PlayerHealthSystem.Life on GameManager is 0 it
 * spawns the death and blood effects and destroys the player. The triggers set isDone on a knife,
 * set hasJumped on a door, and hide carPickButton on leaving a car.
 */
using UnityEngine;
using System.Collections;

public class PlayerDeath : MonoBehaviour {
	public GameObject dieEffect;
	public GameObject blood;
	public GameObject carPickButton;
	private GameObject gameManager;
	private GameObject enemy;
	private float distance;
	/// <summary>
	/// Set to true by PLayerFireController when a kid is picked up.
	/// </summary>
	[HideInInspector] public bool isPickedKid;

	public bool isDone;
	public bool hasJumped;

	// Use this for initialization
	void Start () {
		isPickedKid = false;
		hasJumped = false;
		gameManager = GameObject.Find("GameManager");
		// enemy stays null for the first second, so Update skips the tuning until then. Only one
		// Enemy-tagged object is found, and only once.
		StartCoroutine(getEnemy());
	}
	
	// Update is called once per frame
	void Update () {
		if(enemy != null){
			distance = Vector3.Distance(transform.position, enemy.transform.position);
			if(LevelManager.Instance.currentLevel.levelNumber == 1){
				// Level 1 uses the enemy's world yaw (0 to 360). At 200 or more the enemy gets
				// 10-unit attack and stopping distances, plus damage 120 when at least 5 units
				// away. Below 200 it gets damage 1, 5 lives and 6-unit distances. Level 2 swaps
				// the two cases.
				if(enemy.transform.eulerAngles.y >= 200f){
					print("Can not Attack.....");
					if(distance >= 5f){
					// Within 5 units, damage keeps whatever value it was last given.
					enemy.GetComponent<Shooter>().damage = 120f;
					}
					enemy.GetComponent<Shooter>().minAttackDistance = 10f;
					enemy.GetComponent<Shooter>().castleStoppingDistance = 10f;
				}else if(enemy.transform.eulerAngles.y < 200f){
					print("Can Attack.....");
					enemy.GetComponent<Shooter>().damage = 1f;
					enemy.GetComponent<Shooter>().lives = 5f;
					enemy.GetComponent<Shooter>().minAttackDistance = 6f;
					enemy.GetComponent<Shooter>().castleStoppingDistance = 6f;
				}
			}else if(LevelManager.Instance.currentLevel.levelNumber == 2){
				if(enemy.transform.eulerAngles.y < 200f){
					print("Can not Attack.....");
					if(distance >= 5f){
					enemy.GetComponent<Shooter>().damage = 120f;
					}
					enemy.GetComponent<Shooter>().minAttackDistance = 10f;
					enemy.GetComponent<Shooter>().castleStoppingDistance = 10f;
				}else if(enemy.transform.eulerAngles.y >= 200f){
					print("Can Attack.....");
					enemy.GetComponent<Shooter>().damage = 1f;
					enemy.GetComponent<Shooter>().lives = 5f;
					enemy.GetComponent<Shooter>().minAttackDistance = 6f;
					enemy.GetComponent<Shooter>().castleStoppingDistance = 6f;
				}
			}
		}

		// The effects are parented to GameManager, so they outlast the player. Destroy removes
		// this script along with the player, so the death branch runs once.
		if(gameManager.GetComponent<PlayerHealthSystem>().Life<=0){
			Vector3 bloodPos = new Vector3(transform.position.x, transform.position.y +3f, transform.position.z);
			GameObject dieClone = Instantiate(dieEffect, transform.position, transform.rotation) as GameObject;
			GameObject bloodClone = Instantiate(blood, bloodPos, transform.rotation) as GameObject;
			dieClone.transform.parent = GameObject.Find("GameManager").transform;
			bloodClone.transform.parent = GameObject.Find("GameManager").transform;
			Destroy(gameObject);
		}
	}

	void OnTriggerEnter(Collider other){
		if(other.gameObject.tag=="knife"){
			// On level 2 the knife stays in the scene.
			if(LevelManager.Instance.currentLevel.levelNumber != 2){
				Destroy(other.gameObject);
			}
			isDone = true;
		}
		if(other.gameObject.tag=="door"){
			Destroy(other.gameObject);
			hasJumped = true;
		}
	}

	void OnTriggerExit(Collider other){
		if(other.gameObject.tag=="car"){
			carPickButton.SetActive(false);
		}
	}

	void OnTriggerStay(Collider other){
		if(other.gameObject.tag=="fire"){

		}
	}

	public IEnumerator getEnemy(){
		yield return new WaitForSeconds(1.0f);
		enemy = GameObject.FindGameObjectWithTag("Enemy");
	}
}
