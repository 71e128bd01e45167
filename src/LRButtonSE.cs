/*
 * Plays the page-scroll sound effect whenever Push is invoked, usually by a button's click event.
 */
using UnityEngine;

public class LRButtonSE : MonoBehaviour
{
    public void Push()
    {
        SoundPlayer.instance.playSE("Sound/se/se_pagescroll");
    }
}
