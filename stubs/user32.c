/* Stand-in for Windows' user32.dll, built as libuser32.so for Mono's X11 driver, where a form's
   Handle is its X window id. Only GetWindowPlacement, which FormPlacementSetting imports. */
#include <X11/Xlib.h>

typedef struct
{
	int length, flags, showCmd;
	int ptMinPosition_x, ptMinPosition_y, ptMaxPosition_x, ptMaxPosition_y;
	int rcNormalPosition_left, rcNormalPosition_top, rcNormalPosition_right, rcNormalPosition_bottom;
} WINDOWPLACEMENT;

int GetWindowPlacement(Window hwnd, WINDOWPLACEMENT *placement)
{
	Display *display = XOpenDisplay(NULL);
	XWindowAttributes attributes;
	Window child;
	int x, y, ok;

	if (display == NULL)
		return 0;
	ok = XGetWindowAttributes(display, hwnd, &attributes)
		&& XTranslateCoordinates(display, hwnd, attributes.root, 0, 0, &x, &y, &child);
	if (ok)
	{
		/* As in a Win32 RECT, right and bottom lie just past the window. */
		placement->rcNormalPosition_left = x;
		placement->rcNormalPosition_top = y;
		placement->rcNormalPosition_right = x + attributes.width;
		placement->rcNormalPosition_bottom = y + attributes.height;
	}
	XCloseDisplay(display);
	return ok;
}
