using System.Runtime.InteropServices;

namespace Advantage.Data.Provider
{
	/// <summary>
	/// This class provides the conversion from the OEM code page
	/// (used internally by ACE) to another code page, currently only ANSI.
	/// </summary>
	internal class OemConverter
	{
		/// <summary>
		/// Indexed by OEM byte value 0-255; each entry is the ANSI character for that byte, filled
		/// once in the constructor.
		/// </summary>
		char[] macOemToAnsi;

		/// <summary>
		/// WIN32 version of the OemToChar API.  Used on the Windows platform.
		/// </summary>
		[DllImport("user32.dll", CharSet=CharSet.Ansi)]
		internal static extern int OemToCharBuffA(byte[] lpszSrc, [In, Out] byte[] lpszDst, uint dwLen);

		/// <summary>
		/// Sets up the OEM to ANSI conversion array.
		/// </summary>
		public OemConverter()
		{
			byte[] bytes1;
			char[] chars1;

			bytes1 = new byte[256];
			chars1 = new char[256];
			for (int x= 0; x < 256; x++)
				bytes1[x] = (byte)x;

			// Converts in place, same buffer as source and destination, so each slot x ends up
			// holding the ANSI byte for OEM byte x.
			OemToCharBuffA(bytes1, bytes1, 256);

			// Byte-to-char cast widens without a code page, keeping the ANSI value as-is.
			for (int x = 0; x < 256; x++)
				chars1[x] = (char)bytes1[x];

			macOemToAnsi = chars1;
		}


		/// <summary>
		/// Returns an OEM -> Ansi translation array.  1-1 byte for byte conversion.
		/// </summary>
		public char[] OemToAnsi
		{
			get { return macOemToAnsi; }
		}

	}
}
