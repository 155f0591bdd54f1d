/*
 * Stand-in for the camera driver: a simulated camera, NOT the real driver.
 *
 * sim_capture.c - frame production and capture.
 *
 * The simulated scene: a diagonal ramp that moves one pixel per frame. At sensor position
 * (X, Y) = (AOI x + x, AOI y + y) of frame n (1, 2, ...) its brightness is
 *     v = (X + Y + n) mod 128
 * A mono sensor (or a mono colour mode) sees v; a colour sensor sees (R, G, B) = (v, 127 - v, 64).
 * Exposure and gain scale every channel by
 *     k = (exposure / default exposure) * (1 + master/100 * (max gain factor - 1)) * (1 + channel/100)
 * and the result, rounded to the nearest integer on the 8-bit scale (0..255, clipped), is packed
 * into the colour mode (10/12/16-bit modes scale by 4/16/256).
 */
#include "sim.h"

#include <errno.h>
#include <math.h>
#include <stdlib.h>
#include <string.h>

/* ---- hooks ---- */
#define MAX_STAGES 32
static struct { int order; void (*fn)(sim_cam *, sim_image *); } stages[MAX_STAGES];
static int n_stages;
static void (*after_fill[MAX_STAGES])(sim_cam *, sim_buf *, const sim_image *);
static int n_after_fill;
static sim_buf *(*target_picker)(sim_cam *) = sim_default_target;
static int (*trigger_gate)(sim_cam *);
long (*sim_wait_timeout_ms)(sim_cam *cam);

void sim_add_stage(int order, void (*fn)(sim_cam *, sim_image *))
{
    if (n_stages >= MAX_STAGES) return;
    int i = n_stages++;
    while (i > 0 && stages[i - 1].order > order) { stages[i] = stages[i - 1]; i--; }
    stages[i].order = order;
    stages[i].fn = fn;
}

void sim_add_after_fill(void (*fn)(sim_cam *, sim_buf *, const sim_image *))
{
    if (n_after_fill < MAX_STAGES) after_fill[n_after_fill++] = fn;
}

void sim_set_target_picker(sim_buf *(*fn)(sim_cam *)) { target_picker = fn ? fn : sim_default_target; }
void sim_set_trigger_gate(int (*fn)(sim_cam *)) { trigger_gate = fn; }

sim_buf *sim_default_target(sim_cam *cam)
{
    return cam->active && !cam->active->locked ? cam->active : NULL;
}

/* ---- core stages ---- */
static void stage_pattern(sim_cam *cam, sim_image *img)
{
    (void)cam;
    for (int y = 0; y < img->height; y++)
        for (int x = 0; x < img->width; x++) {
            size_t i = (size_t)y * img->width + x;
            float v = (float)((img->x0 + x + img->y0 + y + img->frame_no) % 128);
            img->r[i] = v;
            img->g[i] = img->mono ? v : 127.0f - v;
            img->b[i] = img->mono ? v : 64.0f;
        }
}

static void stage_exposure_gain(sim_cam *cam, sim_image *img)
{
    double k = cam->exposure / cam->m->exp_default * (1.0 + cam->gain[0] / 100.0 * (cam->m->gain_max_factor - 1.0));
    float kc[3];
    for (int c = 0; c < 3; c++) kc[c] = (float)(k * (cam->m->has_rgb_gain ? 1.0 + cam->gain[c + 1] / 100.0 : 1.0));
    size_t n = (size_t)img->width * img->height;
    for (size_t i = 0; i < n; i++) { img->r[i] *= kc[0]; img->g[i] *= kc[1]; img->b[i] *= kc[2]; }
}

static void __attribute__((constructor)) capture_init(void)
{
    sim_add_stage(0, stage_pattern);
    sim_add_stage(100, stage_exposure_gain);
}

