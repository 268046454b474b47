using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A sound channel: a GameObject with an AudioSource and this component. Play takes the channel
/// named by the settings, or the first free one of their pool, making it when there is none.
/// </summary>
public class SnChannel : MonoBehaviour, SnIChannel
{
	public string _Pool = "";

	private static List<SnChannel> mChannels = new List<SnChannel>();

	private float mUseTime;
	private bool mInUse;
	private bool mReleaseOnStop = true;
	private SnEventType mLastEvent;
	private GameObject mEventTarget;

	public string pName { get { return gameObject.name; } }
	public string pPool { get { return _Pool; } }
	public float pUseTime { get { return mUseTime; } }
	public bool pInUse { get { return mInUse; } }
	public AudioSource pAudioSource { get { return GetComponent<AudioSource>(); } }
	public bool pReleaseOnStop { get { return mReleaseOnStop; } set { mReleaseOnStop = value; } }
	public SnEventType pLastEvent { get { return mLastEvent; } }
	public GameObject pEventTarget { get { return mEventTarget; } set { mEventTarget = value; } }

	/// <summary>
	/// Returns null, playing nothing, when the named channel is in use and inForce is false; with
	/// inForce the channel is stopped and taken.
	/// </summary>
	public static SnIChannel Play(AudioClip inClip, SnSettings inSettings, bool inForce, GameObject inEventTarget)
	{
		SnChannel channel = null;
		if (inSettings._Channel.Length > 0)
		{
			channel = Find(inSettings._Channel);
			if (channel == null)
			{
				channel = Create(inSettings._Channel, inSettings._Pool);
			}
			else if (channel.mInUse)
			{
				if (!inForce)
				{
					return null;
				}
				channel.Stop();
				channel.Release();
			}
		}
		else
		{
			foreach (SnChannel c in mChannels)
			{
				if (c._Pool == inSettings._Pool && !c.mInUse)
				{
					channel = c;
					break;
				}
			}
			if (channel == null)
			{
				channel = Create(inSettings._Pool + mChannels.Count, inSettings._Pool);
			}
		}

		channel.Aquire();
		channel.pAudioSource.clip = inClip;
		channel.ApplySettings(inSettings);
		channel.mEventTarget = inEventTarget;
		channel.Play();
		return channel;
	}

	private static SnChannel Find(string inName)
	{
		foreach (SnChannel c in mChannels)
		{
			if (c.pName == inName)
			{
				return c;
			}
		}
		return null;
	}

	private static SnChannel Create(string inName, string inPool)
	{
		GameObject go = new GameObject(inName);
		go.AddComponent<AudioSource>();
		SnChannel channel = go.AddComponent<SnChannel>();
		channel._Pool = inPool;
		mChannels.Add(channel);
		return channel;
	}

	public bool Aquire()
	{
		if (mInUse)
		{
			return false;
		}
		mInUse = true;
		mUseTime = 0;
		return true;
	}

	public bool Release()
	{
		if (!mInUse)
		{
			return false;
		}
		mInUse = false;
		return true;
	}

	public void ApplySettings(SnSettings inSettings)
	{
		AudioSource source = pAudioSource;
		source.volume = inSettings._Volume;
		source.pitch = inSettings._Pitch;
		source.loop = inSettings._Loop;
		source.minVolume = inSettings._MinVolume;
		source.maxVolume = inSettings._MaxVolume;
		source.rolloffFactor = inSettings._RolloffFactor;
		mReleaseOnStop = inSettings._ReleaseOnStop;
	}

	public void Play()
	{
		pAudioSource.Play();
		SendEvent(SnEventType.PLAY);
	}

	public void Pause()
	{
		pAudioSource.Pause();
		SendEvent(SnEventType.PAUSE);
	}

	public void Stop()
	{
		pAudioSource.Stop();
		SendEvent(SnEventType.STOP);
		if (mReleaseOnStop)
		{
			Release();
		}
	}

	// A played clip that is no longer playing has ended; a paused or stopped one has not.
	public void Tick()
	{
		if (!mInUse)
		{
			return;
		}
		mUseTime += Time.deltaTime;
		if (mLastEvent == SnEventType.PLAY && !pAudioSource.isPlaying)
		{
			SendEvent(SnEventType.END);
			if (mReleaseOnStop)
			{
				Release();
			}
		}
	}

	void Update()
	{
		Tick();
	}

	private void SendEvent(SnEventType inEvent)
	{
		mLastEvent = inEvent;
		if (mEventTarget != null)
		{
			mEventTarget.SendMessage("OnSnEvent", this, SendMessageOptions.DontRequireReceiver);
		}
	}
}
