/*
 * Stand-in for the camera driver: a simulated camera, NOT the real driver.
 *
 * feat_timing.c - the rest of the timing and gain jobs on top of the core (sim_settings.c):
 *  - is_Exposure: fine increment range (8-10), long exposure range and enable (13-15, 17/18; on, the
 *    core's exposure range is the long one), dual exposure ratio (19-22); each only where the
 *    camera's GET_CAPS bits offer it.
 *  - is_DeviceFeature 68-70: extended pixel clock range switch (default off; on, the core's pixel
 *    clock range is the camera's extended one); only on cameras that have an extended range.
 *  - is_GetVsyncCount: the frames the sensor has produced since the camera was opened.
 *  - is_SetOptimalCameraTiming: the highest pixel clock the camera allows, then the highest
 *    frame rate at it.
 *  - is_SetHWGainFactor: gain as a factor x100; master 0..100 maps to 100..(max factor x 100),
 *    red/green/blue 0..100 to 100..200 (the core's image stage uses the same mapping).
 *  - is_SetGainBoost: an analogue boost that doubles the signal (pixel stage 110).
 */
#include "sim.h"

#include <math.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

/* core entry points used here */
INT is_PixelClock(INT hCam, UINT cmd, void *p, UINT cb);
INT is_Exposure(INT hCam, UINT cmd, void *p, UINT cb);
INT is_DeviceFeature(INT hCam, UINT cmd, void *p, UINT cb);

static struct timing_state {
    UINT dual_ratio;          /* is_Exposure 21/22 */
    int boost;                /* is_SetGainBoost */
} st[SIM_MAX_CAMS];

enum { CAP_EXPOSURE = 1, CAP_FINE = 2, CAP_LONG = 4, CAP_DUAL = 8 };
enum { DUAL_MIN = 1, DUAL_MAX = 8, DUAL_INC = 1, DUAL_DEFAULT = 1 };

static void timing_open(sim_cam *cam)
{
    struct timing_state *s = &st[cam->slot];
    cam->long_exposure = 0;
    s->dual_ratio = DUAL_DEFAULT;
    cam->pclk_extended = 0;
    s->boost = 0;
}

static int put_double(void *p, UINT cb, double v)
{
    if (cb < sizeof(double)) return IS_INVALID_BUFFER_SIZE;
    memcpy(p, &v, sizeof v);
    return IS_SUCCESS;
}

static int exposure_cmd(sim_cam *cam, int hCam, UINT cmd, void *p, UINT cb)
{
    (void)hCam;
    const sim_model *m = cam->m;
    struct timing_state *s = &st[cam->slot];
    unsigned caps = m->exposure_caps;
    if (cmd >= 8 && cmd <= 10) {                                   /* fine increment range */
        if (!(caps & CAP_FINE)) return IS_NOT_SUPPORTED;
        double emax = fmin(m->exp_max, 1000.0 / cam->fps);
        return put_double(p, cb, cmd == 8 ? m->exp_min : cmd == 9 ? emax : m->exp_inc / 10.0);
    }
    if (cmd >= 13 && cmd <= 15) {                                  /* long exposure range */
        if (!(caps & CAP_LONG)) return IS_NOT_SUPPORTED;
        double r[3];
        sim_long_exposure_range(m, r);
        return put_double(p, cb, r[cmd - 13]);
    }
    if (cmd == 17 || cmd == 18) {                                  /* long exposure enable */
        if (!(caps & CAP_LONG)) return IS_NOT_SUPPORTED;
        if (cb < sizeof(INT)) return IS_INVALID_BUFFER_SIZE;
        if (cmd == 17) { *(INT *)p = cam->long_exposure; return IS_SUCCESS; }
        INT v = *(INT *)p;
        if (v != 0 && v != 1) return IS_INVALID_PARAMETER;
        cam->long_exposure = v;
        sim_clamp_timing(cam);
        return IS_SUCCESS;
    }
    if (cmd >= 19 && cmd <= 22) {                                  /* dual exposure ratio */
        if (!(caps & CAP_DUAL)) return IS_NOT_SUPPORTED;
        if (cmd == 20) {
            if (cb < 12) return IS_INVALID_BUFFER_SIZE;
            INT r[3] = {DUAL_MIN, DUAL_MAX, DUAL_INC};
            memcpy(p, r, sizeof r);
            return IS_SUCCESS;
        }
        if (cb < sizeof(UINT)) return IS_INVALID_BUFFER_SIZE;
        if (cmd == 19) { *(UINT *)p = DUAL_DEFAULT; return IS_SUCCESS; }
        if (cmd == 21) { *(UINT *)p = s->dual_ratio; return IS_SUCCESS; }
        UINT v = *(UINT *)p;
        if (v < DUAL_MIN || v > DUAL_MAX || (v - DUAL_MIN) % DUAL_INC) return IS_INVALID_PARAMETER;
        s->dual_ratio = v;
        return IS_SUCCESS;
    }
    return SIM_PASS;
}