/* ---- packing into the colour mode ---- */
static unsigned q(float v, unsigned scale, unsigned max)
{
    float s = v * (float)scale;
    if (!(s > 0)) return 0;
    long l = lrintf(s);
    return l > (long)max ? max : (unsigned)l;
}

static void put16(BYTE *p, unsigned v) { p[0] = (BYTE)v; p[1] = (BYTE)(v >> 8); }
static void put32(BYTE *p, uint32_t v) { memcpy(p, &v, 4); }

static int is_mono_mode(int mode)
{
    return mode == 6 || mode == 34 || mode == 26 || mode == 28;
}

static void pack(sim_cam *cam, const sim_image *img, sim_buf *b)
{
    int mode = cam->color_mode & ~0x4000;
    int bpp = sim_mode_bpp(mode), bypp = sim_bytes_pp(bpp);
    int w = img->width < b->pitch / bypp ? img->width : b->pitch / bypp;
    int h = img->height < b->height ? img->height : b->height;
    for (int y = 0; y < h; y++) {
        BYTE *row = b->mem + (size_t)y * b->pitch;
        for (int x = 0; x < w; x++) {
            size_t i = (size_t)y * img->width + x;
            float r = img->r[i], g = img->g[i], bl = img->b[i];
            float grey = (r + g + bl) / 3.0f;
            /* Bayer sample for raw modes: 2x2 cell whose upper-left pixel is given by the table */
            int X = img->x0 + x, Y = img->y0 + y, ul = cam->m->bayer_upper_left;
            int cell = (Y & 1) * 2 + (X & 1);    /* 0 UL, 1 UR, 2 LL, 3 LR */
            float raw = img->mono ? grey : (cell == 1 || cell == 2) ? g : ((cell == 0) == (ul == 0)) ? r : bl;
            BYTE *p = row + (size_t)x * bypp;
            switch (mode) {
            case 6: p[0] = (BYTE)q(grey, 1, 255); break;
            case 34: put16(p, q(grey, 4, 1023)); break;
            case 26: put16(p, q(grey, 16, 4095)); break;
            case 28: put16(p, q(grey, 256, 65535)); break;
            case 11: p[0] = (BYTE)q(raw, 1, 255); break;
            case 33: put16(p, q(raw, 4, 1023)); break;
            case 27: put16(p, q(raw, 16, 4095)); break;
            case 29: put16(p, q(raw, 256, 65535)); break;
            case 3: put16(p, q(bl, 1, 255) >> 3 | (q(g, 1, 255) >> 3) << 5 | (q(r, 1, 255) >> 3) << 10); break;
            case 2: put16(p, q(bl, 1, 255) >> 3 | (q(g, 1, 255) >> 2) << 5 | (q(r, 1, 255) >> 3) << 11); break;
            case 1: p[0] = (BYTE)q(bl, 1, 255); p[1] = (BYTE)q(g, 1, 255); p[2] = (BYTE)q(r, 1, 255); break;
            case 129: p[0] = (BYTE)q(r, 1, 255); p[1] = (BYTE)q(g, 1, 255); p[2] = (BYTE)q(bl, 1, 255); break;
            case 0: case 24:
                p[0] = (BYTE)q(bl, 1, 255); p[1] = (BYTE)q(g, 1, 255); p[2] = (BYTE)q(r, 1, 255);
                p[3] = mode == 24 ? (BYTE)q(grey, 1, 255) : 0;
                break;
            case 128: case 152:
                p[0] = (BYTE)q(r, 1, 255); p[1] = (BYTE)q(g, 1, 255); p[2] = (BYTE)q(bl, 1, 255);
                p[3] = mode == 152 ? (BYTE)q(grey, 1, 255) : 0;
                break;
            case 25: put32(p, q(bl, 4, 1023) | q(g, 4, 1023) << 10 | (uint32_t)q(r, 4, 1023) << 20); break;
            case 153: put32(p, q(r, 4, 1023) | q(g, 4, 1023) << 10 | (uint32_t)q(bl, 4, 1023) << 20); break;
            case 35: case 30: case 31: {
                unsigned s = mode == 35 ? 4 : 16, mx = mode == 35 ? 1023 : 4095;
                put16(p, q(bl, s, mx)); put16(p + 2, q(g, s, mx)); put16(p + 4, q(r, s, mx));
                if (mode == 31) put16(p + 6, 0);
                break;
            }
            case 163: case 158: case 159: {
                unsigned s = mode == 163 ? 4 : 16, mx = mode == 163 ? 1023 : 4095;
                put16(p, q(r, s, mx)); put16(p + 2, q(g, s, mx)); put16(p + 4, q(bl, s, mx));
                if (mode == 159) put16(p + 6, 0);
                break;
            }
            case 8321: {   /* planar: three planes of width*height bytes */
                size_t plane = (size_t)b->width * b->height, o = (size_t)y * b->width + x;
                if (x < b->width) {
                    b->mem[o] = (BYTE)q(r, 1, 255);
                    b->mem[plane + o] = (BYTE)q(g, 1, 255);
                    b->mem[2 * plane + o] = (BYTE)q(bl, 1, 255);
                }
                break;
            }
            case 12: case 13: case 14: case 23: {   /* U Y0 V Y1 per pixel pair */
                float Y0 = 0.299f * r + 0.587f * g + 0.114f * bl;
                p[1] = (BYTE)q(Y0, 1, 255);
                if (!(x & 1)) p[0] = (BYTE)q(128.0f - 0.169f * r - 0.331f * g + 0.5f * bl, 1, 255);
                else p[0] = (BYTE)q(128.0f + 0.5f * r - 0.419f * g - 0.081f * bl, 1, 255);
                break;
            }
            }
        }
    }
}

