/*
 * Context-menu helper that gives each LevelItemUI child without a lock object an instance of
 * LockItem. The new lock is parented under that child and centred at local position zero.
 */
using UnityEngine;

public class CreateLockImg : MonoBehaviour
{
        public GameObject LockItem;
        [ContextMenu("Add lock")]
        public void CreateLock()
        {
                LevelItemUI item;
                for (int i = 0; i < transform.childCount; i++)
                {
                        item = transform.GetChild(i).GetComponent<LevelItemUI>();
                        if (item != null)
                        {
                                // Items that already have a Lock are skipped, so running the
                                // command again adds no duplicates. Children without a LevelItemUI
                                // are ignored.
                                if (item.Lock)
                                {
                                        continue;
                                }
                                else
                                {
                                        item.Lock = Instantiate(LockItem, transform.GetChild(i));
                                        item.Lock.transform.localPosition = Vector2.zero;
                                }
                        }
                }
        }
}
