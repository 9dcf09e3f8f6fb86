/*
 * Awake publishes the instance in the static data field, so the last one to wake replaces any
 * earlier one and calls made before it find null; it also caches the AudioSource that
 * RequireComponent adds. Each public method hands its clip to Play, which reads
 * IO.data.sound_volume again on every call.
 */
using UnityEngine;

/// <summary>
/// Plays the match sounds once each, at the saved sound volume.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class SoundController : MonoBehaviour
{
    public static SoundController data;
    public AudioClip gameOver, wonApplause, hitBullsEye, applause, bonusOpen, newRecord;

    private AudioSource source;

    void Awake()
    {
        data = this;
        source = GetComponent<AudioSource>();
    }

    void Play(AudioClip clip)
    {
        source.PlayOneShot(clip, IO.data.sound_volume);
    }

    public void PlayGameOver() { Play(gameOver); }
    public void PlayWonApplauseSound() { Play(wonApplause); }
    public void PlayHitBullsEye() { Play(hitBullsEye); }
    public void PlayApplauseSound() { Play(applause); }
    public void PlayBonusOpen() { Play(bonusOpen); }
    public void PlayNewRecord() { Play(newRecord); }
}
