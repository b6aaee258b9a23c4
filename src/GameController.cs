/*
 * Singleton that drives a play session. Awake sets the frame rate and the default TypeGame and
 * hides the clouds, and Start hides the player and drone. StartGame reveals the player, drone,
 * background and clouds after loading and raises GameSpeed to 15. StartSpawnEnemy then eases
 * GameSpeed back to 1. StopGame hides everything again and empties every object pool. The in-game
 * score is static and announced through OnInGameScoreChanged.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class GameController : MonoBehaviour
{
	public static GameController Instance;

	public GameObject BgInGame;

	public List<ParticleSystem> Cloud;

	public static int InGameScore = 0;

	public static System.Action OnInGameScoreChanged;

	public static int InGameCoin = 0;

	public bool IsStarting;

	public static TypeGame TypeGame;

	public PlayerController PlayerController;
	public DroneController DroneController;

	public GameObject CurDay;

	public bool IsRevive;
	public bool IsTry;
	void Awake()
	{
		Application.targetFrameRate = 60;
		Instance = this;

		TypeGame = global::TypeGame.CombatPower;

		foreach (ParticleSystem ps in Cloud)
		{
			ps.gameObject.SetActive(false);
		}
	}

	private bool _isShaking;

	public static float GameSpeed = 1;

	void Start()
	{
		PlayerController.Instance.gameObject.SetActive(false);
		DroneController.gameObject.SetActive(false);
	}

	/// <summary>
	/// -2 means "use the currently selected ship or drone". Any other value goes straight to
	/// ChangePlayer or ChangeDrone.
	/// </summary>
	public void StartGame(int shipUse = -2, int droneUse = -2)
	{
		SoundController.PlayBackgroundSound(SoundController.Instance.GamePlay, true);
		// All scene changes run inside the Loading callback, so the player, drone and background
		// only appear once loading invokes it.
		LoadingPage.Instance.Loading(() =>
		{
			UIManager.Instance.GamePage.ShowPage();
			UIManager.Instance.GamePage.BossHpBar.Hide();

			IsStarting = false;

            PlayerController.SetPlayerStartGame();
			PlayerController.gameObject.SetActive(true);
			PlayerController.ChangePlayer(shipUse == -2 ? PlayerController.CurPlayerIndex : shipUse);
			PlayerController.MoveAppear();
			PlayerController.UseItem();

			DroneController.gameObject.SetActive(true);
			DroneController.ChangeDrone(droneUse == -2 ? DroneController.CurDroneIndex : droneUse);

			BgInGame.SetActive(true);
			foreach (ParticleSystem ps in Cloud)
			{
				ps.gameObject.SetActive(true);
			}

			// Fast scrolling for the intro, which StartSpawnEnemy tweens back down to 1.
			GameSpeed = 15;
		});
	}

    public void StopGame()
    {
		GameSpeed = 1;

		UIManager.Instance.GamePage.BossHpBar.Hide();
        PlayerController.gameObject.SetActive(false);
        DroneController.gameObject.SetActive(false);
        LevelManager.Instance.StopGame();

        // Clearing every pool means no enemies, bullets, items, effects or score popups from the
        // ended run remain active for the next StartGame.
        ItemPool.Pool.DespawnAll();
		EffectPool.Pool.DespawnAll();
		EnemyPool.Pool.DespawnAll();
		BulletPool.Pool.DespawnAll();
		EnemyBulletPool.Pool.DespawnAll();
        DroneBulletPool.Pool.DespawnAll();
		ScoreJumpPool.Pool.DespawnAll();

        BgInGame.SetActive(false);
		foreach (ParticleSystem ps in Cloud)
		{
			ps.gameObject.SetActive(false);
		}
	}

    public void PlayStartPlayEffect()
	{
		foreach (ParticleSystem ps in Cloud)
		{
			ps.Play();
		}
	}

	public void StopStartPlayEffect()
	{
		foreach (ParticleSystem ps in Cloud)
		{
			ps.Stop();
		}
	}

	public void StartSpawnEnemy()
	{
		IsStarting = true;

        StopStartPlayEffect();

		// Tweens GameSpeed from its current value (15 after StartGame) down to 1 over 1.5 seconds.
		DOVirtual.Float(GameSpeed, 1, 1.5f, value => { GameSpeed = value; });
	}

	public void ShakeCamera(float size = .5f, float time = .5f)
	{
		// Further requests are ignored until the running shake's OnComplete clears the flag, so
		// shakes never stack.
		if (_isShaking)
			return;

		_isShaking = true;
		Camera.main.DOShakePosition(time, new Vector3(size, size, 0)).OnComplete(() =>
		{
			_isShaking = false;
		});
	}

	public void SetInGameScore(int score)
	{
        InGameScore = score;
        // The static event is null when nothing has subscribed.
        if (OnInGameScoreChanged != null)
        {
			OnInGameScoreChanged();
        }
	}

	public void AddInGameScore(int score)
	{
        SetInGameScore(InGameScore + score);
	}

	void OnDestroy()
	{
		// Drops all subscribers, so handlers from this scene are not invoked after the controller
		// is gone.
		OnInGameScoreChanged = null;
	}

	[ContextMenu("Change type game")]
	public static void ChangeTypeGame()
	{
		// Flips between the two modes on each call.
		TypeGame = TypeGame == global::TypeGame.CombatPower ? global::TypeGame.DamagePerPercentage : global::TypeGame.CombatPower;
		Debug.Log("Change to type: " + TypeGame);
	}

	public void TryShip()
	{
		IsTry = true;
	}
}
