/* Stand-in for Windows winhttp.dll: only what the program calls on Linux. There are no Internet
   Explorer proxy settings of the user here, so reading them fails; the program then opens no
   proxy session and connects directly. */
int WinHttpGetIEProxyConfigForCurrentUser(void *proxyConfig) { return 0; }
