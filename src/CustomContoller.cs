/*
 * Runs one gameplay scene for LevelManager.Instance.currentLevel. Awake picks the character,
 * controls, gun and HUD face by the level's player index and turns on that level's scene objects.
 * Start resets the static flags other scripts share. Update refreshes the HUD, tests each level's
 * win condition and counts the clock down while the scene is started and unpaused. A met goal
 * starts levelComplete, which may play an end video or slide in a dialog before LevelSuccess, and
 * an expired clock calls TimeOver. Win, lose, time-over and pause all stop time and hide play
 * through DisableVehControls.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Threading;

public class CustomContoller : MonoBehaviour
{
    [HideInInspector]
    public bool isFinishedLevel;
    private int min;
    private int sec;
    /// <summary>
    /// Seconds left on the level clock, loaded from the level data in Awake. Update lowers it by
    /// Time.deltaTime and shows it truncated, so 59.7 reads as 59.
    /// </summary>
    private float levelTime;
    /// <summary>
    /// These statics are shared with other scripts and keep their values across a scene load, which
    /// is why Start sets each of them back.
    /// </summary>
    static public bool isGamePaused;
    static public bool isTimeOver;
    [HideInInspector]
    public bool isRunning;

    private float timer = 900;
    /// <summary>
    /// Shown as the killed-enemy text and compared in Update against NumOfEnemies plus NumOfTanks.
    /// Start sets it back to zero for each scene.
    /// </summary>
    public static int enemyCounter;
    public static bool isFlying;
    public static int robotActivatorCount;
    public static bool timecontinue = true;
    private bool transforerd;
    private bool gunPicked;
    private GameObject gun;
    private string minsString, secString;

    private Vector3 robotCamNormalPos;
    private Vector3 robotCamFirePos; 
    private Vector3 robotCamNormalRot; 
    private Vector3 robotCamFireRot;
    /// <summary>
    /// One-shot latch whose meaning depends on the level: it guards the map marker on levels 1 and
    /// 2, the respawn on 8 and 9, and the alert on 10.
    /// </summary>
    private bool IsDone;
    private bool hasJumped;
    private bool IsDailogeCame = false;

    private bool IsVideoPlayed = false;
    private bool IsLevelWon = false;

    private bool isSceneStarted;


    public static bool isRiflePicked;

    public GameObject totalEnemies;
    public GameObject EnemiesKilled;
    public GameObject timeText;
    public GameObject cashText;
   

    public GameObject mainCame;

    public GameObject gameManager;

    public RuntimeAnimatorController combatController;
    public RuntimeAnimatorController rifleController;


    public Material InjuredMaterial;
    [Space(20)]
    public GameObject player;
    public GameObject controlls;
    public GameObject healtbar;
    public GameObject miniMap;
    public GameObject Videos;
    public Sprite holster;
    public Sprite pick;
    public Sprite nifePng;
    public Sprite[] robotFaces;
    public Material[] SkyBoxes;
    [Space(20)]
    public GameObject grayGun;
    [Space(20)]
    public GameObject yellowGun;
    [Space(20)]
    public GameObject redGun;
    public GameObject Destination;
    public GameObject sitcharacters;

    [Space(20)]
    public Vector3 grayRobotCameraPosFire;
    public Vector3 yellowRobotCameraPosFire;
    public Vector3 redRobotCameraPosFire;

    [Space(20)]
    public Vector3 grayRobotCameraRotFire;
    public Vector3 yellowRobotCameraRotFire;
    public Vector3 redRobotCameraRotFire;

    [Space(20)]
    public GameObject loseDialog;
    public GameObject pauseDialog;
    public GameObject winDialog;
    public GameObject timeDialog;
    public GameObject missionDailog;
    public GameObject loading;
    public GameObject Dailog;
    

    [Space(20)]
    public GameObject[] spawnPointsPlayer;
    public GameObject[] spawnPointsEnemies;
    /// <summary>
    /// Players, playerControlls and robotFaces are indexed by currentLevel.player, so each array
    /// needs an entry for every character index a level can name.
    /// </summary>
    public GameObject[] Players;
    public GameObject[] playerControlls;
    public GameObject[] CamCubePoints;
    public GameObject[] ExtraThings;



    public SWS.PathManager[] Paths;

    /// <summary>
    /// The video arrays hold scene objects that Awake, Update and the coroutines switch on or off
    /// by index, so reordering elements changes which object each step affects.
    /// </summary>
    public GameObject[] level1Video;
    
    public GameObject[] level2EndVideo;

    public GameObject[] level3StartVideo;

    public GameObject[] level4StartVideo;
    public GameObject[] level4EndVideo;

    public GameObject[] level5StartVideo;

    public GameObject[] level6StartVideo;

    public GameObject[] level7StartVideo;

    public GameObject[] level8StartVideo;
    public GameObject[] level8EndVideo;

    public GameObject[] level9StartVideo;

    public GameObject[] level10StartVideo;

    public GameObject[] level12EndVideo;

    public GameObject[] level14StartVideo;

    public GameObject[] level15Video1;
    public GameObject[] level15Video2;
    public GameObject[] level15Video3;


    /// <summary>
    /// Everything here is chosen from currentLevel, so LevelManager.Instance must already hold the
    /// level when this scene loads.
    /// </summary>
    void Awake()
    {
        levelTime = LevelManager.Instance.currentLevel.Time;
        player = Players[LevelManager.Instance.currentLevel.player];
        controlls = playerControlls[LevelManager.Instance.currentLevel.player];
        GetComponent<JoystickEvent>().person = Players[LevelManager.Instance.currentLevel.player];
        // Characters 0, 1 and 2 hold the gray, yellow and red gun; character 3 has none.
        if (LevelManager.Instance.currentLevel.player < 3)
        {
            gun = new GameObject[] { grayGun, yellowGun, redGun }[LevelManager.Instance.currentLevel.player];
        }

        gameManager.GetComponent<EnemySpawner>().Player = Players[LevelManager.Instance.currentLevel.player];

        // The minimap follows the root transform for characters 0 and 3, and a fixed nested child
        // for 1 and 2, so changing those prefabs' hierarchy changes what the map tracks.
        if (LevelManager.Instance.currentLevel.player == 0 || LevelManager.Instance.currentLevel.player == 3)
        {
            miniMap.GetComponent<MapCanvasController>().playerTransform = player.transform;
        }
        else if (LevelManager.Instance.currentLevel.player == 1)
        {
            miniMap.GetComponent<MapCanvasController>().playerTransform = player.transform.GetChild(0).GetChild(0).GetChild(2).transform;
        }
        else if (LevelManager.Instance.currentLevel.player == 2)
        {
            miniMap.GetComponent<MapCanvasController>().playerTransform = player.transform.GetChild(0).GetChild(2).transform;
        }



        healtbar.GetComponent<Image>().sprite = this.robotFaces[LevelManager.Instance.currentLevel.player];



        // At most one of the following blocks runs, picked by levelNumber; a level with no block
        // here gets no scene-specific setup.
        if (LevelManager.Instance.currentLevel.levelNumber == 1)
        {
            player.SetActive(true);
            this.level2EndVideo[0].SetActive(false);
            this.spawnPointsEnemies[0].SetActive(true);
            this.controlls.transform.GetChild(2).gameObject.SetActive(false);

            // SendMessageUpwards calls SetTar1 on components of this object and its ancestors, and
            // Unity logs an error if none has that method.
            SendMessageUpwards("SetTar1");

            level1Video[0].SetActive(true);

            gameManager.GetComponent<EnemySpawner>().enabled = true;



        }
        if (LevelManager.Instance.currentLevel.levelNumber == 2)
        {
            this.level1Video[2].SetActive(false);
            this.spawnPointsEnemies[1].SetActive(true);


            this.controlls.transform.GetChild(2).gameObject.SetActive(false);

            player.transform.position = spawnPointsPlayer[0].transform.position;

            player.transform.rotation = spawnPointsPlayer[0].transform.rotation;

            // Level 2 starts with the knife icon on the first control.
            this.controlls.transform.GetChild(0).GetComponent<Image>().sprite = nifePng;

           
           
        }
        if (LevelManager.Instance.currentLevel.levelNumber == 3)
        {
            SendMessageUpwards("SetTar3");
            this.spawnPointsEnemies[2].SetActive(true);
            this.level3StartVideo[0].SetActive(true);

        }
        if (LevelManager.Instance.currentLevel.levelNumber == 4)
        {
            // Level 4 gives the player's spline mover its first path.
            player.GetComponent<SWS.splineMove>().pathContainer = this.Paths[0];
            spawnPointsEnemies[3].SetActive(true);
        }
        if (LevelManager.Instance.currentLevel.levelNumber == 5)
        {
            spawnPointsEnemies[4].SetActive(true);
            ExtraThings[0].SetActive(false);
          

        }
        if (LevelManager.Instance.currentLevel.levelNumber == 6)
        {
            spawnPointsEnemies[4].SetActive(true);
           
        }
        if (LevelManager.Instance.currentLevel.levelNumber == 7)
        {
            spawnPointsEnemies[5].SetActive(true);
            player.transform.position = spawnPointsPlayer[1].transform.position;

            player.transform.rotation = spawnPointsPlayer[1].transform.rotation;

           
        }
        if (LevelManager.Instance.currentLevel.levelNumber == 8)
        {
            this.spawnPointsEnemies[6].SetActive(true);

            player.transform.position = spawnPointsPlayer[0].transform.position;

            player.transform.rotation = spawnPointsPlayer[0].transform.rotation;


            level2EndVideo[0].SetActive(false);
            this.level1Video[2].SetActive(false);

        }
        if (LevelManager.Instance.currentLevel.levelNumber == 9)
        {
            mainCame.transform.localPosition = new Vector3(1056.784f, 224.7548f, 837.8173f);
            this.sitcharacters.SetActive(false);
            this.spawnPointsEnemies[6].SetActive(true);

            player.transform.position = spawnPointsPlayer[2].transform.position;

            player.transform.rotation = spawnPointsPlayer[2].transform.rotation;

            level2EndVideo[0].SetActive(false);
            this.level1Video[2].SetActive(false);


            // All level 9 start objects are turned on, then the first is turned off again. This
            // leaves the rest active and sets the runner in element 1 moving along its spline.
            for (int i = 0; i < level9StartVideo.Length; i++)
            {

                this.level9StartVideo[i].SetActive(true);

            }

            level9StartVideo[0].SetActive(false);

            level9StartVideo[1].transform.GetChild(0).GetComponent<Animator>().SetBool("canRun", true);

            level9StartVideo[1].transform.GetChild(0).GetComponent<SWS.splineMove>().enabled = true;


            SendMessageUpwards("SetTar4");
        }
        if (LevelManager.Instance.currentLevel.levelNumber == 10)
        {
            mainCame.transform.localPosition = new Vector3(1056.784f, 224.7548f, 837.8173f);
            this.sitcharacters.SetActive(false);
            this.spawnPointsEnemies[7].SetActive(true);


            player.transform.position = spawnPointsPlayer[3].transform.position;

            player.transform.rotation = spawnPointsPlayer[3].transform.rotation;

            level2EndVideo[0].SetActive(false);
            this.level1Video[2].SetActive(false);
            this.level9StartVideo[0].SetActive(false);

            this.level10StartVideo[0].SetActive(true);
            this.level10StartVideo[4].SetActive(true);

            // Swings level10StartVideo[2] to z = 30 and back at a constant speed of 50, in a
            // ping-pong loop.
            iTween.RotateTo(this.level10StartVideo[2], iTween.Hash("speed", 50f, "z", 30, "loopType", iTween.LoopType.pingPong, "easeType", iTween.EaseType.linear));

            this.winDialog.transform.GetChild(9).gameObject.SetActive(false);
            
        }
        if (LevelManager.Instance.currentLevel.levelNumber == 22)
        {
            RenderSettings.skybox = SkyBoxes[0];
            spawnPointsEnemies[1].SetActive(true);
            this.controlls.transform.GetChild(2).gameObject.SetActive(false);
            healtbar.transform.GetChild(1).GetComponent<RectTransform>().localPosition = new Vector3(34.6f, 20f, 1f) ;
            healtbar.transform.GetChild(4).gameObject.SetActive(true);

        }
        // Win, lose and time-over set timeScale to 0, and Replay, NextLevel and Home load scenes
        // without restoring it, so the new scene resets it here.
        Time.timeScale = 1;
	}

  

    // Use this for initialization
    void Start()
    {
        // Caches interstitials from both ad providers so the pause, win, lose and time-over
        // screens can show one.
        ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Default);
        GoogleMobileAdsDemoScript.RequestInterstitial();
        isTimeOver = false;
        isGamePaused = false;
        isSceneStarted = false;
        transforerd = false;
        gunPicked = false;
        IsDailogeCame = false;
        IsVideoPlayed = false;
        isRiflePicked = false;
        IsDone = false;
        hasJumped = false;
        isFlying = false;
        isRunning = false;
        enemyCounter = 0;
        robotActivatorCount = 0;
        timecontinue = true;
        PLayerFireController.isDone = false;

        // For 8 enemies and 2 tanks this reads "/ 10". Update fills in the kill count beside it
        // every frame.
        totalEnemies.GetComponent<Text>().text = "/ "+(LevelManager.Instance.currentLevel.NumOfEnemies+LevelManager.Instance.currentLevel.NumOfTanks).ToString();
    }
    // Update is called once per frame
    void Update()
    {
        // gun stays null for character 3, so a pose is set only when a gun exists. It switches
        // between two fixed local rotations by isRunning.
        if(gun)
        { 
            if (!isRunning)
            {
                gun.transform.localEulerAngles = new Vector3(282.68f, 272.767f, 107.137f);
               
            }

            else
            {
                gun.transform.localEulerAngles = new Vector3(-81.6435f, 135.6944f, -116.4273f);
            }
        }    
        timeText.GetComponent<Text>().text = ((int)this.levelTime).ToString();
        // Cash is read from PlayerPrefs every frame, so coins added by LevelSuccess show at once.
        cashText.GetComponent<Text>().text = PlayerPrefs.GetInt("myCash").ToString();
        EnemiesKilled.GetComponent<Text>().text = CustomContoller.enemyCounter.ToString();
         
        if (LevelManager.Instance.currentLevel.levelNumber == 1)
        {
            // Level 1 is not won by kills alone. Meeting the goal only activates the map marker,
            // and completion waits for PlayerDeath.isDone.
            if (enemyCounter >= LevelManager.Instance.currentLevel.NumOfEnemies + LevelManager.Instance.currentLevel.NumOfTanks && !IsDone)
            {
                IsDone = true;
                level1Video[2].GetComponent<MapMarker>().isActive = true;
            }
            if (player.GetComponent<PlayerDeath>().isDone)
            {
                StartCoroutine("levelComplete");
            }
        }
        if (LevelManager.Instance.currentLevel.levelNumber == 2)
        {
            // Level 2 follows level 1's pattern. On completion it also hides the player and shows
            // the second end-video object before starting levelComplete.
            if (enemyCounter >= LevelManager.Instance.currentLevel.NumOfEnemies + LevelManager.Instance.currentLevel.NumOfTanks && !IsDone)
            {
                IsDone = true;
                level2EndVideo[0].GetComponent<MapMarker>().isActive = true;
            }
            if (player.GetComponent<PlayerDeath>().isDone)
            {
                this.player.SetActive(false);
               level2EndVideo[0].GetComponent<MapMarker>().isActive = false;
                this.level2EndVideo[1].SetActive(true);
                StartCoroutine("levelComplete");
            }

        }
        // Levels 3 to 7 end as soon as the kill goal is met; StartCoroutine runs every frame from
        // then on, so levelComplete and LevelSuccess guard their own one-time steps.
        if (LevelManager.Instance.currentLevel.levelNumber == 3 || LevelManager.Instance.currentLevel.levelNumber == 4 || LevelManager.Instance.currentLevel.levelNumber == 5 || LevelManager.Instance.currentLevel.levelNumber == 6 || LevelManager.Instance.currentLevel.levelNumber == 7)
        {
            if (enemyCounter >= LevelManager.Instance.currentLevel.NumOfEnemies + LevelManager.Instance.currentLevel.NumOfTanks)
            {
                StartCoroutine("levelComplete");
            }
        }
        if (LevelManager.Instance.currentLevel.levelNumber == 8 || LevelManager.Instance.currentLevel.levelNumber == 9)
        {
            // On levels 8 and 9 the ninth kill calls reSpawnEnemies once. The level still ends
            // only at the full enemy-plus-tank goal.
            if (enemyCounter >= 9 && !IsDone)
            {
                IsDone = true;
                gameManager.GetComponent<EnemySpawner>().reSpawnEnemies(true);
            }
            if (enemyCounter >= LevelManager.Instance.currentLevel.NumOfEnemies + LevelManager.Instance.currentLevel.NumOfTanks)
            {
                StartCoroutine("levelComplete");
            }
        }
        if (LevelManager.Instance.currentLevel.levelNumber == 10)
        {
            // Level 10 needs two things after the goal. First the alert and its HideAlert
            // countdown start once; then the level ends when PlayerDeath reports a jump, which
            // hasJumped lets through only once.
            if (enemyCounter >= LevelManager.Instance.currentLevel.NumOfEnemies + LevelManager.Instance.currentLevel.NumOfTanks)
            {

                if (!IsDone)
                {
                    IsDone = true;
                    level10StartVideo[2].SetActive(true);
                    StartCoroutine(HideAlert());
                }
                if (player.GetComponent<PlayerDeath>().hasJumped && !hasJumped)
                {
                    hasJumped = true;
                    player.transform.GetChild(0).gameObject.SetActive(false);
                    player.transform.GetChild(1).gameObject.SetActive(false);
                    level10StartVideo[3].SetActive(true);
                    StartCoroutine("levelComplete");
                }
            }
        }


        // The "des" goal and a safe detonation set PLayerFireController.isDone.
        if (PLayerFireController.isDone)
        {
            StartCoroutine("levelComplete");
        }


        // Timer  ///////////////////
        if (isSceneStarted)
        {
            // The clock runs only after Play or ResumeGame sets isSceneStarted on a timed level,
            // and it halts while paused.
            if (levelTime >= 0 && !isGamePaused)
            {
                levelTime -= Time.deltaTime;
            }
        }
        // One step can take the clock just below zero (0.01 minus a 0.02 frame gives -0.01). That
        // ends the level, and isTimeOver stops TimeOver from running again on later frames.
        if (levelTime < 0 && !isTimeOver)
        {
            TimeOver();
            isTimeOver = true;
        }
    }


    private void Timer()
    {
        if (timer > 0)
        {
            this.min = ((int)this.timer) / 60;
            this.sec = ((int)this.timer) % 60;
            minsString = "" + min;
            secString = "" + sec;
            if (sec < 10)
            {
                this.secString = "0" + secString;
            }
            if (min < 10)
            {
                this.minsString = "0" + minsString;
            }

        }
        else
        {
            isFinishedLevel = true;
        }
    }
    /// <summary>
    /// Shows the time-over dialog and freezes the game with timeScale 0. Update calls it at most
    /// once per scene.
    /// </summary>
    public void TimeOver()
    {
        GoogleMobileAdsDemoScript.ShowInterstitial();
        Time.timeScale = 0;
        isGamePaused = true;
        this.timeDialog.SetActive(true);
        DisableVehControls(false);
    }
    public void LevelSuccess()
    {
        // Update starts levelComplete every frame once the goal is met and Skip can be pressed
        // again, so only the first call grants the ad, the coins and the unlock.
        if (IsLevelWon)
        {
            return;
        }
        IsLevelWon = true;
        GoogleMobileAdsDemoScript.ShowInterstitial();
        // Adds CoinsOnComplete to the saved cash, then raises LevelOpen to the next level number
        // only if it is lower. Finishing level 3 with LevelOpen at 5 leaves 5; with LevelOpen at 3
        // it becomes 4.
        PlayerPrefs.SetInt("myCash", PlayerPrefs.GetInt("myCash") + LevelManager.Instance.currentLevel.CoinsOnComplete);
        
        if (PlayerPrefs.GetInt("LevelOpen") < LevelManager.Instance.currentLevel.levelNumber+1)
        {
            PlayerPrefs.SetInt("LevelOpen", LevelManager.Instance.currentLevel.levelNumber+1);
        }
        Time.timeScale = 0;
        isGamePaused = true;
        this.winDialog.SetActive(true);
        DisableVehControls(false);
    }
    /// <summary>
    /// Waits one frame first. On levels that end with a video it hides play, waits 0.3 s, plays the
    /// video once and waits endVideoTime. Dialog levels then slide Dailog in once and leave the win
    /// to Skip; other levels wait completeDialogArivalTime and call LevelSuccess. These waits use
    /// scaled time, so they do not advance while timeScale is 0.
    /// </summary>
    IEnumerator levelComplete()
    {
        yield return new WaitForSeconds(0);
        if (LevelManager.Instance.currentLevel.willEndWithVideo)
        {
            DisableVehControls(false);

            yield return new WaitForSeconds(0.3f);
            if (!IsVideoPlayed)
            {
                IsVideoPlayed = true;
                PlayVideo();
            }

            yield return new WaitForSeconds(LevelManager.Instance.currentLevel.endVideoTime); 
        }

        if (LevelManager.Instance.currentLevel.willEndWithDailog)
        {
            DisableVehControls(false);
            if (!IsDailogeCame)
            {
                IsDailogeCame = true;
                iTween.MoveTo(Dailog, iTween.Hash("x", 0, "time", 1.5f, "islocal", true, "easetype", iTween.EaseType.easeOutBounce));

            }
        }
        else
        {
            yield return new WaitForSeconds(LevelManager.Instance.currentLevel.completeDialogArivalTime);
            LevelSuccess();
        }

    }
    /// <summary>
    /// Puts loseStatement into the Text of the lose dialog's first child, shows the dialog, hides
    /// play and stops time. Each call also shows an interstitial.
    /// </summary>
    public void LevelFailed(string loseStatement)
    {
        GoogleMobileAdsDemoScript.ShowInterstitial();
        loseDialog.transform.GetChild(0).GetComponent<Text>().text = loseStatement;
        this.loseDialog.SetActive(true);
        DisableVehControls(false);
        isGamePaused = true;
        Time.timeScale = 0;
    }
    /// <summary>
    /// Pauses with a tiny timeScale of 0.000001 rather than 0. It sets isGamePaused, which also
    /// stops the clock in Update; ResumeGame undoes each step.
    /// </summary>
    public void PauseGame()
    {
        ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.Default);
        Time.timeScale = 0.000001f;
        this.pauseDialog.SetActive(true);
        DisableVehControls(false);
        isGamePaused = true;
    }
    /// <summary>
    /// Passing false hides the player, controls, HUD and minimap and stops the clock; passing true
    /// restarts the clock on a timed level.
    /// </summary>
    public void DisableVehControls(bool isEnabled)
    {
      
        if (player)
        {
            player.SetActive(isEnabled);
        }
        isSceneStarted = isEnabled && LevelManager.Instance.currentLevel.isEnableTime;
        this.controlls.SetActive(isEnabled);
        this.healtbar.SetActive(isEnabled);
        // The crosshair follows the flag only while a gun is held, so resuming with the gun
        // holstered keeps it hidden.
        if (gunPicked)
        {
            GetComponent<Crosshair>().enabled = isEnabled;
        }
        // These are the same four minimap Images that Play turns on.
        miniMap.GetComponent<Image>().enabled = isEnabled;
        miniMap.transform.GetChild(0).GetComponent<Image>().enabled = isEnabled;
        miniMap.transform.GetChild(1).GetComponent<Image>().enabled = isEnabled;
        miniMap.transform.GetChild(0).GetChild(1).GetComponent<Image>().enabled = isEnabled;
    }

    /// <summary>
    /// Starts play from the mission dialog. It turns on the helper spawner when the level asks,
    /// hides start videos and shows the player, controls and HUD. Enemy and tank spawners are
    /// enabled only when their counts are above zero.
    /// </summary>
    public void Play()
    {
        if (LevelManager.Instance.currentLevel.isPlayerHelper)
        {
            gameManager.GetComponent<PlayerSpawner>().enabled =true;
        }
        if (LevelManager.Instance.currentLevel.willStartWithVideo)
        {
            Videos.SetActive(false);
        }
        player.SetActive(true);
        AudioListener.volume = 1f;
        missionDailog.SetActive(false);
        healtbar.SetActive(true);
        controlls.SetActive(true);
        // Characters 0 and 3 use the main camera aimed at the player's third child. For the other
        // characters the main camera is turned off.
        if (LevelManager.Instance.currentLevel.player == 0 || LevelManager.Instance.currentLevel.player == 3)
        {
            mainCame.SendMessageUpwards("SetTar", player.transform.GetChild(2));
        }
        else
        {
            mainCame.GetComponent<Camera>().enabled = false;
        }
        // Only timed levels show the clock widget and start the countdown here.
        if (LevelManager.Instance.currentLevel.isEnableTime)
        {
            healtbar.transform.GetChild(2).gameObject.SetActive(true);
            isSceneStarted = true;
        }
        if (LevelManager.Instance.currentLevel.NumOfEnemies > 0)
        {
            healtbar.transform.GetChild(1).gameObject.SetActive(true);
            gameManager.GetComponent<EnemySpawner>().enabled = true;
        }
        if (LevelManager.Instance.currentLevel.NumOfTanks > 0)
        {
            healtbar.transform.GetChild(1).gameObject.SetActive(true);
            gameManager.GetComponent<TankSpawner>().enabled = true;
        }
        if (LevelManager.Instance.currentLevel.levelStartTime > 0)
        {
            for (int i = 0; i < Videos.transform.childCount; i++)
            {
                Videos.transform.GetChild(i).gameObject.SetActive(false);

            }
        }
        miniMap.GetComponent<Image>().enabled = true;
        miniMap.transform.GetChild(0).GetComponent<Image>().enabled = true;
        miniMap.transform.GetChild(1).GetComponent<Image>().enabled = true;
        miniMap.transform.GetChild(0).GetChild(1).GetComponent<Image>().enabled = true;
    }
    /// <summary>
    /// Slides Dailog off to local x = -810 over 1.5 s. iTween then calls Skiped on this object,
    /// which waits a frame and calls LevelSuccess.
    /// </summary>
    public void Skip()
    {
        iTween.MoveTo(Dailog, iTween.Hash("x", -810, "time", 1.5f, "islocal", true, "easetype", iTween.EaseType.linear, "oncompletetarget",this.gameObject,"oncomplete","Skiped"));
    }
    public void ResumeGame()
    {
        Time.timeScale = 1;
        isGamePaused = false;
        this.pauseDialog.SetActive(false);
        DisableVehControls(true);
    }
    /// <summary>
    /// Reloads the current scene by index. isGamePaused is static, so clearing it carries into the
    /// reloaded scene.
    /// </summary>
    public void Replay()
    {
        Application.LoadLevel(Application.loadedLevel);
        isGamePaused = false;
        this.loading.SetActive(true);
    }
    /// <summary>
    /// If currentLevel is not found in levels, IndexOf returns -1 and the first entry becomes
    /// current.
    /// </summary>
    public void NextLevel()
    {
        isGamePaused = false;
        // Makes the table's next entry current (after the last, the first), then loads scene 1.
        LevelManager.Instance.currentLevel = LevelManager.Instance.levels[(System.Array.IndexOf(LevelManager.Instance.levels, LevelManager.Instance.currentLevel) + 1) % LevelManager.Instance.levels.Length];
        Application.LoadLevel(1);
    }
    public void Home()
    {
        isGamePaused = false;
        // Loads the scene named MainMenu; the only state cleared before leaving is the static
        // pause flag.
        Application.LoadLevel("MainMenu");
    }
    /// <summary>
    /// Switches between armed and unarmed on each call, and relies on gun, which Awake sets only
    /// for characters 0 to 2. Picking up sets the rifle flags here and in FireController, turns on
    /// the crosshair, shows the gun in place of the object under gun's parent, shows the holster
    /// icon, swaps control children 0 and 4 and loads the rifle animator. Holstering reverses every
    /// step.
    /// </summary>
    public void GunPickAndHolster()
    {
        if (!gunPicked)
        {
            isRiflePicked = true;
            gunPicked = true;
            FireController.isPicked = true;
            this.GetComponent<Crosshair>().enabled = true;
            gun.transform.parent.GetChild(0).GetChild(0).GetChild(1).gameObject.SetActive(false);
            gun.SetActive(true);
            this.controlls.transform.GetChild(2).GetComponent<Image>().sprite = holster;
            this.controlls.transform.GetChild(0).gameObject.SetActive(false);
            this.controlls.transform.GetChild(4).gameObject.SetActive(true);
            player.GetComponent<PlayerDeath>().isPickedKid = true;
            player.GetComponent<Animator>().runtimeAnimatorController = rifleController;

        }
        else 
        if (gunPicked)
        {
            isRiflePicked = false;
            gunPicked = false;
            FireController.isPicked = false;
            this.GetComponent<Crosshair>().enabled = false;
            gun.transform.parent.GetChild(0).GetChild(0).GetChild(1).gameObject.SetActive(true);


            gun.SetActive(false);
            this.controlls.transform.GetChild(2).GetComponent<Image>().sprite = pick;
            this.controlls.transform.GetChild(0).gameObject.SetActive(true);
            this.controlls.transform.GetChild(4).gameObject.SetActive(false);
            player.GetComponent<PlayerDeath>().isPickedKid = false;
            player.GetComponent<Animator>().runtimeAnimatorController = combatController;
        }
    }
    /// <summary>
    /// Only level 2 has an end-video sequence. Other levels flagged willEndWithVideo play nothing
    /// here but still wait endVideoTime in levelComplete.
    /// </summary>
    public void PlayVideo()
    {  
        if (LevelManager.Instance.currentLevel.levelNumber == 2)
        {
            StartCoroutine(LevelVideo());
        }
    }
    /// <summary>
    /// After half a second it swaps end-video object 2 for object 3, then shows object 4 after 0.3
    /// s more.
    /// </summary>
    IEnumerator LevelVideo()
    {
        yield return new WaitForSeconds(0);
        if (LevelManager.Instance.currentLevel.levelNumber == 2)
        {
            yield return new WaitForSeconds(0.5f);
            level2EndVideo[2].SetActive(false);
            level2EndVideo[3].SetActive(true);
            yield return new WaitForSeconds(0.3f);
            level2EndVideo[4].SetActive(true);

        }
    }
    IEnumerator Skiped()
    {
        yield return new WaitForSeconds(0);
        LevelSuccess();

    }

    /// <summary>
    /// Hides the level 10 alert after 4 s and then allows 20 s more. If PlayerDeath has not
    /// reported a jump by then, it shows level10StartVideo[1] and sets Life to 0 in
    /// PlayerHealthSystem.
    /// </summary>
    IEnumerator HideAlert()
    {
        yield return new WaitForSeconds(4f);
        level10StartVideo[2].SetActive(false);
        yield return new WaitForSeconds(20f);
        if (!player.GetComponent<PlayerDeath>().hasJumped)
        {
            level10StartVideo[1].SetActive(true);
            gameManager.GetComponent<PlayerHealthSystem>().Life = 0;
        }
    }
}
