using System;
/// <summary>
/// Two 32-bit fields followed by four bytes, 12 bytes in all.
/// </summary>
public struct UtEntryListHeader {
	// break up bitmask into a flag and 3 one byte variables
	public UInt32	mEntryCount;	// parent flag is << UTDICT_ENTRY_LIST_PARENT_SHIFT
		public UInt32	mRuntimeFlags;	// not currently used - when written all should be 0
		public byte		mEndianFlags;	// entry key and length info endianness
		public byte		mReserved1;		// byte reserved - default 0
		public byte		mReserved2;		// byte reserved - default 0
		public byte		mReserved3;		// byte reserved - default 0
}
