/// <summary>
/// Soundsystem bitmap repeat modes
/// </summary>
public enum RepeatMode
{
		/// <summary>
		/// STAMP is 0, so it is the mode an unset field of this type holds.
		/// </summary>
		STAMP,
		REPEAT,
		ALIGNEDREPEAT
}
