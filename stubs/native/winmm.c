/* Stand-in for winmm.dll, the sound device: PlaySound writes the name of the file it was asked
 * to play to standard error and answers success. See README.md. */
#include <stdint.h>
#include <stdio.h>

int64_t PlaySound(const char *lpszName, void *hModule, int32_t dwFlags)
{
	fprintf(stderr, "PlaySound: %s\n", lpszName ? lpszName : "");
	return 1;
}
