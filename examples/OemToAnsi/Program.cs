using System;
using System.Globalization;
using Advantage.Data.Provider;

// Prints the ANSI characters for the OEM byte values given in hex: 41 80 E1 gives AÇß.
char[] oemToAnsi = new OemConverter().OemToAnsi;
foreach (string arg in args)
	Console.Write(oemToAnsi[byte.Parse(arg, NumberStyles.HexNumber)]);
Console.WriteLine();
