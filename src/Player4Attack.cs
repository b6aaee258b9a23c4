/*
 * Fires one rocket for each BulletPositionInfor of the current BulletLevel; that level's data also
 * sets FireRate.
 */
using System.Collections.Generic;
using UnityEngine;

public class Player4Attack : PlayerAttack
{
	public override void AttackByButtlet()
	{
		// The scale is (100 + DamageIncrease)/100 for the ship's level; for example, 20 gives 1.2,
		// and level 0 gives 1.
		float damageScale = (100f + ((GameData.Instance.CurrentPlayer.Ships[PlayerController.CurPlayerIndex].Level <= 0) ? 0f : GameData.Instance.ShipsUpgradeData.Ships[PlayerController.CurPlayerIndex].Levels[GameData.Instance.CurrentPlayer.Ships[PlayerController.CurPlayerIndex].Level - 1].DamageIncrease)) / 100f;
		List<BulletPositionInfor> infors = BulletLevelsPositionData.LevelPositionInfors[BulletLevel].Infors;
		FireRate = BulletLevelsPositionData.LevelPositionInfors[BulletLevel].FireRate;
		for (int i = 0; i < infors.Count; i++)
		{
			Bullet = BulletPool.Pool.Spawn(BulletPrefab, AttackTrans.position + infors[i].Offset, Quaternion.Euler(infors[i].Angle));
			Bullet.GetComponent<PlayerBullet>().InitBullet(Damage * infors[i].DamScale * damageScale, PlayerIndex, BulletSprite);
			Bullet.localScale = Vector3.one * infors[i].SizeScale;
			// Init runs while the spawn angle is still applied, and the rotation is zeroed
			// afterward.
			Bullet.GetComponent<PlayerRocket>().Init();
			Bullet.eulerAngles = Vector3.zero;
		}
	}
}
