/*
 * Runs a level's in-game dialogs, scene changes and character switching from one component. Clicks
 * in Update are ray-cast into the scene and handled by the name of the collider hit, while the
 * public methods act as UI button and game-event callbacks. Every result dialog raises
 * TimeController.isGamePaused, shows its panel over allBG, hides the current fighter and shoot
 * button, and hides the pause button. The three forms simpleBoy, wolfBoy and wolf take turns being
 * active. A switch moves the new form onto the old one's pose and points fighter, the spawners,
 * the joystick and the camera at it, while transfarmCount records which form is current.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GameDialogs : MonoBehaviour {
    
    private int cash;

    public GameObject success;
    public GameObject failed;
    public GameObject timesup;
    public GameObject gameover;
    public GameObject paused;
    public GameObject allBG;
    public GameObject btn_Shoot;
	public GameObject btn_Simple;
	public GameObject btn_Wolf;
    public GameObject fighter;
    public GameObject gameManager;

    public GameObject simpleBoy;
	public GameObject wolfBoy;
	public GameObject wolf;
    public GameObject simpleBoyControlls; 
    public GameObject wolfBoyControlls;
    public GameObject wolfControlls;
    public GameObject face;
    public GameObject video;
    public GameObject joyStick;
    public GameObject MD;
    public GameObject dailauge1;
    public GameObject dialauge2;

    public GameObject heathBar;
    public GameObject btn_Paused;

    public Sprite simpleImage;
    public Sprite wBoyImage;
    public Sprite wolfImage;

    /// <summary>
    /// When set in the Inspector, Play also enables the PlayerSpawner on gameManager.
    /// </summary>
    public bool isServivalMode;
    public static bool ads = false;

    /// <summary>
    /// 1, 2 or 3 for simpleBoy, wolfBoy or wolf. Transfarm picks the next form from this value
    /// alone, so it has to match the form that is actually active. Start resets it to 1.
    /// </summary>
    private int transfarmCount = 1;
    /// <summary>
    /// Static, so the true value set by Btn_Restart is still there after the scene reloads, unlike
    /// instance fields.
    /// </summary>
    public static bool restartcar;

    public Camera Cam;
    RaycastHit hit;
	/// <summary>
	/// Static so other scripts can poll it; Start clears it on each scene load and a Button_refill
	/// click sets it.
	/// </summary>
	public static bool refillChecker;
    public GameObject loading;

    /// <summary>
    /// Time.timeScale and static fields keep their values across LoadLevel, so without this reset a
    /// scene reloaded from a paused dialog would start frozen.
    /// </summary>
    void Start()
    {
        refillChecker = false;
        Time.timeScale = 1.0f;
        transfarmCount = 1;
    }

    void Update()
    {
        // These buttons are 3D objects with colliders rather than UI elements. The mouse position
        // becomes a ray from Cam, and the nearest collider hit decides the action by its
        // GameObject name.
        Ray ray = Cam.ScreenPointToRay(Input.mousePosition);
        if (Input.GetMouseButtonDown(0))
        {
            if (Physics.Raycast(ray, out hit))
            {
                // The name checks are independent, but a hit has only one name, so at most one
                // branch runs per click.
                if (hit.collider.gameObject.name == "Button_refill")
                {
                    Time.timeScale = 1.0f;
                    refillChecker = true;
                    print("refill");
                    if (GameObject.FindWithTag("chunks"))
                    {
                    }
                    TimeController.isGamePaused = false;
                }
                if (hit.collider.gameObject.name == "Button_resume")
                {
                    GetComponent<TimeController>().enabled = true;
                    // Dia_Paused sets timeScale to 0 and isGamePaused to true even when hiding, so
                    // both are restored after this call, not before.
                    Dia_Paused(false);
                    if (GameObject.FindWithTag("chunks"))
                    {
                    }
                    TimeController.isGamePaused = false;
                    Time.timeScale = 1.0f;
                    AudioListener.volume = 1f;
                }
                if (hit.collider.gameObject.name == "Button_restart")
                {
                    AudioListener.volume = 1f;
                    // Reloads the current build index; Start in the new scene then resets the time
                    // scale.
                    Application.LoadLevel(Application.loadedLevel);
                }
                if (hit.collider.gameObject.name == "Button_main")
                {
                    AudioListener.volume = 1f;
                    Application.LoadLevel(0);
                }
                if (hit.collider.gameObject.name == "Button_next")
                {
                    AudioListener.volume = 1f;
                    // The loading panel is shown, then the next build index is loaded, e.g. scene
                    // 3 leads to scene 4.
                    loading.SetActive(true);
                    Application.LoadLevel(Application.loadedLevel + 1);
                }
                if (hit.collider.gameObject.name == "Button_Exit")
                {
                    AudioListener.volume = 1f;
                    Time.timeScale = 1.0f;
                }
                if (hit.collider.gameObject.name == "play")
                {
                    fighter.SetActive(true);
                    AudioListener.volume = 1f;
                    MD.SetActive(false);
                    // Like Play, but it keeps the video and leaves spawners alone. The camera gets
                    // SetTar with the fighter's child at index 2 as its target, and its
                    // TimeController is enabled.
                    GameObject.FindWithTag("MainCamera").SendMessageUpwards("SetTar", fighter.transform.GetChild(2));
                    GameObject.FindWithTag("MainCamera").GetComponent<TimeController>().enabled = true;
                    fighter.GetComponent<RadarSystem>().enabled = true;
                    btn_Shoot.SetActive(true);
                }
                if (hit.collider.gameObject.name == "home")
                {
                    AudioListener.volume = 1f;
                    Application.LoadLevel(0);
                }
            }
        }
        
    }

    /// <summary>
    /// Only hides the pause button, with a null check, so pausing isn't offered while a result
    /// dialog is up.
    /// </summary>
    public void ShowAdd()
    {
        if (btn_Paused)
        {
            btn_Paused.SetActive(false);
        }
    }

    public void Pause()
    {
        Dia_Paused(true);
    }

    public void Home()
    {
        AudioListener.volume = 1f;
        Application.LoadLevel(0);
    }

    /// <summary>
    /// Slides the first panel to local x -810 over 1.5s and starts bouncing the second to x 0 after
    /// 0.8s, so the two moves overlap for 0.7s.
    /// </summary>
    public void skip1()
    {
         iTween.MoveTo(dailauge1, iTween.Hash("x", -810, "time", 1.5f, "islocal", true, "easetype", iTween.EaseType.linear));
         iTween.MoveTo(dialauge2, iTween.Hash("delay",0.8f, "x", 0, "time", 1.5f, "islocal", true, "easetype", iTween.EaseType.easeOutBounce));
          
    }
    /// <summary>
    /// Slides the second panel out, then after a 1.8s delay springs MD to scale 1 over 0.5s. iTween
    /// calls enableMission on this object when the scale ends, about 2.3s after the call.
    /// </summary>
    public void skip2()
    {
        iTween.MoveTo(dialauge2, iTween.Hash("x", -810, "time", 1.5f, "islocal", true, "easetype", iTween.EaseType.linear));
        iTween.ScaleTo(MD, iTween.Hash(new object[] { "delay", 1.8f, "time", 0.5, "x", 1f, "y", 1f, "islocal", true, "easeType", iTween.EaseType.spring, "oncompletetarget", gameObject, "oncomplete", "enableMission" }));
    }
    /// <summary>
    /// Named as skip2's oncomplete callback, so missions turn on only after MD has finished scaling
    /// up. GetComponentInChildren also checks MD itself.
    /// </summary>
    IEnumerator enableMission()
    {
        yield return new WaitForSeconds(0.0f);
        MD.GetComponentInChildren<Missions>().enabled = true;
    }
    /// <summary>
    /// Starts the match. It removes the intro video and starts enemy spawning, plus player spawning
    /// in survival mode. It shows the fighter, health bar, joystick and shoot button and hides MD.
    /// SetTar goes to scripts on Cam's object and its parents, with the fighter's child at index 2.
    /// </summary>
    public void Play()
    {
        Destroy(video);
        gameManager.GetComponent<EnemySpawner>().enabled = true;
        if(isServivalMode)
        {
            gameManager.GetComponent<PlayerSpawner>().enabled = true;
            
        }
        fighter.SetActive(true);
        AudioListener.volume = 1f;
        MD.SetActive(false);
        heathBar.SetActive(true);
        Cam.SendMessageUpwards("SetTar", fighter.transform.GetChild(2));
        fighter.GetComponent<RadarSystem>().enabled = true;
        joyStick.SetActive(true);
        btn_Shoot.SetActive(true);
    }

    /// <summary>
    /// Mutes audio and adds 100 to myCash, which reads as 0 if never stored. LevelOpen is raised to
    /// the current build index minus 1 but never lowered. Example: finishing scene 5 with LevelOpen
    /// 2 stores 4, and finishing scene 3 later leaves it at 4.
    /// </summary>
    public void Dia_Success()
    {
        AudioListener.volume = 0f;
        TimeController.isGamePaused = true;
        PlayerPrefs.SetInt("myCash", PlayerPrefs.GetInt("myCash") + 100);
        success.SetActive(true);
        allBG.SetActive(true);
        DisableVehControls(false);
        ShowAdd();
        if (PlayerPrefs.GetInt("LevelOpen") < Application.loadedLevel - 1)
        {
            PlayerPrefs.SetInt("LevelOpen", Application.loadedLevel - 1);
        }
        int levelsOpened = PlayerPrefs.GetInt("LevelOpen");
        print("LevelOpen..... = "+levelsOpened);
    }

    /// <summary>
    /// Writes the statement into the Text on the panel's first child before showing it. Unlike
    /// Dia_Success, audio stays on.
    /// </summary>
    public void Dia_Failed(string statement)
    {
        TimeController.isGamePaused = true;
        failed.transform.GetChild(0).GetComponent<Text>().text = statement;
        failed.SetActive(true);
        allBG.SetActive(true);
        DisableVehControls(false);
        ShowAdd();
    }
    /// <summary>
    /// Showing and hiding both set isGamePaused and freeze time, so callers that close the panel
    /// must reset both afterward. Hiding brings back the fighter and shoot button through
    /// DisableVehControls(!isShown).
    /// </summary>
    public void Dia_Paused(bool isShown)
    {
        TimeController.isGamePaused = true;
        Time.timeScale = 0f;
        paused.SetActive(isShown);
        allBG.SetActive(isShown);
        DisableVehControls(!isShown);
    }

    public void Dia_GameOver()
    {
        TimeController.isGamePaused = true;
        gameover.SetActive(true);
        allBG.SetActive(true);
        DisableVehControls(false);
        ShowAdd();
    }

    /// <summary>
    /// Same steps as Dia_GameOver with the timesup panel. Neither method mutes audio or changes
    /// timeScale; they only set the pause flag.
    /// </summary>
    public void Dia_TimesUp()
    {
        TimeController.isGamePaused = true;
        timesup.SetActive(true);
        allBG.SetActive(true);
        DisableVehControls(false);
        ShowAdd();
    }

    /// <summary>
    /// true shows the fighter and shoot button, false hides them. Only fighter is null-checked.
    /// </summary>
    public void DisableVehControls(bool isEnabled)
    {
        if (fighter)
        {
            fighter.SetActive(isEnabled);
        }
        btn_Shoot.SetActive(isEnabled);
    }
    /// <summary>
    /// Build index 0 is the first scene in the build list. Volume is restored because Dia_Success
    /// mutes it and the setting outlives the scene.
    /// </summary>
    public void Btn_Main()
    {
        AudioListener.volume = 1f;
        Application.LoadLevel(0);
    }

    public void Btn_Restart()
    {
        restartcar = true;
        AudioListener.volume = 1f;
        Application.LoadLevel(Application.loadedLevel);
        loading.SetActive(true);
    }

    /// <summary>
    /// Always loads build index 2, unlike the Button_next click, which loads the index after the
    /// current one.
    /// </summary>
    public void Btn_Next()
    {
        AudioListener.volume = 1f;
        Application.LoadLevel(2);
        print("Application");
    }
    
    public void Btn_Resume()
    {
        // Order matters: Dia_Paused(false) freezes time again, so the two resets come after it.
        Dia_Paused(false);
        TimeController.isGamePaused = false;
        Time.timeScale = 1.0f;
    }

    /// <summary>
    /// Does nothing if the boy is already active. Here and in TransfarmWBoy and TransfarmWolf,
    /// transfarmCount is set to the form's place in Transfarm's cycle.
    /// </summary>
    public void TransfarmSimple()
    {
        if (!simpleBoy.activeSelf)
        {
            // Coming from the wolf, the boy keeps the wolf's x, z and rotation but sits 5 units
            // lower; a wolf at (10, 12, 4) puts him at (10, 7, 4). Otherwise he takes wolfBoy's
            // pose unchanged.
            if (wolf.activeSelf)
            {
                simpleBoy.transform.position = new Vector3(wolf.transform.position.x, wolf.transform.position.y - 5, wolf.transform.position.z);
                simpleBoy.transform.rotation = wolf.transform.rotation;
            }
            else
            {
                simpleBoy.transform.position = wolfBoy.transform.position;
                simpleBoy.transform.rotation = wolfBoy.transform.rotation;
            }

            // The chosen form's button turns gray and the others white; btn_Shoot acts as the
            // wolf-boy button in this scheme.
            btn_Simple.GetComponent<Image>().color = Color.gray;
			btn_Shoot.GetComponent<Image>().color = Color.white;
			btn_Wolf.GetComponent<Image>().color = Color.white;
			transfarmCount = 1;
			// fighter is reassigned so DisableVehControls and the dialogs hide whichever form is
			// now in play.
			fighter = simpleBoy;
			// Spawners, joystick and camera are repointed so they follow the new form instead of
			// the one about to be deactivated.
			gameManager.GetComponent<EnemySpawner>().Player = simpleBoy;
            gameManager.GetComponent<PoliceSpawner>().Player= simpleBoy;
            gameManager.GetComponent<AnimalSpawner>().Player = simpleBoy;
            GetComponent<JoystickEvent>().person = simpleBoy;
            GameObject.FindWithTag("MainCamera").SendMessageUpwards("SetTar", simpleBoy.transform.GetChild(2));

            simpleBoyControlls.SetActive(true);
            wolfBoyControlls.SetActive(false);
            wolfControlls.SetActive(false);
            face.GetComponent<Image>().sprite = simpleImage;
            simpleBoy.SetActive(true);
            wolfBoy.SetActive(false);
            wolf.SetActive(false); 
        }
        

    }


	/// <summary>
	/// Same steps as TransfarmSimple for wolfBoy. From the wolf he sits 5 units lower, otherwise he
	/// takes simpleBoy's pose, and nothing happens if he is already active.
	/// </summary>
	public void TransfarmWBoy()
	{
		if (!wolfBoy.activeSelf)
		{
            if (wolf.activeSelf)
            {
                wolfBoy.transform.position = new Vector3(wolf.transform.position.x, wolf.transform.position.y - 5, wolf.transform.position.z);
                wolfBoy.transform.rotation = wolf.transform.rotation;
            }
            else
            {
                wolfBoy.transform.position = simpleBoy.transform.position;
                wolfBoy.transform.rotation = simpleBoy.transform.rotation;
            }

            btn_Simple.GetComponent<Image>().color = Color.white;
            btn_Shoot.GetComponent<Image>().color = Color.gray;
			btn_Wolf.GetComponent<Image>().color = Color.white;

			wolfBoyControlls.SetActive(true);
			simpleBoyControlls.SetActive(false);
			wolfControlls.SetActive(false);
			face.GetComponent<Image>().sprite = wBoyImage;

			transfarmCount = 2;
			fighter = wolfBoy;
			gameManager.GetComponent<EnemySpawner>().Player = wolfBoy;
            gameManager.GetComponent<PoliceSpawner>().Player = wolfBoy;
            gameManager.GetComponent<AnimalSpawner>().Player = wolfBoy;
            GetComponent<JoystickEvent>().person = wolfBoy;
            GameObject.FindWithTag("MainCamera").SendMessageUpwards("SetTar", wolfBoy.transform.GetChild(2));

            simpleBoy.SetActive(false);
			wolf.SetActive(false);
			wolfBoy.SetActive(true);
		}
	}

	/// <summary>
	/// Takes the active boy's pose with no height offset; only switches away from the wolf lower
	/// the new form by 5.
	/// </summary>
	public void TransfarmWolf()
	{
		if (!wolf.activeSelf)
		{
            if (wolfBoy.activeSelf)
            {
                wolf.transform.position = wolfBoy.transform.position;
                wolf.transform.rotation = wolfBoy.transform.rotation;
            }
            else
            {
                wolf.transform.position = simpleBoy.transform.position;
                wolf.transform.rotation = simpleBoy.transform.rotation;
            }

			btn_Simple.GetComponent<Image>().color = Color.white;
			btn_Shoot.GetComponent<Image>().color = Color.white;
			btn_Wolf.GetComponent<Image>().color = Color.gray;

			transfarmCount = 3;
			fighter = wolf;
			gameManager.GetComponent<EnemySpawner>().Player = wolf;
            gameManager.GetComponent<PoliceSpawner>().Player = wolf;
            gameManager.GetComponent<AnimalSpawner>().Player = wolf;
            GetComponent<JoystickEvent>().person = wolf;
            GameObject.FindWithTag("MainCamera").SendMessageUpwards("SetTar", wolf.transform.GetChild(2));
            
            wolfControlls.SetActive(true);
			wolfBoyControlls.SetActive(false);
			simpleBoyControlls.SetActive(false);
			face.GetComponent<Image>().sprite = wolfImage;
			wolf.SetActive(true);
			wolfBoy.SetActive(false);
			simpleBoy.SetActive(false);
		}
	}


    /// <summary>
    /// Steps through forms by transfarmCount, not by checking which object is active. With isWolf
    /// true the order is 1 simpleBoy, 2 wolfBoy, 3 wolf, back to 1. With false, counts 1 and 2 swap
    /// and a count of 3 changes nothing. Button colors are not touched here.
    /// </summary>
    public void Transfarm(bool isWolf)
    {
		
        if (isWolf)
        {
            if (transfarmCount == 1)
            {
                transfarmCount = 2;
                // simpleBoy is deactivated before its pose is copied below; an inactive object's
                // transform can still be read.
                simpleBoy.SetActive(false);
                wolf.SetActive(false);

                wolfBoyControlls.SetActive(true);
                simpleBoyControlls.SetActive(false);
                wolfControlls.SetActive(false); 
               face.GetComponent<Image>().sprite = wBoyImage;

                fighter = wolfBoy;
                gameManager.GetComponent<EnemySpawner>().Player = wolfBoy;
                gameManager.GetComponent<PoliceSpawner>().Player = wolfBoy;
                gameManager.GetComponent<AnimalSpawner>().Player = wolfBoy;
                GetComponent<JoystickEvent>().person = wolfBoy;
                GameObject.FindWithTag("MainCamera").SendMessageUpwards("SetTar", wolfBoy.transform.GetChild(2));

                wolfBoy.transform.position = simpleBoy.transform.position;
                wolfBoy.transform.rotation = simpleBoy.transform.rotation;
                wolfBoy.SetActive(true);
            }
            else if (transfarmCount == 2)
            {
                transfarmCount = 3;
                fighter = wolf;
                gameManager.GetComponent<EnemySpawner>().Player = wolf;
                gameManager.GetComponent<PoliceSpawner>().Player = wolf;
                gameManager.GetComponent<AnimalSpawner>().Player = wolf;
                GetComponent<JoystickEvent>().person = wolf;
                GameObject.FindWithTag("MainCamera").SendMessageUpwards("SetTar", wolf.transform.GetChild(2));

                wolfControlls.SetActive(true);
                wolfBoyControlls.SetActive(false);
                simpleBoyControlls.SetActive(false);
                face.GetComponent<Image>().sprite = wolfImage;

                wolf.transform.position = wolfBoy.transform.position;
                wolf.transform.rotation = wolfBoy.transform.rotation;
                wolf.SetActive(true);
                wolfBoy.SetActive(false);
                simpleBoy.SetActive(false);
            }
            else if (transfarmCount == 3)
            {
                transfarmCount = 1;
                fighter = simpleBoy;
                gameManager.GetComponent<EnemySpawner>().Player = simpleBoy;
                gameManager.GetComponent<PoliceSpawner>().Player = simpleBoy;
                gameManager.GetComponent<AnimalSpawner>().Player = simpleBoy;
                GetComponent<JoystickEvent>().person = simpleBoy;
                GameObject.FindWithTag("MainCamera").SendMessageUpwards("SetTar", simpleBoy.transform.GetChild(2));

                simpleBoyControlls.SetActive(true);
                wolfBoyControlls.SetActive(false);
                wolfControlls.SetActive(false);
                face.GetComponent<Image>().sprite = simpleImage; 
                // Back to simpleBoy 5 units below the wolf, as TransfarmSimple does.
                simpleBoy.transform.position = new Vector3(wolf.transform.position.x, wolf.transform.position.y - 5, wolf.transform.position.z);
                simpleBoy.transform.rotation = wolf.transform.rotation;
                simpleBoy.SetActive(true);
                wolfBoy.SetActive(false);
                wolf.SetActive(false); 
            }
        }
        else
        {
            if (transfarmCount == 1)
            {
                transfarmCount = 2;
                // This branch never reaches the wolf form, so wolf and wolfControlls are left as
                // they are.
                simpleBoy.SetActive(false);
                wolfBoyControlls.SetActive(true);
                simpleBoyControlls.SetActive(false);
                face.GetComponent<Image>().sprite = wBoyImage;

                fighter = wolfBoy;
                gameManager.GetComponent<EnemySpawner>().Player = wolfBoy;
                gameManager.GetComponent<PoliceSpawner>().Player = wolfBoy;
                gameManager.GetComponent<AnimalSpawner>().Player = wolfBoy;
                GetComponent<JoystickEvent>().person = wolfBoy;
                GameObject.FindWithTag("MainCamera").SendMessageUpwards("SetTar", wolfBoy.transform.GetChild(2));

                wolfBoy.transform.position = simpleBoy.transform.position;
                wolfBoy.transform.rotation = simpleBoy.transform.rotation;
                wolfBoy.SetActive(true);
            }
            else if (transfarmCount == 2)
            {
                transfarmCount = 1;
                fighter = simpleBoy;
                gameManager.GetComponent<EnemySpawner>().Player = simpleBoy;
                gameManager.GetComponent<PoliceSpawner>().Player = simpleBoy;
                gameManager.GetComponent<AnimalSpawner>().Player = simpleBoy;
                GetComponent<JoystickEvent>().person = simpleBoy;
                GameObject.FindWithTag("MainCamera").SendMessageUpwards("SetTar", simpleBoy.transform.GetChild(2));

                simpleBoyControlls.SetActive(true);
                wolfBoyControlls.SetActive(false);
                face.GetComponent<Image>().sprite = simpleImage;
  
                simpleBoy.transform.position = wolfBoy.transform.position;
                simpleBoy.transform.rotation =wolfBoy.transform.rotation;
                simpleBoy.SetActive(true);
                wolfBoy.SetActive(false);
            }
        }
    }
}
