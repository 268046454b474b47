/// <summary>
/// Soundsystem bitmap blend op
/// </summary>
public enum BlendOp
{
	NONE 			=  0,
	REPLACE 		=  1,
	ADD 			=  2,
	MULTIPLY 		=  3,
	FROMCONSTANT 	=  4,
	INVERSE			=  5,
	AND	 			=  6,
	FROMCOLOR 		=  7,
	FROMCOLORINVERSE =  8,
	FROMALPHA 		=  9,
	USEALPHA 		= 10,
	USEALPHAMULTCONST = 11,
	OVERLAY	 		= 12,
	/// <summary>
	/// Equals the number of ops above, since NONE through OVERLAY take the values 0 to 12.
	/// </summary>
	NUMBLENDOP		= 13
}
