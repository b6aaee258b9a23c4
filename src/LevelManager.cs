/*
 * Runs the play session for the three modes: a story level, an endless run of generated wave
 * batches, and a single boss fight. StartGame picks the loop from PlayMode and CurrentLevelSelect.
 * Each wave loop sets _hpScale, calls LoadWave to spawn from the pools, and then waits until
 * InGameEnemies is empty. Enemies, rocks, gift boxes and bosses are all added to that list.
 * Between waves, the loop stops the per-wave coroutines and kills the tween sequences. Awake must
 * run before StartGame, because it sets Instance and subscribes the item-drop handler to
 * OnEnemyDie.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using System.Linq;
using Sydelio.Common;
using Random = UnityEngine.Random;
using UnityEngine.SceneManagement;

/// <summary>
/// The numeric values matter only through the PlayMode comparisons in StartGame, LoadWaves and
/// OnEnemyDieCallBack.
/// </summary>
public enum ModePlay { Story = 0, Endless = 1, Boss = 2 }
public class LevelManager : MonoBehaviour
{
    public static ModePlay PlayMode;
    public static LevelManager Instance;
    /// <summary>
    /// Zero-based index into Levels in story mode and into BossPrefabs in boss mode. The log in
    /// StartGame shows it plus one as the level number.
    /// </summary>
    public static int CurrentLevelSelect = -1;

    public StatusController StatusController;

    /// <summary>
    /// Awake subscribes OnEnemyDieCallBack here. Each invocation advances _curEnemiesDie, which is
    /// the index into ArrItems.
    /// </summary>
    public Action<Enemy> OnEnemyDie;

    public GameObject WarningWavePrefab;
    public GameObject WarningBoss;

    /// <summary>
    /// Lower bound for the fire interval that EnemiesFireBullet shortens during CombatPower games.
    /// </summary>
    public float MinTimeFireRate = 0.15f;

    /// <summary>
    /// Lower bound for the dive-attack interval that EnemiesMoveAttack shortens during CombatPower
    /// games.
    /// </summary>
    public float MinTimeEnemyAttack = 0.15f;

    [Header("ItemPrefab")]
    public GameObject ItemPrefab;

    [Header("GiftBoxPrefab")]
    public GameObject GiftBoxPrefab;

    [Header("ENEMIES"), Space(10)]
    public List<GameObject> EnemyPrefabs; //Da sap xep theo enemy id

    [Header("BOSSES"), Space(10)]
    public List<GameObject> BossPrefabs;

    [Header("ROCKS"), Space(10)]
    public List<GameObject> SmallRock;
    public List<GameObject> NormalRock;
    public List<GameObject> BigRock;

    [Header("LEVELS"), Space(10)]
    public List<LevelData> Levels; //Da sap xep theo id

    public List<LevelData> EndlessLevels;

    [Header("FOR END LESS MODE"), Space(10)]
    [SerializeField]
    private int _baseCP = 1400;
    [SerializeField]
    private int _baseCoin = 300;
    [SerializeField]
    private int _coinPerWave = 25;
    [SerializeField]
    private int _numberCoinPerTimeIncrease = 25;
    [SerializeField]
    private int _numberCPPerWave = 25;
    [SerializeField]
    private int _numberCPPerIncrease = 15;
    [SerializeField]
    private int _numberWavePerBoss = 15;

    [SerializeField]
    int _levelPerItem = 5;
    [SerializeField]
    int _fuelEndless = 5;

    public int CPEndless { get { return _currentCP; } }
    public int CurrentEndless { get { return _waveIndex; } }
    public int FuelEndless { get { return _fuelEndless; } }
    public int CoinPerWave { get { return _coinPerWave; } }
    public int NumberWavePerBoss { get { return _numberWavePerBoss; } }
    public int NumberCoinPerTimeIncrease { get { return _numberCoinPerTimeIncrease; } }

    [Header("SCORE SPAWN"), Space(10)]
    public GameObject ScoreSpawn;

    [Header("INGAME INFOR"), Space(10)]
    public int CurWaveIndex;
    /// <summary>
    /// Every spawned enemy, rock, gift box and boss goes in here, and LoadWave clears it at the
    /// start of each wave. The wave loops use its emptiness as the signal that the wave is cleared.
    /// </summary>
    public List<Transform> InGameEnemies;

    [Header("UI REFERENCES")]
    public Transform RockSpawnPosition;

    /// <summary>
    /// One slot per cell of the current enemy wave, indexed by the order in which enemies die. -1
    /// means no drop; any other value is an ItemType cast to int.
    /// </summary>
    public int[] ArrItems;
    /// <summary>
    /// Current endless reward and power step per wave. LoadEndless raises both after every batch.
    /// </summary>
    private int _rewardPerTime;
    private int _cpPerTime;
    private int _currentCP;
    [HideInInspector]
    public LevelData CurLevelData;

    /// <summary>
    /// Half the camera view size, shrunk by 0.1 on each axis. _smallSceneSize keeps the unshrunk
    /// half-size, which the Random idle motion uses as its clamp.
    /// </summary>
    private Vector2 _sceneSize;
    private Vector2 _smallSceneSize;

    /// <summary>
    /// Sequences built by the Around, MoveX and MoveXY idle motions. They loop forever, so each
    /// wave end and StopGame kill and clear them.
    /// </summary>
    private List<Sequence> _selist = new List<Sequence>();

    /// <summary>
    /// Path and spawn coroutines of the current wave, so that StopCoroutines can end them before
    /// the next wave starts or on a kill-all.
    /// </summary>
    private List<Coroutine> _coroutines = new List<Coroutine>();

    /// <summary>
    /// Index of the current wave in the story list or the growing endless list. The replay methods
    /// rewind it before the loop increments it.
    /// </summary>
    private int _waveIndex = 0;

    /// <summary>
    /// HP multiplier set before each wave. LoadPath and SpawnRocks read it when initialising what
    /// they spawn.
    /// </summary>
    private float _hpScale;

    /// <summary>
    /// Counts finished LoadPath coroutines. LoadWave waits until it reaches the wave's path count;
    /// the kill and replay methods set it to 1000 to release that wait at once.
    /// </summary>
    private int _countPathDone;

    private int _totalEnemiesOfWave;

    private int _curEnemiesDie;

    private Coroutine _enemiesFireBulletCoroutine;

    private Coroutine _enemiesMoveAttackCoroutineWave;

    private List<Coroutine> _enemiesMoveAttackCoroutine;

    /// <summary>
    /// Hides the status and boss-warning objects, registers the singleton and measures the camera
    /// view.
    /// </summary>
    private void Awake()
    {
        if (StatusController.gameObject.activeInHierarchy)
            StatusController.gameObject.SetActive(false);
        if (WarningBoss.activeInHierarchy)
            WarningBoss.SetActive(false);
        Debug.Log(Application.persistentDataPath);
        Instance = this;
        // Half extents of the orthographic view. For example, size 5 with aspect 0.5625 gives
        // (2.8125, 5).
        _sceneSize = new Vector2(Camera.main.orthographicSize * Camera.main.aspect, Camera.main.orthographicSize);
        _smallSceneSize = _sceneSize;
        _sceneSize.x -= 0.1f;
        _sceneSize.y -= 0.1f;
        OnEnemyDie += OnEnemyDieCallBack;
        _enemiesMoveAttackCoroutine = new List<Coroutine>();
    }

    /// <summary>
    /// Story mode needs CurrentLevelSelect to be a valid index into Levels. Endless and boss modes
    /// set up their own data inside their loops.
    /// </summary>
    public void StartGame()
    {
        PlayerController.Instance.StartAttack();
        Debug.Log("Mode: " + PlayMode.ToString() + " | Playing level " + (CurrentLevelSelect + 1));
        if (PlayMode == ModePlay.Story)
        {
            CurLevelData = Levels[CurrentLevelSelect];
            StartCoroutine(LoadWaves());
        }
        else if (PlayMode == ModePlay.Endless)
            StartCoroutine(LoadEndless());
        else if (PlayMode == ModePlay.Boss)
            StartCoroutine(LoadBattleMode());
    }

    /// <summary>
    /// StopAllCoroutines ends every coroutine started on this behaviour, including the running wave
    /// loop, so no win or reward step follows.
    /// </summary>
    public void StopGame()
    {
        if (WarningBoss.activeInHierarchy)
            WarningBoss.SetActive(false);
        if (StatusController.gameObject.activeInHierarchy)
            StatusController.gameObject.SetActive(false);
        UIManager.Instance.GamePage.StopGame();
        StopAllCoroutines();
        for (int i = 0; i < _selist.Count; i++)
            _selist[i].Kill();
        _selist.Clear();
    }

    /// <summary>
    /// Boss mode has a single wave. It waits 2 seconds on the warning, spawns the boss at a fixed
    /// point, and starts its attack once its view has slid into place. It wins once InGameEnemies
    /// is empty again.
    /// </summary>
    public IEnumerator LoadBattleMode()
    {
        GameController.Instance.SetInGameScore(0);
        GameController.InGameCoin = 0;
        InGameEnemies.Clear();
        WarningBoss.SetActive(true);
        yield return Yielders.Get(2f);
        var boss = EnemyPool.Pool.Spawn(BossPrefabs[CurrentLevelSelect]);
        boss.position = new Vector3(0, 3.43f);
        boss.GetComponent<EnemyBase>().ViewObj.localPosition = Vector3.up * 4f;
        // SetSpeedBased makes 2f a speed, so the 4-unit drop takes 2 seconds. StartAttack waits
        // for the tween to finish so the boss does not fire while still sliding in.
        boss.GetComponent<EnemyBase>().ViewObj.DOLocalMoveY(0f, 2f).SetSpeedBased().SetEase(Ease.Linear).OnComplete(() =>
        {
            boss.GetComponent<Boss>().StartAttack();
        });
        InGameEnemies.Add(boss);
        UIManager.Instance.GamePage.BossHpBar.Show();
        yield return new WaitUntil(() => InGameEnemies.Count <= 0);
        PlayerController.Instance.SetPlayerWin();
        EnemyBulletPool.Pool.DespawnAll();
        yield return Yielders.Get(2f);
        // Only clearing the furthest unlocked level raises CurrentLevel. Replaying an older one
        // saves without progress.
        if (CurrentLevelSelect == GameData.Instance.PlayerInfo.CurrentLevel)
        {
            GameData.Instance.PlayerInfo.CurrentLevel++;
        }
        GameData.Instance.SaveShipData();
        UIManager.Instance.PopupPage.ShowGameWinPopup();
    }

    [ContextMenu("Load test")]
    public void TestLoadEndless()
    {
        List<WaveData> waves = new List<WaveData>();
        LoadWaveForEndless(ref waves);
    }

    /// <summary>
    /// Appends one batch of _numberWavePerBoss waves to currentWaves. The candidates are the
    /// non-boss, non-gift-box waves of six consecutive levels, plus their boss waves. Example with
    /// 15 per batch: _waveIndex 0 gives window index floor(1/15) = 0, so levels 0 to 5; _waveIndex
    /// 15 gives floor(16/15) = 1, so levels 6 to 11.
    /// </summary>
    private void LoadWaveForEndless(ref List<WaveData> currentWaves, bool hasMeteor = false, int numberWasLoad = 0)
    {
        List<WaveData> waveCanUse = new List<WaveData>();
        List<LevelData> levelsCanUse = new List<LevelData>();
        List<int> indexLists = new List<int>();
        List<WaveData> bossWaves = new List<WaveData>();
        bool hasLoadMeteor = false;
        int levelIndex = Mathf.FloorToInt((float)(_waveIndex + 1) / (float)_numberWavePerBoss);

        // The window starts at levelIndex * 6 while that is below NumLevelOfGame; otherwise it
        // uses the last six levels. With 30 levels and levelIndex 5, 30 is not below 30, so it
        // starts at 24.
        for (int i = (levelIndex) * 6 < GameConfig.Instance.NumLevelOfGame ? levelIndex * 6 : GameConfig.Instance.NumLevelOfGame - 6, count = 0; i < GameConfig.Instance.NumLevelOfGame && count < 6; i++, count++)
        {
            levelsCanUse.Add(Levels[i]);
        }

        foreach (var level in levelsCanUse)
        {
            // When hasMeteor is true, rock waves are also left out of the pool.
            waveCanUse.AddRange(level.Waves.FindAll((wave) => wave.WaveType != WaveType.Boss && wave.WaveType != WaveType.GiftBox && (!hasMeteor ? true : !(wave.WaveType == WaveType.Rock))));
            var boss = level.Waves.Find((wave) => wave.WaveType == WaveType.Boss);
            if (boss != null)
            {
                bossWaves.Add(boss);
            }
        }
        for (int i = 0; i < waveCanUse.Count; i++)
        {
            indexLists.Add(i);
        }

        // Picks are made with replacement, so a normal wave can appear more than once. Drawing a
        // rock wave removes every rock index, so one call adds at most one rock wave from its own
        // pool.
        for (int i = numberWasLoad; i < _numberWavePerBoss; i++)
        {
            // An empty index pool makes the method call itself to rebuild the pool and continue
            // filling from slot i. It passes whether a rock was already taken so that the rebuilt
            // pool can leave rocks out.
            if (indexLists.Count == 0)
            {
                LoadWaveForEndless(ref currentWaves, hasLoadMeteor, i);
                break;
            }
            // The final slot of the batch becomes a random boss wave, or an ordinary draw when
            // none of the six levels has a boss.
            if (i == _numberWavePerBoss - 1 && bossWaves.Count > 0)
            {
                currentWaves.Add(bossWaves[UnityEngine.Random.Range(0, bossWaves.Count)]);
            }
            else
            {
                int index = UnityEngine.Random.Range(0, indexLists.Count);
                currentWaves.Add(waveCanUse[indexLists[index]]);
                if (waveCanUse[indexLists[index]].WaveType == WaveType.Rock)
                {
                    indexLists.RemoveAll((waveCanUseIndex) => waveCanUse[waveCanUseIndex].WaveType == WaveType.Rock);
                    hasLoadMeteor = true;
                }
            }
        }
    }

    /// <summary>
    /// Endless runs never end by themselves: only StopGame or other coroutine stops end them. Each
    /// outer pass appends a new batch to the same list, so _waveIndex keeps counting across batches
    /// and also moves the level window forward. Rewards grow only after a whole batch.
    /// </summary>
    private IEnumerator LoadEndless()
    {
        GameController.Instance.SetInGameScore(0);
        GameController.InGameCoin = _baseCoin;
        _currentCP = _baseCP;
        _waveIndex = 0;
        _rewardPerTime = _coinPerWave;
        _cpPerTime = _numberCPPerWave;
        List<WaveData> waves = new List<WaveData>();

        while (true)
        {
            LoadWaveForEndless(ref waves);
            while (_waveIndex < waves.Count)
            {
                // LoadEndlessWave advances _waveIndex itself, which is what moves this inner loop
                // forward.
                yield return LoadEndlessWave(waves[_waveIndex]);
            }
            _rewardPerTime += _numberCoinPerTimeIncrease;
            _cpPerTime += _numberCPPerIncrease;
        }
    }

    /// <summary>
    /// Plays one endless wave: warnings, a 0.8 s pause, the banner, a 1.5 s pause, spawning, and a
    /// wait for the clear. It then stops the wave's attack coroutines and sequences, pays out, and
    /// advances _waveIndex after a 1.8 s rest.
    /// </summary>
    private IEnumerator LoadEndlessWave(WaveData wave)
    {
        if (wave.UseWarning)
        {
            foreach (var pos in wave.WarningPositions)
            {
                ShowWarningWave(pos);
            }
        }

        // The scale comes from the run's current power compared with the player's power,
        // recalculated for each wave.
        _hpScale = CalculateHpScale(_currentCP, GameData.Instance.GetPlayerCp());

        yield return Yielders.Get(0.8f);

        if (wave.WaveType == WaveType.GiftBox)
            UIManager.Instance.GamePage.ViewWave("BONUS WAVE");
        else if (wave.WaveType == WaveType.Boss)
            WarningBoss.SetActive(true);
        else
            UIManager.Instance.GamePage.ViewWave($"WAVE {_waveIndex + 1}\nPOWER {_currentCP}");

        yield return Yielders.Get(1.5f);

        yield return LoadWave(wave);

        yield return new WaitUntil(() => InGameEnemies.Count <= 0);

        StatusController.ViewRandomStatus();

        if (_enemiesFireBulletCoroutine != null)
        {
            StopCoroutine(_enemiesFireBulletCoroutine);
        }

        if (_enemiesMoveAttackCoroutineWave != null)
        {
            StopCoroutine(_enemiesMoveAttackCoroutineWave);
        }

        if (_enemiesMoveAttackCoroutine != null)
        {
            for (int i = 0; i < _enemiesMoveAttackCoroutine.Count; i++)
            {
                StopCoroutine(_enemiesMoveAttackCoroutine[i]);
            }
            _enemiesMoveAttackCoroutine.Clear();
        }

        for (int i = 0; i < _selist.Count; i++)
        {
            _selist[i].Kill();
        }
        _selist.Clear();

        // Rewards come only after the wave is cleared, so waves ended by StopGame pay nothing.
        GameController.InGameCoin += _rewardPerTime;
        _currentCP += _cpPerTime;

        if (_waveIndex % _levelPerItem == 0)
        {
            var itemBase = ItemPool.Pool.Spawn(ItemPrefab).GetComponent<ItemBase>();
            itemBase.transform.position = new Vector3(Random.Range(-2f, 2f), GameConfig.Instance.BulletMoveRangY - 1);
            itemBase.SetItem((int)ItemType.LevelUp);
        }

        _waveIndex++;
        yield return Yielders.Get(1.8f);
    }

    /// <summary>
    /// Multiplies the power ratio by 2 when the level is stronger and by 1.5 otherwise. For
    /// example, 2000 against 1000 gives 4, 1000 against 2000 gives 0.75, and equal power gives 1.5.
    /// With float division, a player power of 0 gives infinity, or NaN when both values are 0.
    /// </summary>
    private float CalculateHpScale(float levelCp, float playerCp)
    {
        return levelCp > playerCp ? (levelCp / playerCp) * 2f : (levelCp / playerCp) * 1.5f;
    }

    /// <summary>
    /// Plays every wave of CurLevelData in order with the same warning, banner and clear-wait steps
    /// as endless mode. It then declares the win and, outside try mode, records quests, progress
    /// and analytics before showing the win popup.
    /// </summary>
    private IEnumerator LoadWaves()
    {
        GameController.Instance.SetInGameScore(0);

        // Starting coins are the first-clear reward when this is the furthest unlocked level and
        // the replay reward otherwise.
        GameController.InGameCoin = CurrentLevelSelect == GameData.Instance.PlayerInfo.CurrentLevel ? Levels[CurrentLevelSelect].CoinReward : Levels[CurrentLevelSelect].ReFightCoinReward;
        _waveIndex = 0;

        while (_waveIndex < CurLevelData.Waves.Count)
        {
            // In CombatPower games HP scales with the level's power against the player's power.
            // Otherwise the wave's own Hp value is used directly.
            _hpScale = GameController.TypeGame == TypeGame.CombatPower ? CalculateHpScale(CurLevelData.CombatPower, GameData.Instance.GetPlayerCp()) : CurLevelData.Waves[_waveIndex].Hp;

            if (CurLevelData.Waves[_waveIndex].UseWarning)
            {
                foreach (var pos in CurLevelData.Waves[_waveIndex].WarningPositions)
                {
                    ShowWarningWave(pos);
                }
            }

            yield return Yielders.Get(0.8f);

            if (CurLevelData.Waves[_waveIndex].WaveType == WaveType.GiftBox)
                UIManager.Instance.GamePage.ViewWave("BONUS ROUND");
            else if (CurLevelData.Waves[_waveIndex].WaveType == WaveType.Boss)
                WarningBoss.SetActive(true);
            else
                UIManager.Instance.GamePage.ViewWave("ROUND " + (_waveIndex + 1) + "/" + CurLevelData.Waves.Count);

            yield return Yielders.Get(1.5f);

            yield return LoadWave(CurLevelData.Waves[_waveIndex]);

            yield return new WaitUntil(() => InGameEnemies.Count <= 0);

            StatusController.ViewRandomStatus();

            for (int i = 0; i < _selist.Count; i++)
            {
                _selist[i].Kill();
            }
            _selist.Clear();

            if (_enemiesFireBulletCoroutine != null)
            {
                StopCoroutine(_enemiesFireBulletCoroutine);
            }

            if (_enemiesMoveAttackCoroutineWave != null)
            {
                StopCoroutine(_enemiesMoveAttackCoroutineWave);
            }

            if (_enemiesMoveAttackCoroutine != null)
            {
                for (int i = 0; i < _enemiesMoveAttackCoroutine.Count; i++)
                {
                    StopCoroutine(_enemiesMoveAttackCoroutine[i]);
                }
                _enemiesMoveAttackCoroutine.Clear();
            }

            // Enemy bullets are cleared only after the last wave, so the win is declared on an
            // empty field.
            if (_waveIndex >= CurLevelData.Waves.Count - 1)
            {
                EnemyBulletPool.Pool.DespawnAll();
            }

            yield return Yielders.Get(1.8f);
            // The increment comes after the rest delay. The replay methods lower _waveIndex before
            // this runs, and this increment then lands on the wave to replay.
            _waveIndex++;
        }

        PlayerController.Instance.SetPlayerWin();

        yield return Yielders.Get(2f);
        // Try-mode runs skip quests, saving and the win popup and open the shop instead.
        if (!GameController.Instance.IsTry)
        {
            QuestController.Instance.Progress(TypeQuest.PlayGame);
            if (CurrentLevelSelect == GameData.Instance.PlayerInfo.CurrentLevel)
            {
                QuestController.Instance.Progress(TypeQuest.CompleteNewLevel);
                GameData.Instance.PlayerInfo.CurrentLevel++;
                // Checked after the increment, so finishing level index 5 makes CurrentLevel 6 and
                // counts as one zone cleared.
                if (GameData.Instance.PlayerInfo.CurrentLevel % 6 == 0)
                {
                    QuestController.Instance.Progress(TypeQuest.ClearZone);
                }
                Sydelio.Common.Events.GaLogEvent("Level_Normal", "Win_Level", CurrentLevelSelect);
            }
            GameData.Instance.CurrentPlayer.FinishGame(true);
            Sydelio.Common.Events.GaLogEvent("Level_Normal", "Replay", CurrentLevelSelect);
            QuestController.Instance.SaveData();
            GameData.Instance.SaveShipData();
            UIManager.Instance.PopupPage.ShowGameWinPopup();
        }
        else
            UIManager.Instance.ShowShop();

    }

    /// <summary>
    /// Clears the enemy list, then spawns according to the wave type. For enemy waves it returns
    /// once every path has finished its entry movement. For rock, gift-box and boss waves it
    /// returns only once InGameEnemies is empty.
    /// </summary>
    private IEnumerator LoadWave(WaveData wave)
    {
        InGameEnemies.Clear();
        UIManager.Instance.GamePage.BossHpBar.Hide();

        if (wave.WaveType == WaveType.Enemy)
        {
            _curEnemiesDie = 0;
            // Counts every cell, including empty ones with EnemyId -1. ArrItems is sized by this
            // count, so it has a slot for every death the wave can produce.
            _totalEnemiesOfWave = wave.Paths.Sum((s) => s.Cells.Count);

            InitArrayItem(_totalEnemiesOfWave, wave);

            _countPathDone = 0;
            // Ends any path or spawn coroutines left from an earlier wave before this wave's paths
            // are registered.
            StopCoroutines();
            foreach (var path in wave.Paths)
            {
                var c = StartCoroutine(LoadPath(path, wave, () =>
                {
                    _countPathDone++;
                }));
                _coroutines.Add(c);
            }

            yield return new WaitUntil(() => _countPathDone >= wave.Paths.Count);

            // Team waves settle into formation, so only they get the idle motion and the optional
            // dive-attack loop.
            if (wave.IsTeam)
            {
                SetMoveEnd(wave);

                if (wave.NumEnemyAttack > 0)
                {
                    _enemiesMoveAttackCoroutineWave = StartCoroutine(EnemiesMoveAttack(wave));
                }
            }

            if (wave.FireRate > 0)
            {
                _enemiesFireBulletCoroutine = StartCoroutine(EnemiesFireBullet(wave));
            }
        }
        else if (wave.WaveType == WaveType.Rock)
        {
            StopCoroutines();
            _coroutines.Add(StartCoroutine(SpawnRocks(SmallRock, wave.Rock.NumSmall, wave.Rock)));
            _coroutines.Add(StartCoroutine(SpawnRocks(NormalRock, wave.Rock.NumNormal, wave.Rock)));
            _coroutines.Add(StartCoroutine(SpawnRocks(BigRock, wave.Rock.NumBig, wave.Rock)));
            yield return Yielders.Get(wave.Rock.Duration);
            yield return new WaitUntil(() => InGameEnemies.Count <= 0);
        }
        else if (wave.WaveType == WaveType.GiftBox)
        {
            StopCoroutines();
            _coroutines.Add(StartCoroutine(SpawnGiftBox(wave.GiftBox, wave)));
            yield return Yielders.Get(wave.GiftBox.Duration);
            yield return new WaitUntil(() => InGameEnemies.Count <= 0);
        }
        else if (wave.WaveType == WaveType.Boss)
        {
            yield return Yielders.Get(1f);

            var boss = EnemyPool.Pool.Spawn(BossPrefabs[wave.Boss.BossIndex - 1]);
            boss.position = new Vector3(0, 3.43f);

            List<Transform> viewObjs = new List<Transform>();
            // Only direct children whose names contain "ViewObj" are animated. Each starts 4 units
            // above its resting spot and slides back down.
            for (int i = 0; i < boss.childCount; ++i)
            {
                if (boss.GetChild(i).transform.name.Contains("ViewObj"))
                {
                    viewObjs.Add(boss.GetChild(i));
                }
            }

            bool isComplete = false;
            for (int ti = 0; ti < viewObjs.Count; ti++)
            {
                Vector3 targetPos = viewObjs[ti].localPosition;
                viewObjs[ti].localPosition = targetPos + Vector3.up * 4f;
                viewObjs[ti].DOLocalMoveY(targetPos.y, 2f).SetSpeedBased().SetEase(Ease.Linear).OnComplete(() =>
                {
                    // Several views finish their tweens, but the flag lets only the first one
                    // start the attack and the idle motion.
                    if (!isComplete)
                    {
                        boss.GetComponent<Boss>().StartAttack();
                        boss.GetComponent<Boss>().BossWave = wave;
                        SetMoveEnd(wave);
                        isComplete = true;
                    }
                });

            }

            InGameEnemies.Add(boss);
            UIManager.Instance.GamePage.BossHpBar.Show();
            yield return new WaitUntil(() => InGameEnemies.Count <= 0);
        }
    }

    /// <summary>
    /// Waits DelayTime, then spawns one enemy per non-empty cell of the path. Each enemy's start is
    /// delayed by Distance times its spawn order. The method calls pathDone once every spawned
    /// enemy has reported that its movement finished.
    /// </summary>
    private IEnumerator LoadPath(PathInfor path, WaveData wave, Action pathDone)
    {
        int numEnemiesOfWave = path.Cells.Count;
        int countEnemiesOfWaveMoveFinished = 0;
        yield return Yielders.Get(path.DelayTime);

        var count = 0;

        foreach (var cell in path.Cells)
        {
            EnemyWaveData enemy = wave.Enemies[cell.Row].Rows[cell.Coll];

            // An empty cell lowers the expected finish count and does not advance count, so the
            // enemies after it keep even spacing.
            if (enemy.EnemyId == -1) { numEnemiesOfWave--; continue; }

            var spawned = EnemyPool.Pool.Spawn(EnemyPrefabs[enemy.EnemyId]);
            spawned.GetComponent<Enemy>().NoDam = wave.NoDam;
            // cellPaths is the list held by PathManager. For team waves the formation slot is
            // appended only for the MoveAppear call and removed right after, so the next enemy
            // gets the plain path again.
            var cellPaths = path.FlipX ? PathManager.Instance.Paths[path.Index].FlipXPositions : PathManager.Instance.Paths[path.Index].Positions;
            if (wave.IsTeam)
            {
                cellPaths.Add(GameConfig.Instance.GetRowCollPosition(cell)); // vi tri enemy sau khi xuat hien se ve teem
                spawned.GetComponent<EnemyMove>().MoveAppear(cellPaths, path.MoveSpeed, cell, path.Distance * count, () =>
                {
                    countEnemiesOfWaveMoveFinished++;
                });
                cellPaths.RemoveAt(cellPaths.Count - 1);
            }
            else
            {

                if (wave.DestroyOnFinish)
                {
                    spawned.GetComponent<EnemyMove>().MoveAndDestroyOnFinish(cellPaths, path.MoveSpeed, cell, path.Distance * count, () =>
                   {
                       countEnemiesOfWaveMoveFinished++;
                   });
                }
                else
                spawned.GetComponent<EnemyMove>().MoveLoop(cellPaths, path.MoveSpeed, cell, path.Distance * count, () =>
                {
                    countEnemiesOfWaveMoveFinished++;
                });
            }

            spawned.GetComponent<EnemyBase>().InitHp(GameData.Instance.EnemiesData.Datas[enemy.EnemyId], _hpScale);
            count++;
            InGameEnemies.Add(spawned);
        }

        // Uses an exact match, so numEnemiesOfWave must equal the number of finish callbacks the
        // spawned enemies make.
        yield return new WaitUntil(() => countEnemiesOfWaveMoveFinished == numEnemiesOfWave);

        pathDone();
    }

    /// <summary>
    /// Outside endless mode, drops the item planned for this death slot at the enemy's view
    /// position. _curEnemiesDie is reset for each enemy wave by LoadWave.
    /// </summary>
    private void OnEnemyDieCallBack(Enemy enemy)
    {
        if (PlayMode != ModePlay.Endless && ArrItems[_curEnemiesDie] != -1)
        {
            var itemBase = ItemPool.Pool.Spawn(ItemPrefab).GetComponent<ItemBase>();
            itemBase.transform.position = enemy.ViewObj.transform.position;
            itemBase.SetItem(ArrItems[_curEnemiesDie]);
        }
        _curEnemiesDie++;
    }

    /// <summary>
    /// Starts an endless idle motion for every enemy currently in InGameEnemies, chosen by the
    /// wave's IdleType. Moves are relative or computed from positions read now, so enemies
    /// oscillate around where they stopped.
    /// </summary>
    private void SetMoveEnd(WaveData wave)
    {
        var total = InGameEnemies.Count;
        var time = wave.TimeMove;
        var ease = Ease.Linear;

        switch (wave.IdleType)
        {
            case IdleType.StayAndJump:
                for (int i = 0; i < total; i++)
                {
                    InGameEnemies[i].transform.DOMoveY(-0.5f, time).SetEase(ease).SetLoops(-1, LoopType.Yoyo).SetRelative();
                }
                break;
            // Enemies right of x = 0 sway 0.5 further right and the others 0.5 further left, so
            // the two halves move apart and back.
            case IdleType.TwoPartX:
                for (int i = 0; i < total; i++)
                {
                    if (InGameEnemies[i].transform.position.x > 0)
                        InGameEnemies[i].transform.DOMoveX(0.5f, time).SetEase(ease).SetLoops(-1, LoopType.Yoyo).SetRelative();
                    else
                        InGameEnemies[i].transform.DOMoveX(-0.5f, time).SetEase(ease).SetLoops(-1, LoopType.Yoyo).SetRelative();
                }
                break;
            // The split is made against this object's own y rather than a fixed value.
            case IdleType.TwoPartY:
                for (int i = 0; i < total; i++)
                {
                    if (InGameEnemies[i].transform.position.y > transform.position.y)
                        InGameEnemies[i].transform.DOMoveY(0.5f, time).SetEase(ease).SetLoops(-1, LoopType.Yoyo).SetRelative();
                    else
                        InGameEnemies[i].transform.DOMoveY(-0.5f, time).SetEase(ease).SetLoops(-1, LoopType.Yoyo).SetRelative();
                }
                break;
            // Each enemy starts 0.2 s after the one before it, so enemy 5 begins after 1 s and the
            // bobbing ripples along the list.
            case IdleType.WaveJump:
                for (int i = 0; i < InGameEnemies.Count; i++)
                {
                    if (InGameEnemies[i] != null)
                        InGameEnemies[i].transform.DOMoveY(-0.5f, time).SetRelative().SetLoops(-1, LoopType.Yoyo)
                        .SetEase(ease).SetDelay(i * 0.2f);
                }
                break;
            // Each enemy heads to a point up to 1 unit away on each axis, clamped to the unshrunk
            // view. The trip takes a random time between time and 2*time, then the enemy comes
            // back.
            case IdleType.Random:
                Vector3 pos;
                for (int i = 0; i < total; i++)
                {
                    pos = InGameEnemies[i].transform.position;
                    pos.x += UnityEngine.Random.Range(-1f, 1f);
                    pos.y += UnityEngine.Random.Range(-1f, 1f);
                    pos.x = Mathf.Clamp(pos.x, -_smallSceneSize.x, _smallSceneSize.x);
                    pos.y = Mathf.Clamp(pos.y, -_smallSceneSize.y, _smallSceneSize.y);
                    InGameEnemies[i].transform.DOMove(pos, UnityEngine.Random.Range(time, time * 2)).SetEase(ease).SetLoops(-1, LoopType.Yoyo);
                }
                break;
            // Each enemy travels to the position of its mirror index and back. With 4 enemies, 0
            // swaps with 3 and 1 swaps with 2.
            case IdleType.Switch:
                var newArrayPostitionSwitch = new Vector3[total];
                for (int i = 0; i < total; i++)
                {
                    newArrayPostitionSwitch[i] = InGameEnemies[i].transform.position;
                }
                for (int i = 0; i < total; i++)
                {
                    InGameEnemies[i].transform.DOMove(newArrayPostitionSwitch[total - 1 - i], UnityEngine.Random.Range(time, time * 2)).SetEase(ease).SetLoops(-1, LoopType.Yoyo);
                }
                break;
            // Same as Switch, but the positions are shuffled first, so the pairings are random.
            case IdleType.RandomSwitch:
                var newArrayPosition = new Vector3[total];
                for (int i = 0; i < total; i++)
                {
                    newArrayPosition[i] = InGameEnemies[i].transform.position;
                }
                GameHelper.Shuffle(newArrayPosition);

                for (int i = 0; i < total; i++)
                {
                    InGameEnemies[i].transform.DOMove(newArrayPosition[total - 1 - i], UnityEngine.Random.Range(time, time * 2)).SetEase(ease).SetLoops(-1, LoopType.Yoyo);
                }
                break;
            // Mirrors each enemy across this object's x, then across its y, then returns to its
            // original x and y. The start is delayed by |x|, so outer enemies begin later. With
            // this at the origin, an enemy at (2, 1) waits 2 s, moves to x = -2, then y = -1, then
            // x = 2, then y = 1.
            case IdleType.Around:
                for (int i = 0; i < InGameEnemies.Count; i++)
                {
                    if (InGameEnemies[i] != null)
                    {
                        var seq = DOTween.Sequence();
                        seq.Append(InGameEnemies[i].transform.DOMoveX(-1 * InGameEnemies[i].transform.position.x + 2 * transform.position.x, time)
                            .SetDelay(Mathf.Abs(InGameEnemies[i].transform.position.x)));//ra giua, mac dinh ty le nhu nhau
                        seq.Append(InGameEnemies[i].transform.DOMoveY(-1 * InGameEnemies[i].transform.position.y + 2 * transform.position.y, time));//ra giua, mac dinh ty le nhu nhau
                        seq.Append(InGameEnemies[i].transform.DOMoveX(InGameEnemies[i].transform.position.x, time));
                        seq.Append(InGameEnemies[i].transform.DOMoveY(InGameEnemies[i].transform.position.y, time));
                        seq.SetLoops(-1, LoopType.Yoyo);
                        InGameEnemies[i].GetComponent<EnemyBase>().MySequence = seq;
                        _selist.Add(seq);

                    }
                }
                break;

            // Moves 0.5 right, then over twice the time to 0.5 left of the start, then back to
            // just 0.05 left of the start, and restarts.
            case IdleType.MoveX:
                float range = 0.5f;

                for (int i = 0; i < InGameEnemies.Count; i++)
                {
                    if (InGameEnemies[i] != null)
                    {
                        var seq = DOTween.Sequence();

                        seq.Append(InGameEnemies[i].transform.DOMoveX(InGameEnemies[i].transform.position.x + range, time)).SetEase(ease);
                        seq.Append(InGameEnemies[i].transform.DOMoveX(InGameEnemies[i].transform.position.x - range, time * 2)).SetEase(ease);
                        seq.Append(InGameEnemies[i].transform.DOMoveX(InGameEnemies[i].transform.position.x - 0.05f, time)).SetEase(ease);
                        seq.SetLoops(-1, LoopType.Restart);
                        InGameEnemies[i].GetComponent<EnemyBase>().MySequence = seq;
                        _selist.Add(seq);
                    }
                }
                break;

            // Moves one unit up-right and back, then one unit down-left and back, restarting
            // forever.
            case IdleType.MoveXY:
                Vector3 xyPlus = new Vector3(1, 1, 0);
                Vector3 xyMinus = new Vector3(-1, -1, 0);

                for (int i = 0; i < InGameEnemies.Count; i++)
                {
                    if (InGameEnemies[i] != null)
                    {
                        var seq = DOTween.Sequence();

                        seq.Append(InGameEnemies[i].transform.DOMove(InGameEnemies[i].transform.position + xyPlus, time)).SetEase(ease);
                        seq.Append(InGameEnemies[i].transform.DOMove(InGameEnemies[i].transform.position, time)).SetEase(ease);
                        seq.Append(InGameEnemies[i].transform.DOMove(InGameEnemies[i].transform.position + xyMinus, time)).SetEase(ease);
                        seq.Append(InGameEnemies[i].transform.DOMove(InGameEnemies[i].transform.position, time)).SetEase(ease);
                        seq.SetLoops(-1, LoopType.Restart);
                        InGameEnemies[i].GetComponent<EnemyBase>().MySequence = seq;
                        _selist.Add(seq);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Every timeDelay seconds, fires from up to numberEnemyAttack random enemies that can attack,
    /// 0.15 s apart. The index is drawn afresh each time, so one enemy can fire twice in a round.
    /// In CombatPower games the interval shortens and, after every second shortening, one more
    /// shooter is added.
    /// </summary>
    public IEnumerator EnemiesFireBullet(WaveData wave)
    {
        float timer = 0f;
        int numberEnemyAttack = 1;
        var countTime = 0;
        var numberTime = 2;
        var timeDelay = wave.FireRate;
        var w = Yielders.Get(timeDelay);
        WaitForSeconds waitEachFire = Yielders.Get(0.15f);
        
        while (true)
        {
            yield return w;
            
            // Only the wait interval is added to timer, not the per-shot pauses. With FireRate 2
            // and TimeFireRate 4, the first shortening happens after two rounds.
            timer += timeDelay;

            var list = InGameEnemies.FindAll((e) => e.GetComponent<Enemy>().CanAttack);

            for (int i = 0; i < list.Count && i < numberEnemyAttack; i++)
            {
                int index = UnityEngine.Random.Range(0, list.Count);
                list[index].GetComponent<EnemyAttack>().Attack();
                yield return waitEachFire;
            }

            if (GameController.TypeGame == TypeGame.CombatPower)
            {
                if (timer >= wave.CombatDiff.TimeFireRate)
                {

                    // Shortens the interval by FireRateDecrease but never below MinTimeFireRate.
                    // For example, 0.2 minus 0.1 gives 0.15 with the default floor.
                    timeDelay = timeDelay - wave.CombatDiff.FireRateDecrease >= MinTimeFireRate ? timeDelay - wave.CombatDiff.FireRateDecrease : MinTimeFireRate;
                    w = Yielders.Get(timeDelay);
                    timer = 0f;
                    countTime++;
                }
                if (countTime >= numberTime)
                {
                    numberEnemyAttack++;
                    countTime = 0;
                }
            }
        }
    }

    /// <summary>
    /// Each tick starts a new EnemyTurnAttack coroutine and stores it, so that the wave end can
    /// stop any turn still running. CombatPower games shorten the tick toward MinTimeEnemyAttack.
    /// </summary>
    public IEnumerator EnemiesMoveAttack(WaveData wave)
    {
        float timeDelay = wave.LoopTimeAttack;
        float timer = 0f;
        WaitForSeconds w = Yielders.Get(timeDelay);

        while (true)
        {
            yield return w;
            timer += timeDelay;

            if (_enemiesMoveAttackCoroutine == null)
                _enemiesMoveAttackCoroutine = new List<Coroutine>();

            _enemiesMoveAttackCoroutine.Add(StartCoroutine(EnemyTurnAttack(wave)));

            if (GameController.TypeGame == TypeGame.CombatPower)
            {
                if (timer >= wave.CombatDiff.TimeEnemyAttack)
                {
                    timeDelay = timeDelay - wave.CombatDiff.EnemyAttackDecease > MinTimeEnemyAttack ? timeDelay - wave.CombatDiff.EnemyAttackDecease : MinTimeEnemyAttack;
                    w = Yielders.Get(timeDelay);
                    timer = 0f;
                }
            }
        }
    }

    /// <summary>
    /// Makes NumEnemyAttack picks spaced DistanceTimeAttack apart. A pick that lands on an enemy
    /// already attacking still counts, and ticks with no enemies do not count.
    /// </summary>
    public IEnumerator EnemyTurnAttack(WaveData wave)
    {
        WaitForSeconds w = Yielders.Get(wave.DistanceTimeAttack);
        int count = 0;

        while (count < wave.NumEnemyAttack)
        {
            yield return w;

            if (InGameEnemies.Count > 0)
            {
                EnemyMove enemyMove = InGameEnemies[UnityEngine.Random.Range(0, InGameEnemies.Count)].GetComponent<EnemyMove>();
                if (!enemyMove.IsAttacking)
                {
                    enemyMove.IsAttacking = true;
                    enemyMove.MoveAttackPlayer(Ease.OutQuad);
                }
                count++;
            }
        }
    }


    #region SPAWN

    /// <summary>
    /// Spreads number rocks evenly over Duration along the line from StartPosition to EndPosition.
    /// The +90 degrees turns the rock to face that line: start (0, 6) and end (0, -6) give atan2 of
    /// -90 degrees, so a rotation of 0. With number 0 the loop does not run.
    /// </summary>
    public IEnumerator SpawnRocks(List<GameObject> rockPrefab, int number, RockData rockData)
    {
        float range = Mathf.Abs(rockData.Range);
        float time = (rockData.Duration / number);
        Vector3 direct = rockData.EndPosition - rockData.StartPosition;
        Vector3 angle = new Vector3(0, 0, Mathf.Atan2(direct.y, direct.x) * Mathf.Rad2Deg + 90);

        var w = Yielders.Get(time);

        for (int i = 0; i < number; i++)
        {
            var rock = EnemyPool.Pool.Spawn(rockPrefab[Random.Range(0, rockPrefab.Count)]);
            rock.GetComponent<Rock>().MoveSpeed = rockData.Speed;
            rock.eulerAngles = angle;
            InGameEnemies.Add(rock);
            // Each rock starts at a random horizontal offset within ±Range of the start point; the
            // sign of Range is ignored.
            rock.position = rockData.StartPosition + new Vector3(Random.Range(-range, range), 0);
            rock.GetComponent<Rock>().InitRockHp(_hpScale);
            yield return w;
        }
        yield return null;
    }

    /// <summary>
    /// Spreads NumGiftBox boxes evenly over Duration from RockSpawnPosition. Each box gets the
    /// wave's Hp value directly, without _hpScale.
    /// </summary>
    public IEnumerator SpawnGiftBox(GiftBoxWaveData giftBoxData, WaveData wave)
    {
        Vector3 startPos = RockSpawnPosition.position;
        int range = 3;
        float time = (giftBoxData.Duration / giftBoxData.NumGiftBox);
        var w = Yielders.Get(time);
        for (int i = 0; i < giftBoxData.NumGiftBox; i++)
        {
            var giftBox = EnemyPool.Pool.Spawn(GiftBoxPrefab);
            InGameEnemies.Add(giftBox);
            // Integer Random.Range excludes the maximum, so the offsets are whole numbers from -3
            // to 2.
            giftBox.position = startPos + new Vector3(Random.Range(-range, range), 0);
            giftBox.GetComponent<GiftBox>().Init(giftBoxData.Speed, wave.Hp);
            yield return w;
        }
        yield return null;
    }

    #endregion

    #region HELPER

    /// <summary>
    /// Stops and forgets the path and spawn coroutines in _coroutines. The attack and fire
    /// coroutines are stopped separately by the wave loops.
    /// </summary>
    private void StopCoroutines()
    {
        if (_coroutines.Count <= 0) return;

        for (int i = 0; i < _coroutines.Count; i++)
        {
            StopCoroutine(_coroutines[i]);
        }

        _coroutines.Clear();
    }

    /// <summary>
    /// Builds one entry per item copy, Num copies of each type, and places each in a random free
    /// slot below max. A max of 0 means every slot. For example, with 10 slots, max 4 and two
    /// items, both drops land on the first four deaths. The placement loop relies on there being at
    /// least as many slots below max as items.
    /// </summary>
    private void InitArrayItem(int number, WaveData wave)
    {
        int max = wave.Items.NumEnemiesCanHaveItem;
        if (max == 0) max = number;

        ArrItems = new int[number];
        for (int i = 0; i < number; i++)
        {
            ArrItems[i] = -1;
        }

        List<ItemType> listItems = new List<ItemType>();
        foreach (var item in wave.Items.List)
        {
            for (int i = 0; i < item.Num; i++)
            {
                listItems.Add(item.Type);
            }
        }

        var index = Random.Range(0, max);
        for (int i = 0; i < listItems.Count; i++)
        {
            while (ArrItems[index] != -1)
            {
                index = Random.Range(0, max);
            }


            ArrItems[index] = (int)listItems[i];
        }

    }

    /// <summary>
    /// Snaps the warning to the left or right edge of the view by the sign of x; x equal to 0 goes
    /// to the right edge. y and z are kept as given.
    /// </summary>
    public void ShowWarningWave(Vector3 position)
    {
        var waring = EffectPool.Pool.Spawn(WarningWavePrefab);
        var cameraWidth = Camera.main.orthographicSize * Camera.main.aspect;
        if (position.x < 0)
        {
            position.x = -cameraWidth;
        }
        else
        {
            position.x = cameraWidth;
        }
        waring.position = position;
    }
    #endregion

    /// <summary>
    /// Setting _countPathDone to 1000 releases LoadWave's wait on paths, and clearing the list
    /// releases every wait on an empty InGameEnemies. Entries without EnemyBase are dropped without
    /// a Killed call.
    /// </summary>
    public void KillAllEnemies()
    {
        StopCoroutines();
        _countPathDone = 1000;
        foreach (var enemy in InGameEnemies)
        {
            if (enemy.GetComponent<EnemyBase>() != null)
            {
                enemy.GetComponent<EnemyBase>().Killed();
            }
        }

        InGameEnemies.Clear();
    }

    /// <summary>
    /// Lowers the index by one so that the loop's own increment lands on the same wave again. For
    /// example, index 2 becomes 1 and is played as 2. The -1 floor lets index 0 replay.
    /// </summary>
    public void ReplayCurentWave()
    {
        StopCoroutines();
        _countPathDone = 1000;
        _waveIndex--;
        if (_waveIndex < -1) _waveIndex = -1;
        KillAllEnemies();
    }

    /// <summary>
    /// Lowers the index by two so that after the loop's increment the previous wave plays. For
    /// example, index 2 becomes 0 and is played as 1; from index 0 the -1 floor replays wave 0.
    /// </summary>
    public void PlayerPreviousWave()
    {
        StopCoroutines();
        _countPathDone = 1000;
        _waveIndex -= 2;
        if (_waveIndex < -1) _waveIndex = -1;
        KillAllEnemies();
    }
}
