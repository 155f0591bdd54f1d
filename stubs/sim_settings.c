/*
 * Stand-in for the camera driver: a simulated camera, NOT the real driver.
 *
 * sim_settings.c - colour mode, AOI, exposure, hardware gain, frame rate and pixel clock,
 * with read-back and ranges taken from the camera table; and the registration of these
 * settings in the parameter registry (sim_add_param) for parameter sets.
 */
#include "sim.h"

#include <math.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

/* ---- colour modes (src/Defines/ColorMode.cs; 0x4000 = prefer packed source format) ---- */
int sim_mode_bpp(int mode)
{
    switch (mode & ~0x4000) {
    case 6: case 11: return 8;                                   /* Mono8, SensorRaw8 */
    case 34: case 33: return 10;                                 /* Mono10, SensorRaw10 */
    case 26: case 27: return 12;                                 /* Mono12, SensorRaw12 */
    case 28: case 29: case 2: case 12: case 13: case 14: case 23: return 16; /* Mono16, Raw16, BGR565, UYVY.., CbYCrY */
    case 3: return 15;                                           /* BGR5 */
    case 129: case 1: case 8321: return 24;                      /* RGB8, BGR8, RGB8 planar */
    case 128: case 0: case 152: case 24: case 153: case 25: return 32; /* RGBA8, BGRA8, RGBY8, BGRY8, RGB10, BGR10 */
    case 163: case 35: case 158: case 30: return 48;             /* RGB/BGR 10/12 unpacked */
    case 159: case 31: return 64;                                /* RGBA/BGRA 12 unpacked */
    default: return 0;
    }
}

static int mode_is_mono_or_raw(int mode)
{
    switch (mode & ~0x4000) {
    case 6: case 34: case 26: case 28: case 11: case 33: case 27: case 29: return 1;
    default: return 0;
    }
}

int sim_mode_supported(const sim_cam *cam, int mode)
{
    if ((mode & ~0x4000) < 0 || !sim_mode_bpp(mode)) return 0;
    return cam->m->color || mode_is_mono_or_raw(mode);
}

int sim_bytes_pp(int bpp) { return (bpp + 7) / 8; }

INT is_SetColorMode(INT hCam, INT mode)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    int r = IS_SUCCESS;
    if (!cam) r = sim_err(NULL, IS_INVALID_CAMERA_HANDLE);
    else if (mode == 0x8000) r = cam->color_mode;               /* IS_GET_COLOR_MODE */
    else if (!sim_mode_supported(cam, mode)) r = sim_err(cam, IS_INVALID_COLOR_FORMAT);
    else cam->color_mode = mode;
    SIM_UNLOCK();
    return r;
}

/* ---- AOI (is_AOI); other commands go to registered handlers ---- */
typedef struct { INT x, y, w, h; } is_rect;
typedef struct { INT a, b; } is_pair;
enum { POS_ABSOLUTE = 0x10000000 };   /* IS_AOI_IMAGE_POS_ABSOLUTE on x or y of SET_AOI */

static int aoi_valid(sim_cam *cam, int x, int y, int w, int h)
{
    const sim_model *m = cam->m;
    int fw, fh;
    sim_full_size(cam, &fw, &fh);
    return x >= 0 && y >= 0 && w >= m->aoi_min_w && h >= m->aoi_min_h && x + w <= fw && y + h <= fh &&
           w % m->aoi_inc_w == 0 && h % m->aoi_inc_h == 0 && x % m->aoi_pos_inc_x == 0 && y % m->aoi_pos_inc_y == 0;
}

static int put_pair(void *p, UINT cb, int a, int b)
{
    if (cb < sizeof(is_pair)) return IS_INVALID_BUFFER_SIZE;
    is_pair v = {a, b};
    memcpy(p, &v, sizeof v);
    return IS_SUCCESS;
}

