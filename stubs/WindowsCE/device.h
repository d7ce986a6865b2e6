/*
 * Shared by the coredll and JVSystem stand-ins: the device's file system lies under one folder of this
 * machine, JV_DEVICE_ROOT, or else the Device folder beside these libraries (beside the program).
 * Device paths such as \Flash\x map to <root>/Flash/x; paths of this machine stay as they are.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>

static const char *device_root(void)
{
	static char root[4096];
	const char *env = getenv("JV_DEVICE_ROOT");
	Dl_info info;
	if (env && env[0])
		snprintf(root, sizeof root, "%s", env);
	else if (dladdr((void *)device_root, &info) && strrchr(info.dli_fname, '/'))
		snprintf(root, sizeof root, "%.*s/Device", (int)(strrchr(info.dli_fname, '/') - info.dli_fname), info.dli_fname);
	else
		snprintf(root, sizeof root, "Device");
	mkdir(root, 0777);
	return root;
}

static void device_path(char *out, size_t size, const char *path)
{
	char *p;
	if (path[0] == '\\')
		snprintf(out, size, "%s%s", device_root(), path);
	else
		snprintf(out, size, "%s", path);
	for (p = out; *p; p++)
		if (*p == '\\')
			*p = '/';
}

/* Creates every missing folder above path. */
static void make_parents(const char *path)
{
	char dir[4096];
	char *p;
	snprintf(dir, sizeof dir, "%s", path);
	for (p = dir + 1; *p; p++)
		if (*p == '/') {
			*p = 0;
			mkdir(dir, 0777);
			*p = '/';
		}
}

/* Appends one line to <root>/<file>, the stand-in's record of what the device was asked to do. */
static void device_log(const char *file, const char *line)
{
	char path[4096];
	FILE *f;
	snprintf(path, sizeof path, "%s/%s", device_root(), file);
	f = fopen(path, "a");
	if (f) {
		fprintf(f, "%s\n", line);
		fclose(f);
	}
}
