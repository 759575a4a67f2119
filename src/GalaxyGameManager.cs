/*
 * Runs a level with a state that starts as Prepare, becomes Battle after timeToStartBattle
 * seconds, and ends as EndAnimationVictory, with inBattle following Battle through a subscription.
 * Every frame in battle, once LevelManager.aliveEnemy is empty, Update either spawns the next turn
 * or calls Victory. Victory scores three mission stars and shows the victory panel after a delay.
 * A player death during battle ends the run: endless mode keeps the best score, and story mode
 * logs a loss and shows the lose panel.
 */
using System;
using System.Linq;
using PathologicalGames;
using SkyGameKit;
using UniRx;
using UnityEngine;
using Random = UnityEngine.Random;

public enum GameState
{
    Prepare,
    Battle,
    EndAnimationVictory
}

/// <summary>
/// Runs a level: spawns the turns of the scene's LevelManagerPrefab one after another from
/// EnemyPool, and scores the stars after the last. In endless mode the turns start over until the
/// player dies.
/// </summary>
public class GalaxyGameManager : SgkSingleton<GalaxyGameManager>
{
    [SerializeField] private LevelManagerPrefab levelManagerPrefab;
    /// <summary>
    /// Enemy prefabs of EnemyPool, indexed by MiniturnInfoString.enemyIndex.
    /// </summary>
    [SerializeField] private Transform[] enemyPrefabs;
    /// <summary>
    /// This is the number of seconds from Start until the first turn spawns.
    /// </summary>
    [SerializeField] private float timeToStartBattle = 1f;
    [SerializeField] private float timeToShowVictory = 1f;
    /// <summary>
    /// This is the fraction of max HP the player must keep for the second star. At 0.5, ending with
    /// 60 of 100 HP earns the star, and 40 does not.
    /// </summary>
    [SerializeField] private float healthRemainToGetStar = 0.5f;
    /// <summary>
    /// This is the fraction of the level's dropped gem value that the player's Star must reach for
    /// the third star.
    /// </summary>
    [SerializeField] private float gemRatioToGetStar = 0.5f;

    public ReactiveProperty<GameState> CurrentGameState = new ReactiveProperty<GameState>(GameState.Prepare);
    public bool inBattle;
    public int[] starOfMission = new int[3];

    /// <summary>
    /// The value stays -1 until the first NextTurn, and Update checks it so nothing is judged
    /// before anything has spawned.
    /// </summary>
    private int currentTurn = -1;
    /// <summary>
    /// This is the total gem value of every enemy spawned this run, summed in SpawnEnemy.
    /// </summary>
    private int gemDropped;
    private float startTime;

    public float GetHealthRemainToGetStar
    {
        get { return healthRemainToGetStar; }
    }

    public float GetGemRatioToGetStar
    {
        get { return gemRatioToGetStar; }
    }

    private GameStatistics Statistics
    {
        get { return PersistentSingleton<GameStatistics>.Instance; }
    }

    void Start()
    {
        // inBattle follows the state, so Update and OnPlayerDie act only in Battle. OnPlayerDie
        // also clears inBattle itself without changing the state.
        CurrentGameState.Subscribe(state => inBattle = state == GameState.Battle).AddTo(this);
        QuickAccess.Player.State.onDie += OnPlayerDie;
        // Both win and loss logs measure the play time from here.
        startTime = Time.time;
        if (Statistics.mode == ModeState.ENDLESS)
        {
            Statistics.scoreOfEndless = 0;
        }
        else
        {
            // Story levels only, with the same level id as the complete and fail logs, so the
            // play time can be worked out; a survival run neither completes nor fails a level.
            FirebaseLogger.LogLevelStart(Statistics.GetCurrentLevel() + Statistics.gamePlayMode * 1000, Statistics.gamePlayMode + 1);
        }
        // The timer is tied to this component, so it is disposed with it and never fires for a
        // destroyed manager.
        Observable.Timer(TimeSpan.FromSeconds(timeToStartBattle))
            .Subscribe(_ =>
            {
                CurrentGameState.Value = GameState.Battle;
                NextTurn();
            })
            .AddTo(this);
    }

    void Update()
    {
        // Aliveness is the kit's list: the next turn comes when every enemy of this one is gone.
        if (!inBattle || currentTurn < 0 || LevelManager.aliveEnemy.Count > 0)
            return;
        // Endless mode never reaches Victory because NextTurn wraps around. In story mode with
        // three turns, clearing turn index 2 leads to Victory.
        if (currentTurn + 1 < levelManagerPrefab.turnManagers.Count || Statistics.mode == ModeState.ENDLESS)
            NextTurn();
        else
            Victory();
    }

