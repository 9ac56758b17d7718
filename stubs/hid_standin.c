/*
 * STAND-IN, not Windows code: a plain replacement, for Linux test runs, of a USB HID mouse and of
 * the few functions of setupapi.dll, hid.dll and kernel32.dll that the program's HID layer calls.
 * One shared library is reached under all three names.
 *
 * The HID interfaces "present" are the lines of hid-devices.txt beside this library, read again at
 * each SetupDiGetClassDevs, as a live system is after a replug. One interface a line, fields
 * separated by tabs:
 *   device path, vendor id, product id, version (all three hex), feature report length,
 *   product string, manufacturer string, 1 if it refuses feature reports (else 0)
 * An interface keeps the last feature report set on it and hands it back on HidD_GetFeature.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

#define MAX_INTERFACES 32
/* Few handles may be open at once, so a handle that is never closed soon shows. */
#define MAX_HANDLES 4
#define MAX_REPORT 4096
#define INVALID_HANDLE_VALUE ((void *)(intptr_t)-1)
#define ERROR_FILE_NOT_FOUND 2
#define ERROR_TOO_MANY_OPEN_FILES 4
#define ERROR_INVALID_HANDLE 6
#define ERROR_INVALID_PARAMETER 87
#define ERROR_INSUFFICIENT_BUFFER 122
#define ERROR_NO_MORE_ITEMS 259
#define ERROR_INVALID_USER_BUFFER 1784
#define HIDP_STATUS_SUCCESS 0x00110000
#define HIDP_STATUS_INVALID_PREPARSED_DATA ((int32_t)0xC0110001)

typedef struct { uint32_t Data1; uint16_t Data2, Data3; uint8_t Data4[8]; } GUID;
typedef struct { uint32_t cbSize; GUID InterfaceClassGuid; uint32_t Flags; uintptr_t Reserved; } SP_DEVICE_INTERFACE_DATA;
typedef struct { uint32_t cbSize; char DevicePath[1]; } SP_DEVICE_INTERFACE_DETAIL_DATA_A;
typedef struct { uint32_t Size; uint16_t VendorID, ProductID, VersionNumber; } HIDD_ATTRIBUTES;
typedef struct { uint16_t Usage, UsagePage, InputReportByteLength, OutputReportByteLength, FeatureReportByteLength, Reserved[17], Counts[10]; } HIDP_CAPS;
typedef struct { char Signature[8]; HIDP_CAPS Caps; } PREPARSED_DATA;

typedef struct {
    char path[256], product[127], maker[127];
    unsigned vid, pid, version, feature_length;
    int refuses;
    unsigned char report[MAX_REPORT];
    unsigned report_length;
} INTERFACE;

static INTERFACE interfaces[MAX_INTERFACES];
static int interface_count;
/* Open handles: the interface index plus one; -1 once its interface is gone; 0 for a free slot. */
static int handles[MAX_HANDLES];

static void read_devices(void)
{
    Dl_info self;
    char name[4096], line[1024];
    interface_count = 0;
    for (int slot = 0; slot < MAX_HANDLES; slot++)
        handles[slot] = handles[slot] ? -1 : 0;
    if (!dladdr((void *)read_devices, &self) || !self.dli_fname)
        return;
    snprintf(name, sizeof name, "%s", self.dli_fname);
    char *slash = strrchr(name, '/');
    strcpy(slash ? slash + 1 : name, "hid-devices.txt");
    FILE *file = fopen(name, "r");
    if (!file)
        return;
    while (interface_count < MAX_INTERFACES && fgets(line, sizeof line, file)) {
        line[strcspn(line, "\r\n")] = 0;
        char *field[8] = {0}, *rest = line;
        for (int i = 0; i < 8 && rest; i++)
            field[i] = strsep(&rest, "\t");
        if (!field[7])
            continue;
        INTERFACE *item = &interfaces[interface_count++];
        memset(item, 0, sizeof *item);
        snprintf(item->path, sizeof item->path, "%s", field[0]);
        item->vid = strtoul(field[1], NULL, 16);
        item->pid = strtoul(field[2], NULL, 16);
        item->version = strtoul(field[3], NULL, 16);
        item->feature_length = strtoul(field[4], NULL, 10);
        snprintf(item->product, sizeof item->product, "%s", field[5]);
        snprintf(item->maker, sizeof item->maker, "%s", field[6]);
        item->refuses = atoi(field[7]);
    }
    fclose(file);
}

static INTERFACE *opened(void *handle)
{
    intptr_t slot = (intptr_t)handle / 4 - 1;
    if (slot < 0 || slot >= MAX_HANDLES || handles[slot] <= 0) {
        errno = ERROR_INVALID_HANDLE;
        return NULL;
    }
    return &interfaces[handles[slot] - 1];
}

/* ---- setupapi.dll ---- */

void *SetupDiGetClassDevs(const GUID *class_guid, const void *enumerator, void *parent, uint32_t flags)
{
    read_devices();
    return interfaces;
}

int SetupDiEnumDeviceInterfaces(void *set, void *info, const GUID *guid, uint32_t index, SP_DEVICE_INTERFACE_DATA *data)
{
    if (data->cbSize != sizeof *data) {
        errno = ERROR_INVALID_USER_BUFFER;
        return 0;
    }
    if (index >= (uint32_t)interface_count) {
        errno = ERROR_NO_MORE_ITEMS;
        return 0;
    }
    data->InterfaceClassGuid = *guid;
    data->Flags = 1;
    data->Reserved = index + 1;
    return 1;
}

