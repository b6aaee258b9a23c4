using UnityEngine;

public class Enemy10 : Enemy
{
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
