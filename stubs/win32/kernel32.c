/* Stand-in for Windows kernel32.dll: only what the program calls on Linux. The memory status
   comes from sysinfo() and /proc/meminfo; the working set is managed by the Linux kernel, so
   trimming it succeeds without effect. */
#include <stdio.h>
#include <sys/sysinfo.h>

typedef struct {
    unsigned int Length, MemoryLoad;
    unsigned long long TotalPhysical, AvailablePhysical, TotalPageFile, AvailablePageFile,
                       TotalVirtual, AvailableVirtual, AvailableExtendedVirtual;
} MEMORYSTATUSEX;

int GlobalMemoryStatusEx(MEMORYSTATUSEX *stat)
{
    struct sysinfo si;
    if (sysinfo(&si) != 0) return 0;
    unsigned long long unit = si.mem_unit, total = si.totalram * unit, avail = (si.freeram + si.bufferram) * unit;
    unsigned long long swapTotal = si.totalswap * unit, swapFree = si.freeswap * unit, kb;
    /* Like Windows, count the file cache the kernel can give back as available. */
    char line[128];
    FILE *f = fopen("/proc/meminfo", "r");
    if (f) {
        while (fgets(line, sizeof line, f))
            if (sscanf(line, "MemAvailable: %llu kB", &kb) == 1) { avail = kb * 1024; break; }
        fclose(f);
    }
    if (avail > total) avail = total;
    stat->MemoryLoad = total ? (unsigned int)(100 - avail * 100 / total) : 0;
    stat->TotalPhysical = total;
    stat->AvailablePhysical = avail;
    stat->TotalPageFile = total + swapTotal;
    stat->AvailablePageFile = avail + swapFree;
    stat->TotalVirtual = 0x7FFFFFFE0000ULL;     /* a 64-bit process's user address space */
    stat->AvailableVirtual = 0x7FFFFFFE0000ULL;
    stat->AvailableExtendedVirtual = 0;
    return 1;
}

int SetProcessWorkingSetSize(void *process, long minimum, long maximum) { return 1; }
