/*
 * Stand-in for the camera driver: a simulated camera, NOT the real driver.
 *
 * sim_core.c - the table of simulated cameras, handles, the lock, hook and command
 * registries, and the entry points for discovery, open/close and identity.
 */
#include "sim.h"

#include <errno.h>
#include <stdio.h>
#include <string.h>

/* The simulated cameras, described once. Everything the stand-in reports about a camera
 * (list, CAMINFO, SENSORINFO, ranges, defaults, capabilities) comes from this table. */
const sim_model sim_models[SIM_MAX_CAMS] = {
    {
        .camera_id = 1, .device_id = 1, .serial = "4102837561", .model = "SIM-1280C",
        .version = "V1.2", .date = "14.03.2021", .board_type = 100 /* USB 3 */, .ip = NULL,
        .mac = {0}, .sensor_id = 49, .sensor_name = "SIM1280C", .color = 1,
        .width = 1280, .height = 1024, .pixel_size = 520, .bayer_upper_left = 0, .global_shutter = 1,
        .default_color_mode = 1 /* BGR8Packed */,
        .aoi_min_w = 16, .aoi_min_h = 4, .aoi_inc_w = 4, .aoi_inc_h = 2, .aoi_pos_inc_x = 4, .aoi_pos_inc_y = 2,
        .exposure_caps = 1 | 2 | 8, .exp_min = 0.05, .exp_max = 2000.0, .exp_inc = 0.01, .exp_default = 10.0,
        .fps_min = 0.5, .fps_max = 50.0, .fps_default = 20.0, .frame_time_inc = 0.0001,
        .pclk_min = 10, .pclk_max = 40, .pclk_inc = 10, .pclk_default = 40, .pclk_ext_min = 10, .pclk_ext_max = 60,
        .gain_max_factor = 3.0, .has_rgb_gain = 1, .gain_default = {0, 0, 0, 0},
        .image_mem_mb = 0, .pd_profiles = 1 | 2 | 4 /* 5 V low/high power, 9 V */,
        .trigger_modes = 0x1000 | 1 | 2 | 8, .trig_delay_min = 0, .trig_delay_max = 4000, .trig_delay_inc = 1,
        .debounce_modes = 1 | 2 | 4 | 8, .debounce_min = 1, .debounce_max = 5000, .debounce_inc = 1, .debounce_default = 1,
        .burst_max = 255, .frame_prescaler_max = 0, .line_prescaler_max = 0, .level_trigger = 1,
        .gpios = 0x3, .gpio_caps = 0x01 | 0x02 | 0x04 | 0x08 | 0x80,
        .flash_delay_min = 0, .flash_delay_max = 2000, .flash_dur_min = 0, .flash_dur_max = 20000,
        .pwm_freq_min = 1.0, .pwm_freq_max = 10000.0, .pwm_freq_inc = 0.1,
        .user_mem_size = 4096, .param_sets = 1, .seq_sets = 8, .seq_paths = 2,
        .seq_features = 0x1 | 0x2 | 0x4 | 0x8 | 0x10, .seq_trigger_sources = 1 | 2 | 4,
    },
    {
        .camera_id = 2, .device_id = 2, .serial = "4103918822", .model = "SIM-752M-GE",
        .version = "V2.0", .date = "02.11.2019", .board_type = 129 /* Ethernet */, .ip = "127.0.0.2",
        .mac = {0x02, 0x00, 0x00, 0x00, 0x00, 0x02}, .sensor_id = 18, .sensor_name = "SIM752M", .color = 0,
        .width = 752, .height = 480, .pixel_size = 600, .bayer_upper_left = 0, .global_shutter = 1,
        .default_color_mode = 6 /* Mono8 */,
        .aoi_min_w = 32, .aoi_min_h = 4, .aoi_inc_w = 8, .aoi_inc_h = 2, .aoi_pos_inc_x = 2, .aoi_pos_inc_y = 2,
        .exposure_caps = 1 | 4, .exp_min = 0.03, .exp_max = 5000.0, .exp_inc = 0.02, .exp_default = 8.0,
        .fps_min = 0.2, .fps_max = 80.0, .fps_default = 25.0, .frame_time_inc = 0.0001,
        .pclk_min = 5, .pclk_max = 40, .pclk_inc = 5, .pclk_default = 30,
        .gain_max_factor = 5.0, .has_rgb_gain = 0, .gain_default = {0, 0, 0, 0},
        .image_mem_mb = 64, .pd_profiles = 0,
        .trigger_modes = 0x1000 | 1 | 2 | 8 | 0x10 | 0x20 | 0x40 | 0x80, .trig_delay_min = 15, .trig_delay_max = 30000, .trig_delay_inc = 1,
        .debounce_modes = 0, .debounce_min = 0, .debounce_max = 0, .debounce_inc = 0, .debounce_default = 0,
        .burst_max = 0, .frame_prescaler_max = 100, .line_prescaler_max = 4000, .level_trigger = 0,
        .gpios = 0x3, .gpio_caps = 0x01 | 0x02 | 0x04 | 0x08 | 0x10 | 0x20,
        .flash_delay_min = -500, .flash_delay_max = 10000, .flash_dur_min = 20, .flash_dur_max = 100000,
        .pwm_freq_min = 0.5, .pwm_freq_max = 5000.0, .pwm_freq_inc = 0.5,
        .user_mem_size = 0, .param_sets = 0, .seq_sets = 0, .seq_paths = 0,
        .seq_features = 0, .seq_trigger_sources = 0,
    },
};

