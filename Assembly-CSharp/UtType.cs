/// <summary>
/// The codes run 0 to 23 in order. From 2 upward, each even code is a single-value type and the
/// next odd code is its array form.
/// </summary>
public enum UtType
{
    NONE,				//0
	ARRAY,				//1
    ULONG,				//2
    ULONG_ARRAY,		//3
    SLONG,				//4
    SLONG_ARRAY,		//5
    FLOAT,				//6
    FLOAT_ARRAY,		//7
    STRING,				//8
    STRING_ARRAY,		//9
    VECTOR3D,			//10
    VECTOR3D_ARRAY,		//11
    UTDICT,				//12
    UTDICT_ARRAY,		//13
    UTTABLE,			//14
    UTTABLE_ARRAY,		//15
	UTDATA,				//16
	UTDATA_ARRAY,		//17
	VOIDPTR,			//18 // future use
	VOIDPTR_ARRAY,		//19 // future use
	IDSTRING,			//20
	IDSTRING_ARRAY,		//21
	KEYSTRING,			//22
	KEYSTRING_ARRAY,	//23
}
