/*
 * Pairs an audio clip with its settings so callers can play both together through SnChannel and
 * get back the resulting channel.
 */
using System;
using UnityEngine;

[Serializable]
public class SnSound
{
  public SnSettings _Settings;
  public AudioClip _AudioClip;

  public SnSound(AudioClip inClip, SnSettings inSettings)
  {
    _AudioClip = inClip;
    _Settings = inSettings;
  }

  /// <summary>
  /// Plays without forcing and without an event target object.
  /// </summary>
  public SnIChannel Play()
  { return Play(false, null); }
  public SnIChannel Play(bool inForce, GameObject inEventTarget)
  { return SnChannel.Play(_AudioClip, _Settings, inForce, inEventTarget); }
} // class SnSound
