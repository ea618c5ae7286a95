/*
 * Runs the player's melee and magic combat. Punch, Punch2 and Kick each enable one limb's capsule
 * collider, play an animation and a sound, and turn the player toward a target within 3 units.
 * While the player's animator is in an "Action"-tagged state, OnCollisionEnter then damages
 * enemies and animals or counts hits on trees. Update re-picks the target through
 * findCurrentTarget every frame, steers a released magic effect, and plays a react when the target
 * attacks an idle player. MagicAttack spawns the effect on the right hand, and ThroughMagic
 * releases it and later allows another cast, with isMagicSent blocking overlapping casts.
 */
using UnityEngine;
using System.Collections;

public class FightController : MonoBehaviour
{
	public GameObject Player;
	public GameObject rightHand;
	public GameObject leftHand;
	public GameObject foot;
	public GameObject byteEffect;
	public GameObject magicEffect;
	public GameObject woodEffect;
	AudioSource audio;
	public AudioClip punchSound;
	public AudioClip kickSound;
	public AudioClip reactSound;
	/// <summary>
	/// Tag that findCurrentTarget searches for every frame.
	/// </summary>
	public string attackTag;

	[HideInInspector]
	public Transform currentTarget;

	GameObject[] Targets;
	GameObject gameManager;
	/// <summary>
	/// Stays parented to the right hand until ThroughMagic sets its parent to null; Update only
	/// moves it after that.
	/// </summary>
	GameObject magicClone;
	GameObject tree;

	/// <summary>
	/// Hits landed on the tree held in `tree`; it restarts at 0 whenever a different tree is
	/// struck.
	/// </summary>
	int treeCutcounter ;
	int treeCutted;

	bool isDone ;
    bool isMagicSent;

	// Use this for initialization
    
    void Start()
    {
		audio = GetComponent<AudioSource>();
		isMagicSent = false;
        isDone = false;
        treeCutcounter = 0;
        treeCutted = 0;

        // GetChild(5) is the right hand's sixth child, switched on only in level 2.
        if (LevelManager.Instance.currentLevel.levelNumber == 2)
        {
            rightHand.transform.GetChild(5).gameObject.SetActive(true);
        }
       
    }
	
	// Update is called once per frame
	void Update ()
	{
		// Once released, the clone homes on the target at up to 1.5 units per frame; with no
		// target it moves 0.5 units per frame along its own forward axis.
		if (magicClone != null && magicClone.transform.parent == null && currentTarget != null)
		{
            magicClone.transform.position = Vector3.MoveTowards(magicClone.transform.position, currentTarget.transform.position, 1.5f);
        }
        else if (magicClone != null && magicClone.transform.parent == null)
        {
            magicClone.transform.Translate(Vector3.forward * 0.5f);
        }
		findCurrentTarget ();
		if (currentTarget) {

			// The react fires only if the target is in "Attacking", the player is in an
			// "idle"-tagged state, the target's Shooter reports isPlayerHitted and no rifle is
			// picked; the punch sound plays from the target's AudioSource.
			if (currentTarget.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName ("Attacking")) {
				if (Player.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsTag ("idle") && currentTarget.GetComponent<Shooter>().isPlayerHitted && !CustomContoller.isRiflePicked) {
					currentTarget.GetComponent<AudioSource>().PlayOneShot(punchSound);
					Player.GetComponent<Animator> ().Play ("React");
					Player.GetComponent<AudioSource>().PlayOneShot(reactSound);
				}
			}
		}
	}