/* ---- one frame ---- */
int sim_produce_frame(sim_cam *cam)
{
    sim_buf *b = target_picker(cam);
    if (!b) {
        sim_signal(cam, IS_SET_EVENT_FRAME_SKIPPED);
        sim_signal(cam, IS_SET_EVENT_CAPTURE_STATUS);
        return IS_NO_ACTIVE_IMG_MEM;
    }
    sim_image img;
    memset(&img, 0, sizeof img);
    sim_image_size(cam, &img.width, &img.height);
    img.x0 = cam->aoi_x;
    img.y0 = cam->aoi_y;
    img.mono = !cam->m->color || is_mono_mode(cam->color_mode & ~0x4000);
    img.frame_no = ++cam->frame_no;
    size_t n = (size_t)img.width * img.height;
    float *planes = malloc(3 * n * sizeof(float));
    if (!planes) return IS_OUT_OF_MEMORY;
    img.r = planes;
    img.g = planes + n;
    img.b = planes + 2 * n;
    for (int i = 0; i < n_stages; i++) stages[i].fn(cam, &img);
    sim_signal(cam, IS_SET_EVENT_END_OF_EXPOSURE);
    pack(cam, &img, b);
    struct timespec mono;
    clock_gettime(CLOCK_MONOTONIC, &mono);
    b->info.frame_no = img.frame_no;
    b->info.timestamp = (uint64_t)mono.tv_sec * 10000000u + (uint64_t)mono.tv_nsec / 100u;
    clock_gettime(CLOCK_REALTIME, &b->info.wall);
    b->info.width = img.width;
    b->info.height = img.height;
    cam->last = b;
    for (int i = 0; i < n_after_fill; i++) after_fill[i](cam, b, &img);
    free(planes);
    sim_signal(cam, IS_SET_EVENT_FRAME);
    sim_broadcast();
    return IS_SUCCESS;
}

/* ---- the capture thread: one frame (freeze) or frames at the frame rate (live) ---- */
void sim_trigger_fire(sim_cam *cam)
{
    SIM_LOCK();
    cam->trigger_pending++;
    sim_broadcast();
    SIM_UNLOCK();
}

