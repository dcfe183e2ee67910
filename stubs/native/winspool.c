/* Stand-in for winspool.drv, the print spooler: the printers and printer drivers are listed in
 * the text file named by $PSN_PRINTERS_FILE, read again on every call; no file, no printers.
 * Lines:
 *   Printer=<printer name>|<port name>|<driver name>
 *   Driver=<driver name>|<driver path>|<dependent file>,<dependent file>...
 * Other lines are ignored. Paths are absolute or relative to the file's folder; they are given
 * as the spooler gives them, with '\' separators (MONO_IOMAP=all finds them). See README.md. */
#include <libgen.h>
#include <limits.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef struct {
	char *pServerName;
	char *pPrinterName;
	char *pShareName;
	char *pPortName;
	char *pDriverName;
	char *pComment;
	char *pLocation;
	void *pDevMode;
	char *pSepFile;
	char *pPrintProcessor;
	char *pDatatype;
	char *pParameters;
	void *pSecurityDescriptor;
	uint32_t Attributes;
	uint32_t Priority;
	uint32_t DefaultPriority;
	uint32_t StartTime;
	uint32_t UntilTime;
	uint32_t Status;
	uint32_t cJobs;
	uint32_t AveragePPM;
} PRINTER_INFO_2;

typedef struct {
	uint32_t cVersion;
	char *pName;
	char *pEnvironment;
	char *pDriverPath;
	char *pDataFile;
	char *pConfigFile;
	char *pHelpFile;
	char *pDependentFiles;
	char *pMonitorName;
	char *pDefaultDataType;
} DRIVER_INFO_3;

/* one line of the file: its kind and its three fields; for a driver, the paths made whole and
 * the dependent files as a list of strings ended by an empty one, as the spooler gives them */
typedef struct {
	int isDriver;
	char *field[3];
	size_t filesSize;
} ENTRY;

/* a path relative to dir made absolute, with '\' separators */
static char *windows_path(const char *dir, const char *path)
{
	char *whole = malloc(strlen(dir) + strlen(path) + 2);
	char *p;
	if (path[0] == '/') {
		strcpy(whole, path);
	} else {
		sprintf(whole, "%s/%s", dir, path);
	}
	for (p = whole; *p; p++) {
		if (*p == '/') {
			*p = '\\';
		}
	}
	return whole;
}

/* the dependent files "a,b" as "a\0b\0\0", each path made whole */
static char *file_list(const char *dir, char *files, size_t *size)
{
	char *list = calloc(1, 1);
	char *name, *rest;
	*size = 1;
	for (name = strtok_r(files, ",", &rest); name != NULL; name = strtok_r(NULL, ",", &rest)) {
		char *path = windows_path(dir, name);
		size_t len = strlen(path) + 1;
		list = realloc(list, *size + len);
		memcpy(list + *size - 1, path, len);
		*size += len;
		list[*size - 1] = '\0';
		free(path);
	}
	return list;
}

/* the entries of the file; their count, 0 when there is no file */
static int read_entries(ENTRY **entries)
{
	const char *file = getenv("PSN_PRINTERS_FILE");
	char whole[PATH_MAX];
	char line[2048];
	char *dir;
	FILE *fp;
	int count = 0;

	*entries = NULL;
	if (file == NULL || realpath(file, whole) == NULL || (fp = fopen(whole, "r")) == NULL) {
		return 0;
	}
	dir = dirname(whole);
	while (fgets(line, sizeof(line), fp) != NULL) {
		char *value = strchr(line, '=');
		ENTRY *e;
		int i;
		if (value == NULL) {
			continue;
		}
		*value++ = '\0';
		value[strcspn(value, "\r\n")] = '\0';
		if (strcmp(line, "Printer") != 0 && strcmp(line, "Driver") != 0) {
			continue;
		}
		*entries = realloc(*entries, (count + 1) * sizeof(ENTRY));
		e = &(*entries)[count++];
		e->isDriver = strcmp(line, "Driver") == 0;
		for (i = 0; i < 3; i++) {
			char *bar = value ? strchr(value, '|') : NULL;
			if (bar) {
				*bar = '\0';
			}
			e->field[i] = strdup(value ? value : "");
			value = bar ? bar + 1 : NULL;
		}
		e->filesSize = 0;
		if (e->isDriver) {
			char *path = windows_path(dir, e->field[1]);
			char *files = file_list(dir, e->field[2], &e->filesSize);
			free(e->field[1]);
			free(e->field[2]);
			e->field[1] = path;
			e->field[2] = files;
		}
	}
	fclose(fp);
	return count;
}

