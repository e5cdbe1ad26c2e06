/*
 * STAND-IN for the Windows user32.dll functions the Office add-ins and SlpRtComm call
 * (PostMessage, FindWindow, SetForegroundWindow, ShowWindowAsync, IsIconic). There are no
 * Windows windows here: each call appends one readable line to the stand-ins' log file
 * (SLP_STUB_LOG, else SlpStub.log in the temp folder) and answers as a window that is there
 * and not minimized would. Built as libSlpUser32.so; the programs' .config dllmaps point
 * "user32.dll" at it. Strings arrive as UTF-16.
 */
#include <stdio.h>
#include <stdlib.h>
#include <stdint.h>

static void log_line(const char *fmt, const void *a, long b, long c, long d)
{
	char path[1024];
	const char *env = getenv("SLP_STUB_LOG");
	const char *tmp = getenv("TMPDIR");
	if (env && *env) snprintf(path, sizeof path, "%s", env);
	else snprintf(path, sizeof path, "%s/SlpStub.log", tmp && *tmp ? tmp : "/tmp");
	FILE *f = fopen(path, "a");
	if (!f) return;
	fprintf(f, fmt, a, b, c, d);
	fputc('\n', f);
	fclose(f);
}

static void ascii(const uint16_t *w, char *out, size_t n)
{
	size_t i = 0;
	while (w && w[i] && i + 1 < n) { out[i] = w[i] < 0x80 ? (char)w[i] : '?'; i++; }
	out[i] = 0;
}

int PostMessage(void *hwnd, unsigned msg, long wParam, long lParam)
{
	log_line("user32 PostMessage hWnd=%p Msg=0x%lX wParam=%ld lParam=%ld", hwnd, (long)msg, wParam, lParam);
	return 1;
}

void *FindWindow(const uint16_t *cls, const uint16_t *name)
{
	char c[256], n[256], line[600];
	ascii(cls, c, sizeof c);
	ascii(name, n, sizeof n);
	snprintf(line, sizeof line, "user32 FindWindow class=%s name=%s", c, n);
	log_line("%s", line, 0, 0, 0);
	return NULL;
}

int SetForegroundWindow(void *hwnd)
{
	log_line("user32 SetForegroundWindow hWnd=%p", hwnd, 0, 0, 0);
	return 1;
}

int ShowWindowAsync(void *hwnd, int cmd)
{
	log_line("user32 ShowWindowAsync hWnd=%p nCmdShow=%ld", hwnd, cmd, 0, 0);
	return 1;
}

int IsIconic(void *hwnd)
{
	log_line("user32 IsIconic hWnd=%p", hwnd, 0, 0, 0);
	return 0;
}
