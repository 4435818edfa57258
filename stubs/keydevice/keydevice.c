/* Stand-in for the USB HID licence key (vendor 0x0925, product 0x6B05) and for the entry points of
 * hid.dll, setupapi.dll and kernel32.dll that the Lorvitor library calls. No device, driver or key
 * is here: it simulates the keys listed in keys.txt beside it and answers the library's frames.
 * Like a licence server's stand-in it refuses every PIN: WriteConfig always answers an error
 * status, and nothing is ever unlocked. The build links it under the three DLL names, so one state
 * stands behind all of them. With KEYDEVICE_TRACE set it prints each command to standard error. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <libgen.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/random.h>

#define FRAME 32
#define MAX_KEYS 8
#define MAX_HANDLES 4096
#define HANDSHAKE 0x01
enum { OPEN_SESSION = 1, READ_VALUE, KEEP_ALIVE, RESET, WRITE_CONFIG };
enum { STATUS_OK = 0, STATUS_BAD_MODE = 2, STATUS_BAD_INT_VALUE = 3 };
static const char *names[] = { "?", "OpenSession", "ReadValue", "KeepAlive", "Reset", "WriteConfig" };

#pragma pack(push, 1)
struct interface_data { int size; uint8_t class_guid[16]; int flags; intptr_t reserved; };
struct interface_detail { int size; char path[256]; };
struct caps { int16_t usage, usage_page, input_length, output_length, feature_length, rest[27]; };
#pragma pack(pop)

struct key { char path[256]; unsigned app_id; uint8_t session[4]; uint8_t reply[FRAME]; };
static struct key keys[MAX_KEYS];
static int key_count = -1;
static int handle_keys[MAX_HANDLES]; /* per handle: its key's index + 1 while open, 0 once closed */
static int handle_count;

static struct key *open_key(intptr_t handle) {
  if (handle < 1 || handle > handle_count || !handle_keys[handle - 1]) return NULL;
  return &keys[handle_keys[handle - 1] - 1];
}

static void load_keys(void) {
  Dl_info self;
  char dir[512], line[512];
  FILE *file;
  if (key_count >= 0 || !dladdr((void *)load_keys, &self)) return;
  key_count = 0;
  snprintf(dir, sizeof dir, "%s", self.dli_fname);
  snprintf(line, sizeof line, "%s/keys.txt", dirname(dir));
  if (!(file = fopen(line, "r"))) return;
  while (key_count < MAX_KEYS && fgets(line, sizeof line, file))
    if (line[0] != '#' && sscanf(line, "%255s %x", keys[key_count].path, &keys[key_count].app_id) == 2)
      key_count++;
  fclose(file);
}

/* The library's frame coding: bytes from offset 2 on, chained from the seed 0xB6. */
static void code(uint8_t *frame, const uint8_t *key, int decode) {
  uint8_t previous = 0xB6, cipher;
  for (int i = 0; i < FRAME - 2; i++) {
    cipher = frame[i + 2];
    frame[i + 2] ^= key[i % 4] ^ previous;
    previous = decode ? cipher : frame[i + 2];
  }
}

static void answer(struct key *key, const uint8_t *request) {
  static const uint8_t zero[4];
  const uint8_t *coding = request[0] == HANDSHAKE ? zero : key->session;
  uint8_t in[FRAME], out[FRAME] = { 0 }, sum = 0;
  memcpy(in, request, FRAME);
  code(in, coding, 1);
  if (getenv("KEYDEVICE_TRACE"))
    fprintf(stderr, "keydevice: %s %s\n", key->path, names[in[1] <= WRITE_CONFIG ? in[1] : 0]);
  out[0] = in[0];
  out[1] = in[1];
  switch (in[1]) {
  case OPEN_SESSION: getrandom(key->session, 4, 0); memcpy(out + 5, key->session, 4); break;
  case READ_VALUE: memcpy(out + 3, &key->app_id, 4); break;
  case KEEP_ALIVE: case RESET: break;
  case WRITE_CONFIG: out[2] = STATUS_BAD_INT_VALUE; break; /* every PIN is refused */
  default: out[2] = STATUS_BAD_MODE;
  }
  memcpy(out + 29, in + 29, 2); /* the request's counter */
  for (int i = 0; i < FRAME - 1; i++) sum ^= out[i];
  out[FRAME - 1] = (uint8_t)~sum;
  code(out, coding, 0);
  memcpy(key->reply, out, FRAME);
}

void HidD_GetHidGuid(uint8_t *guid) {
  static const uint8_t hid[16] = { 0xB2, 0x55, 0x1E, 0x4D, 0x6F, 0xF1, 0xCF, 0x11, 0x88, 0xCB, 0x00, 0x11, 0x11, 0x00, 0x00, 0x30 };
  memcpy(guid, hid, 16);
}

void *SetupDiGetClassDevs(const uint8_t *guid, const char *enumerator, void *parent, unsigned flags) {
  load_keys();
  return keys;
}

int SetupDiDestroyDeviceInfoList(void *set) { return 1; }

int SetupDiEnumDeviceInterfaces(void *set, void *info, const uint8_t *guid, unsigned index, struct interface_data *data) {
  if ((int)index >= key_count) return 0;
  memcpy(data->class_guid, guid, 16);
  data->reserved = index;
  return 1;
}

int SetupDiGetDeviceInterfaceDetail(void *set, struct interface_data *data, struct interface_detail *detail,
                                    unsigned size, unsigned *required, void *info) {
  const char *path = keys[data->reserved].path;
  *required = sizeof(int) + strlen(path) + 1;
  if (!detail || size < *required) return 0;
  strcpy(detail->path, path);
  return 1;
}

intptr_t CreateFile(const char *path, unsigned access, unsigned share, void *security, unsigned creation,
                    unsigned flags, void *template_file) {
  for (int i = 0; i < key_count; i++)
    if (!strcmp(keys[i].path, path) && handle_count < MAX_HANDLES) {
      handle_keys[handle_count++] = i + 1;
      return handle_count;
    }
  return -1;
}

int CloseHandle(intptr_t handle) {
  if (!open_key(handle)) return 0;
  handle_keys[handle - 1] = 0;
  return 1;
}

int HidD_GetPreparsedData(intptr_t handle, intptr_t *preparsed) { *preparsed = handle; return 1; }

int HidD_FreePreparsedData(intptr_t *preparsed) { return 1; }

int HidP_GetCaps(intptr_t preparsed, struct caps *caps) {
  memset(caps, 0, sizeof *caps);
  caps->feature_length = FRAME + 1; /* report ID and one frame */
  return 0x00110000;
}

int HidD_SetFeature(intptr_t handle, const uint8_t *report, unsigned length) {
  struct key *key = open_key(handle);
  if (length < FRAME + 1 || !key) return 0;
  answer(key, report + 1);
  return 1;
}

int HidD_GetFeature(intptr_t handle, uint8_t *report, unsigned length) {
  struct key *key = open_key(handle);
  if (length < FRAME + 1 || !key) return 0;
  memcpy(report + 1, key->reply, FRAME);
  return 1;
}
