/* Stand-in for Windows' user32.dll: only OemToCharBuffA, which converts each byte from the
   OEM code page 437 to the ANSI code page 1252 with iconv; a byte with no counterpart
   becomes '?'. src and dst may be the same buffer. */
#include <iconv.h>

int OemToCharBuffA(const char *src, char *dst, unsigned int len)
{
	iconv_t cd = iconv_open("CP1252", "CP437");
	if (cd == (iconv_t)-1)
		return 0;
	for (unsigned int i = 0; i < len; i++) {
		char in = src[i], out;
		char *pin = &in, *pout = &out;
		size_t nin = 1, nout = 1;
		dst[i] = iconv(cd, &pin, &nin, &pout, &nout) == (size_t)-1 ? '?' : out;
	}
	iconv_close(cd);
	return 1;
}
