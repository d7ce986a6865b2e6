/*
 * Stand-in for JVSystem.dll, the device's own system library, with the functions the device manager
 * calls. Built into libJVSystem.so, found by Mono beside the program. The device state it keeps
 * (brightness, contrast, FTP password, rotary-encoder times) lives in <root>/JVSystem.txt (device.h),
 * so a later start sees what an earlier one set. The password starts as "admin".
 */
#include "device.h"

typedef struct {
	int brightness, contrast;
	int rotary[5];
	char password[256];
} STATE;

static void load(STATE *s)
{
	char path[4096];
	FILE *f;
	memset(s, 0, sizeof *s);
	strcpy(s->password, "admin");
	snprintf(path, sizeof path, "%s/JVSystem.txt", device_root());
	f = fopen(path, "r");
	if (f) {
		if (fscanf(f, "%d %d %d %d %d %d %d\n", &s->brightness, &s->contrast, &s->rotary[0], &s->rotary[1],
			&s->rotary[2], &s->rotary[3], &s->rotary[4]) == 7 && fgets(s->password, sizeof s->password, f))
			s->password[strcspn(s->password, "\n")] = 0;
		fclose(f);
	}
}

static int save(const STATE *s)
{
	char path[4096];
	FILE *f;
	snprintf(path, sizeof path, "%s/JVSystem.txt", device_root());
	f = fopen(path, "w");
	if (!f)
		return 0;
	fprintf(f, "%d %d %d %d %d %d %d\n%s\n", s->brightness, s->contrast, s->rotary[0], s->rotary[1], s->rotary[2],
		s->rotary[3], s->rotary[4], s->password);
	fclose(f);
	return 1;
}

/* Window subclassing feeds the rotary encoder's speed; there is no encoder here. */
void Subclass(void *window, void *messageWindow)
{
}

void Unsubclass(void *window)
{
}

int SetBrightness(int brightness)
{
	STATE s;
	load(&s);
	s.brightness = brightness;
	return save(&s);
}

int SetContrast(int contrast)
{
	STATE s;
	load(&s);
	s.contrast = contrast;
	return save(&s);
}

int SetRotaryEncoderTime(int level, int time)
{
	STATE s;
	if (level < 1 || level > 5)
		return 0;
	load(&s);
	s.rotary[level - 1] = time;
	return save(&s);
}

/* The FTP password changes only when the old one matches. */
int SetJVPassword(const char *newPassword, const char *oldPassword)
{
	STATE s;
	load(&s);
	if (strcmp(s.password, oldPassword ? oldPassword : "") != 0)
		return 0;
	snprintf(s.password, sizeof s.password, "%s", newPassword ? newPassword : "");
	return save(&s);
}

/* Rebinding the network adapter takes the new TCP/IP settings into use; this machine's network stays. */
int RebindAdapter(void)
{
	device_log("JVSystem.log", "RebindAdapter");
	return 1;
}

/* Mono's registry is written through at once, so flushing it to the device's flash has nothing to do. */
int SaveRegistry(unsigned int rootKey)
{
	return 1;
}

int MyDllRegisterServer(const char *fileName)
{
	char line[4200];
	snprintf(line, sizeof line, "MyDllRegisterServer %s", fileName ? fileName : "");
	device_log("JVSystem.log", line);
	return 1;
}
