/* Stand-in for Windows wininet.dll: only what the program calls on Linux. The connected state is
   that of the network interfaces: connected (by LAN) when one besides the loopback is up. */
#include <ifaddrs.h>
#include <net/if.h>

#define INTERNET_CONNECTION_LAN 0x02

int InternetGetConnectedState(int *description, int reserved)
{
    struct ifaddrs *list, *i;
    int up = 0;
    if (description) *description = 0;
    if (getifaddrs(&list) != 0) return 0;
    for (i = list; i; i = i->ifa_next)
        if ((i->ifa_flags & IFF_UP) && (i->ifa_flags & IFF_RUNNING) && !(i->ifa_flags & IFF_LOOPBACK))
            up = 1;
    freeifaddrs(list);
    if (up && description) *description = INTERNET_CONNECTION_LAN;
    return up;
}
