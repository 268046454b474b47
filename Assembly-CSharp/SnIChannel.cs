using UnityEngine;

/// <summary>
/// A sound channel around an AudioSource. Aquire and Release return bool, so callers can tell when
/// taking or giving back a channel failed.
/// </summary>
public interface SnIChannel {

	// Public property accessor interface
	string pName { get; } // name of the audio source channel
	string pPool { get; }
	float pUseTime { get; } // time used
	bool pInUse { get; } // true if this channel is in use by a sound command
	AudioSource pAudioSource { get; } // audio source used to play 
	bool pReleaseOnStop { get; set; } // true if this channel should be release after sound completed
	SnEventType pLastEvent { get; } // last event issued to channel
	GameObject pEventTarget { get; set; } // last object to receive an event for this channel

	// Public method interface
	bool Aquire();
	bool Release();

	// apply audio settings to channel
	void ApplySettings( SnSettings inSettings );

	// Audio control commands
	void Play();
	void Pause();
	void Stop();
	void Tick();
}