    private void NextTurn()
    {
        // The first call gives (-1 + 1) % 3 = 0, and after index 2 it gives (2 + 1) % 3 = 0 again.
        currentTurn = (currentTurn + 1) % levelManagerPrefab.turnManagers.Count;
        SgkSingleton<LevelManagerCore>.Instance.currentWave.name = "Turn_" + (currentTurn + 1);
        Debug.Log("[level] Turn_" + (currentTurn + 1));
        foreach (MiniturnInfoString miniturn in levelManagerPrefab.turnManagers[currentTurn].miniturnInfoString)
        {
            for (int i = 0; i < miniturn.EndPosition.Count; i++)
            {
                SpawnEnemy(miniturn, i);
            }
        }
    }

    private void SpawnEnemy(MiniturnInfoString miniturn, int index)
    {
        MiniturnParamsInfoString param = miniturn.miniTurnParams;
        // Enemies come from EnemyPool and appear at (0, 8), above the play area.
        Transform enemyTrans = PoolManager.Pools["EnemyPool"].Spawn(enemyPrefabs[miniturn.enemyIndex], new Vector3(0, 8, 0), Quaternion.identity);
        GalaxyEnemy enemy = enemyTrans.GetComponent<GalaxyEnemy>();
        enemy.miniturnParams = param;
        enemy.endPoint = miniturn.EndPosition[index];
        if (!param.isTurnBoss)
        {
            // An empty RandomPathIndex falls back to path 0.
            int pathIndex = param.RandomPathIndex.Length > 0 ? param.RandomPathIndex[Random.Range(0, param.RandomPathIndex.Length)] : 0;
            enemy.path = GameObject.Find(param.ListPath[pathIndex]).GetComponent<SWS.PathManager>();
        }
        // Only indices covered by itemInfoList get an item, and every other enemy gets
        // ItemName.None.
        enemy.itemName = index < miniturn.itemInfoList.Length ? (ItemName)miniturn.itemInfoList[index].index : ItemName.None;
        enemy.enemyShooting.InitEnemyGunInfo(param.BulletInfoList, param.RandomBulletIndex, param.enemyShootCoolDown);
        enemy.Restart();
        // Update waits for this list to empty before starting the next turn.
        LevelManager.aliveEnemy.Add(enemy);
        // Gem n of gemList is worth n + 1, as its prefab name says.
        gemDropped += enemy.gemList.Where(gem => gem >= 0).Sum(gem => gem + 1);
        if (param.isTurnBoss)
        {
            SgkSingleton<GalaxyBossUIHP>.Instance.SetUpHP(enemy.maxHP);
        }
    }

    private void Victory()
    {
        CurrentGameState.Value = GameState.EndAnimationVictory;
        PlayerState player = QuickAccess.Player.State;
        starOfMission[0] = 1;
        // The cast to float makes 30 / 100 come out as 0.3 rather than integer 0.
        starOfMission[1] = (float)player.currentHP / player.maxHP >= healthRemainToGetStar ? 1 : 0;
        starOfMission[2] = player.Star >= gemDropped * gemRatioToGetStar ? 1 : 0;
        // The first star is always given, so a win scores from 1 to 3 stars.
        Statistics.currentLevelstar = starOfMission.Sum();
        Statistics.currentLevelscore = player.Star;
        LogManager.LogLevel(Statistics.GetCurrentLevel(), Difficulty(), (int)(Time.time - startTime), "win");
        Observable.Timer(TimeSpan.FromSeconds(timeToShowVictory))
            .Subscribe(_ => SgkSingleton<GalaxyUIController>.Instance.OnVictory())
            .AddTo(this);
    }

    private void OnPlayerDie()
    {
        // The guard ignores deaths outside battle and any repeat call, since inBattle is cleared
        // right after it.
        if (!inBattle)
            return;
        inBattle = false;
        if (Statistics.mode == ModeState.ENDLESS)
        {
            SaveInfoController save = PersistentSingleton<SaveInfoController>.Instance;
            // Only a strictly higher score replaces the saved one.
            if (Statistics.scoreOfEndless > save.GetGameInfoWithInteger("EndlessHighscore"))
            {
                save.SaveGameInfoWithInteger("EndlessHighscore", Statistics.scoreOfEndless);
            }
            SgkSingleton<GalaxyUIController>.Instance.OnFinishEndless();
        }
        else
        {
            LogManager.LogLevel(Statistics.GetCurrentLevel(), Difficulty(), (int)(Time.time - startTime), "lose");
            SgkSingleton<GalaxyUIController>.Instance.OnLose();
        }
    }

    private string Difficulty()
    {
        // A gamePlayMode of 0 gives NORMAL, 1 gives HARD, and any other value gives CRAZY.
        return Statistics.gamePlayMode == 0 ? "NORMAL" : Statistics.gamePlayMode == 1 ? "HARD" : "CRAZY";
    }
}
