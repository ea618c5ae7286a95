/*
 * Handles the player's shooting, pickups and bomb sequences. Each frame, Update raycasts forward
 * from bulletSpawner and caches the result in target and hitPoint, which Shoot later reads to
 * spawn the bullet, muzzle flash and hit effects and to damage Shooter enemies. OnTriggerEnter
 * reacts to tagged triggers: "kid" pickups, "des" objects that set the static isDone, and
 * "robocar" objects that store a bomb site in bombCounter before starting placeBomb on the
 * camera's CustomContoller. placeBomb runs a timed sequence that swaps scene objects held by
 * CustomContoller and moves the camera target away and back, then shows the alert. BombButton then
 * detonates: being more than 70 units from every bomb position sets isDone, while being any closer
 * sets Life to 0.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class PLayerFireController : MonoBehaviour {

	/// <summary>
	/// Filled by the forward raycast in Update each frame.
	/// </summary>
	private RaycastHit hit;
	private RaycastHit lefthit;
	private RaycastHit ritehit;
	private RaycastHit backhit;
	private Ray ray;

	[HideInInspector] public Vector3 frontoffSets;
	[HideInInspector] public Vector3 leftoffSets;
	[HideInInspector] public Vector3 riteoffSets;
	[HideInInspector] public Vector3 backoffSets;
	/// <summary>
	/// Update sets target to null when the ray hits nothing; hitPoint then keeps its old value, but
	/// Shoot reads it only while target is set.
	/// </summary>
	private GameObject target;
	private GameObject hitClone;
	private Vector3 hitPoint;
	public GameObject bullet;
	public GameObject ignition;
	public GameObject hitParticle;
	public GameObject dustParticle;
	public GameObject alert;
	public GameObject bombSound;
	public GameObject blastSound;
	public GameObject gameManager;
	public GameObject[] robots;

	public static bool isRiflePicked = false;
	public Transform bulletSpawner;
	public Transform ignitionPos;

	public float damage;
	/// <summary>
	/// Bomb site from 1 to 3, chosen by the robocar trigger's name; any other name leaves the
	/// previous value in place.
	/// </summary>
	private int bombCounter;
	/// <summary>
	/// Counts level-15 bombs placed; once it reaches 3, placeBomb also shows level7StartVideo[4].
	/// </summary>
	private int bombCounter2;

	/// <summary>
	/// Static completion flag, set by a des trigger or by a BombButton detonation at a safe
	/// distance. It is separate from PlayerDeath's own isDone field.
	/// </summary>
	public static bool isDone;


	/// <summary>
	/// Each Shoot call overwrites both references with the newest clones.
	/// </summary>
	[HideInInspector] public GameObject bulletClone;
	[HideInInspector] public GameObject ignitionClone;


	// Use this for initialization
	void Start () {
		// Static fields outlive a scene reload, so Start clears them for each run.
		isRiflePicked = false;

		isDone = false;
		bombCounter = 0;
		bombCounter2 = 0;
	}
	
	// Update is called once per frame
	void Update () {
		// Whatever the ray from bulletSpawner forward hits is what Shoot hits.
		if(Physics.Raycast(bulletSpawner.position, bulletSpawner.forward, out hit, Mathf.Infinity)){
			target = hit.collider.gameObject;
			hitPoint = hit.point;
		}else{
			target = null;
		}
	}

	/// <summary>
	/// Each tag is checked in its own if, so only the other collider's tag picks the branch.
	/// </summary>
	void OnTriggerEnter(Collider other){
		if(other.gameObject.tag=="kid"){
			Destroy(other.gameObject);
			// Shows a fixed nested child found by hierarchy path; GetChild throws if the player's
			// hierarchy does not match this path.
			transform.GetChild (1).GetChild (2).GetChild (0).GetChild (0).GetChild (3).gameObject.SetActive(true);
			// PlayerDeath must be on the same object.
			GetComponent<PlayerDeath>().isPickedKid = true;
			GetComponent<Animator>().Play("idle");
		}
		if(other.gameObject.tag=="des"){
			Destroy(other.gameObject);
			// On levels 6 and 9 the level completes only once enemyCounter reaches enemies plus
			// tanks; for example, 4 enemies and 2 tanks need at least 6. The des object is
			// destroyed before this check in every case.
			if(LevelManager.Instance.currentLevel.levelNumber == 6 || LevelManager.Instance.currentLevel.levelNumber == 9){
				if(CustomContoller.enemyCounter >= (LevelManager.Instance.currentLevel.NumOfEnemies+LevelManager.Instance.currentLevel.NumOfTanks)){
					isDone = true;
				}
			}else{
				isDone = true;
			}
			// Level 3 hides the child shown by the kid pickup, the player's mesh and a child of
			// the right hand.
			if(LevelManager.Instance.currentLevel.levelNumber == 3){
				transform.GetChild(1).GetChild(2).GetChild(0).GetChild(0).GetChild(3).gameObject.SetActive(false);
				transform.GetChild(0).GetComponent<SkinnedMeshRenderer>().enabled = false;
				GetComponentInChildren<FightController>().rightHand.transform.GetChild(5).gameObject.SetActive(false);
			}
		}
		if(other.gameObject.tag=="robocar"){
			// bombCounter must be set before placeBomb starts, because the coroutine branches on
			// it.
			if(other.name == "magic1"){
				bombCounter = 1;
			}else if(other.name == "magic2"){
				bombCounter = 2;
			}else if(other.name == "magic3"){
				bombCounter = 3;
			}
			Destroy(other.gameObject);
			// Runs on the CustomContoller: hiding the player would end it on the player.
			GameObject.FindWithTag("MainCamera").GetComponent<CustomContoller>().StartCoroutine(placeBomb());
		}
	}

	void OnTriggerExit(Collider other){
		if(other.gameObject.tag=="door"){
		}
	}

	/// <summary>
	/// The bullet spawns 2 units ahead along bulletSpawner.forward, and the flash spawns at the
	/// spawner itself.
	/// </summary>
	public void Shoot(){
		bulletClone = Instantiate(bullet, bulletSpawner.position +bulletSpawner.forward*2, bulletSpawner.rotation) as GameObject;
		ignitionClone = Instantiate(ignition, bulletSpawner.position, bulletSpawner.rotation) as GameObject;
		// Update aims target and hitPoint; with nothing aimed at, only the bullet and flash appear.
		// A target tagged "Enemy" needs a Collider, an Animator and a Shooter.
		if(target && target.tag == "Enemy"){
			// Both effects spawn at the same point; afterwards hitClone holds only the dust clone.
			hitClone = Instantiate(hitParticle, hitPoint, target.transform.rotation) as GameObject;
			hitClone = Instantiate(dustParticle, hitPoint, target.transform.rotation) as GameObject;
			target.GetComponent<Collider>().GetComponent<Animator>().Play("React");
			// Enemies flagged amIPlayerHelper play the React animation but take no damage.
			if(!target.GetComponent<Shooter>().amIPlayerHelper){
				target.GetComponent<Shooter>().ApplyDamage(damage);
			}
		}else if(target){
			hitClone = Instantiate(dustParticle, hitPoint, target.transform.rotation) as GameObject;
		}
	}

	/// <summary>
	/// Each branch follows the same timeline: 5 s with the bomb-site scene,
	/// DisableVehControls(false) and the camera sent elsewhere, then 2 s, then the camera gets
	/// SetTar with the player's third child and DisableVehControls(true), and after 0.1 s the alert
	/// shows for 5 s. That is 12.1 s in all.
	/// </summary>
	IEnumerator placeBomb(){
		if(LevelManager.Instance.currentLevel.levelNumber == 15){

			// The three level-15 branches differ only in their data: bombCounter 1, 2 and 3 use
			// level15Video1/2/3 and send SetTar12/13/14.
			if(bombCounter == 1){
				bombCounter2++;

				GameObject.FindWithTag("MainCamera").GetComponent<CustomContoller>().level15Video1[2].SetActive(true);
				GameObject.FindWithTag("MainCamera").GetComponent<CustomContoller>().DisableVehControls(false);
				// Hides the player's first child and the mesh on the second child while the camera
				// is away; both come back after the 5 s and 2 s waits.
				transform.GetChild(0).gameObject.SetActive(false);
				transform.GetChild(1).GetComponent<SkinnedMeshRenderer>().enabled = false;
				GameObject.FindWithTag("MainCamera").SendMessageUpwards("SetTar12");
				yield return new WaitForSeconds(5f);
				GameObject.FindWithTag("MainCamera").GetComponent<CustomContoller>().level15Video1[2].SetActive(false);
				GameObject.FindWithTag("MainCamera").GetComponent<CustomContoller>().level15Video1[1].SetActive(true);
				// BombButton hides level7StartVideo[4] again on level 15.
				if(bombCounter2 == 3){
					GameObject.FindWithTag("MainCamera").GetComponent<CustomContoller>().level7StartVideo[4].SetActive(true);
				}
				yield return new WaitForSeconds(2f);
				transform.GetChild(0).gameObject.SetActive(true);
				transform.GetChild(1).GetComponent<SkinnedMeshRenderer>().enabled = true;
				GameObject.FindWithTag("MainCamera").SendMessageUpwards("SetTar", this.transform.GetChild(2));
				GameObject.FindWithTag("MainCamera").GetComponent<CustomContoller>().DisableVehControls(true);
				yield return new WaitForSeconds(0.1f);
				// iTween rocks the alert to 30 degrees on local z and back, looping with pingPong;
				// after 5 s the alert is only deactivated.
				iTween.RotateTo(alert, iTween.Hash("speed",50f,"z", 30f, "islocal", true, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.linear));
				alert.SetActive(true);
				// bombSound stays active after the sequence ends; BombButton turns it off only
				// when the player is too close.
				bombSound.SetActive(true);
				yield return new WaitForSeconds(5f);
				alert.SetActive(false);
			}else if(bombCounter == 2){
				bombCounter2++;

				GameObject.FindWithTag("MainCamera").GetComponent<CustomContoller>().level15Video2[2].SetActive(true);
				GameObject.FindWithTag("MainCamera").GetComponent<CustomContoller>().DisableVehControls(false);
				transform.GetChild(0).gameObject.SetActive(false);
				transform.GetChild(1).GetComponent<SkinnedMeshRenderer>().enabled = false;
				GameObject.FindWithTag("MainCamera").SendMessageUpwards("SetTar13");
				yield return new WaitForSeconds(5f);
				GameObject.FindWithTag("MainCamera").GetComponent<CustomContoller>().level15Video2[2].SetActive(false);
				GameObject.FindWithTag("MainCamera").GetComponent<CustomContoller>().level15Video2[1].SetActive(true);
				if(bombCounter2 == 3){
					GameObject.FindWithTag("MainCamera").GetComponent<CustomContoller>().level7StartVideo[4].SetActive(true);
				}
				yield return new WaitForSeconds(2f);
				transform.GetChild(0).gameObject.SetActive(true);
				transform.GetChild(1).GetComponent<SkinnedMeshRenderer>().enabled = true;
				GameObject.FindWithTag("MainCamera").SendMessageUpwards("SetTar", this.transform.GetChild(2));
				GameObject.FindWithTag("MainCamera").GetComponent<CustomContoller>().DisableVehControls(true);

				yield return new WaitForSeconds(0.1f);
				iTween.RotateTo(alert, iTween.Hash("speed",50f,"z", 30f, "islocal", true, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.linear));
				alert.SetActive(true);
				bombSound.SetActive(true);
				yield return new WaitForSeconds(5f);
				alert.SetActive(false);
			}else if(bombCounter == 3){
				bombCounter2++;

				GameObject.FindWithTag("MainCamera").GetComponent<CustomContoller>().level15Video3[2].SetActive(true);
				GameObject.FindWithTag("MainCamera").GetComponent<CustomContoller>().DisableVehControls(false);
				transform.GetChild(0).gameObject.SetActive(false);
				transform.GetChild(1).GetComponent<SkinnedMeshRenderer>().enabled = false;
				GameObject.FindWithTag("MainCamera").SendMessageUpwards("SetTar14");
				yield return new WaitForSeconds(5f);
				GameObject.FindWithTag("MainCamera").GetComponent<CustomContoller>().level15Video3[2].SetActive(false);
				GameObject.FindWithTag("MainCamera").GetComponent<CustomContoller>().level15Video3[1].SetActive(true);
				if(bombCounter2 == 3){
					GameObject.FindWithTag("MainCamera").GetComponent<CustomContoller>().level7StartVideo[4].SetActive(true);
				}
				yield return new WaitForSeconds(2f);
				transform.GetChild(0).gameObject.SetActive(true);
				transform.GetChild(1).GetComponent<SkinnedMeshRenderer>().enabled = true;
				GameObject.FindWithTag("MainCamera").SendMessageUpwards("SetTar", this.transform.GetChild(2));
				GameObject.FindWithTag("MainCamera").GetComponent<CustomContoller>().DisableVehControls(true);

				yield return new WaitForSeconds(0.1f);
				iTween.RotateTo(alert, iTween.Hash("speed",50f,"z", 30f, "islocal", true, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.linear));
				alert.SetActive(true);
				bombSound.SetActive(true);
				yield return new WaitForSeconds(5f);
				alert.SetActive(false);
			}
		}else{
			
			// Levels 7 and 13 share level7StartVideo, and level 10 uses level10StartVideo. On any
			// other level only the controls toggling, the waits, the SetTar call and the alert
			// run.
			if(LevelManager.Instance.currentLevel.levelNumber == 7 || LevelManager.Instance.currentLevel.levelNumber == 13){
				GameObject.FindWithTag("MainCamera").GetComponent<CustomContoller>().level7StartVideo[2].SetActive(true);
			}else if(LevelManager.Instance.currentLevel.levelNumber == 10){
				GameObject.FindWithTag("MainCamera").GetComponent<CustomContoller>().level10StartVideo[2].SetActive(true);
			}

			
			GameObject.FindWithTag("MainCamera").GetComponent<CustomContoller>().DisableVehControls(false);
			if(LevelManager.Instance.currentLevel.levelNumber == 7 || LevelManager.Instance.currentLevel.levelNumber == 13){

				GameObject.FindWithTag("MainCamera").SendMessageUpwards("SetTar6");
			}else if(LevelManager.Instance.currentLevel.levelNumber == 10){
				GameObject.FindWithTag("MainCamera").SendMessageUpwards("SetTar9");
			}

			yield return new WaitForSeconds(5f);
			if(LevelManager.Instance.currentLevel.levelNumber == 7 || LevelManager.Instance.currentLevel.levelNumber == 13){
				GameObject.FindWithTag("MainCamera").GetComponent<CustomContoller>().level7StartVideo[2].SetActive(false);
				// Index 2 is hidden while 3 and 4 are shown; BombButton later hides 3 and 4,
				// destroys 1 and shows 5.
				GameObject.FindWithTag("MainCamera").GetComponent<CustomContoller>().level7StartVideo[3].SetActive(true);
				GameObject.FindWithTag("MainCamera").GetComponent<CustomContoller>().level7StartVideo[4].SetActive(true);
			}else if(LevelManager.Instance.currentLevel.levelNumber == 10){
				GameObject.FindWithTag("MainCamera").GetComponent<CustomContoller>().level10StartVideo[2].SetActive(false);
				GameObject.FindWithTag("MainCamera").GetComponent<CustomContoller>().level10StartVideo[3].SetActive(true);
				GameObject.FindWithTag("MainCamera").GetComponent<CustomContoller>().level10StartVideo[4].SetActive(true);
			}

			yield return new WaitForSeconds(2f);
			GameObject.FindWithTag("MainCamera").SendMessageUpwards("SetTar", this.transform.GetChild(2));
			GameObject.FindWithTag("MainCamera").GetComponent<CustomContoller>().DisableVehControls(true);

			yield return new WaitForSeconds(0.1f);
			iTween.RotateTo(alert, iTween.Hash("speed",50f,"z", 30f, "islocal", true, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.linear));
			alert.SetActive(true);
			bombSound.SetActive(true);
			yield return new WaitForSeconds(5f);
			alert.SetActive(false);
		}
	}

	/// <summary>
	/// The index-2 objects of each video array serve as the bomb positions for the distance check.
	/// On level 15, the waiting objects are hidden and every index 3 is shown first.
	/// </summary>
	public void BombButton(){
		if(LevelManager.Instance.currentLevel.levelNumber == 15){
			GameObject.FindWithTag("MainCamera").GetComponent<CustomContoller>().level7StartVideo[4].SetActive(false);
			GameObject.FindWithTag("MainCamera").GetComponent<CustomContoller>().level15Video1[1].SetActive(false);
			GameObject.FindWithTag("MainCamera").GetComponent<CustomContoller>().level15Video2[1].SetActive(false);
			GameObject.FindWithTag("MainCamera").GetComponent<CustomContoller>().level15Video3[1].SetActive(false);
			GameObject.FindWithTag("MainCamera").GetComponent<CustomContoller>().level15Video1[3].SetActive(true);
			GameObject.FindWithTag("MainCamera").GetComponent<CustomContoller>().level15Video2[3].SetActive(true);
			GameObject.FindWithTag("MainCamera").GetComponent<CustomContoller>().level15Video3[3].SetActive(true);
			
			// The player must be over 70 units from all three sites, so distances of 80, 90 and 65
			// fail. Setting Life to 0 lets PlayerHealthSystem start levelFail and PlayerDeath
			// destroy the player.
			if(Vector3.Distance(transform.position,GameObject.FindWithTag("MainCamera").GetComponent<CustomContoller>().level15Video1[2].transform.position) > 70 && Vector3.Distance(transform.position,GameObject.FindWithTag("MainCamera").GetComponent<CustomContoller>().level15Video2[2].transform.position) > 70 && Vector3.Distance(transform.position,GameObject.FindWithTag("MainCamera").GetComponent<CustomContoller>().level15Video3[2].transform.position) > 70){
				blastSound.SetActive(true);
				isDone = true;
			}else{
				bombSound.SetActive(false);
				blastSound.SetActive(true);
				gameManager.GetComponent<PlayerHealthSystem>().Life = 0f;
			}
		}else{
			if(LevelManager.Instance.currentLevel.levelNumber == 7 || LevelManager.Instance.currentLevel.levelNumber == 13){
				GameObject.FindWithTag("MainCamera").GetComponent<CustomContoller>().level7StartVideo[4].SetActive(false);
				GameObject.FindWithTag("MainCamera").GetComponent<CustomContoller>().level7StartVideo[3].SetActive(false);
				// Index 1 is destroyed, not just deactivated.
				Destroy(GameObject.FindWithTag("MainCamera").GetComponent<CustomContoller>().level7StartVideo[1]);
				GameObject.FindWithTag("MainCamera").GetComponent<CustomContoller>().level7StartVideo[5].SetActive(true);
			}else if(LevelManager.Instance.currentLevel.levelNumber == 10){
				GameObject.FindWithTag("MainCamera").GetComponent<CustomContoller>().level10StartVideo[4].SetActive(false);
				GameObject.FindWithTag("MainCamera").GetComponent<CustomContoller>().level10StartVideo[3].SetActive(false);
				Destroy(GameObject.FindWithTag("MainCamera").GetComponent<CustomContoller>().level10StartVideo[1]);
				GameObject.FindWithTag("MainCamera").GetComponent<CustomContoller>().level10StartVideo[5].SetActive(true);
			}
			if(LevelManager.Instance.currentLevel.levelNumber == 7 || LevelManager.Instance.currentLevel.levelNumber == 13){
				// Same 70-unit rule, checked against the single index-2 bomb. On levels other than
				// 7, 10, 13 and 15, BombButton changes nothing.
				if(Vector3.Distance(transform.position,GameObject.FindWithTag("MainCamera").GetComponent<CustomContoller>().level7StartVideo[2].transform.position) > 70){
					blastSound.SetActive(true);
					isDone = true;
				}else{
					bombSound.SetActive(false);
					blastSound.SetActive(true);
					gameManager.GetComponent<PlayerHealthSystem>().Life = 0f;
				}
			}else if(LevelManager.Instance.currentLevel.levelNumber == 10){
				if(Vector3.Distance(transform.position,GameObject.FindWithTag("MainCamera").GetComponent<CustomContoller>().level10StartVideo[2].transform.position) > 70){
					blastSound.SetActive(true);
					isDone = true;
				}else{
					bombSound.SetActive(false);
					blastSound.SetActive(true);
					gameManager.GetComponent<PlayerHealthSystem>().Life = 0f;
				}
			}
		}
	}
}