INT is_AOI(INT hCam, UINT cmd, void *p, UINT cb)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    int r = IS_SUCCESS, fw = 0, fh = 0;
    if (!cam) { SIM_UNLOCK(); return sim_err(NULL, IS_INVALID_CAMERA_HANDLE); }
    sim_full_size(cam, &fw, &fh);
    const sim_model *m = cam->m;
    is_rect rc;
    if (!p && (cmd & ~0xFFu) != 0x800) r = IS_NULL_POINTER;   /* multi-AOI disable (0x800 | mode) has no parameter */
    else switch (cmd) {
    case 1:   /* SET_AOI */
        if (cb < sizeof rc) { r = IS_INVALID_BUFFER_SIZE; break; }
        memcpy(&rc, p, sizeof rc);
        int abs_x = (rc.x & POS_ABSOLUTE) != 0, abs_y = (rc.y & POS_ABSOLUTE) != 0;
        rc.x &= ~POS_ABSOLUTE;
        rc.y &= ~POS_ABSOLUTE;
        if (!aoi_valid(cam, rc.x, rc.y, rc.w, rc.h)) r = IS_INVALID_PARAMETER;
        else { cam->aoi_x = rc.x; cam->aoi_y = rc.y; cam->aoi_w = rc.w; cam->aoi_h = rc.h; cam->aoi_abs_x = abs_x; cam->aoi_abs_y = abs_y; }
        break;
    case 2:   /* GET_AOI */
    case 21:  /* GET_ORIGINAL_AOI */
        if (cb < sizeof rc) { r = IS_INVALID_BUFFER_SIZE; break; }
        rc = cmd == 2 ? (is_rect){cam->aoi_x, cam->aoi_y, cam->aoi_w, cam->aoi_h} : (is_rect){0, 0, fw, fh};
        memcpy(p, &rc, sizeof rc);
        break;
    case 7:  r = put_pair(p, cb, 0, 0); break;                                      /* POS_MIN */
    case 9:  r = put_pair(p, cb, fw - cam->aoi_w, fh - cam->aoi_h); break;          /* POS_MAX */
    case 17: r = put_pair(p, cb, m->aoi_pos_inc_x, m->aoi_pos_inc_y); break;        /* POS_INC */
    case 8:  r = put_pair(p, cb, m->aoi_min_w, m->aoi_min_h); break;                /* SIZE_MIN */
    case 16: r = put_pair(p, cb, fw - fw % m->aoi_inc_w, fh - fh % m->aoi_inc_h); break; /* SIZE_MAX */
    case 18: r = put_pair(p, cb, m->aoi_inc_w, m->aoi_inc_h); break;                /* SIZE_INC */
    case 19: case 20:                                                               /* POS_X/Y_ABS */
        if (cb < 4) r = IS_INVALID_BUFFER_SIZE; else *(UINT *)p = (cmd == 19 ? cam->aoi_abs_x : cam->aoi_abs_y) ? POS_ABSOLUTE : 0;
        break;
    case 32: {                                                                      /* SET_POS_FAST */
        is_pair pt;
        if (cb < sizeof pt) { r = IS_INVALID_BUFFER_SIZE; break; }
        memcpy(&pt, p, sizeof pt);
        if (!aoi_valid(cam, pt.a, pt.b, cam->aoi_w, cam->aoi_h)) r = IS_INVALID_PARAMETER;
        else { cam->aoi_x = pt.a; cam->aoi_y = pt.b; }
        break;
    }
    case 33:                                                                        /* POS_FAST_SUPPORTED */
        if (cb < 4) r = IS_INVALID_BUFFER_SIZE; else *(INT *)p = 1;
        break;
    default:
        r = sim_dispatch("is_AOI", cam, hCam, cmd, p, cb);
    }
    SIM_UNLOCK();
    return r ? sim_err(cam, r) : r;
}

/* ---- frame rate and pixel clock ---- */
double sim_max_fps(sim_cam *cam)
{
    return cam->m->fps_max * cam->pixel_clock / cam->m->pclk_max;
}

/* the pixel-clock range: the extended one while it is switched on */
static void pclk_range(sim_cam *cam, int *lo, int *hi)
{
    *lo = cam->pclk_extended ? cam->m->pclk_ext_min : cam->m->pclk_min;
    *hi = cam->pclk_extended ? cam->m->pclk_ext_max : cam->m->pclk_max;
}

/* long exposure: up to 10 x the normal maximum, in coarse steps of 100 x the normal increment */
void sim_long_exposure_range(const sim_model *m, double r[3])
{
    r[0] = m->exp_max;
    r[1] = 10.0 * m->exp_max;
    r[2] = 100.0 * m->exp_inc;
}

/* exposure min, max, increment (ms): the long range while it is on, else limited by the frame time */
static void exp_range(sim_cam *cam, double r[3])
{
    if (cam->long_exposure) { sim_long_exposure_range(cam->m, r); return; }
    r[0] = cam->m->exp_min;
    r[1] = fmin(cam->m->exp_max, 1000.0 / cam->fps);
    r[2] = cam->m->exp_inc;
}