sim_cam sim_cams[SIM_MAX_CAMS];
pthread_mutex_t sim_mutex;
pthread_cond_t sim_cond;

static void __attribute__((constructor)) sim_core_init(void)
{
    pthread_mutexattr_t a;
    pthread_mutexattr_init(&a);
    pthread_mutexattr_settype(&a, PTHREAD_MUTEX_RECURSIVE);
    pthread_mutex_init(&sim_mutex, &a);
    pthread_condattr_t c;
    pthread_condattr_init(&c);
    pthread_condattr_setclock(&c, CLOCK_MONOTONIC);
    pthread_cond_init(&sim_cond, &c);
    for (int i = 0; i < SIM_MAX_CAMS; i++) {
        sim_cams[i].slot = i;
        sim_cams[i].m = &sim_models[i];
        sim_cams[i].present = 1;
        sim_cams[i].camera_id = sim_models[i].camera_id;
    }
}

void sim_broadcast(void) { pthread_cond_broadcast(&sim_cond); }

struct timespec sim_deadline(long ms)
{
    struct timespec t;
    clock_gettime(CLOCK_MONOTONIC, &t);
    t.tv_sec += ms / 1000;
    t.tv_nsec += (ms % 1000) * 1000000L;
    if (t.tv_nsec >= 1000000000L) { t.tv_sec++; t.tv_nsec -= 1000000000L; }
    return t;
}

int sim_wait_until(const struct timespec *deadline)
{
    if (!deadline) return pthread_cond_wait(&sim_cond, &sim_mutex);
    return pthread_cond_timedwait(&sim_cond, &sim_mutex, deadline);
}

/* ---- handles: handle = slot + 1 (non-zero, below 0x8000) ---- */
sim_cam *sim_cam_get(int hCam)
{
    if (hCam < 1 || hCam > SIM_MAX_CAMS) return NULL;
    sim_cam *cam = &sim_cams[hCam - 1];
    return cam->open ? cam : NULL;
}

int sim_model_slot(int id)
{
    for (int i = 0; i < SIM_MAX_CAMS; i++) {
        if (!sim_cams[i].present) continue;
        if ((id & 0x8000) ? sim_models[i].device_id == (id & 0x7fff) : sim_cams[i].camera_id == id)
            return i;
    }
    return -1;
}

