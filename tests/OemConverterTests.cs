/*
 * Checks that the OemToAnsi table has 256 entries, maps 0 to 127 to themselves, and maps sample
 * high bytes to accented letters.
 */
using Advantage.Data.Provider;
using Xunit;

public class OemConverterTests
{
	[Fact]
	public void TableTranslatesOemBytesToAnsi()
	{
		char[] table = new OemConverter().OemToAnsi;

		Assert.Equal(256, table.Length);
		for (int x = 0; x < 128; x++)
			Assert.Equal((char)x, table[x]);
		Assert.Equal('Ç', table[0x80]);
		Assert.Equal('ß', table[0xE1]);
		Assert.Equal('£', table[0x9C]);
	}
}
