/* Stand-in for Windows user32.dll: only what the program calls on Linux, where Mono's windows are
   not Win32 windows.
   GetDialogBaseUnits: the dialog base units of the default dialog font, 8 x 16 pixels (width in
   the low word, height in the high word), which the layout code scales by.
   SendMessage (WM_SETREDRAW, WM_SETICON), GetSystemMenu, EnableMenuItem: redraw switching, window
   icons and the system menu's Close item have no effect here; they answer 0.
   LockWindowUpdate, DestroyIcon: painting locks and icon handles belong to the Windows window
   manager; they succeed without effect. WindowFromPoint finds no native window (the caller then
   looks through its own controls). */
typedef struct { int x, y; } POINT;

int GetDialogBaseUnits(void)
{
    return (16 << 16) | 8;
}

long SendMessage(void *hWnd, unsigned int msg, long wParam, long lParam)
{
    return 0;
}

int GetSystemMenu(void *hWnd, int bRevert)
{
    return 0;
}

int EnableMenuItem(int hMenu, int uIDEnableItem, int uEnable)
{
    return 0;
}

int LockWindowUpdate(void *hwnd) { return 1; }
int DestroyIcon(void *hicon) { return 1; }
void *WindowFromPoint(POINT point) { return 0; }
