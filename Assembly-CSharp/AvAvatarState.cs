using UnityEngine;

/// <summary>
/// avatar states
/// </summary>
public enum AvAvatarState
{
	/// <summary>
	/// NONE is 0, so an unset state reads as NONE.
	/// </summary>
	NONE,
	IDLE,
	FALLING,
	MOVING,
	PAUSED,
	BUILDING,
	SWINGING,
	ZIPLINE,
	SLIDING
}
