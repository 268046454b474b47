/// <summary>
/// SnEventType is an enumeration that represents sound event types
/// </summary>
public enum SnEventType
{
		/// <summary>
		/// NONE is 0, the value held when no event has been recorded.
		/// </summary>
		NONE,
		PLAY,
		PAUSE,
		STOP,
		END
}
