/* Stand-in for Windows winmm.dll: only what the program calls on Linux. The start-up sound is
   not played (0: not played); callers go on without it. */
int PlaySound(const void *sound, void *module, unsigned int flags) { return 0; }
