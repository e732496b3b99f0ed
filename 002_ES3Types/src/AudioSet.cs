/*
 * A serializable holder for the one AudioClip that AudioManager.PlaySound plays.
 */
using UnityEngine;

[System.Serializable]
public class AudioSet
{
    public AudioClip Sound;
}
