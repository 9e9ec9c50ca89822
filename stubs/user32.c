/*
 * Stand-in for user32 (part of the Windows host, not in Mono): the three calls the launcher
 * makes. Built by the launcher's project into user32.dll beside SteamLauncher.exe, where Mono
 * looks first.
 *  - EnumDisplaySettings lists the display modes of the X display the launcher runs on: mode 0 is
 *    the screen's size, the next ones the sizes XRandR lists for it. As in user32, the caller
 *    sets dmSize; a structure too small for the fields written here is refused.
 *  - GetSystemMenu / RemoveMenu: windows under Mono have no system menu, so nothing is removed.
 */
#include <X11/Xlib.h>
#include <X11/extensions/Xrandr.h>
#include <string.h>

/* DEVMODE の位置 (displaysetting.cs) */
#define DM_SIZE_OFFSET 36
#define DM_BITSPERPEL_OFFSET 104
#define DM_PELSWIDTH_OFFSET 108
#define DM_PELSHEIGHT_OFFSET 112

int EnumDisplaySettings(const char *device_name, int mode_num, char *dev_mode)
{
	short size;
	memcpy(&size, dev_mode + DM_SIZE_OFFSET, sizeof(short));
	if (size < DM_PELSHEIGHT_OFFSET + (int)sizeof(int)) {
		return 0;
	}

	Display *display = XOpenDisplay(NULL);
	if (display == NULL || mode_num < 0) {
		if (display != NULL) {
			XCloseDisplay(display);
		}
		return 0;
	}

	int screen = DefaultScreen(display);
	int depth = DefaultDepth(display, screen);
	int width = DisplayWidth(display, screen);
	int height = DisplayHeight(display, screen);
	int found = 1;

	if (mode_num > 0) {
		int size_num = 0;
		XRRScreenSize *sizes = XRRSizes(display, screen, &size_num);
		if (mode_num <= size_num) {
			width = sizes[mode_num - 1].width;
			height = sizes[mode_num - 1].height;
		} else {
			found = 0;
		}
	}
	XCloseDisplay(display);

	if (found) {
		/* Windows では 24bit の画面も 32bit と報告される */
		int bits = (depth == 24 || depth == 32) ? 32 : depth;
		memcpy(dev_mode + DM_BITSPERPEL_OFFSET, &bits, sizeof(int));
		memcpy(dev_mode + DM_PELSWIDTH_OFFSET, &width, sizeof(int));
		memcpy(dev_mode + DM_PELSHEIGHT_OFFSET, &height, sizeof(int));
	}
	return found;
}

void *GetSystemMenu(void *window, unsigned int revert)
{
	return window;
}

unsigned int RemoveMenu(void *menu, unsigned int position, unsigned int flags)
{
	return 1;
}
