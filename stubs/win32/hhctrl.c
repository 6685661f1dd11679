/* Stand-in for Windows hhctrl.ocx (the HTML Help viewer): only what the program calls on Linux.
   There is no viewer here and no compiled help file ships, so no help window opens: every call
   answers 0 (no window), as the viewer does for a help file it can't open. */
int HtmlHelpW(void *caller, const void *file, unsigned int command, void *data) { return 0; }
