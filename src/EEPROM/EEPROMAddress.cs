/*
 * Holds process-wide byte buffers and single-byte values as static fields of one class; nothing
 * here reads or writes them. Only ProfileData, ProfileName and the ten ProfileNName arrays are
 * allocated, all zero-filled. Every other array starts as null and every byte field starts as 0.
 * No field is readonly, so any code in the assembly can change an element or swap a whole array,
 * and later readers see that change. No locking is done, so callers on different threads must
 * coordinate access themselves.
 */
namespace EEPROM
{
	/// <summary>
	/// Static, so it is never instantiated: its initializers run once before the first field is
	/// used, and the allocated buffers then live for the whole process.
	/// </summary>
	internal static class EEPROMAddress
	{
		/// <summary>
		/// 78 zero bytes. Index 78 or above throws IndexOutOfRangeException, and assigning a new
		/// array changes the size that every later reader sees.
		/// </summary>
		internal static byte[] ProfileData = new byte[78];

		/// <summary>
		/// 46 zero bytes, the same size as each of Profile1Name to Profile10Name, so a 46-byte
		/// Array.Copy between this and any of them fits exactly.
		/// </summary>
		internal static byte[] ProfileName = new byte[46];

		/// <summary>
		/// Not allocated here: it stays null until some code assigns an array, and indexing it
		/// before then throws NullReferenceException.
		/// </summary>
		internal static byte[] HDDProfileData;

		/// <summary>
		/// Profile1Data to Profile10Data are likewise null until assigned, and each can be given an
		/// array of any length, independently of the others.
		/// </summary>
		internal static byte[] Profile1Data;

		internal static byte[] Profile2Data;

		internal static byte[] Profile3Data;

		internal static byte[] Profile4Data;

		internal static byte[] Profile5Data;

		internal static byte[] Profile6Data;

		internal static byte[] Profile7Data;

		internal static byte[] Profile8Data;

		internal static byte[] Profile9Data;

		internal static byte[] Profile10Data;

		/// <summary>
		/// PL and P1L to P10L are plain bytes that start at 0 and hold 0 to 255. A sum stored back
		/// with an unchecked cast wraps, so 250 + 10 becomes 4.
		/// </summary>
		internal static byte PL;

		internal static byte P1L;

		internal static byte P2L;

		internal static byte P3L;

		internal static byte P4L;

		internal static byte P5L;

		internal static byte P6L;

		internal static byte P7L;

		internal static byte P8L;

		internal static byte P9L;

		internal static byte P10L;

		/// <summary>
		/// Each of the ten name buffers is its own 46-byte array. Writing into Profile3Name leaves
		/// the other nine and ProfileName untouched.
		/// </summary>
		internal static byte[] Profile1Name = new byte[46];

		internal static byte[] Profile2Name = new byte[46];

		internal static byte[] Profile3Name = new byte[46];

		internal static byte[] Profile4Name = new byte[46];

		internal static byte[] Profile5Name = new byte[46];

		internal static byte[] Profile6Name = new byte[46];

		internal static byte[] Profile7Name = new byte[46];

		internal static byte[] Profile8Name = new byte[46];

		internal static byte[] Profile9Name = new byte[46];

		internal static byte[] Profile10Name = new byte[46];

		//=============================================================

		internal static byte[] ProfileMacro1;

		/// <summary>
		/// Together with ProfileMacro1 just above, ProfileMacro2 to ProfileMacro20 start as null,
		/// and reading an element of one before it is assigned throws NullReferenceException.
		/// </summary>
		internal static byte[] ProfileMacro2;

		internal static byte[] ProfileMacro3;

		internal static byte[] ProfileMacro4;

		internal static byte[] ProfileMacro5;

		internal static byte[] ProfileMacro6;

		internal static byte[] ProfileMacro7;

		internal static byte[] ProfileMacro8;

		internal static byte[] ProfileMacro9;

		internal static byte[] ProfileMacro10;

		internal static byte[] ProfileMacro11;

		internal static byte[] ProfileMacro12;

		internal static byte[] ProfileMacro13;

		internal static byte[] ProfileMacro14;

		internal static byte[] ProfileMacro15;

		internal static byte[] ProfileMacro16;

		internal static byte[] ProfileMacro17;

		internal static byte[] ProfileMacro18;

		internal static byte[] ProfileMacro19;

		internal static byte[] ProfileMacro20;

		/// <summary>
		/// Profile1Macro1 to Profile1Macro20 follow the same pattern: twenty independent
		/// references, null until assigned, each sized by whatever array it receives.
		/// </summary>
		internal static byte[] Profile1Macro1;

		internal static byte[] Profile1Macro2;

		internal static byte[] Profile1Macro3;

		internal static byte[] Profile1Macro4;

