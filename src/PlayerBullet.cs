/*
 * Pooled player projectile. On entering a trigger it passes Dam to an enemy, "R" target or gift
 * box, spawns a hit effect chosen by PlayerId, and then removes itself. InitBullet is called
 * before firing.
 */
using UnityEngine;

public class PlayerBullet : MonoBehaviour
{
    public Transform Trans;

    public int PlayerId;
    public GameObject HitEnemyEffect;
    public float Dam;
    public SpriteRenderer Render;
    public System.Action OnDie;

    private void Awake()
    {
        Trans = transform;
    }

    public void InitBullet(float dame, int playerIndex, Sprite sprite)
    {
        Dam = dame;
        // The sprite is swapped only when the owner changes, so a reused bullet from the same ship
        // keeps its current sprite.
        if (PlayerId != playerIndex)
        {
            Render.sprite = sprite;
            PlayerId = playerIndex;
        }
    }
    
    private void OnTriggerEnter2D(Collider2D coll)
    {
        // Once deactivated, the bullet ignores further contacts, so it hits and spawns an effect
        // at most once.
        if(!gameObject.activeInHierarchy)
            return;
        if (coll.tag.Equals("E"))
        {
            coll.GetComponent<EnemyTriggerDam>().EnemyBase.HitPlayerBullet(Dam);
        }
        if (coll.tag.Equals("R"))
        {
            coll.GetComponent<EnemyBase>().HitPlayerBullet(Dam);
        }
        else if (coll.tag.Equals("B"))
        {
        }
        else if (coll.tag.Equals("G"))
        {
            coll.GetComponent<GiftBox>().OnHitBullet(Dam);
        }

        // Every tag reaches this point, "B" included, so PlayerId must index
        // PlayerBulletHitEffects.
        var hit = EffectPool.Pool.Spawn(GameConfig.Instance.PlayerBulletHitEffects[PlayerId]);
        hit.position = transform.position;
        // When OnDie is set, the owner handles removal instead of the pool.
        if (OnDie == null)
            BulletPool.Pool.Despawn(transform);
        else OnDie();

    }
}