int SetupDiGetDeviceInterfaceDetail(void *set, SP_DEVICE_INTERFACE_DATA *data, SP_DEVICE_INTERFACE_DETAIL_DATA_A *detail, uint32_t size, uint32_t *required, void *info)
{
    if (data->Reserved < 1 || data->Reserved > (uintptr_t)interface_count) {
        errno = ERROR_INVALID_PARAMETER;
        return 0;
    }
    const char *path = interfaces[data->Reserved - 1].path;
    uint32_t need = (uint32_t)(sizeof detail->cbSize + strlen(path) + 1);
    if (required)
        *required = need;
    if (!detail || size < need) {
        errno = ERROR_INSUFFICIENT_BUFFER;
        return 0;
    }
    if (detail->cbSize != (sizeof(void *) == 8 ? 8 : 5)) {
        errno = ERROR_INVALID_USER_BUFFER;
        return 0;
    }
    memcpy(detail->DevicePath, path, strlen(path) + 1);
    return 1;
}

int SetupDiDestroyDeviceInfoList(void *set)
{
    return 1;
}

/* ---- kernel32.dll ---- */

void *CreateFile(const char *name, uint32_t access, uint32_t share, void *security, uint32_t disposition, uint32_t flags, void *template_file)
{
    errno = ERROR_FILE_NOT_FOUND;
    for (int i = 0; i < interface_count; i++) {
        if (strcasecmp(name, interfaces[i].path) != 0)
            continue;
        for (int slot = 0; slot < MAX_HANDLES; slot++) {
            if (!handles[slot]) {
                handles[slot] = i + 1;
                return (void *)(intptr_t)(4 * (slot + 1));
            }
        }
        errno = ERROR_TOO_MANY_OPEN_FILES;
    }
    return INVALID_HANDLE_VALUE;
}

int CloseHandle(void *handle)
{
    intptr_t slot = (intptr_t)handle / 4 - 1;
    if (slot < 0 || slot >= MAX_HANDLES || !handles[slot]) {
        errno = ERROR_INVALID_HANDLE;
        return 0;
    }
    handles[slot] = 0;
    return 1;
}

/* ---- hid.dll ---- */

unsigned char HidD_GetAttributes(void *handle, HIDD_ATTRIBUTES *attributes)
{
    INTERFACE *item = opened(handle);
    if (!item)
        return 0;
    attributes->VendorID = (uint16_t)item->vid;
    attributes->ProductID = (uint16_t)item->pid;
    attributes->VersionNumber = (uint16_t)item->version;
    return 1;
}

unsigned char HidD_GetPreparsedData(void *handle, PREPARSED_DATA **data)
{
    INTERFACE *item = opened(handle);
    if (!item)
        return 0;
    *data = calloc(1, sizeof **data);
    memcpy((*data)->Signature, "HidP KDR", 8);
    (*data)->Caps.FeatureReportByteLength = (uint16_t)item->feature_length;
    return 1;
}

int32_t HidP_GetCaps(PREPARSED_DATA *data, HIDP_CAPS *caps)
{
    if (!data || memcmp(data->Signature, "HidP KDR", 8) != 0)
        return HIDP_STATUS_INVALID_PREPARSED_DATA;
    *caps = data->Caps;
    return HIDP_STATUS_SUCCESS;
}

unsigned char HidD_FreePreparsedData(PREPARSED_DATA *data)
{
    if (!data || memcmp(data->Signature, "HidP KDR", 8) != 0)
        return 0;
    memset(data, 0, sizeof *data);
    free(data);
    return 1;
}

static INTERFACE *reporting(void *handle, uint32_t length)
{
    INTERFACE *item = opened(handle);
    if (item && (item->refuses || item->feature_length == 0 || length < item->feature_length)) {
        errno = ERROR_INVALID_PARAMETER;
        return NULL;
    }
    return item;
}

unsigned char HidD_SetFeature(void *handle, const unsigned char *report, uint32_t length)
{
    INTERFACE *item = reporting(handle, length);
    if (!item)
        return 0;
    item->report_length = length < MAX_REPORT ? length : MAX_REPORT;
    memcpy(item->report, report, item->report_length);
    return 1;
}

unsigned char HidD_GetFeature(void *handle, unsigned char *report, uint32_t length)
{
    INTERFACE *item = reporting(handle, length);
    if (!item)
        return 0;
    uint32_t copied = length < item->report_length ? length : item->report_length;
    memcpy(report, item->report, copied);
    memset(report + copied, 0, length - copied);
    return 1;
}

/* Writes text as UTF-16LE with its terminator, cut to fit the buffer; no text is a failure. */
static unsigned char wide_string(void *handle, int maker, unsigned char *buffer, uint32_t length)
{
    INTERFACE *item = opened(handle);
    const char *text = item ? (maker ? item->maker : item->product) : "";
    if (!*text || length < 2)
        return 0;
    uint32_t i = 0;
    for (; text[i] && 2 * i + 4 <= length; i++) {
        buffer[2 * i] = (unsigned char)text[i];
        buffer[2 * i + 1] = 0;
    }
    buffer[2 * i] = buffer[2 * i + 1] = 0;
    return 1;
}

unsigned char HidD_GetProductString(void *handle, unsigned char *buffer, uint32_t length)
{
    return wide_string(handle, 0, buffer, length);
}

unsigned char HidD_GetManufacturerString(void *handle, unsigned char *buffer, uint32_t length)
{
    return wide_string(handle, 1, buffer, length);
}