static int g_last_error;   /* errors of calls without a valid handle */

int sim_err(sim_cam *cam, int code)
{
    if (cam) cam->last_error = code; else g_last_error = code;
    return code;
}

const char *sim_error_text(int code)
{
    switch (code) {
    case IS_SUCCESS: return "success";
    case IS_NO_SUCCESS: return "general error";
    case IS_INVALID_CAMERA_HANDLE: return "invalid camera handle";
    case IS_CANT_OPEN_DEVICE: return "cannot open the camera";
    case IS_INVALID_MEMORY_POINTER: return "invalid image memory";
    case IS_FILE_WRITE_OPEN_ERROR: return "cannot open the file for writing";
    case IS_FILE_READ_OPEN_ERROR: return "cannot open the file for reading";
    case IS_FILE_READ_INVALID_BMP_ID: return "not a BMP file";
    case IS_FILE_READ_INVALID_BMP_SIZE: return "BMP size does not fit the image memory";
    case IS_FILE_READ_INVALID_BIT_COUNT: return "unsupported BMP bit count";
    case IS_INVALID_MODE: return "invalid mode";
    case IS_NO_ACTIVE_IMG_MEM: return "no active image memory";
    case IS_ALL_DEVICES_BUSY: return "all cameras are in use";
    case IS_TIMED_OUT: return "timed out";
    case IS_INVALID_PARAMETER: return "invalid parameter";
    case IS_NOT_SUPPORTED: return "not supported";
    case IS_INVALID_COLOR_FORMAT: return "invalid colour format";
    case 47: return "invalid error report mode";
    case 118: return "invalid device ID";
    case IS_NULL_POINTER: return "null pointer";
    case IS_OUT_OF_MEMORY: return "out of memory";
    case IS_INVALID_BUFFER_SIZE: return "invalid buffer size";
    case 180: return "invalid camera type";
    default: return "error";
    }
}

/* ---- hook registries ---- */
#define MAX_HOOKS 32
typedef void (*cam_fn)(sim_cam *);
static cam_fn open_hooks[MAX_HOOKS], close_hooks[MAX_HOOKS];
static int n_open_hooks, n_close_hooks;

void sim_on_open(void (*fn)(sim_cam *)) { if (n_open_hooks < MAX_HOOKS) open_hooks[n_open_hooks++] = fn; }
void sim_on_close(void (*fn)(sim_cam *)) { if (n_close_hooks < MAX_HOOKS) close_hooks[n_close_hooks++] = fn; }

typedef void (*size_fn)(sim_cam *, int *, int *);
static size_fn full_size_hooks[MAX_HOOKS], image_size_hooks[MAX_HOOKS];
static int n_full_size_hooks, n_image_size_hooks;

void sim_add_full_size_hook(size_fn fn) { if (n_full_size_hooks < MAX_HOOKS) full_size_hooks[n_full_size_hooks++] = fn; }
void sim_add_image_size_hook(size_fn fn) { if (n_image_size_hooks < MAX_HOOKS) image_size_hooks[n_image_size_hooks++] = fn; }

void sim_full_size(sim_cam *cam, int *w, int *h)
{
    *w = cam->m->width;
    *h = cam->m->height;
    for (int i = 0; i < n_full_size_hooks; i++) full_size_hooks[i](cam, w, h);
}

void sim_image_size(sim_cam *cam, int *w, int *h)
{
    *w = cam->aoi_w;
    *h = cam->aoi_h;
    for (int i = 0; i < n_image_size_hooks; i++) image_size_hooks[i](cam, w, h);
}

/* ---- command handlers of shared entry points ---- */
static struct { const char *entry; sim_cmd_fn fn; } cmd_handlers[64];
static int n_cmd_handlers;