	void OnCollisionEnter (Collision col)
	{
		// One effect spawns per contact point, but lives drop by 7 only once per collision,
		// however many contacts there are.
		if (col.collider.tag == "Enemy") {
            if (Player.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsTag("Action"))
            {
                foreach (ContactPoint contact in col.contacts)
                {
                    GameObject hitEffect = (GameObject)Instantiate(byteEffect, contact.point, col.collider.transform.rotation);
                    hitEffect.transform.parent = GameObject.Find("GameManager").transform;
                }
                col.collider.GetComponent<Animator>().Play("React");
                audio.PlayOneShot(reactSound);
                col.collider.GetComponent<Shooter>().lives -= 7;
            }
		}
		// Animals lose 5 lives per qualifying collision and, unlike enemies, get no react
		// animation or sound.
		if (col.collider.tag == "animal") {
			if(Player.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsTag("Action"))
            {
                foreach (ContactPoint contact in col.contacts)
                {
                    GameObject hitEffect = (GameObject)Instantiate(byteEffect, contact.point, col.collider.transform.rotation);
                    hitEffect.transform.parent = GameObject.Find("GameManager").transform;
                }
                col.collider.GetComponent<AnimalController>().lives -= 5;
            }
        }
        if (col.collider.tag == "tree")
        {
            print("tree");
            if (Player.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsTag("Action"))
            {
                // Trace for one tree: hit 1 stores it with the counter at 0, hits 2–4 raise the
                // counter to 3, and hit 5 fells it. After that, the "done" tag keeps this branch
                // from matching the tree again.
                if (tree == null || tree != col.collider.gameObject)
                {
                    tree = col.collider.gameObject;
                    treeCutcounter = 0;
                }
                else if (treeCutcounter >= 3)
                {
                    tree.tag = "done";
                    treeCutted++;
                    Destroy(tree.GetComponent<BoxCollider>());
                    // A MeshCollider must be convex for Unity to simulate it under a non-kinematic
                    // Rigidbody, so the child is made convex before the Rigidbody is added and it
                    // falls.
                    tree.transform.GetChild(0).GetComponent<MeshCollider>().convex = true;
                    tree.transform.GetChild(0).gameObject.AddComponent<Rigidbody>();
                    tree.GetComponent<MapMarker>().isActive = false;
                }
                else
                {
                    treeCutcounter++;
                }

                // Wood effects spawn on every qualifying hit, including the one that fells the
                // tree.
                foreach (ContactPoint contact in col.contacts)
                {
                    GameObject hitEffect = (GameObject)Instantiate(woodEffect, contact.point, col.collider.transform.rotation);
                    hitEffect.transform.parent = GameObject.Find("GameManager").transform;
                    print("treeCutcounter = " + treeCutcounter);
                }

            }




		}
	}

	/// <summary>
	/// Only the right-hand collider stays enabled, so other limbs cannot register hits during this
	/// attack. Non-wolf players aim 0.35 units below the target's position, while wolves aim
	/// straight at it.
	/// </summary>
	public void Punch(bool isWolf){
		rightHand.GetComponent<CapsuleCollider> ().enabled = true;
		leftHand.GetComponent<CapsuleCollider> ().enabled = false;
		foot.GetComponent<CapsuleCollider> ().enabled = false;
		Player.GetComponent<Animator>().Play("Attacking");
		if (currentTarget && Vector3.Distance (Player.transform.position, currentTarget.position) < 3 ) {
			if (!isWolf) {
				Player.transform.LookAt (new Vector3 (currentTarget.transform.position.x, currentTarget.transform.position.y - 0.35f, currentTarget.transform.position.z));
			} else {
				Player.transform.LookAt (new Vector3 (currentTarget.transform.position.x, currentTarget.transform.position.y , currentTarget.transform.position.z));
			}
		}
		audio.PlayOneShot (punchSound);
	}
	/// <summary>
	/// Same pattern as Punch, using the left-hand collider and the "Punch2" animation.
	/// </summary>
	public void Punch2(bool isWolf){
		leftHand.GetComponent<CapsuleCollider> ().enabled = true;
        rightHand.GetComponent<CapsuleCollider>().enabled = false;
        foot.GetComponent<CapsuleCollider> ().enabled = false;
		Player.GetComponent<Animator>().Play("Punch2");
		audio.PlayOneShot (punchSound);
		if (currentTarget && Vector3.Distance (Player.transform.position, currentTarget.position) < 3 ) {
			if (!isWolf) {
				Player.transform.LookAt (new Vector3 (currentTarget.transform.position.x, currentTarget.transform.position.y - 0.35f, currentTarget.transform.position.z));
			} else {
				Player.transform.LookAt (new Vector3 (currentTarget.transform.position.x, currentTarget.transform.position.y , currentTarget.transform.position.z));
			}
		}
	}
	/// <summary>
	/// Same pattern as Punch, using the foot collider, the "Kick" animation and the kick sound.
	/// </summary>
	public void Kick(bool isWolf){
		foot.GetComponent<CapsuleCollider> ().enabled = true;
        leftHand.GetComponent<CapsuleCollider>().enabled = false;
        rightHand.GetComponent<CapsuleCollider>().enabled = false;
       
		Player.GetComponent<Animator>().Play("Kick");
		audio.PlayOneShot (kickSound);
        if (currentTarget && Vector3.Distance(Player.transform.position, currentTarget.position) < 3)
        {
			if (!isWolf) {
				Player.transform.LookAt (new Vector3 (currentTarget.transform.position.x, currentTarget.transform.position.y - 0.35f, currentTarget.transform.position.z));
			} else {
				Player.transform.LookAt (new Vector3 (currentTarget.transform.position.x, currentTarget.transform.position.y, currentTarget.transform.position.z));
			}
        }
    }

