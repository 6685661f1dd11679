/* Stand-in for Windows ole32.dll: only what the program calls on Linux. COM security has no
   meaning without COM, so CoInitializeSecurity reports success (S_OK). */
int CoInitializeSecurity(void *pSecDesc, int cAuthSvc, void *asAuthSvc, void *pReserved1,
                         int dwAuthnLevel, int dwImpLevel, void *pAuthList, int dwCapabilities,
                         void *pReserved3)
{
    return 0;
}
