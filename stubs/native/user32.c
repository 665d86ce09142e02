/* Stands for user32.dll (Windows window manager), the calls the forms make: there are no native
 * windows, menus, carets or device contexts under Mono, so each gives the neutral answer of a
 * window without them: GetWindowLong 0, SetWindowLong 0 (the old value), SetWindowPos 1, no system
 * menu (NULL), EnableMenuItem -1 (no such item), HideCaret 0 (no caret), GetWindowDC NULL (no DC),
 * ReleaseDC 0, keybd_event sends nothing. */
#include <stdint.h>

int GetWindowLong(void *hwnd, int index) { (void)hwnd; (void)index; return 0; }
int SetWindowLong(void *hwnd, int index, int value) { (void)hwnd; (void)index; (void)value; return 0; }
int SetWindowPos(void *hwnd, void *after, int x, int y, int cx, int cy, int flags)
{ (void)hwnd; (void)after; (void)x; (void)y; (void)cx; (void)cy; (void)flags; return 1; }
void *GetSystemMenu(void *hwnd, int revert) { (void)hwnd; (void)revert; return 0; }
int EnableMenuItem(void *menu, unsigned id, unsigned enable) { (void)menu; (void)id; (void)enable; return -1; }
int HideCaret(void *hwnd) { (void)hwnd; return 0; }
void *GetWindowDC(void *hwnd) { (void)hwnd; return 0; }
int ReleaseDC(void *hwnd, void *hdc) { (void)hwnd; (void)hdc; return 0; }
void keybd_event(unsigned char vk, unsigned char scan, unsigned flags, intptr_t extra) { (void)vk; (void)scan; (void)flags; (void)extra; }
