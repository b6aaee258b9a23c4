/*
 * Serializable audio clip plus an Inspector volume limited to 0–1.
 */
using UnityEngine;
using DG.Tweening;

[System.Serializable]
public class SoundInfor
{
    public AudioClip Clip;
    [Range(0, 1)]
    public float Volume = 1;

    public SoundInfor() { }
}