static int device_feature_cmd(sim_cam *cam, int hCam, UINT cmd, void *p, UINT cb)
{
    (void)hCam;
    if (cmd != 68 && cmd != 69 && cmd != 70) return SIM_PASS;
    if (!cam) return IS_INVALID_CAMERA_HANDLE;
    if (!cam->m->pclk_ext_max) return IS_NOT_SUPPORTED;
    if (!p) return IS_NULL_POINTER;
    if (cb < sizeof(INT)) return IS_INVALID_BUFFER_SIZE;
    if (cmd == 68) { *(INT *)p = 0; return IS_SUCCESS; }
    if (cmd == 69) { *(INT *)p = cam->pclk_extended; return IS_SUCCESS; }
    INT v = *(INT *)p;
    if (v != 0 && v != 1) return IS_INVALID_PARAMETER;
    cam->pclk_extended = v;
    sim_clamp_timing(cam);
    return IS_SUCCESS;
}

INT is_GetVsyncCount(INT hCam, INT64 *vsync, INT64 *fsync)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    if (!cam) { SIM_UNLOCK(); return sim_err(NULL, IS_INVALID_CAMERA_HANDLE); }
    if (!vsync || !fsync) { SIM_UNLOCK(); return sim_err(cam, IS_NULL_POINTER); }
    *vsync = (INT64)cam->frame_no;
    *fsync = (INT64)cam->frame_no;
    SIM_UNLOCK();
    return IS_SUCCESS;
}

INT is_SetOptimalCameraTiming(INT hCam, INT mode, INT timeout, INT *maxPclk, double *maxFps)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    if (!cam) { SIM_UNLOCK(); return sim_err(NULL, IS_INVALID_CAMERA_HANDLE); }
    int r = IS_SUCCESS;
    if (!maxPclk || !maxFps) r = IS_NULL_POINTER;
    else if (mode != 0 || timeout <= 0) r = IS_INVALID_PARAMETER;  /* 0 = IS_BEST_PCLK_RUN_ONCE */
    else {
        UINT range[3];
        r = is_PixelClock(hCam, 3, range, sizeof range);
        INT c = (INT)range[1];
        if (!r) r = is_PixelClock(hCam, 6, &c, sizeof c);
        if (!r) {
            *maxPclk = cam->pixel_clock;
            *maxFps = sim_max_fps(cam);
        }
    }
    SIM_UNLOCK();
    return r ? sim_err(cam, r) : r;
}

/* ---- gain factor (x100) ---- */
static double master_top(const sim_model *m) { return m->gain_max_factor > 0 ? m->gain_max_factor : 1.0; }

static int factor_of(const sim_model *m, int ch, int scaled)
{
    if (ch == 0) return (int)lround(100.0 * (1.0 + scaled / 100.0 * (master_top(m) - 1.0)));
    return 100 + scaled;
}

/* the scaled value (0..100) whose factor is nearest, or -1 if the factor is outside the range */
static int scaled_of(const sim_model *m, int ch, int factor)
{
    if (factor < factor_of(m, ch, 0) || factor > factor_of(m, ch, 100)) return -1;
    if (ch == 0) {
        double top = master_top(m);
        return top > 1.0 ? (int)lround((factor / 100.0 - 1.0) / (top - 1.0) * 100.0) : 0;
    }
    return factor - 100;
}