/* keep the pixel clock, frame rate and exposure inside the ranges the current switches / clock / rate allow */
void sim_clamp_timing(sim_cam *cam)
{
    int lo, hi;
    double e[3];
    pclk_range(cam, &lo, &hi);
    if (cam->pixel_clock > hi) cam->pixel_clock = hi;
    if (cam->pixel_clock < lo) cam->pixel_clock = lo;
    double fmax = sim_max_fps(cam);
    if (cam->fps > fmax) cam->fps = fmax;
    if (cam->fps < cam->m->fps_min) cam->fps = cam->m->fps_min;
    exp_range(cam, e);
    if (cam->exposure > e[1]) cam->exposure = e[1];
    if (cam->exposure < e[0]) cam->exposure = e[0];
}

INT is_SetFrameRate(INT hCam, double fps, double *newFps)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    int r = IS_SUCCESS;
    double v = 0;
    if (!cam) { SIM_UNLOCK(); return sim_err(NULL, IS_INVALID_CAMERA_HANDLE); }
    if (fps == 32768.0) v = cam->fps;                       /* IS_GET_FRAMERATE */
    else if (fps == 32769.0) v = cam->m->fps_default;       /* IS_GET_DEFAULT_FRAMERATE */
    else if (!(fps > 0)) r = IS_INVALID_PARAMETER;
    else { cam->fps = fps; sim_clamp_timing(cam); v = cam->fps; }
    if (!r && newFps) *newFps = v;
    SIM_UNLOCK();
    return r ? sim_err(cam, r) : r;
}

INT is_GetFrameTimeRange(INT hCam, double *min, double *max, double *inc)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    if (!cam) { SIM_UNLOCK(); return sim_err(NULL, IS_INVALID_CAMERA_HANDLE); }
    if (min) *min = 1.0 / sim_max_fps(cam);
    if (max) *max = 1.0 / cam->m->fps_min;
    if (inc) *inc = cam->m->frame_time_inc;
    SIM_UNLOCK();
    return IS_SUCCESS;
}

INT is_GetFramesPerSecond(INT hCam, double *fps)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    if (!cam) { SIM_UNLOCK(); return sim_err(NULL, IS_INVALID_CAMERA_HANDLE); }
    if (fps) *fps = cam->cap_mode == SIM_CAP_LIVE && cam->cap_active ? cam->fps_measured : 0.0;
    SIM_UNLOCK();
    return IS_SUCCESS;
}

INT is_PixelClock(INT hCam, UINT cmd, void *p, UINT cb)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    if (!cam) { SIM_UNLOCK(); return sim_err(NULL, IS_INVALID_CAMERA_HANDLE); }
    const sim_model *m = cam->m;
    int lo, hi;
    pclk_range(cam, &lo, &hi);
    int n = (hi - lo) / m->pclk_inc + 1, r = IS_SUCCESS;
    if (!p) r = IS_NULL_POINTER;
    else switch (cmd) {
    case 1: if (cb < 4) r = IS_INVALID_BUFFER_SIZE; else *(INT *)p = n; break;          /* GET_NUMBER */
    case 2:                                                                              /* GET_LIST */
        for (int i = 0; i < n && (UINT)(4 * (i + 1)) <= cb; i++) ((INT *)p)[i] = lo + i * m->pclk_inc;
        break;
    case 3:                                                                              /* GET_RANGE */
        if (cb < 12) r = IS_INVALID_BUFFER_SIZE;
        else { UINT v[3] = {(UINT)lo, (UINT)hi, (UINT)m->pclk_inc}; memcpy(p, v, 12); }
        break;
    case 4: if (cb < 4) r = IS_INVALID_BUFFER_SIZE; else *(INT *)p = m->pclk_default; break;
    case 5: if (cb < 4) r = IS_INVALID_BUFFER_SIZE; else *(INT *)p = cam->pixel_clock; break;
    case 6: {
        if (cb < 4) { r = IS_INVALID_BUFFER_SIZE; break; }
        int v = *(INT *)p;
        if (v < lo || v > hi || (v - lo) % m->pclk_inc) r = IS_INVALID_PARAMETER;
        else { cam->pixel_clock = v; sim_clamp_timing(cam); }
        break;
    }
    default: r = sim_dispatch("is_PixelClock", cam, hCam, cmd, p, cb);
    }
    SIM_UNLOCK();
    return r ? sim_err(cam, r) : r;
}

/* ---- exposure (ms); the range is exp_range's ---- */

