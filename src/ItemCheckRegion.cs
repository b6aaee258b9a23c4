/*
 * Collects pickups. Each frame, every spawned item within _radius by 2D distance is applied
 * through HitItem and then despawned. Items without tag "I" are despawned with no effect.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemCheckRegion : MonoBehaviour
{
	private Transform _transform;

	[SerializeField]
	private float _radius = 2f;

	private void Awake()
	{
		_transform = transform;
	}

	private void Update()
	{
		List<Transform> spawned = ItemPool.Pool._spawned;
		// Walking backward keeps the remaining indices valid if Despawn removes the entry from
		// _spawned.
		for (int i = spawned.Count - 1; i >= 0; i--)
		{
			if (Vector2.Distance(_transform.position, spawned[i].position) <= _radius)
			{
				HitItem(spawned[i]);
				ItemPool.Pool.Despawn(spawned[i]);
			}
		}
	}

	private void HitItem(Transform item)
	{
		if (item.CompareTag("I"))
		{
			SoundController.PlaySoundEffect(SoundController.Instance.EatItem);
			ItemBase itemBase = item.GetComponent<ItemBase>();
			int id = itemBase.GetId();
			if (id == (int)ItemType.LevelUp)
			{
				// The bullet level rises to at most 10, but the effect shows even at the cap.
				if (PlayerController.Instance.PlayerBulletLevel < 10)
				{
					PlayerController.Instance.PlayerBulletLevel++;
				}
				PlayerController.Instance.ShowLevelUpEffect();
			}
			else if (id == (int)ItemType.Super)
			{
				PlayerController.Instance.SetSuper();
				PlayerController.Instance.ShowPowerEffect();
			}
			else
			{
				// Ship ids follow Ship1, so Ship1 becomes ship index 0 and the next id becomes 1.
				id -= (int)ItemType.Ship1;
				PlayerController.CurPlayerIndex = id;
				PlayerController.Instance.ChangePlayer(id);
				PlayerController.Instance.CurPlayer.StartAttack();
				PlayerController.Instance.ShowChangeShipEffect();
			}
		}
	}
}
