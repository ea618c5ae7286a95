/*
 * Keeps the player's two meters, Life and the static bloodLife, both on a 0 to 1 scale, and shows
 * them as image fill amounts. bloodLife drains each frame on levels with canEatFood, and
 * PLayerFireController's BombButton can set Life to 0. Once either meter reaches 0, levelFail
 * hides the HUD, shows the minimap images, waits, freezes time and reports the failure to
 * CustomContoller.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PlayerHealthSystem : MonoBehaviour {
	public Image greenBar;
	public Image bloodBar;
	[HideInInspector] public float Life = 1;
	public string attackTag;
	[HideInInspector] public Transform currentTarget;
	public static float bloodLife = 1f;
	private GameObject[] Targets;
	private GameObject gameManager;
	public bool isDead;

	void OnEnable(){
		print ("script was enabled");
	}

	// Use this for initialization
	void Start () {
		isDead = false;
		bloodLife = 1f;
		findCurrentTarget ();
		greenBar.fillAmount = Life;
		bloodBar.fillAmount = bloodLife;
		gameManager = GameObject.Find("GameManager");
	}
	
	// Update is called once per frame
	void Update () {
		if(LevelManager.Instance.currentLevel.canEatFood){
			// At 0.005 per second, a full meter of 1 lasts 200 seconds.
			bloodLife -= 0.005f * Time.deltaTime;
		}
		// The bars refresh only while a meter differs from exactly 1; Start sets the initial fill.
		if(Life!= 1){
			greenBar.fillAmount = Life;
		}
		if(bloodLife != 1){
			bloodBar.fillAmount = bloodLife;
		}
		// Both bars are clamped to 0, so either one running out shows both as empty. The
		// condition holds on every later frame; isDead lets the failure start only once.
		if(Life<=0 || bloodLife <=0){
			Life = 0;
			bloodLife = 0;
			if(!isDead){
				isDead = true;
				StartCoroutine(levelFail());
			}
		}
	}

	void findCurrentTarget(){
		Targets = GameObject.FindGameObjectsWithTag (attackTag);
		float minDist = Mathf.Infinity;
		// A current target is kept unless there is none or it is more than 52 units away. When
		// retargeting is allowed, the loop ends on the nearest object with attackTag; Start calls
		// this with no target, so that first call always picks the nearest one.
		bool canRetarget = !currentTarget || Vector3.Distance (transform.position, currentTarget.position) > 52f;
	foreach (GameObject current in Targets) {
			if(Vector3.Distance(transform.position, current.transform.position)<minDist && current!=null){
				minDist = Vector3.Distance(transform.position, current.transform.position);
				if (canRetarget) {
					currentTarget = current.transform;
				}
			}	
		}
	}

	IEnumerator levelFail(){
		GameObject.FindWithTag("MainCamera").GetComponent<CustomContoller>().healtbar.SetActive(false);
		GameObject.FindWithTag("MainCamera").GetComponent<CustomContoller>().controlls.SetActive(false);
		GameObject.FindWithTag("MainCamera").GetComponent<CustomContoller>().miniMap.GetComponent<Image>().enabled = true;
		GameObject.FindWithTag("MainCamera").GetComponent<CustomContoller>().miniMap.transform.GetChild(0).GetComponent<Image>().enabled = true;
		GameObject.FindWithTag("MainCamera").GetComponent<CustomContoller>().miniMap.transform.GetChild(1).GetComponent<Image>().enabled = true;
		GameObject.FindWithTag("MainCamera").GetComponent<CustomContoller>().miniMap.transform.GetChild(0).GetChild(1).GetComponent<Image>().enabled = true;
		// WaitForSeconds runs on scaled time, so this wait has to finish before timeScale becomes
		// 0, or the coroutine would never resume.
		yield return new WaitForSeconds(2.5f);
		Time.timeScale = 0;

		if(LevelManager.Instance.currentLevel.levelNumber == 10){
			GameObject.FindWithTag("MainCamera").GetComponent<CustomContoller>().LevelFailed("Kill before the Plane Crash!");
		}else{
			GameObject.FindWithTag("MainCamera").GetComponent<CustomContoller>().LevelFailed(string.Empty);
		}
	}
}
