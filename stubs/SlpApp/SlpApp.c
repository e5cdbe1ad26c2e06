/*
 * STAND-IN for SlpApp, the Smart Label app the Office add-ins hand the selection to. It is another
 * program: this one only stays running, so that the add-ins find a process named SlpApp. What it
 * is sent (WM_USER through PostMessage) is logged by the user32 stand-in.
 */
#include <unistd.h>

int main(void)
{
	for (;;) pause();
}
