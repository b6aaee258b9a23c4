/*
 * Enemy that, while IsRotate is set, turns its renderer every frame toward the player transform
 * cached in Start.
 */
using UnityEngine;

public class Enemy6 : Enemy
{
    public Transform Player;
    public bool      IsRotate;
    
    void Start()
    {
        Player = PlayerController.Instance.transform;
    }

    void Update()
    {
        if (!IsRotate) return;
        Vector3 dif = Player.position - transform.position;
        // Adding 90 gives a rotation of 0 when the player is straight below, because Atan2 then
        // returns -90.
        Render.transform.eulerAngles = new Vector3(0f, 0f, Mathf.Atan2(dif.y, dif.x) * Mathf.Rad2Deg + 90);
    }
}