static double elapsed_s(const struct timespec *a, const struct timespec *b)
{
    return (double)(b->tv_sec - a->tv_sec) + (b->tv_nsec - a->tv_nsec) / 1e9;
}

static void *capture_thread(void *arg)
{
    sim_cam *cam = arg;
    SIM_LOCK();
    struct timespec next = sim_deadline(0);
    clock_gettime(CLOCK_MONOTONIC, &cam->fps_t0);
    cam->fps_n0 = cam->frame_no;
    while (cam->cap_run) {
        if (trigger_gate && trigger_gate(cam)) {
            if (!cam->trigger_pending) { sim_wait_until(NULL); continue; }
            cam->trigger_pending--;
        }
        /* exposure: the lock is released while the sensor integrates */
        struct timespec exp_end = sim_deadline((long)cam->exposure);
        while (cam->cap_run && sim_wait_until(&exp_end) != ETIMEDOUT) {}
        if (!cam->cap_run) break;
        sim_produce_frame(cam);
        if (cam->cap_mode == SIM_CAP_FREEZE) break;
        struct timespec now;
        clock_gettime(CLOCK_MONOTONIC, &now);
        double t = elapsed_s(&cam->fps_t0, &now);
        if (t > 0) cam->fps_measured = (cam->frame_no - cam->fps_n0) / t;
        long period_ns = (long)(1e9 / cam->fps);
        next.tv_nsec += period_ns % 1000000000L;
        next.tv_sec += period_ns / 1000000000L + next.tv_nsec / 1000000000L;
        next.tv_nsec %= 1000000000L;
        while (cam->cap_run && sim_wait_until(&next) != ETIMEDOUT) {}
    }
    cam->cap_run = 0;
    cam->cap_active = 0;
    sim_broadcast();
    SIM_UNLOCK();
    return NULL;
}

void sim_capture_stop(sim_cam *cam)
{
    cam->cap_run = 0;
    sim_broadcast();
    if (cam->cap_thread_valid) {
        pthread_t t = cam->cap_thread;
        cam->cap_thread_valid = 0;
        SIM_UNLOCK();
        pthread_join(t, NULL);
        SIM_LOCK();
    }
    cam->cap_mode = SIM_CAP_NONE;
}

/* wait: 0 = return at once, 1 = wait for the frame, other = wait up to that many ms */
static int start_capture(INT hCam, int mode, INT wait)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    if (!cam) { SIM_UNLOCK(); return sim_err(NULL, IS_INVALID_CAMERA_HANDLE); }
    if (mode == SIM_CAP_LIVE && cam->cap_mode == SIM_CAP_LIVE && cam->cap_active) { SIM_UNLOCK(); return IS_SUCCESS; }
    sim_capture_stop(cam);
    if (!target_picker(cam)) { SIM_UNLOCK(); return sim_err(cam, IS_NO_ACTIVE_IMG_MEM); }
    uint64_t before = cam->frame_no;
    cam->cap_mode = mode;
    cam->cap_run = cam->cap_active = 1;
    if (pthread_create(&cam->cap_thread, NULL, capture_thread, cam) != 0) {
        cam->cap_run = cam->cap_active = 0;
        cam->cap_mode = SIM_CAP_NONE;
        SIM_UNLOCK();
        return sim_err(cam, IS_NO_SUCCESS);
    }
    cam->cap_thread_valid = 1;
    int r = IS_SUCCESS;
    if (wait != 0) {
        long ms = wait != 1 ? wait : sim_wait_timeout_ms ? sim_wait_timeout_ms(cam) : 10000;
        struct timespec dl = sim_deadline(ms);
        while (cam->open && cam->frame_no == before && cam->cap_active)
            if (sim_wait_until(&dl) == ETIMEDOUT) { r = IS_TIMED_OUT; break; }
        if (!r && cam->frame_no == before) r = IS_NO_SUCCESS;
        if (r && mode == SIM_CAP_FREEZE) sim_capture_stop(cam);
    }
    SIM_UNLOCK();
    return r ? sim_err(cam, r) : r;
}

