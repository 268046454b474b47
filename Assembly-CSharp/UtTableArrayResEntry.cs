/*
 * Holds four unsigned 32-bit table array header fields, plus two flag constants, one set at bit 0.
 */
using System;

using UnityEngine;


public struct UtTableArrayResEntry {
	    public const UInt32		FLAG_TABLE_ARRAY_NONE		= 0;
	    public const UInt32		FLAG_TABLE_ARRAY_DEFAULT	= (1<<0);

	    public UInt32	mFlags;
	    public UInt32	mType;
	    public UInt32	mLength;
	    public UInt32	mElementCount;
}
