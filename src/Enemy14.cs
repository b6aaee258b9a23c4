using UnityEngine;

public class Enemy14 : Enemy
{
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
