using UnityEngine;

public class Enemy3 : Enemy
{
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

}