void sim_add_cmd(const char *entry, sim_cmd_fn fn)
{
    if (n_cmd_handlers < 64) { cmd_handlers[n_cmd_handlers].entry = entry; cmd_handlers[n_cmd_handlers++].fn = fn; }
}

int sim_dispatch(const char *entry, sim_cam *cam, int hCam, UINT cmd, void *p, UINT cb)
{
    for (int i = 0; i < n_cmd_handlers; i++) {
        if (strcmp(cmd_handlers[i].entry, entry) != 0) continue;
        int r = cmd_handlers[i].fn(cam, hCam, cmd, p, cb);
        if (r != SIM_PASS) return sim_err(cam, r);
    }
    return sim_err(cam, IS_NOT_SUPPORTED);
}

/* ---- settings registry ---- */
static sim_param params[128];
static int n_params;

void sim_add_param(const char *name, void (*get)(sim_cam *, char *, size_t), int (*set)(sim_cam *, const char *))
{
    if (n_params < 128) { params[n_params].name = name; params[n_params].get = get; params[n_params++].set = set; }
}
int sim_param_count(void) { return n_params; }
const sim_param *sim_param_at(int i) { return i >= 0 && i < n_params ? &params[i] : NULL; }

/* ---- defaults ---- */
void sim_reset_defaults(sim_cam *cam)
{
    const sim_model *m = cam->m;
    cam->color_mode = m->default_color_mode;
    cam->aoi_x = cam->aoi_y = 0;
    cam->aoi_w = m->width;
    cam->aoi_h = m->height;
    cam->aoi_abs_x = cam->aoi_abs_y = 0;
    cam->pixel_clock = m->pclk_default;
    cam->fps = m->fps_default;
    cam->exposure = m->exp_default;
    memcpy(cam->gain, m->gain_default, sizeof cam->gain);
    for (int i = 0; i < n_open_hooks; i++) open_hooks[i](cam);
}

/* ---- strings ---- */
int sim_put_utf8(uint32_t c, char *out, size_t *o, size_t n)
{
    char tmp[4];
    int k;
    if (c < 0x80) { tmp[0] = (char)c; k = 1; }
    else if (c < 0x800) { tmp[0] = (char)(0xC0 | c >> 6); tmp[1] = (char)(0x80 | (c & 0x3F)); k = 2; }
    else if (c < 0x10000) { tmp[0] = (char)(0xE0 | c >> 12); tmp[1] = (char)(0x80 | ((c >> 6) & 0x3F)); tmp[2] = (char)(0x80 | (c & 0x3F)); k = 3; }
    else { tmp[0] = (char)(0xF0 | c >> 18); tmp[1] = (char)(0x80 | ((c >> 12) & 0x3F)); tmp[2] = (char)(0x80 | ((c >> 6) & 0x3F)); tmp[3] = (char)(0x80 | (c & 0x3F)); k = 4; }
    if (*o + k + 1 > n) return -1;
    memcpy(out + *o, tmp, k);
    *o += k;
    return 0;
}

int sim_utf16_to_utf8(const WCHAR16 *s, size_t max, char *out, size_t n)
{
    size_t o = 0;
    for (size_t i = 0; i < max && s[i]; i++) {
        uint32_t c = s[i];
        if (c >= 0xD800 && c < 0xDC00 && i + 1 < max && s[i + 1] >= 0xDC00 && s[i + 1] < 0xE000)
            c = 0x10000 + ((c - 0xD800) << 10) + (s[++i] - 0xDC00);
        if (sim_put_utf8(c, out, &o, n) != 0) return -1;
    }
    if (o == 0 || o + 1 > n) return -1;
    out[o] = 0;
    return 0;
}

static void put_str(char *dst, size_t size, const char *src)
{
    memset(dst, 0, size);
    if (src) strncpy(dst, src, size - 1);
}

/* ================= entry points ================= */

