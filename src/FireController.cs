/*
 * Drives a non-player shooter's firing. When the animator's "Attacking" bool is set and the
 * current loop is at least 95% complete, shoot spawns a visual arrow and a physics arrow, both
 * owned by this object. LateUpdate then pushes the physics arrow once, with force scaled by the
 * distance to the Shooter's current target. Tanks also raycast 10 units ahead before firing and
 * report through the static behiendTheHouse flag. When the level's player value is 3, Awake swaps
 * in the combat animator and hides the spawner's parent, and Start disables this component.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class FireController : MonoBehaviour
{

    /// <summary>
    /// Set true whenever the tank's ray hits something but it does not fire, a "gunShop" hit
    /// included; it is left unchanged when the ray hits nothing.
    /// </summary>
    public static bool behiendTheHouse = false;
	public GameObject arrow;
	public Transform arrowSpawner;
	public GameObject animationArrow;
	public RuntimeAnimatorController combatController;
	/// <summary>
	/// Seconds after a shot before shooting clears and another shot can start.
	/// </summary>
	public float fireRate;
	public bool amITank;
	public static bool isPicked;

	bool shooting = false;
	bool addArrowForce = false;

	GameObject newArrow;
	GameObject bullet;
	GameObject bloodScreen;
	float shootingForce;
	Animator animator ;
	RaycastHit hit;
	RaycastHit lefthit;
	RaycastHit ritehit;
	RaycastHit backhit;
	Ray ray;

	[HideInInspector]
	public Vector3 frontoffSets;
	[HideInInspector]
	public Vector3 leftoffSets;
	[HideInInspector]
	public Vector3 riteoffSets;
	[HideInInspector]
	public Vector3 backoffSets;
	void Awake ()
	{
		bloodScreen = GameObject.FindWithTag ("blood");
        if (LevelManager.Instance.currentLevel.player == 3)
        {
            GetComponent<Animator>().runtimeAnimatorController = combatController;
            arrowSpawner.transform.parent.gameObject.SetActive(false);
            GetComponent<NavMeshAgent>().stoppingDistance = 1;
        }
    }
	void Start ()
	{
		// These statics are shared by every instance; each Start takes the rifle's state.
		isPicked = CustomContoller.isRiflePicked;
        behiendTheHouse = false;
		animator = GetComponent<Animator> ();
        if (LevelManager.Instance.currentLevel.player == 3) {
			// Disabling the component stops Update and LateUpdate, so this object never fires.
			enabled = false;
		}




    }
	void Update ()
	{
		if (amITank) {
			Vector3 fwd = arrowSpawner.TransformDirection (Vector3.forward * 10);
			Debug.DrawRay (arrowSpawner.position + frontoffSets, fwd, Color.red);
			if (Physics.Raycast (arrowSpawner.position + frontoffSets, fwd, out hit, 10)) {
				// normalizedTime % 1 is the fraction of the current loop, so 2.97 gives 0.97 and
				// fires. The shooting flag stops a second shot on the following frames that also
				// pass the check.
				if (animator.GetBool ("Attacking") && animator.GetCurrentAnimatorStateInfo (0).normalizedTime % 1 >= 0.95f && !shooting && hit.collider.tag != "gunShop") {
					behiendTheHouse = false;
					StartCoroutine (shoot ());
				} else {
					behiendTheHouse = true;
				}
			}
		} else {
			if (animator.GetBool ("Attacking")) {
				if (animator.GetCurrentAnimatorStateInfo (0).normalizedTime % 1 >= 0.95f && !shooting) {
					StartCoroutine (shoot ());
				}
			}
		}
	}
	void LateUpdate ()
	{
		// addArrowForce is set by shoot and consumed here exactly once per arrow.
		if (addArrowForce && gameObject != null && GetComponent<Shooter> ().currentTarget != null && newArrow != null && arrowSpawner != null) {
			shootingForce = Vector3.Distance (transform.position, GetComponent<Shooter> ().currentTarget.transform.position);
			// Local force worked example: a target 10 units away and 2 units higher gives y =
			// 10·12 + 2·45 = 210 and z = 10·105 = 1050, which TransformDirection then converts
			// into world space.
			newArrow.GetComponent<Rigidbody> ().AddForce (transform.TransformDirection (new Vector3 (0, (shootingForce) * 12 + (GetComponent<Shooter> ().currentTarget.transform.position.y - transform.position.y) * 45, shootingForce * 105)));
			addArrowForce = false;
		}
	}
	IEnumerator shoot () {
		shooting = true;
		if (isPicked) {
			// The blood image shows for 0.1 s through disableScreen.
			bloodScreen.GetComponent<Image> ().enabled = true;
			StartCoroutine (disableScreen ());
		}
		// Only newArrow receives the launch force; bullet is spawned with a bulletCollision owner
		// and no push.
		bullet = (GameObject)Instantiate (animationArrow, arrowSpawner.position, arrowSpawner.rotation);
		bullet.GetComponent<bulletCollision> ().arrowOwner = gameObject;
		newArrow = (GameObject)Instantiate (arrow, arrowSpawner.position, arrowSpawner.rotation);
		newArrow.GetComponent<Arrow> ().arrowOwner = gameObject;
		addArrowForce = true;
		yield return new WaitForSeconds (fireRate);
		shooting = false;
	}
	IEnumerator disableScreen(){
		yield return new WaitForSeconds (0.1f);
		bloodScreen.GetComponent<Image> ().enabled = false;

	}
}
