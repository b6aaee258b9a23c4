using UnityEngine;

public class Enemy5 : Enemy
{
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
