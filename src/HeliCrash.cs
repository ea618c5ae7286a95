/*
 * Reacts to colliders entering this object's trigger and to the player's Life on gameManager. A
 * collider named ErekiBall3(Clone) is destroyed and costs 0.25 Life. The first des-tagged collider
 * turns on the alien and sends a stream of four particles. Other colliders not tagged spn or des
 * make the parent spin, change the joysticks and start levelFail. Update carries the latest
 * particle toward this object and reapplies the crash effects while Life is at or below 0. The
 * statics isDone and isCrashed are reset in Start for other scripts to read.
 */
using UnityEngine;
using System.Collections;

public class HeliCrash : MonoBehaviour {
    public GameObject blast;
    public GameObject throughParticle;
    public GameObject pos;
    [HideInInspector]
    public GameObject throughClone;
    public GameObject alien;
    /// <summary>
    /// Once a des trigger sets it, later collisions no longer start the crash or the particle
    /// stream.
    /// </summary>
    public static bool isDone = false;
    private GameObject gameManager;
    public GameObject controlls;
    public static bool isCrashed;
    void Start()
    {
        gameManager = GameObject.Find("GameManager");
        isDone = false;
        isCrashed = false;
        
    }
    void Update()
    {
        if (throughClone)
        {
            // Moves at most 5 units per frame, so the speed depends on frame rate; the clone stops
            // once it reaches this object.
            throughClone.transform.position = Vector3.MoveTowards(throughClone.transform.position, transform.position, 5);

        }
        // Nothing latches this, so while Life stays at or below 0 the tween and joystick settings
        // are applied again every frame.
        if (gameManager.GetComponent<PlayerHealthSystem>().Life <= 0)
        {
            isCrashed = true;
             iTween.RotateTo(transform.parent.gameObject, iTween.Hash("time", 0.5f, "z", 270, "islocal", true, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.linear));
             controlls.transform.GetChild(1).GetComponent<EasyJoystick>().yAxisGravity =25;
             controlls.transform.GetChild(0).GetComponent<EasyJoystick>().showTouch = false;
             controlls.transform.GetChild(0).GetComponent<EasyJoystick>().showZone = false;
            controlls.transform.GetChild(1).GetComponent<EasyJoystick>().showTouch = false;
            controlls.transform.GetChild(1).GetComponent<EasyJoystick>().showZone = false;
            
        }


    }
    void OnTriggerEnter(Collider other)
    {

        if (other.tag != "spn" && other.tag != "des")
        {
            print("its thatjdsnjcskncvj" + other.name);
            if (other.name != "ErekiBall3(Clone)" && !isDone)
            {
                iTween.RotateTo(transform.parent.gameObject, iTween.Hash("time", 0.5f, "z", 270, "islocal", true, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.linear));
                controlls.transform.GetChild(1).GetComponent<EasyJoystick>().yAxisGravity = 25;
                controlls.transform.GetChild(0).GetComponent<EasyJoystick>().showTouch = false;
                controlls.transform.GetChild(0).GetComponent<EasyJoystick>().showZone = false;
                controlls.transform.GetChild(1).GetComponent<EasyJoystick>().showTouch = false;
                controlls.transform.GetChild(1).GetComponent<EasyJoystick>().showZone = false;
                StartCoroutine(levelFail());
            }
            // Spawns for any collider not tagged spn or des, including balls and after isDone.
            Instantiate(blast, transform.position, Quaternion.identity);
        }
        if (other.name == "ErekiBall3(Clone)")
        {
            Destroy(other.gameObject);
            // Each ball costs 0.25, so four hits remove 1.0 Life.
            gameManager.GetComponent<PlayerHealthSystem>().Life -= 0.25f;
        }
        if (other.tag == "des" && !isDone)
        {
            isDone =true ;
            alien.SetActive(true);
            Destroy(other.gameObject);
            StartCoroutine(fire());


        }



    }

    public IEnumerator fire()
    {
        // Four clones 1.5s apart; the loop ends 6s after it starts.
        for (int i = 0; i < 4; i++)
        {
            throughClone = Instantiate(throughParticle, pos.transform.position, Quaternion.identity) as GameObject;
            yield return new WaitForSeconds(1.5f);
        }
    }
    IEnumerator levelFail()
    {
        GameObject.FindWithTag("MainCamera").GetComponent<CustomContoller>().healtbar.SetActive(false);
        GameObject.FindWithTag("MainCamera").GetComponent<CustomContoller>().miniMap.GetComponent<UnityEngine.UI.Image>().enabled=false;
        GameObject.FindWithTag("MainCamera").GetComponent<CustomContoller>().miniMap.transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().enabled = false;
            GameObject.FindWithTag("MainCamera").GetComponent<CustomContoller>().miniMap.transform.GetChild(1).GetComponent<UnityEngine.UI.Image>().enabled = false;
        GameObject.FindWithTag("MainCamera").GetComponent<CustomContoller>().miniMap.transform.GetChild(0).GetChild(1).GetComponent<UnityEngine.UI.Image>().enabled = false;
        // The HUD is hidden at once; after 2.5s of scaled time the game freezes and the failure
        // dialog opens, with a gun hint from level 5 up and no message below that.
        yield return new WaitForSeconds(2.5f);
        Time.timeScale = 0;
        if (LevelManager.Instance.currentLevel.levelNumber>= 5)
        {
            GameObject.FindWithTag("MainCamera").GetComponent<CustomContoller>().LevelFailed("Use Gun for easy Kill...");
        }
        else
        {
            GameObject.FindWithTag("MainCamera").GetComponent<CustomContoller>().LevelFailed(string.Empty);
        }
    }
}
