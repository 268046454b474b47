using System;
// breakdown of header data with byte offsets is contained in UtDict.cs 
public struct UtDictResEntry {
	/// <summary>
	/// Five unsigned 32-bit fields, or 20 bytes per entry when read in this order.
	/// </summary>
	public UInt32 mKey;
	public UInt32 mType;
	public UInt32 mTypeFlags;		//  future use
	public UInt32 mLength;
	public UInt32 mData;
}