INT is_GetNumberOfCameras(INT *pnNumCams)
{
    if (!pnNumCams) return sim_err(NULL, IS_NULL_POINTER);
    SIM_LOCK();
    int n = 0;
    for (int i = 0; i < SIM_MAX_CAMS; i++) n += sim_cams[i].present;
    *pnNumCams = n;
    SIM_UNLOCK();
    return IS_SUCCESS;
}

/* UINT count (capacity in, count out) + count * 112-byte records */
INT is_GetCameraList(BYTE *buf)
{
    if (!buf) return sim_err(NULL, IS_NULL_POINTER);
    SIM_LOCK();
    UINT cap;
    memcpy(&cap, buf, 4);
    UINT n = 0;
    for (int i = 0; i < SIM_MAX_CAMS && n < cap; i++) {
        sim_cam *cam = &sim_cams[i];
        if (!cam->present) continue;
        BYTE *r = buf + 4 + 112 * n++;
        memset(r, 0, 112);
        UINT v[4] = {(UINT)cam->camera_id, (UINT)cam->m->device_id, (UINT)cam->m->sensor_id, (UINT)(cam->open ? 1 : 0)};
        memcpy(r, v, 16);
        put_str((char *)r + 16, 16, cam->m->serial);
        /* +48 status: 0 */
        put_str((char *)r + 60, 32, cam->m->model);
    }
    memcpy(buf, &n, 4);
    SIM_UNLOCK();
    return IS_SUCCESS;
}

/* *phCam in: camera ID (0 = first free), or device ID | 0x8000; out: the handle */
INT is_InitCamera(INT *phCam, INT hWnd)
{
    (void)hWnd;
    if (!phCam) return sim_err(NULL, IS_NULL_POINTER);
    SIM_LOCK();
    int id = *phCam, slot = -1, status = IS_SUCCESS;
    if (id == 0) {
        int any = 0;
        for (int i = 0; i < SIM_MAX_CAMS && slot < 0; i++)
            if (sim_cams[i].present) { any = 1; if (!sim_cams[i].open) slot = i; }
        if (slot < 0) status = any ? IS_ALL_DEVICES_BUSY : IS_CANT_OPEN_DEVICE;
    } else {
        slot = sim_model_slot(id);
        if (slot < 0 || sim_cams[slot].open) { slot = -1; status = IS_CANT_OPEN_DEVICE; }
    }
    if (slot >= 0) {
        sim_cam *cam = &sim_cams[slot];
        cam->open = 1;
        cam->handle = slot + 1;
        cam->last_error = 0;
        cam->frame_no = 0;
        cam->next_mem_id = 1;
        cam->bufs = cam->active = cam->last = NULL;
        cam->cap_mode = SIM_CAP_NONE;
        cam->trigger_pending = 0;
        cam->fps_measured = 0;
        sim_reset_defaults(cam);
        *phCam = cam->handle;
    }
    SIM_UNLOCK();
    return sim_err(NULL, status);
}

INT is_ExitCamera(INT hCam)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    if (!cam) { SIM_UNLOCK(); return sim_err(NULL, IS_INVALID_CAMERA_HANDLE); }
    sim_capture_stop(cam);
    for (int i = 0; i < n_close_hooks; i++) close_hooks[i](cam);
    while (cam->bufs) sim_buf_free(cam, cam->bufs);
    sim_events_reset(cam);
    cam->open = 0;
    cam->handle = 0;
    sim_broadcast();
    SIM_UNLOCK();
    return IS_SUCCESS;
}

/* CAMINFO, 64 bytes */
INT is_GetCameraInfo(INT hCam, void *data)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    int r = IS_SUCCESS;
    if (!cam) r = sim_err(NULL, IS_INVALID_CAMERA_HANDLE);
    else if (!data) r = sim_err(cam, IS_NULL_POINTER);
    else {
        BYTE *p = data;
        memset(p, 0, 64);
        put_str((char *)p, 12, cam->m->serial);
        put_str((char *)p + 12, 20, "Simulated camera");
        put_str((char *)p + 32, 10, cam->m->version);
        put_str((char *)p + 42, 12, cam->m->date);
        p[54] = (BYTE)cam->camera_id;
        p[55] = (BYTE)cam->m->board_type;
    }
    SIM_UNLOCK();
    return r;
}

