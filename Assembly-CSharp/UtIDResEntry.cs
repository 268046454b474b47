/*
 * Holds one 32-bit unsigned key paired with a 32-bit unsigned ID.
 */
using System;
public struct UtIDResEntry {
		public UInt32 mKey;
		public UInt32 mID;
}