		internal static byte[] Profile1Macro5;

		internal static byte[] Profile1Macro6;

		internal static byte[] Profile1Macro7;

		internal static byte[] Profile1Macro8;

		internal static byte[] Profile1Macro9;

		internal static byte[] Profile1Macro10;

		internal static byte[] Profile1Macro11;

		internal static byte[] Profile1Macro12;

		internal static byte[] Profile1Macro13;

		internal static byte[] Profile1Macro14;

		internal static byte[] Profile1Macro15;

		internal static byte[] Profile1Macro16;

		internal static byte[] Profile1Macro17;

		internal static byte[] Profile1Macro18;

		internal static byte[] Profile1Macro19;

		internal static byte[] Profile1Macro20;

		/// <summary>
		/// Profile2Macro1 to Profile2Macro20 are twenty more null references. The macro groups
		/// share no storage, so filling one group leaves the others null.
		/// </summary>
		internal static byte[] Profile2Macro1;

		internal static byte[] Profile2Macro2;

		internal static byte[] Profile2Macro3;

		internal static byte[] Profile2Macro4;

		internal static byte[] Profile2Macro5;

		internal static byte[] Profile2Macro6;

		internal static byte[] Profile2Macro7;

		internal static byte[] Profile2Macro8;

		internal static byte[] Profile2Macro9;

		internal static byte[] Profile2Macro10;

		internal static byte[] Profile2Macro11;

		internal static byte[] Profile2Macro12;

		internal static byte[] Profile2Macro13;

		internal static byte[] Profile2Macro14;

		internal static byte[] Profile2Macro15;

		internal static byte[] Profile2Macro16;

		internal static byte[] Profile2Macro17;

		internal static byte[] Profile2Macro18;

		internal static byte[] Profile2Macro19;

		internal static byte[] Profile2Macro20;

		internal static byte[] Profile3Macro1;

		internal static byte[] Profile3Macro2;

		internal static byte[] Profile3Macro3;

		internal static byte[] Profile3Macro4;

		internal static byte[] Profile3Macro5;

		internal static byte[] Profile3Macro6;

		internal static byte[] Profile3Macro7;

		internal static byte[] Profile3Macro8;

		internal static byte[] Profile3Macro9;

		internal static byte[] Profile3Macro10;

		internal static byte[] Profile3Macro11;

		internal static byte[] Profile3Macro12;

		internal static byte[] Profile3Macro13;

		internal static byte[] Profile3Macro14;

		internal static byte[] Profile3Macro15;

		internal static byte[] Profile3Macro16;

		internal static byte[] Profile3Macro17;

		internal static byte[] Profile3Macro18;

		internal static byte[] Profile3Macro19;

		internal static byte[] Profile3Macro20;


		/// <summary>
		/// Profile4Macro1 to Profile4Macro20 start null. This group is separate from Profile4Data
		/// and Profile4Name, so assigning one allocates neither of the others.
		/// </summary>
		internal static byte[] Profile4Macro1;

		internal static byte[] Profile4Macro2;

		internal static byte[] Profile4Macro3;

		internal static byte[] Profile4Macro4;

		internal static byte[] Profile4Macro5;

		internal static byte[] Profile4Macro6;

		internal static byte[] Profile4Macro7;

		internal static byte[] Profile4Macro8;

		internal static byte[] Profile4Macro9;

		internal static byte[] Profile4Macro10;

		internal static byte[] Profile4Macro11;

		internal static byte[] Profile4Macro12;

		internal static byte[] Profile4Macro13;

		internal static byte[] Profile4Macro14;

		internal static byte[] Profile4Macro15;

		internal static byte[] Profile4Macro16;

		internal static byte[] Profile4Macro17;

		internal static byte[] Profile4Macro18;

		internal static byte[] Profile4Macro19;

		internal static byte[] Profile4Macro20;

		internal static byte[] Profile5Macro1;

		internal static byte[] Profile5Macro2;

		internal static byte[] Profile5Macro3;

		internal static byte[] Profile5Macro4;

		internal static byte[] Profile5Macro5;

		internal static byte[] Profile5Macro6;

		internal static byte[] Profile5Macro7;

		internal static byte[] Profile5Macro8;

		internal static byte[] Profile5Macro9;

		internal static byte[] Profile5Macro10;

		internal static byte[] Profile5Macro11;

		internal static byte[] Profile5Macro12;

		internal static byte[] Profile5Macro13;

		internal static byte[] Profile5Macro14;

		internal static byte[] Profile5Macro15;

		internal static byte[] Profile5Macro16;

		internal static byte[] Profile5Macro17;

		internal static byte[] Profile5Macro18;

		internal static byte[] Profile5Macro19;

		internal static byte[] Profile5Macro20;

		internal static byte[] Profile6Macro1;