static void free_entries(ENTRY *entries, int count)
{
	int i;
	for (i = 0; i < count; i++) {
		free(entries[i].field[0]);
		free(entries[i].field[1]);
		free(entries[i].field[2]);
	}
	free(entries);
}

/* copies size bytes of s to the string area at *end, and moves *end past them */
static char *put(char **end, const char *s, size_t size)
{
	char *at = *end;
	memcpy(at, s, size);
	*end += size;
	return at;
}

/* Local printers at level 2 (the only level the program asks for): the structures first, their
 * strings after them. A buffer that is too small gets nothing, and FALSE with the size needed. */
int EnumPrinters(int32_t Flags, const char *Name, int32_t Level, void *pPrinterEnum, int32_t cbBuf,
	int32_t *pcbNeeded, int32_t *pcReturned)
{
	ENTRY *entries;
	int count = read_entries(&entries);
	int printers = 0;
	size_t needed = 0;
	PRINTER_INFO_2 *info = pPrinterEnum;
	char *end;
	int i, j;

	for (i = 0; i < count; i++) {
		if (!entries[i].isDriver) {
			printers++;
			needed += sizeof(PRINTER_INFO_2);
			for (j = 0; j < 3; j++) {
				needed += strlen(entries[i].field[j]) + 1;
			}
		}
	}
	*pcbNeeded = (int32_t)needed;
	*pcReturned = 0;
	if (needed > (size_t)cbBuf) {
		free_entries(entries, count);
		return 0;
	}
	end = (char *)(info + printers);
	for (i = 0; i < count; i++) {
		if (!entries[i].isDriver) {
			memset(info, 0, sizeof(*info));
			info->pPrinterName = put(&end, entries[i].field[0], strlen(entries[i].field[0]) + 1);
			info->pPortName = put(&end, entries[i].field[1], strlen(entries[i].field[1]) + 1);
			info->pDriverName = put(&end, entries[i].field[2], strlen(entries[i].field[2]) + 1);
			info++;
		}
	}
	*pcReturned = printers;
	free_entries(entries, count);
	return 1;
}

/* Installed printer drivers at level 3 (the only level the program asks for), laid out as
 * EnumPrinters lays out the printers. */
int EnumPrinterDriversA(const char *pName, const char *pEnvironment, uint32_t Level, void *pDriverInfo,
	uint32_t cbBuf, uint32_t *pcbNeeded, uint32_t *pcReturned)
{
	ENTRY *entries;
	int count = read_entries(&entries);
	int drivers = 0;
	size_t needed = 0;
	DRIVER_INFO_3 *info = pDriverInfo;
	char *end;
	int i;

	for (i = 0; i < count; i++) {
		if (entries[i].isDriver) {
			drivers++;
			needed += sizeof(DRIVER_INFO_3) + strlen(entries[i].field[0]) + 1
				+ strlen(entries[i].field[1]) + 1 + entries[i].filesSize;
		}
	}
	*pcbNeeded = (uint32_t)needed;
	*pcReturned = 0;
	if (needed > cbBuf) {
		free_entries(entries, count);
		return 0;
	}
	end = (char *)(info + drivers);
	for (i = 0; i < count; i++) {
		if (entries[i].isDriver) {
			memset(info, 0, sizeof(*info));
			info->cVersion = 3;
			info->pName = put(&end, entries[i].field[0], strlen(entries[i].field[0]) + 1);
			info->pDriverPath = put(&end, entries[i].field[1], strlen(entries[i].field[1]) + 1);
			info->pDependentFiles = put(&end, entries[i].field[2], entries[i].filesSize);
			info++;
		}
	}
	*pcReturned = drivers;
	free_entries(entries, count);
	return 1;
}
