/*
 * Base drone weapon. OnEnable loads FireRate and Damage for the drone selected by
 * DroneController.CurDroneIndex. Update calls Attack whenever IsAttacking is set and more than
 * FireRate seconds have passed since AttackTime. Subclasses override Attack or replace Update.
 */
using UnityEngine;

public class DroneAttack : MonoBehaviour
{
	public bool IsAttacking;

	protected float AttackTime;

	public float FireRate;

	public float Damage = 0.5f;

	public virtual void OnEnable()
	{
		DroneUpgradeData droneUpgradeData = GameData.Instance.DronesUpgradeData.Drones[((DroneController.CurDroneIndex < 0) ? 0 : DroneController.CurDroneIndex)];
		// An index below zero reads drone 0, and the level is capped at Levels.Count. Example:
		// level 7 with 5 levels uses Levels[4]; level 0 takes FireRate from Levels[0] and Damage
		// from BulletDame.
		int droneLevel = ((GameData.Instance.CurrentPlayer.Drones[(DroneController.CurDroneIndex < 0) ? 0 : DroneController.CurDroneIndex].Level > droneUpgradeData.Levels.Count) ? droneUpgradeData.Levels.Count : GameData.Instance.CurrentPlayer.Drones[(DroneController.CurDroneIndex < 0) ? 0 : DroneController.CurDroneIndex].Level);
		FireRate = ((droneLevel <= 0) ? droneUpgradeData.Levels[0].FireRate : droneUpgradeData.Levels[droneLevel - 1].FireRate);
		Damage = ((droneLevel > 0) ? droneUpgradeData.Levels[droneLevel - 1].Dam : droneUpgradeData.BulletDame);
	}

	public virtual void OnDisable()
	{
		StopAttack();
	}

	public virtual void Start()
	{
	}

	public virtual void StartAttack()
	{
		IsAttacking = true;
	}

	public virtual void StopAttack()
	{
		IsAttacking = false;
	}

	public virtual void Update()
	{
		if (IsAttacking && Time.time - AttackTime > FireRate)
		{
			AttackTime = Time.time;
			Attack();
		}
	}

	public virtual void Attack()
	{
	}
}
