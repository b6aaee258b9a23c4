/*
 * Enemy subclass that adds only empty Start and Update hooks.
 */
using UnityEngine;

public class Enemy2 : Enemy
{
    void Start()
    {

    }

    void Update()
    {

    }
}
