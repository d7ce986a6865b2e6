/*
 * Stand-in for coredll.dll, the Windows CE system library, with the functions the device manager calls.
 * Built into libcoredll.so; Mono finds it beside the program (CoreDll.dll and Coredll.dll through the
 * dllmap in JVDeviceManager.exe.config). Strings arrive as UTF-8, BOOL is a 4-byte int. File-system
 * paths are mapped under the device root (device.h); set-time and reboot requests are recorded in
 * <root>/coredll.log instead of touching this machine.
 */
#include "device.h"
#include <stdint.h>
#include <fcntl.h>
#include <unistd.h>
#include <sys/file.h>
#include <sys/statvfs.h>
#include <sys/sysinfo.h>

#define ERROR_ALREADY_EXISTS 183

/* A named mutex is a lock on <root>/<name>.mutex, held until the process ends. */
void *CreateMutex(void *attributes, int initialOwner, const char *name)
{
	char path[4096];
	int fd;
	snprintf(path, sizeof path, "%s/%s.mutex", device_root(), name ? name : "");
	fd = open(path, O_RDWR | O_CREAT, 0666);
	if (fd < 0)
		return NULL;
	errno = flock(fd, LOCK_EX | LOCK_NB) == 0 ? 0 : ERROR_ALREADY_EXISTS;
	return (void *)(intptr_t)(fd + 1);
}

/* There is no window list to search here. */
void *FindWindow(const char *className, const char *windowName)
{
	return NULL;
}

int GetDiskFreeSpaceEx(const char *directory, int64_t *available, int64_t *total, int64_t *free)
{
	char path[4096];
	struct statvfs s;
	device_path(path, sizeof path, directory);
	if (statvfs(path, &s) != 0)
		return 0;
	*available = (int64_t)s.f_bavail * s.f_frsize;
	*total = (int64_t)s.f_blocks * s.f_frsize;
	*free = (int64_t)s.f_bfree * s.f_frsize;
	return 1;
}

typedef struct {
	uint32_t dwLength, dwMemoryLoad, dwTotalPhys, dwAvailPhys, dwTotalPageFile, dwAvailPageFile, dwTotalVirtual, dwAvailVirtual;
} MEMORYSTATUS;

static uint32_t clamp32(unsigned long long value)
{
	return value > 0xFFFFFFFFull ? 0xFFFFFFFFu : (uint32_t)value;
}

/* The fields are 32 bits wide: memory past 4 GiB is scaled down, keeping the share that is free. */
void GlobalMemoryStatus(MEMORYSTATUS *status)
{
	struct sysinfo s;
	unsigned long long total, avail;
	double scale;
	sysinfo(&s);
	total = (unsigned long long)s.totalram * s.mem_unit;
	avail = (unsigned long long)s.freeram * s.mem_unit;
	scale = total > 0xFFFFFFFFull ? (double)0xFFFFFFFFu / total : 1.0;
	status->dwLength = sizeof *status;
	status->dwMemoryLoad = total ? (uint32_t)(100 - avail * 100 / total) : 0;
	status->dwTotalPhys = (uint32_t)(total * scale);
	status->dwAvailPhys = (uint32_t)(avail * scale);
	status->dwTotalPageFile = clamp32((unsigned long long)s.totalswap * s.mem_unit);
	status->dwAvailPageFile = clamp32((unsigned long long)s.freeswap * s.mem_unit);
	status->dwTotalVirtual = 0xFFFFFFFFu;
	status->dwAvailVirtual = 0xFFFFFFFFu;
}

/* All memory of this machine counts as program memory; none is object store. */
int GetSystemMemoryDivision(uint32_t *storePages, uint32_t *ramPages, uint32_t *pageSize)
{
	struct sysinfo s;
	sysinfo(&s);
	*pageSize = (uint32_t)sysconf(_SC_PAGESIZE);
	*storePages = 0;
	*ramPages = clamp32((unsigned long long)s.totalram * s.mem_unit / *pageSize);
	return 1;
}

typedef struct {
	uint16_t wYear, wMonth, wDayOfWeek, wDay, wHour, wMinute, wSecond, wMilliseconds;
} SYSTEMTIME;

uint32_t SetSystemTime(const SYSTEMTIME *time)
{
	char line[64];
	snprintf(line, sizeof line, "SetSystemTime %04u-%02u-%02u %02u:%02u:%02u UTC", time->wYear, time->wMonth, time->wDay,
		time->wHour, time->wMinute, time->wSecond);
	device_log("coredll.log", line);
	return 1;
}

#define IOCTL_HAL_REBOOT 0x0101003C

uint32_t KernelIoControl(uint32_t code, void *in, uint32_t inSize, void *out, uint32_t outSize, uint32_t *returned)
{
	if (code != IOCTL_HAL_REBOOT)
		return 0;
	device_log("coredll.log", "KernelIoControl IOCTL_HAL_REBOOT");
	return 1;
}

/* No system parameter (platform type, fonts) is known here. */
int SystemParametersInfo(uint32_t action, uint32_t param, void *value, uint32_t winIni)
{
	return 0;
}

/* There is no shell icon to hand out; the caller falls back to its own file icon. */
void *SHGetFileInfo(const char *path, uint32_t attributes, void *info, uint32_t size, uint32_t flags)
{
	return NULL;
}

/* Key injection belongs to the device's keypad and rotary encoder, which are not here. */
void keybd_event(uint8_t vk, uint8_t scan, int flags, int extra)
{
}

#define CSIDL_PROGRAMS 0x0002
#define CSIDL_WINDOWS 0x0024

/* Answers the mapped folder of this machine, creating it as the device image has it. */
int SHGetSpecialFolderPath(void *owner, char *path, int folder, int create)
{
	const char *device;
	if (folder == CSIDL_PROGRAMS)
		device = "\\Windows\\Programs";
	else if (folder == CSIDL_WINDOWS)
		device = "\\Windows";
	else
		return 0;
	device_path(path, 255, device);
	make_parents(path);
	mkdir(path, 0777);
	return 1;
}

/* A Windows CE shortcut file holds "<length>#<target>". */
int SHCreateShortcut(const char *shortcut, const char *target)
{
	char path[4096];
	FILE *f;
	device_path(path, sizeof path, shortcut);
	make_parents(path);
	f = fopen(path, "w");
	if (!f)
		return 0;
	fprintf(f, "%d#%s", (int)strlen(target), target);
	fclose(f);
	return 1;
}