    /// <summary>
    /// All three limb colliders are disabled, so this attack causes no melee hits. The
    /// turn-to-target range is 4 units instead of 3, and it has no wolf variant.
    /// </summary>
    public void MagicAttack()
    {
        if(!isMagicSent)
        {
            isMagicSent = true;
            foot.GetComponent<CapsuleCollider>().enabled = false;
            leftHand.GetComponent<CapsuleCollider>().enabled = false;
            rightHand.GetComponent<CapsuleCollider>().enabled = false;
            Player.GetComponent<Animator>().Play("magic");
            magicClone = (GameObject)Instantiate(magicEffect, rightHand.transform.GetChild(0).position, rightHand.transform.rotation);
            magicClone.transform.parent = rightHand.transform;
            StartCoroutine(ThroughMagic());
            audio.PlayOneShot(kickSound);
            if (currentTarget && Vector3.Distance(Player.transform.position, currentTarget.position) < 4)
            {
                Player.transform.LookAt(new Vector3(currentTarget.transform.position.x, currentTarget.transform.position.y - 0.35f, currentTarget.transform.position.z));
            }
        }
            
    }

    void findCurrentTarget ()
	{
		Targets = GameObject.FindGameObjectsWithTag (attackTag);
		float targetDistance = Mathf.Infinity;
		// canRetarget is fixed before the loop, so when it is true each closer candidate
		// overwrites currentTarget. For example, with targets at 10 and then 5 units, the target
		// ends on the one at 5. With no tagged objects, currentTarget is left as it was.
		bool canRetarget = currentTarget == null || Vector3.Distance(Player.transform.position, currentTarget.position) > 50;
		foreach (GameObject Target  in Targets) {

			// The tag search runs every frame. The nearest object takes over only while there was
			// no target or the current one was more than 50 units away, so a nearby target is kept
			// even when another object comes closer.
			if (Vector3.Distance (Player.transform.position, Target.transform.position) < targetDistance && Target != null) {
				targetDistance = Vector3.Distance (Player.transform.position, Target.transform.position);
                if (canRetarget)
                {
                    currentTarget = Target.transform;
                }
                
                
              
			}

		}
	}
    /// <summary>
    /// The clone is detached 1.45 s after the cast and isMagicSent clears 1.5 s later, so casts are
    /// at least 2.95 s apart.
    /// </summary>
    public IEnumerator ThroughMagic()
    {
        yield return new WaitForSeconds(1.45f);
        if(magicClone)
        {
            magicClone.transform.parent = null;
        }
        yield return new WaitForSeconds(1.5f);
        isMagicSent = false;
    }
}
