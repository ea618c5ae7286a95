/// <summary>
/// The level table and the level being played: the menu makes an entry current before it loads the
/// mission scene, and NextLevel moves on to the next entry.
/// </summary>
public class LevelManager
{
    public static readonly LevelManager Instance = new LevelManager();

    // player indexes CustomContoller.Players; character 3 carries no gun, so it plays only levels
    // whose pick button is hidden (1, 2 and 22).
    public Level[] levels =
    {
        new Level { levelNumber = 1, player = 0, NumOfEnemies = 3, CoinsOnComplete = 100 },
        new Level { levelNumber = 2, player = 0, NumOfEnemies = 3, CoinsOnComplete = 100, willEndWithVideo = true, endVideoTime = 1.5f },
        new Level { levelNumber = 3, player = 0, NumOfEnemies = 4, CoinsOnComplete = 150, willStartWithVideo = true, levelStartTime = 2 },
        new Level { levelNumber = 4, player = 1, NumOfEnemies = 4, CoinsOnComplete = 150, willEndWithDailog = true },
        new Level { levelNumber = 5, player = 2, NumOfEnemies = 4, CoinsOnComplete = 200, isEnableTime = true, Time = 60 },
        new Level { levelNumber = 6, player = 0, NumOfEnemies = 4, CoinsOnComplete = 200, canEatFood = true },
        new Level { levelNumber = 7, player = 1, NumOfEnemies = 4, CoinsOnComplete = 250, isPlayerHelper = true },
        new Level { levelNumber = 8, player = 2, NumOfEnemies = 6, NumOfTanks = 4, CoinsOnComplete = 300 },
        new Level { levelNumber = 9, player = 0, NumOfEnemies = 10, CoinsOnComplete = 300 },
        new Level { levelNumber = 10, player = 0, NumOfEnemies = 3, CoinsOnComplete = 350 },
        new Level { levelNumber = 13, player = 1, NumOfEnemies = 0, CoinsOnComplete = 400 },
        new Level { levelNumber = 15, player = 2, NumOfEnemies = 0, CoinsOnComplete = 450 },
        new Level { levelNumber = 22, player = 3, NumOfEnemies = 3, CoinsOnComplete = 500 },
    };

    public Level currentLevel;

    LevelManager()
    {
        currentLevel = levels[0];
    }
}

/// <summary>
/// One entry of the level table. completeDialogArivalTime is the wait, in scaled time, from the goal
/// to the win.
/// </summary>
public class Level
{
    public int levelNumber;
    public int player;
    public int NumOfEnemies;
    public int NumOfTanks;
    public int CoinsOnComplete;
    public float Time;
    public bool isEnableTime;
    public bool canEatFood;
    public bool isPlayerHelper;
    public bool willStartWithVideo;
    public float levelStartTime;
    public bool willEndWithVideo;
    public float endVideoTime;
    public bool willEndWithDailog;
    public float completeDialogArivalTime = 1;
}
