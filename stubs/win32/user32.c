/* Stand-in for Windows user32.dll: only what the program calls on Linux. Window painting locks,
   icon handles and window lookup by point belong to the Windows window manager; under Mono's
   X11 windows they have no counterpart, so the calls succeed without effect. WindowFromPoint
   finds no native window (the caller then looks through its own controls). */
typedef struct { int x, y; } POINT;

int LockWindowUpdate(void *hwnd) { return 1; }
int DestroyIcon(void *hicon) { return 1; }
void *WindowFromPoint(POINT point) { return 0; }
