/*
 * Enemy subclass with only empty Start and Update hooks.
 */
using UnityEngine;

public class Enemy9 : Enemy
{
    void Start()
    {

    }

    void Update()
    {

    }
}