INT is_SetHWGainFactor(INT hCam, INT mode, INT factor)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    if (!cam) { SIM_UNLOCK(); sim_err(NULL, IS_INVALID_CAMERA_HANDLE); return -1; }
    const sim_model *m = cam->m;
    int r = -1;
    if (mode >= 0x8000 && mode <= 0x800F) {
        int ch = mode & 3, kind = (mode - 0x8000) >> 2;     /* 0 get, 1 set, 2 default, 3 inquire */
        if (ch > 0 && !m->has_rgb_gain) sim_err(cam, IS_NOT_SUPPORTED);
        else if (kind == 0) r = factor_of(m, ch, cam->gain[ch]);
        else if (kind == 2) r = factor_of(m, ch, m->gain_default[ch]);
        else if (kind == 3) {
            if (factor >= 0 && factor <= 100) r = factor_of(m, ch, factor);
            else sim_err(cam, IS_INVALID_PARAMETER);
        } else {
            int s = scaled_of(m, ch, factor);
            if (s < 0) sim_err(cam, IS_INVALID_PARAMETER);
            else { cam->gain[ch] = s; r = factor_of(m, ch, s); }
        }
    } else sim_err(cam, IS_INVALID_PARAMETER);
    SIM_UNLOCK();
    return r;
}

/* ---- gain boost ---- */
INT is_SetGainBoost(INT hCam, INT mode)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    if (!cam) { SIM_UNLOCK(); return sim_err(NULL, IS_INVALID_CAMERA_HANDLE); }
    int r;
    if (mode == 0x8008) r = st[cam->slot].boost;          /* IS_GET_GAINBOOST */
    else if (mode == 2) r = 1;                            /* IS_GET_SUPPORTED_GAINBOOST */
    else if (mode == 0 || mode == 1) { st[cam->slot].boost = mode; r = IS_SUCCESS; }
    else r = sim_err(cam, IS_INVALID_PARAMETER);
    SIM_UNLOCK();
    return r;
}

static void stage_boost(sim_cam *cam, sim_image *img)
{
    if (!st[cam->slot].boost) return;
    size_t n = (size_t)img->width * img->height;
    for (size_t i = 0; i < n; i++) { img->r[i] *= 2.0f; img->g[i] *= 2.0f; img->b[i] *= 2.0f; }
}

/* ---- parameter sets ---- */
static void get_long(sim_cam *c, char *o, size_t n) { snprintf(o, n, "%d", c->long_exposure); }
static int set_long(sim_cam *c, const char *t)
{
    if (!(c->m->exposure_caps & CAP_LONG)) return IS_SUCCESS;
    INT v = atoi(t);
    return is_Exposure(c->handle, 18, &v, sizeof v);
}
static void get_dual(sim_cam *c, char *o, size_t n) { snprintf(o, n, "%u", st[c->slot].dual_ratio); }
static int set_dual(sim_cam *c, const char *t)
{
    if (!(c->m->exposure_caps & CAP_DUAL)) return IS_SUCCESS;
    UINT v = (UINT)strtoul(t, NULL, 10);
    return is_Exposure(c->handle, 22, &v, sizeof v);
}
static void get_boost(sim_cam *c, char *o, size_t n) { snprintf(o, n, "%d", st[c->slot].boost); }
static int set_boost(sim_cam *c, const char *t) { return is_SetGainBoost(c->handle, atoi(t)); }
static void get_ext(sim_cam *c, char *o, size_t n) { snprintf(o, n, "%d", c->pclk_extended); }
static int set_ext(sim_cam *c, const char *t)
{
    if (!c->m->pclk_ext_max) return IS_SUCCESS;
    INT v = atoi(t);
    return is_DeviceFeature(c->handle, 70, &v, sizeof v);
}

static void __attribute__((constructor)) timing_init(void)
{
    sim_on_open(timing_open);
    sim_add_cmd("is_Exposure", exposure_cmd);
    sim_add_cmd("is_DeviceFeature", device_feature_cmd);
    sim_add_stage(110, stage_boost);
    sim_add_param("pixel_clock_extended", get_ext, set_ext);
    sim_add_param("long_exposure", get_long, set_long);
    sim_add_param("dual_exposure_ratio", get_dual, set_dual);
    sim_add_param("gain_boost", get_boost, set_boost);
}