/* SENSORINFO, 80 bytes, natural alignment */
struct sensorinfo {
    WORD SensorID; char strSensorName[32]; char nColorMode; INT nMaxWidth, nMaxHeight;
    INT bMasterGain, bRGain, bGGain, bBGain, bGlobShutter; WORD wPixelSize; char nUpperLeftBayerPixel;
    char Reserved[13];
};
_Static_assert(sizeof(struct sensorinfo) == 80 && offsetof(struct sensorinfo, nMaxWidth) == 36, "SENSORINFO layout");

INT is_GetSensorInfo(INT hCam, void *data)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    int r = IS_SUCCESS;
    if (!cam) r = sim_err(NULL, IS_INVALID_CAMERA_HANDLE);
    else if (!data) r = sim_err(cam, IS_NULL_POINTER);
    else {
        const sim_model *m = cam->m;
        struct sensorinfo si;
        memset(&si, 0, sizeof si);
        si.SensorID = (WORD)m->sensor_id;
        put_str(si.strSensorName, sizeof si.strSensorName, m->sensor_name);
        si.nColorMode = m->color ? 2 : 1;
        sim_full_size(cam, &si.nMaxWidth, &si.nMaxHeight);
        si.bMasterGain = 1;
        si.bRGain = si.bGGain = si.bBGain = m->has_rgb_gain ? 1 : 0;
        si.bGlobShutter = m->global_shutter ? 1 : 0;
        si.wPixelSize = (WORD)m->pixel_size;
        si.nUpperLeftBayerPixel = (char)m->bayer_upper_left;
        memcpy(data, &si, sizeof si);
    }
    SIM_UNLOCK();
    return r;
}

/* packed version major<<24 | minor<<16 | build */
INT is_GetDLLVersion(void) { return (1 << 24) | (0 << 16) | 3; }

INT is_GetError(INT hCam, INT *pErr, char **ppcErr)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    int code = cam ? cam->last_error : g_last_error;
    if (pErr) *pErr = code;
    if (ppcErr) *ppcErr = (char *)sim_error_text(code);
    SIM_UNLOCK();
    return IS_SUCCESS;
}

/* 0x8000 returns the camera ID; 1..254 sets it */
INT is_SetCameraID(INT hCam, INT nID)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    int r;
    if (!cam) r = sim_err(NULL, IS_INVALID_CAMERA_HANDLE);
    else if (nID == 0x8000) r = cam->camera_id;
    else if (nID < 1 || nID > 254) r = sim_err(cam, IS_INVALID_PARAMETER);
    else { cam->camera_id = nID; r = IS_SUCCESS; }
    SIM_UNLOCK();
    return r;
}

/* Entry points shared by several feature files: every command goes to the handlers that they
 * register (is_Transfer 0/1000-3005, 5000-5002; is_DeviceFeature 1-114, 39/40, 68-70, 82-84,
 * 90-102 with devId|0x8000). cam is NULL when the handle is not an open camera. */
INT is_Transfer(INT hCam, UINT cmd, void *p, UINT cb)
{
    SIM_LOCK();
    int r = sim_dispatch("is_Transfer", sim_cam_get(hCam), hCam, cmd, p, cb);
    SIM_UNLOCK();
    return r;
}

INT is_DeviceFeature(INT hCam, UINT cmd, void *p, UINT cb)
{
    SIM_LOCK();
    int r = sim_dispatch("is_DeviceFeature", sim_cam_get(hCam), hCam, cmd, p, cb);
    SIM_UNLOCK();
    return r;
}