		internal static byte[] Profile6Macro2;

		internal static byte[] Profile6Macro3;

		internal static byte[] Profile6Macro4;

		internal static byte[] Profile6Macro5;

		internal static byte[] Profile6Macro6;

		internal static byte[] Profile6Macro7;

		internal static byte[] Profile6Macro8;

		internal static byte[] Profile6Macro9;

		internal static byte[] Profile6Macro10;

		internal static byte[] Profile6Macro11;

		internal static byte[] Profile6Macro12;

		internal static byte[] Profile6Macro13;

		internal static byte[] Profile6Macro14;

		internal static byte[] Profile6Macro15;

		internal static byte[] Profile6Macro16;

		internal static byte[] Profile6Macro17;

		internal static byte[] Profile6Macro18;

		internal static byte[] Profile6Macro19;

		internal static byte[] Profile6Macro20;

		internal static byte[] Profile7Macro1;

		internal static byte[] Profile7Macro2;

		internal static byte[] Profile7Macro3;

		internal static byte[] Profile7Macro4;

		internal static byte[] Profile7Macro5;

		internal static byte[] Profile7Macro6;

		internal static byte[] Profile7Macro7;

		internal static byte[] Profile7Macro8;

		internal static byte[] Profile7Macro9;

		internal static byte[] Profile7Macro10;

		internal static byte[] Profile7Macro11;

		internal static byte[] Profile7Macro12;

		internal static byte[] Profile7Macro13;

		internal static byte[] Profile7Macro14;

		internal static byte[] Profile7Macro15;

		internal static byte[] Profile7Macro16;

		internal static byte[] Profile7Macro17;

		internal static byte[] Profile7Macro18;

		internal static byte[] Profile7Macro19;

		internal static byte[] Profile7Macro20;

		internal static byte[] Profile8Macro1;

		internal static byte[] Profile8Macro2;

		internal static byte[] Profile8Macro3;

		internal static byte[] Profile8Macro4;

		internal static byte[] Profile8Macro5;

		internal static byte[] Profile8Macro6;

		internal static byte[] Profile8Macro7;

		internal static byte[] Profile8Macro8;

		internal static byte[] Profile8Macro9;

		internal static byte[] Profile8Macro10;

		internal static byte[] Profile8Macro11;

		internal static byte[] Profile8Macro12;

		internal static byte[] Profile8Macro13;

		internal static byte[] Profile8Macro14;

		internal static byte[] Profile8Macro15;

		internal static byte[] Profile8Macro16;

		internal static byte[] Profile8Macro17;

		internal static byte[] Profile8Macro18;

		internal static byte[] Profile8Macro19;

		internal static byte[] Profile8Macro20;

		internal static byte[] Profile9Macro1;

		internal static byte[] Profile9Macro2;

		internal static byte[] Profile9Macro3;

		internal static byte[] Profile9Macro4;

		internal static byte[] Profile9Macro5;

		internal static byte[] Profile9Macro6;

		internal static byte[] Profile9Macro7;

		internal static byte[] Profile9Macro8;

		internal static byte[] Profile9Macro9;

		internal static byte[] Profile9Macro10;

		internal static byte[] Profile9Macro11;

		internal static byte[] Profile9Macro12;

		internal static byte[] Profile9Macro13;

		internal static byte[] Profile9Macro14;

		internal static byte[] Profile9Macro15;

		internal static byte[] Profile9Macro16;

		internal static byte[] Profile9Macro17;

		internal static byte[] Profile9Macro18;

		internal static byte[] Profile9Macro19;

		internal static byte[] Profile9Macro20;

		/// <summary>
		/// Profile10Macro1 to Profile10Macro20 complete the set: ten profiles times twenty fields
		/// gives 200 references, plus the twenty ProfileMacro fields, 220 in all, each null at
		/// startup.
		/// </summary>
		internal static byte[] Profile10Macro1;

		internal static byte[] Profile10Macro2;

		internal static byte[] Profile10Macro3;

		internal static byte[] Profile10Macro4;

		internal static byte[] Profile10Macro5;

		internal static byte[] Profile10Macro6;

		internal static byte[] Profile10Macro7;

		internal static byte[] Profile10Macro8;

		internal static byte[] Profile10Macro9;

		internal static byte[] Profile10Macro10;

		internal static byte[] Profile10Macro11;

		internal static byte[] Profile10Macro12;

		internal static byte[] Profile10Macro13;

		internal static byte[] Profile10Macro14;

		internal static byte[] Profile10Macro15;

		internal static byte[] Profile10Macro16;

		internal static byte[] Profile10Macro17;

		internal static byte[] Profile10Macro18;

		internal static byte[] Profile10Macro19;

		internal static byte[] Profile10Macro20;
	}
}