INT is_FreezeVideo(INT hCam, INT wait) { return start_capture(hCam, SIM_CAP_FREEZE, wait); }
INT is_CaptureVideo(INT hCam, INT wait) { return start_capture(hCam, SIM_CAP_LIVE, wait); }

INT is_StopLiveVideo(INT hCam, INT wait)
{
    (void)wait;
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    if (!cam) { SIM_UNLOCK(); return sim_err(NULL, IS_INVALID_CAMERA_HANDLE); }
    sim_capture_stop(cam);
    SIM_UNLOCK();
    return IS_SUCCESS;
}

INT is_HasVideoStarted(INT hCam, INT *p)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    if (!cam) { SIM_UNLOCK(); return sim_err(NULL, IS_INVALID_CAMERA_HANDLE); }
    if (p) *p = cam->cap_mode == SIM_CAP_LIVE && cam->cap_active;
    SIM_UNLOCK();
    return IS_SUCCESS;
}

INT is_IsVideoFinish(INT hCam, INT *p)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    if (!cam) { SIM_UNLOCK(); return sim_err(NULL, IS_INVALID_CAMERA_HANDLE); }
    if (p) *p = !(cam->cap_mode == SIM_CAP_FREEZE && cam->cap_active);
    SIM_UNLOCK();
    return IS_SUCCESS;
}

/* IMAGEINFO, 88 bytes, natural alignment */
struct imageinfo {
    INT s32Flags; BYTE Reserved1[4]; uint64_t u64TimestampDevice;
    WORD wYear, wMonth, wDay, wHour, wMinute, wSecond, wMilliseconds; BYTE Reserved[10];
    INT s32IoStatus; int16_t s16AOIIndex, s16AOICycle; uint64_t u64FrameNumber;
    INT s32ImageBuffers, s32ImageBuffersInUse, s32Reserved3, s32ImageHeight, s32ImageWidth, s32HostProcessTime;
    BYTE s8SequencerIndex;
};
_Static_assert(sizeof(struct imageinfo) == 88 && offsetof(struct imageinfo, u64FrameNumber) == 48, "IMAGEINFO layout");

INT is_GetImageInfo(INT hCam, INT memId, void *data, INT size)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    int r = IS_SUCCESS;
    sim_buf *b = cam ? sim_buf_find(cam, NULL, memId) : NULL;
    if (!cam) r = IS_INVALID_CAMERA_HANDLE;
    else if (!b) r = IS_INVALID_MEMORY_POINTER;
    else if (!data) r = IS_NULL_POINTER;
    else if (size < (INT)sizeof(struct imageinfo)) r = IS_BAD_STRUCTURE_SIZE;
    else {
        struct imageinfo ii;
        memset(&ii, 0, sizeof ii);
        struct tm tm;
        localtime_r(&b->info.wall.tv_sec, &tm);
        ii.u64TimestampDevice = b->info.timestamp;
        ii.wYear = (WORD)(tm.tm_year + 1900);
        ii.wMonth = (WORD)(tm.tm_mon + 1);
        ii.wDay = (WORD)tm.tm_mday;
        ii.wHour = (WORD)tm.tm_hour;
        ii.wMinute = (WORD)tm.tm_min;
        ii.wSecond = (WORD)tm.tm_sec;
        ii.wMilliseconds = (WORD)(b->info.wall.tv_nsec / 1000000);
        ii.u64FrameNumber = b->info.frame_no;
        for (sim_buf *o = cam->bufs; o; o = o->next) { ii.s32ImageBuffers++; ii.s32ImageBuffersInUse += o->locked; }
        ii.s32ImageHeight = b->info.height;
        ii.s32ImageWidth = b->info.width;
        memcpy(data, &ii, sizeof ii);
    }
    SIM_UNLOCK();
    return r ? sim_err(cam, r) : r;
}
