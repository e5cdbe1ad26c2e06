/*
 * STAND-IN for the maker's log library Slp6log.dll that the Office add-ins write through.
 * Each call appends one readable line to the stand-ins' log file (SLP_STUB_LOG, else
 * SlpStub.log in the temp folder), the same file the user32 stand-in writes to.
 * Built as libSlp6log.so; the add-ins' .config dllmaps point "Slp6log.dll" at it.
 * Strings arrive as UTF-16; a bool is a 4-byte int.
 */
#include <stdio.h>
#include <stdlib.h>
#include <stdint.h>

static FILE *open_log(void)
{
	char path[1024];
	const char *env = getenv("SLP_STUB_LOG");
	const char *tmp = getenv("TMPDIR");
	if (env && *env) snprintf(path, sizeof path, "%s", env);
	else snprintf(path, sizeof path, "%s/SlpStub.log", tmp && *tmp ? tmp : "/tmp");
	return fopen(path, "a");
}

static void put(FILE *f, const uint16_t *w)
{
	for (size_t i = 0; w && w[i]; i++) fputc(w[i] < 0x80 ? (int)w[i] : '?', f);
}

static int info(const char *who, const uint16_t *message)
{
	FILE *f = open_log();
	if (!f) return 0;
	fprintf(f, "Slp6log %s_INFO ", who);
	put(f, message);
	fputc('\n', f);
	fclose(f);
	return 1;
}

int SlpOutputLog_EXCEL_INFO(const uint16_t *message) { return info("EXCEL", message); }
int SlpOutputLog_WORD_INFO(const uint16_t *message) { return info("WORD", message); }
int SlpOutputLog_ACCESS_INFO(const uint16_t *message) { return info("ACCESS", message); }

int SlpOutputLog_ERR_RegCheck(int softwareId, const uint16_t *message, const uint16_t *sub, const uint16_t *file,
	int line, int errorCode, int isSystem, int isFatal, int isLast)
{
	FILE *f = open_log();
	if (!f) return 0;
	fprintf(f, "Slp6log ERR software=%d ", softwareId);
	put(f, message);
	fputs(" sub=", f);
	put(f, sub);
	fputs(" file=", f);
	put(f, file);
	fprintf(f, " line=%d error=%d system=%d fatal=%d last=%d\n", line, errorCode, isSystem, isFatal, isLast);
	fclose(f);
	return 1;
}
