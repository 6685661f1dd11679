/* Stand-in for Windows kernel32.dll: only what the program calls on Linux. The memory status
   comes from sysinfo(); the working set is managed by the Linux kernel, so trimming it succeeds
   without effect. */
#include <sys/sysinfo.h>

typedef struct {
    unsigned int Length, MemoryLoad, TotalPhysical, AvailablePhysical,
                 TotalPageFile, AvailablePageFile, TotalVirtual, AvailableVirtual;
} MEMORYSTATUS;

static unsigned int clamp(unsigned long long v) { return v > 0xFFFFFFFFULL ? 0xFFFFFFFFU : (unsigned int)v; }

void GlobalMemoryStatus(MEMORYSTATUS *stat)
{
    struct sysinfo si;
    if (sysinfo(&si) != 0) return;
    unsigned long long unit = si.mem_unit, total = si.totalram * unit, avail = (si.freeram + si.bufferram) * unit;
    unsigned long long swapTotal = si.totalswap * unit, swapFree = si.freeswap * unit;
    stat->Length = sizeof(MEMORYSTATUS);
    stat->MemoryLoad = total ? (unsigned int)(100 - avail * 100 / total) : 0;
    stat->TotalPhysical = clamp(total);
    stat->AvailablePhysical = clamp(avail);
    stat->TotalPageFile = clamp(total + swapTotal);
    stat->AvailablePageFile = clamp(avail + swapFree);
    stat->TotalVirtual = 0x7FFE0000U;            /* a 32-bit process's user address space */
    stat->AvailableVirtual = 0x7FFE0000U;
}

int SetProcessWorkingSetSize(void *process, long minimum, long maximum) { return 1; }
