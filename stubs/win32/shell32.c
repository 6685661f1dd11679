/* Stand-in for Windows shell32.dll: only what the program calls on Linux. There is no Explorer
   to tell that file associations changed, so the notification is dropped. */
void SHChangeNotify(int eventId, unsigned int flags, void *item1, void *item2) { }
