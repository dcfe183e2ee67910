/* Stand-in for KMPSNBD.DLL, the SNMP device library: an SNMP-only device is a plain text file
 * <device folder>/<host>.txt, read again on every call; no file, no answer (-1). The device
 * folder is $PSN_DEVICE_DIR, else the folder "devices" beside this library. Lines:
 *   ProductName=<name>
 *   PrinterStatus=<BDCSTATUS_FUNC_* number>
 *   ScannerStatus=<BDCSTATUS_FUNC_* number>
 *   Job=<index>|<type>|<status>|<driver job id>|<status details>|<destination>|<name>|<copies>|<pages>
 * Other lines are ignored. See README.md. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <libgen.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#pragma pack(push, 1)
typedef struct {
	uint32_t Ver;
	uint32_t ProtocolType;
	char Host[64];
	uint32_t Port;
	char OpenAPIServiceURL[256];
	char UserName[64];
	char Password[64];
} BDCCOMM;

typedef struct {
	uint32_t JobIndex;
	uint32_t Type;
	uint32_t JobStatus;
	char DriverJobID[64];
	char StatusDetails[64];
	char Destination[256];
	unsigned char Name[256];
	uint32_t DocCopyNumbers;
	uint32_t DocPageNumbers;
} BDCDEVJOBINFO;

typedef struct {
	char ProductName[128];
} BDCDEVNAME;

typedef struct {
	uint32_t PrinterStatus;
	uint32_t ScannerStatus;
} BDCDEVSTATUS;
#pragma pack(pop)

typedef struct {
	BDCDEVNAME name;
	BDCDEVSTATUS status;
	BDCDEVJOBINFO *jobs;
	uint32_t jobCount;
} DEVICE;

static void copy(char *dst, size_t size, const char *src)
{
	snprintf(dst, size, "%s", src);
}

/* the next '|' separated field of *line (empty fields kept) */
static char *field(char **line)
{
	char *start = *line;
	char *bar = start ? strchr(start, '|') : NULL;
	if (bar) {
		*bar = '\0';
		*line = bar + 1;
	} else {
		*line = NULL;
	}
	return start ? start : "";
}

static void read_job(char *line, BDCDEVJOBINFO *job)
{
	memset(job, 0, sizeof(*job));
	job->JobIndex = strtoul(field(&line), NULL, 10);
	job->Type = strtoul(field(&line), NULL, 10);
	job->JobStatus = strtoul(field(&line), NULL, 10);
	copy(job->DriverJobID, sizeof(job->DriverJobID), field(&line));
	copy(job->StatusDetails, sizeof(job->StatusDetails), field(&line));
	copy(job->Destination, sizeof(job->Destination), field(&line));
	copy((char *)job->Name, sizeof(job->Name), field(&line));
	job->DocCopyNumbers = strtoul(field(&line), NULL, 10);
	job->DocPageNumbers = strtoul(field(&line), NULL, 10);
}

/* the device file of the host, read into dev; 0, or -1 when there is none */
static int read_device(const BDCCOMM *com, DEVICE *dev)
{
	char path[4096];
	char line[1024];
	const char *dir = getenv("PSN_DEVICE_DIR");
	FILE *fp;

	memset(dev, 0, sizeof(*dev));
	if (dir != NULL && dir[0] != '\0') {
		snprintf(path, sizeof(path), "%s/%.64s.txt", dir, com->Host);
	} else {
		Dl_info self;
		char lib[4096];
		dladdr((void *)read_device, &self);
		copy(lib, sizeof(lib), self.dli_fname);
		snprintf(path, sizeof(path), "%s/devices/%.64s.txt", dirname(lib), com->Host);
	}
	fp = fopen(path, "r");
	if (fp == NULL) {
		return -1;
	}
	while (fgets(line, sizeof(line), fp) != NULL) {
		char *value = strchr(line, '=');
		if (value == NULL) {
			continue;
		}
		*value++ = '\0';
		value[strcspn(value, "\r\n")] = '\0';
		if (strcmp(line, "ProductName") == 0) {
			copy(dev->name.ProductName, sizeof(dev->name.ProductName), value);
		} else if (strcmp(line, "PrinterStatus") == 0) {
			dev->status.PrinterStatus = strtoul(value, NULL, 10);
		} else if (strcmp(line, "ScannerStatus") == 0) {
			dev->status.ScannerStatus = strtoul(value, NULL, 10);
		} else if (strcmp(line, "Job") == 0) {
			dev->jobs = realloc(dev->jobs, (dev->jobCount + 1) * sizeof(BDCDEVJOBINFO));
			read_job(value, &dev->jobs[dev->jobCount++]);
		}
	}
	fclose(fp);
	return 0;
}

/* The device's jobs. With a null info: the count (also in *num). Else at most *num entries are
 * written to info, *num tells how many, and 0 is returned. */
int BdcGetDevJobHistoryList(BDCCOMM *com, uint32_t *num, uint32_t *ver, BDCDEVJOBINFO *info)
{
	DEVICE dev;
	if (read_device(com, &dev) != 0) {
		return -1;
	}
	if (info == NULL) {
		*num = dev.jobCount;
		free(dev.jobs);
		return (int)dev.jobCount;
	}
	if (*num > dev.jobCount) {
		*num = dev.jobCount;
	}
	memcpy(info, dev.jobs, *num * sizeof(BDCDEVJOBINFO));
	free(dev.jobs);
	return 0;
}

int BdcGetDevName(BDCCOMM *com, uint32_t *ver, BDCDEVNAME *info)
{
	DEVICE dev;
	if (read_device(com, &dev) != 0) {
		return -1;
	}
	*info = dev.name;
	free(dev.jobs);
	return 0;
}

int BdcGetDevStatus(BDCCOMM *com, uint32_t *ver, BDCDEVSTATUS *status)
{
	DEVICE dev;
	if (read_device(com, &dev) != 0) {
		return -1;
	}
	*status = dev.status;
	free(dev.jobs);
	return 0;
}
