/*
 * Adds AudioSource extension methods. Each play helper assigns the clip, volume and mute state to
 * the source before starting it. When the clip is null or the volume is at or below zero, the
 * helpers return false without touching the source. The fade helpers are coroutines that change
 * volume once per frame at one full unit per fadeTime, and they only run when the caller passes
 * them to StartCoroutine.
 */
using UnityEngine;
using System.Collections;

public static class SoundExtension
{
    public static bool PlayOneShot(this AudioSource in_audioSource, AudioClip in_audioClip = null, bool in_mute = false)
    {
        if (in_audioClip == null) { return false; }

        // The clip is stored on the source and then played one-shot. Overlapping one-shots
        // therefore keep playing even though clip is overwritten.
        in_audioSource.clip = in_audioClip;
        in_audioSource.mute = in_mute;
        in_audioSource.PlayOneShot(in_audioSource.clip);

        return true;
    }

    /// <summary>
    /// Calls passing (clip, bool) bind to the first overload, because a bool cannot fill the float
    /// volume slot.
    /// </summary>
    public static bool PlayOneShot(this AudioSource in_audioSource, AudioClip in_audioClip = null, float in_volume = 1.0f, bool in_mute = false)
    {
        if (in_audioClip == null || in_volume <= 0.0f) { return false; }

        in_audioSource.clip = in_audioClip;
        in_audioSource.volume = in_volume;
        in_audioSource.mute = in_mute;
        in_audioSource.PlayOneShot(in_audioSource.clip);

        return true;
    }

    public static bool Play(this AudioSource in_audioSource,AudioClip in_audioClip = null, float in_volume = 1.0f, bool in_mute = false)
    {
        if (in_audioClip == null || in_volume <= 0.0f) { return false; }

        in_audioSource.clip = in_audioClip;
        in_audioSource.volume = in_volume;
        in_audioSource.mute = in_mute;
        in_audioSource.Play();

        return true;
    }

    public static IEnumerator PlayWithFadeIn(this AudioSource audioSource, AudioClip audioClip, float fadeTime = 0.1f, float in_volume = 1.0f) {
        bool mute = audioSource.mute;

        // Playback starts at a tenth of the target: with in_volume 1.0 it starts at 0.1. Mute is
        // forced off for Play and then restored to its earlier value.
        audioSource.Play(audioClip, in_volume / 10.0f, false);

        audioSource.mute = mute;

        while (audioSource.volume < in_volume) {
            // The rate does not depend on the target. With fadeTime 0.1 and target 1.0, the climb
            // from 0.1 takes about 0.09 s; the last step is clamped to the target.
            float tempVolume = audioSource.volume + Time.deltaTime / fadeTime;
            audioSource.volume = tempVolume > in_volume ? in_volume : tempVolume;

            yield return null;
        }
    }

    public static IEnumerator StopWithFadeOut(this AudioSource audioSource, float fadeTime = 0.1f) {
        while (audioSource.volume > 0.0f)
        {
            float tempVolume = audioSource.volume - Time.deltaTime / fadeTime;
            audioSource.volume = tempVolume < 0.0f ? 0.0f : tempVolume;

            yield return null;
        }

        // Stop runs only once volume reaches 0, and the source keeps volume 0 afterwards. A later
        // start therefore needs a helper that sets volume, as Play does.
        audioSource.Stop();
    }
}
