/*
 * A singleton that runs the player's ship. It activates one child ship under _playerContainer,
 * switches movement and attack on or off for start and win, kills the ship on hostile contact, and
 * revives it with a blinking invulnerable period. It also clears the screen with a bomb and
 * applies bullet-level items. _isUnDead gates every death path, and Update times IsSuper.
 * ChangePlayer must run before StartAttack or SetPlayerWin, which use CurPlayer without a null
 * check.
 */
using DG.Tweening;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public static PlayerController Instance;
    public static int CurPlayerIndex;

    /// <summary>
    /// Set only while FadeUndead runs; while it is true, PlayerHitBullet returns at once.
    /// </summary>
    [SerializeField] private bool _isUnDead;
    private float _timeSuper;
    private int _playerBulletLevel = 1;

    [Header("Effects Prefab")]
    [SerializeField] private GameObject _dieEffect;

    [SerializeField] private GameObject _levelUpEffect;
    [SerializeField] private GameObject _powerEffect;
    [SerializeField] private GameObject _changeShipEffect;
    [SerializeField] private GameObject _bombEffect;

    [SerializeField] private Transform _playerContainer;

    [Header("DRONE")]
    public Transform DronePosition;
    public DroneController DroneController;
    [SerializeField] private Material[] _playerMat;
    [HideInInspector] public bool IsSuper;
    public bool canThrowBomb = true;
    [HideInInspector] public PlayerAttack CurPlayer;
    /// <summary>
    /// Holds the canThrowBomb value saved by OnDisable so that OnEnable can restore it.
    /// </summary>
    private bool _previousThrowBomb;

    public int PlayerBulletLevel
    {
        get { return _playerBulletLevel; }
        set
        {
            _playerBulletLevel = value;
            UIManager.Instance.GamePage.BulletLevelView.SetLevel(_playerBulletLevel);
        }
    }

    private void Awake()
    {
        Instance = this;
        HideAllPlayers();
    }

    private void OnEnable()
    {
        // Only a saved true is restored; a saved false leaves the false that OnDisable wrote.
        if (_previousThrowBomb)
        {
            canThrowBomb = _previousThrowBomb;
        }
    }

    private void Update()
    {
        if (IsSuper)
        {
            // SetSuper resets the countdown to 5 seconds rather than adding time.
            _timeSuper -= Time.deltaTime;
            if (_timeSuper <= 0f)
            {
                IsSuper = false;
            }
        }
    }

    private void OnDisable()
    {
        // Disabling the object stops the FadeUndead coroutine before its own cleanup, so the blink
        // colour and invulnerability are reset here.
        for (var i = 0; i < _playerMat.Length; i++)
        {
            _playerMat[i].color = Color.white;
        }

        _isUnDead = false;
        _previousThrowBomb = canThrowBomb;
        canThrowBomb = false;
        _timeSuper = 0;
    }

    public void SetPlayerStartGame()
    {
        var mover = GetComponent<PlayerMovement>();
        mover.enabled = true;
        // PlayerMovement uses this value as the drag multiplier and as MoveSpeed while the pointer
        // is held.
        mover.MaxMoveSpeed = GameConfig.Sensitive;

        // CurPlayer is still null if no ship has been chosen yet.
        if (CurPlayer != null) CurPlayer.StartAttack();
    }

    public void StartAttack()
    {
        CurPlayer.StartAttack();
        DroneController.StartAttack();
    }

    public void SetPlayerWin()
    {
        BulletPool.Pool.DespawnAll();
        EnemyBulletPool.Pool.DespawnAll();
        GetComponent<PlayerMovement>().enabled = false;

        CurPlayer.StopAttack();
        DroneController.StopAttack();

        // SetSpeedBased makes 15 a speed, so the ship rises to y = 10 at 15 units per second.
        transform.DOMoveY(10f, 15f).SetSpeedBased().SetEase(Ease.Linear);
    }

    public void SetSuper()
    {
        IsSuper = true;
        _timeSuper = 5;
    }

    private void HideAllPlayers()
    {
        // Enumerating a Transform visits its direct children, so every ship starts hidden until
        // ChangePlayer activates one.
        foreach (Transform p in _playerContainer)
        {
            p.gameObject.SetActive(false);
        }
    }

    public void ChangePlayer(int playerIndex)
    {
        if (CurPlayer != null)
        {
            CurPlayer.StopAttack();
            CurPlayer.gameObject.SetActive(false);
        }

        // playerIndex is the child order inside the container.
        CurPlayer = _playerContainer.GetChild(playerIndex).GetComponent<PlayerAttack>();

        // Outside a running game the new ship waits for SetPlayerStartGame to begin firing.
        if (GameController.Instance.IsStarting)
        {
            CurPlayer.StartAttack();
        }

        CurPlayer.gameObject.SetActive(true);
    }

    public void PlayerHitBullet()
    {
        if (_isUnDead)
            return;

        // Only player and drone bullets are cleared; enemy bullets stay.
        BulletPool.Pool.DespawnAll();
        DroneBulletPool.Pool.DespawnAll();

        QuestController.Instance.Progress(TypeQuest.PlayerDie);
        QuestController.Instance.SaveData();

        EffectPool.Pool.Spawn(_dieEffect).position = transform.position;
        // The delayed call is not tied to this object, so it still fires after the ship is
        // deactivated below. In Endless mode, death ends the run with the win popup and logs the
        // wave reached.
        DOVirtual.DelayedCall(2, () =>
        {
            if (LevelManager.PlayMode == ModePlay.Story || LevelManager.PlayMode == ModePlay.Boss)
            {
                UIManager.Instance.PopupPage.CheckShowOver();
            }
            else if (LevelManager.PlayMode == ModePlay.Endless)
            {
                UIManager.Instance.PopupPage.ShowGameWinPopup();
                Sydelio.Common.Events.GaLogEvent("Level_Endless", "End_Wave", LevelManager.Instance.CurrentEndless);
            }
        });
        // Deactivation triggers OnDisable, which clears invulnerability and disables bombs.
        DroneController.gameObject.SetActive(false);
        gameObject.SetActive(false);
    }

    public void MoveAppear()
    {
        // The ship starts at y = -10 and rises to y = -4 at 5 units per second; the drone is
        // snapped to the same start point.
        transform.position = new Vector3(0, -10f);
        DroneController.transform.position = transform.position;
        transform.DOMove(new Vector3(0, -4f), 5f).SetSpeedBased();
    }

    private void OnTriggerStay2D(Collider2D coll)
    {
        // This check runs on every physics step of an overlap, so touching an enemy when
        // invulnerability ends still kills the ship.
        if (coll.tag.Equals("E") || coll.tag.Equals("R") || coll.tag.Equals("B"))
        {
            if (!_isUnDead)
            {
                HitPlayer();
            }
        }
    }

    public void HitPlayer()
    {
        PlayerHitBullet();
    }

    public void ThrowBomb()
    {
        ShowBombEffect();
        // The loop iterates a copy, so hits that change the pool's spawned list cannot disturb it.
        var enemys = new System.Collections.Generic.List<Transform>(EnemyPool.Pool._spawned);
        GameController.Instance.ShakeCamera(1f, 1f);

        foreach (var enemy in enemys)
        {
            // Gift boxes live in the enemy pool but take damage through GiftBox.
            if (!enemy.CompareTag("G"))
            {
                enemy.GetComponent<EnemyBase>().HitDam(100, true);
            }
            else
            {
                enemy.GetComponent<GiftBox>().OnHitBullet(100f);
            }
        }

        EnemyBulletPool.Pool.DespawnAll();
    }

    public void RevivePlayer()
    {
        Time.timeScale = 1;

        // This halves the level, rounding up: 5 becomes 6 and then 3, 4 becomes 2, and 1 becomes 2
        // and then 1.
        if (PlayerBulletLevel % 2 != 0)
            PlayerBulletLevel++;
        PlayerBulletLevel /= 2;

        gameObject.SetActive(true);
        DroneController.gameObject.SetActive(true);

        MoveAppear();
        DroneController.CurDrone.StopAttack();
        // The drone stays idle until the next press in PlayerMovement sees IsRevive and restarts
        // the attack.
        GameController.Instance.IsRevive = true;

        StartCoroutine(FadeUndead());
    }

    private System.Collections.IEnumerator FadeUndead()
    {
        _isUnDead = true;

        float timePerStep = 0.01f;
        float timeFade = 1.5f;
        int numberFade = 10;
        float minFade = 0.3f;

        // This gives 0.7 × 2 × 10 × 0.01 / 1.5 ≈ 0.093 per step. About 150 steps advance the
        // counter about 14, which is about 10 ping-pong periods of 1.4, so the ship gets
        // numberFade blinks.
        float speedFade = (1f - minFade) * 2 * numberFade * timePerStep / timeFade;

        float timer = 0;
        // The counter starts at 0.7, where PingPong returns its maximum, so alpha starts at 1 and
        // moves within 0.3 to 1.
        float counter = 1f - minFade;

        var w = Yielders.Get(timePerStep);

        // The timer adds the fixed step size, not measured time.
        while (timer < timeFade)
        {
            counter += speedFade;
            
            var newColor = Color.white;
            newColor.a = Mathf.PingPong(counter, 1f - minFade) + minFade;
            
            for (var i = 0; i < _playerMat.Length; i++)
            {
                _playerMat[i].color = newColor;
            }

            timer += timePerStep;
            yield return w;
        }

        for (var i = 0; i < _playerMat.Length; i++)
        {
            _playerMat[i].color = Color.white;
        }

        _isUnDead = false;
    }

    public void UseItem()
    {
        var item = UIManager.Instance.StartPage.ItemPage.ItemSelect;
        // Levels are Power1 → 3, Power2 → 5 and Power3 → 10. Any other item, or too few of the
        // item, gives 1. Quest progress counts only a consumed item.
        var isEnoughItem = GameData.Instance.PlayerInfo.UseItem(item);
        if (isEnoughItem)
        {
            switch (item)
            {
                case (int) TypeItem.Power1:
                    PlayerBulletLevel = 3;
                    break;
                case (int) TypeItem.Power2:
                    PlayerBulletLevel = 5;
                    break;
                case (int) TypeItem.Power3:
                    PlayerBulletLevel = 10;
                    break;
                default:
                    PlayerBulletLevel = 1;
                    break;
            }

            QuestController.Instance.Progress(TypeQuest.UseItem);
            QuestController.Instance.SaveData();
        }
        else
        {
            PlayerBulletLevel = 1;
        }
    }

    public void ShowBombEffect()
    {
        EffectPool.Pool.Spawn(_bombEffect, Vector3.zero, Quaternion.identity);
    }

    public void ShowLevelUpEffect()
    {
        EffectPool.Pool.Spawn(_levelUpEffect, transform.position, Quaternion.identity, transform);
    }

    public void ShowPowerEffect()
    {
        EffectPool.Pool.Spawn(_powerEffect, transform.position, Quaternion.identity, transform);
    }

    public void ShowChangeShipEffect()
    {
        EffectPool.Pool.Spawn(_changeShipEffect, transform.position, Quaternion.identity, transform);
    }
}