INT is_Exposure(INT hCam, UINT cmd, void *p, UINT cb)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    if (!cam) { SIM_UNLOCK(); return sim_err(NULL, IS_INVALID_CAMERA_HANDLE); }
    const sim_model *m = cam->m;
    int r = IS_SUCCESS;
    double *d = p, e[3];
    exp_range(cam, e);
    if (!p) r = IS_NULL_POINTER;
    else if (cmd == 1) { if (cb < 4) r = IS_INVALID_BUFFER_SIZE; else *(UINT *)p = m->exposure_caps; }
    else if (cmd == 2 || cmd == 3 || cmd == 4 || cmd == 5 || cmd == 7 || cmd == 12) {
        if (cb < 8) r = IS_INVALID_BUFFER_SIZE;
        else switch (cmd) {
        case 2: *d = m->exp_default; break;
        case 3: *d = e[0]; break;
        case 4: *d = e[1]; break;
        case 5: *d = e[2]; break;
        case 7: *d = cam->exposure; break;
        case 12:
            if (!(*d >= e[0] && *d <= e[1])) r = IS_INVALID_PARAMETER;
            else cam->exposure = *d;
            break;
        }
    } else r = sim_dispatch("is_Exposure", cam, hCam, cmd, p, cb);
    SIM_UNLOCK();
    return r ? sim_err(cam, r) : r;
}

/* ---- hardware gain: master, red, green, blue 0..100; -1 leaves a channel; GET codes return the value ---- */
INT is_SetHardwareGain(INT hCam, INT master, INT red, INT green, INT blue)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    if (!cam) { SIM_UNLOCK(); return sim_err(NULL, IS_INVALID_CAMERA_HANDLE); }
    int r = IS_SUCCESS, v[4] = {master, red, green, blue};
    if (master >= 0x8000 && master <= 0x8003) r = cam->gain[master - 0x8000];
    else if (master >= 0x8004 && master <= 0x8007) r = cam->m->gain_default[master - 0x8004];
    else {
        for (int i = 0; i < 4 && !r; i++) {
            if (v[i] == -1) continue;
            if (v[i] < 0 || v[i] > 100) r = IS_INVALID_PARAMETER;
            else if (i > 0 && !cam->m->has_rgb_gain) r = IS_NOT_SUPPORTED;
        }
        for (int i = 0; i < 4 && !r; i++) if (v[i] != -1) cam->gain[i] = v[i];
        if (r) sim_err(cam, r);
    }
    SIM_UNLOCK();
    return r;
}

/* ---- the core settings in the parameter registry (order = restore order) ---- */
static void get_pclk(sim_cam *c, char *o, size_t n) { snprintf(o, n, "%d", c->pixel_clock); }
static int set_pclk(sim_cam *c, const char *t) { INT v = atoi(t); return is_PixelClock(c->handle, 6, &v, 4); }
static void get_fps(sim_cam *c, char *o, size_t n) { snprintf(o, n, "%.17g", c->fps); }
static int set_fps(sim_cam *c, const char *t) { double v; return is_SetFrameRate(c->handle, atof(t), &v); }
static void get_exp(sim_cam *c, char *o, size_t n) { snprintf(o, n, "%.17g", c->exposure); }
static int set_exp(sim_cam *c, const char *t) { double v = atof(t); return is_Exposure(c->handle, 12, &v, 8); }
static void get_mode(sim_cam *c, char *o, size_t n) { snprintf(o, n, "%d", c->color_mode); }
static int set_mode(sim_cam *c, const char *t) { return is_SetColorMode(c->handle, atoi(t)); }
static void get_aoi(sim_cam *c, char *o, size_t n) { snprintf(o, n, "%d %d %d %d", c->aoi_x, c->aoi_y, c->aoi_w, c->aoi_h); }
static int set_aoi(sim_cam *c, const char *t)
{
    is_rect rc;
    if (sscanf(t, "%d %d %d %d", &rc.x, &rc.y, &rc.w, &rc.h) != 4) return IS_INVALID_PARAMETER;
    return is_AOI(c->handle, 1, &rc, sizeof rc);
}
static void get_gain(sim_cam *c, char *o, size_t n) { snprintf(o, n, "%d %d %d %d", c->gain[0], c->gain[1], c->gain[2], c->gain[3]); }
static int set_gain(sim_cam *c, const char *t)
{
    int g[4];
    if (sscanf(t, "%d %d %d %d", &g[0], &g[1], &g[2], &g[3]) != 4) return IS_INVALID_PARAMETER;
    return is_SetHardwareGain(c->handle, g[0], c->m->has_rgb_gain ? g[1] : -1, c->m->has_rgb_gain ? g[2] : -1,
                              c->m->has_rgb_gain ? g[3] : -1);
}

static void __attribute__((constructor)) settings_init(void)
{
    sim_add_param("pixel_clock", get_pclk, set_pclk);
    sim_add_param("frame_rate", get_fps, set_fps);
    sim_add_param("exposure", get_exp, set_exp);
    sim_add_param("color_mode", get_mode, set_mode);
    sim_add_param("aoi", get_aoi, set_aoi);
    sim_add_param("gain", get_gain, set_gain);
}
