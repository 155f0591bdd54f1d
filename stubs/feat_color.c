/*
 * Stand-in for the camera driver: a simulated camera, NOT the real driver.
 *
 * feat_color.c - gamma, colour converter, colour correction, colour temperature and saturation.
 *  - software gamma (is_Gamma 1-3, older is_SetGamma): 1..1000, 100 = 1.0; pixel stage 210
 *    maps v -> 255 * (v / 255) ^ (100 / gamma). Hardware gamma (is_SetHardwareGamma) on: the
 *    same stage first applies gamma 2.2 (v -> 255 * (v / 255) ^ (1 / 2.2)).
 *  - colour converter (is_SetColorConverter / is_GetColorConverter): one convert mode per colour
 *    mode; a colour sensor converts the colour and mono modes with software 3x3 (default),
 *    software 5x5 or hardware 3x3; RAW modes and a mono sensor convert nothing.
 *  - colour correction (is_SetColorCorrection): mode normal / BG40 / HQ, factor 0..1; while on,
 *    pixel stage 150 scales the colour difference from the luminance by (1 + factor).
 *  - colour temperature (is_ColorTemperature 0-13): Kelvin 2000..10000 step 1 and the RGB and
 *    lens-shading models (colour sensors only).
 *  - saturation (is_SetSaturation U/V, is_Saturation 0-6 sets both): 0..200, 100 = 1.0; pixel
 *    stage 150 scales B - Y by U/100 and R - Y by V/100, keeping the luminance Y.
 */
#include "sim.h"

#include <math.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

enum { GAMMA_MIN = 1, GAMMA_MAX = 1000, GAMMA_DEFAULT = 100 };
enum { CCOR_NORMAL = 1, CCOR_BG40 = 2, CCOR_HQ = 4, CCOR_FACTOR = 0x100, CCOR_SUPPORTED = 1 | 2 | 4 };
#define CCOR_FACTOR_MIN 0.0
#define CCOR_FACTOR_MAX 1.0
#define CCOR_FACTOR_DEFAULT 0.5
enum { CT_MIN = 2000, CT_MAX = 10000, CT_INC = 1, CT_DEFAULT = 5000 };
enum { RGB_MODELS = 0x1 | 0x2 | 0x4 | 0x8 | 0x10, RGB_DEFAULT = 0x1, LSC_MODELS = 0x1 | 0x2 | 0x4 | 0x8, LSC_DEFAULT = 0x4 };
enum { SAT_MIN = 0, SAT_MAX = 200, SAT_DEFAULT = 100 };
enum { CONV_NONE = 0, CONV_SW3 = 2, CONV_SW5 = 4, CONV_HW3 = 8 };

#define N_MODES 256   /* colour modes are < 256 once the 0x4000 packed flag is removed */

static struct color_state {
    int gamma, hw_gamma;
    int ccor_mode;
    double ccor_factor;
    UINT temperature, rgb_model, lsc_model;
    int sat_u, sat_v;
    unsigned char conv[N_MODES];        /* convert mode per colour mode; 0xff = the default */
} st[SIM_MAX_CAMS];

static void color_open(sim_cam *cam)
{
    struct color_state *s = &st[cam->slot];
    s->gamma = GAMMA_DEFAULT;
    s->hw_gamma = 0;
    s->ccor_mode = 0;
    s->ccor_factor = CCOR_FACTOR_DEFAULT;
    s->temperature = CT_DEFAULT;
    s->rgb_model = RGB_DEFAULT;
    s->lsc_model = LSC_DEFAULT;
    s->sat_u = s->sat_v = SAT_DEFAULT;
    memset(s->conv, 0xff, sizeof s->conv);
}

/* gamma is active: used by the LUT state (feat_lut.c) */
int feat_gamma_active(sim_cam *cam) { return st[cam->slot].gamma != GAMMA_DEFAULT || st[cam->slot].hw_gamma; }

/* ---- gamma ---- */
static int set_gamma(sim_cam *cam, int v)
{
    if (v < GAMMA_MIN || v > GAMMA_MAX) return IS_INVALID_PARAMETER;
    st[cam->slot].gamma = v;
    return IS_SUCCESS;
}

INT is_Gamma(INT hCam, UINT cmd, void *p, UINT cb)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    if (!cam) { SIM_UNLOCK(); return sim_err(NULL, IS_INVALID_CAMERA_HANDLE); }
    int r = IS_SUCCESS;
    if (!p) r = IS_NULL_POINTER;
    else if (cb < sizeof(INT)) r = IS_INVALID_BUFFER_SIZE;
    else switch (cmd) {
    case 1: r = set_gamma(cam, *(INT *)p); break;
    case 2: *(INT *)p = GAMMA_DEFAULT; break;
    case 3: *(INT *)p = st[cam->slot].gamma; break;
    default: r = IS_INVALID_PARAMETER;
    }
    SIM_UNLOCK();
    return r ? sim_err(cam, r) : r;
}

INT is_SetGamma(INT hCam, INT v)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    if (!cam) { SIM_UNLOCK(); return sim_err(NULL, IS_INVALID_CAMERA_HANDLE); }
    int r = v == 0x8000 ? st[cam->slot].gamma : set_gamma(cam, v);     /* IS_GET_GAMMA */
    if (v != 0x8000 && r) sim_err(cam, r);
    SIM_UNLOCK();
    return r;
}

INT is_SetHardwareGamma(INT hCam, INT mode)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    if (!cam) { SIM_UNLOCK(); return sim_err(NULL, IS_INVALID_CAMERA_HANDLE); }
    int r;
    if (mode == 0x8000) r = st[cam->slot].hw_gamma;          /* IS_GET_HW_GAMMA */
    else if (mode == 0x8001) r = 1;                          /* IS_GET_HW_SUPPORTED_GAMMA: on */
    else if (mode == 0 || mode == 1) { st[cam->slot].hw_gamma = mode; r = IS_SUCCESS; }
    else r = sim_err(cam, IS_INVALID_PARAMETER);
    SIM_UNLOCK();
    return r;
}

static float clamp255(float v) { return v < 0 ? 0 : v > 255 ? 255 : v; }

static void stage_gamma(sim_cam *cam, sim_image *img)
{
    struct color_state *s = &st[cam->slot];
    if (!s->hw_gamma && s->gamma == GAMMA_DEFAULT) return;
    double e = (s->hw_gamma ? 1.0 / 2.2 : 1.0) * 100.0 / s->gamma;
    size_t n = (size_t)img->width * img->height;
    float *pl[3] = {img->r, img->g, img->b};
    for (int c = 0; c < 3; c++)
        for (size_t i = 0; i < n; i++) pl[c][i] = (float)(255.0 * pow(clamp255(pl[c][i]) / 255.0, e));
}

/* ---- colour converter ---- */
static int is_raw(int mode) { mode &= ~0x4000; return mode == 11 || mode == 33 || mode == 27 || mode == 29; }

static void conv_modes(sim_cam *cam, int mode, int *def, int *sup)
{
    if (!cam->m->color || is_raw(mode)) { *def = CONV_NONE; *sup = CONV_NONE; }
    else { *def = CONV_SW3; *sup = CONV_SW3 | CONV_SW5 | CONV_HW3; }
}

INT is_SetColorConverter(INT hCam, INT mode, INT conv)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    if (!cam) { SIM_UNLOCK(); return sim_err(NULL, IS_INVALID_CAMERA_HANDLE); }
    int r = IS_SUCCESS, def, sup;
    if (!sim_mode_supported(cam, mode)) r = IS_INVALID_COLOR_FORMAT;
    else {
        conv_modes(cam, mode, &def, &sup);
        int single = conv > 0 && (conv & (conv - 1)) == 0;
        if (sup ? !(single && (conv & sup)) : conv != CONV_NONE) r = IS_INVALID_PARAMETER;
        else st[cam->slot].conv[mode & ~0x4000 & (N_MODES - 1)] = (unsigned char)conv;
    }
    SIM_UNLOCK();
    return r ? sim_err(cam, r) : r;
}

INT is_GetColorConverter(INT hCam, INT mode, INT *cur, INT *def, INT *sup)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    if (!cam) { SIM_UNLOCK(); return sim_err(NULL, IS_INVALID_CAMERA_HANDLE); }
    int r = IS_SUCCESS, d, s;
    if (!sim_mode_supported(cam, mode)) r = IS_INVALID_COLOR_FORMAT;
    else {
        conv_modes(cam, mode, &d, &s);
        int c = st[cam->slot].conv[mode & ~0x4000 & (N_MODES - 1)];
        if (cur) *cur = c == 0xff ? d : c;
        if (def) *def = d;
        if (sup) *sup = s;
    }
    SIM_UNLOCK();
    return r ? sim_err(cam, r) : r;
}

/* ---- colour correction: GET codes return the mode, factor queries return a status ---- */
INT is_SetColorCorrection(INT hCam, INT mode, double *factor)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    if (!cam) { SIM_UNLOCK(); return sim_err(NULL, IS_INVALID_CAMERA_HANDLE); }
    struct color_state *s = &st[cam->slot];
    int sup = cam->m->color ? CCOR_SUPPORTED : 0, r = IS_SUCCESS;
    switch (mode) {
    case 0x8000: r = s->ccor_mode; break;                       /* IS_GET_CCOR_MODE */
    case 0x8001: r = sup; break;                                /* IS_GET_SUPPORTED_CCOR_MODE */
    case 0x8002: r = 0; break;                                  /* IS_GET_DEFAULT_CCOR_MODE: off */
    case 0x8003: case 0x8004: case 0x8005: case 0x8006:         /* factor, min, max, default */
        if (!factor) r = sim_err(cam, IS_NULL_POINTER);
        else *factor = mode == 0x8003 ? s->ccor_factor : mode == 0x8004 ? CCOR_FACTOR_MIN
                     : mode == 0x8005 ? CCOR_FACTOR_MAX : CCOR_FACTOR_DEFAULT;
        break;
    default: {
        int m = mode & ~CCOR_FACTOR;
        if (mode < 0 || (m & (m - 1)) || (m & ~CCOR_SUPPORTED)) { r = sim_err(cam, IS_INVALID_PARAMETER); break; }
        if (m & ~sup) { r = sim_err(cam, IS_NOT_SUPPORTED); break; }
        if (mode & CCOR_FACTOR) {
            if (!factor) { r = sim_err(cam, IS_NULL_POINTER); break; }
            if (!(*factor >= CCOR_FACTOR_MIN && *factor <= CCOR_FACTOR_MAX)) { r = sim_err(cam, IS_INVALID_PARAMETER); break; }
            s->ccor_factor = *factor;
        }
        s->ccor_mode = m;
    }
    }
    SIM_UNLOCK();
    return r;
}

/* ---- colour temperature ---- */
INT is_ColorTemperature(INT hCam, UINT cmd, void *p, UINT cb)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    if (!cam) { SIM_UNLOCK(); return sim_err(NULL, IS_INVALID_CAMERA_HANDLE); }
    struct color_state *s = &st[cam->slot];
    int r = IS_SUCCESS;
    UINT *u = p;
    if (!cam->m->color) r = IS_NOT_SUPPORTED;
    else if (!p) r = IS_NULL_POINTER;
    else if (cb < sizeof(UINT)) r = IS_INVALID_BUFFER_SIZE;
    else switch (cmd) {
    case 0:
        if (*u < CT_MIN || *u > CT_MAX || (*u - CT_MIN) % CT_INC) r = IS_INVALID_PARAMETER;
        else s->temperature = *u;
        break;
    case 3: *u = s->temperature; break;
    case 5: *u = CT_MIN; break;
    case 6: *u = CT_MAX; break;
    case 7: *u = CT_INC; break;
    case 8: *u = CT_DEFAULT; break;
    case 1: case 10: {
        UINT sup = cmd == 1 ? RGB_MODELS : LSC_MODELS;
        if (!*u || (*u & (*u - 1)) || (*u & ~sup)) r = IS_INVALID_PARAMETER;
        else if (cmd == 1) s->rgb_model = *u;
        else s->lsc_model = *u;
        break;
    }
    case 2: *u = RGB_MODELS; break;
    case 4: *u = s->rgb_model; break;
    case 9: *u = RGB_DEFAULT; break;
    case 11: *u = s->lsc_model; break;
    case 12: *u = LSC_MODELS; break;
    case 13: *u = LSC_DEFAULT; break;
    default: r = IS_INVALID_PARAMETER;
    }
    SIM_UNLOCK();
    return r ? sim_err(cam, r) : r;
}

/* ---- saturation ---- */
static int sat_ok(int v) { return v >= SAT_MIN && v <= SAT_MAX; }

INT is_SetSaturation(INT hCam, INT u, INT v)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    if (!cam) { SIM_UNLOCK(); return sim_err(NULL, IS_INVALID_CAMERA_HANDLE); }
    struct color_state *s = &st[cam->slot];
    int r = IS_SUCCESS;
    if (u == 0x8000) r = s->sat_u;                               /* IS_GET_SATURATION_U */
    else if (v == 0x8001) r = s->sat_v;                          /* IS_GET_SATURATION_V */
    else if (!cam->m->color) r = sim_err(cam, IS_NOT_SUPPORTED);
    else if (!sat_ok(u) || !sat_ok(v)) r = sim_err(cam, IS_INVALID_PARAMETER);
    else { s->sat_u = u; s->sat_v = v; }
    SIM_UNLOCK();
    return r;
}

INT is_Saturation(INT hCam, UINT cmd, void *p, UINT cb)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    if (!cam) { SIM_UNLOCK(); return sim_err(NULL, IS_INVALID_CAMERA_HANDLE); }
    struct color_state *s = &st[cam->slot];
    int r = IS_SUCCESS;
    INT *i = p;
    if (!p) r = IS_NULL_POINTER;
    else if (cb < sizeof(INT)) r = IS_INVALID_BUFFER_SIZE;
    else if (cmd == 0) *i = cam->m->color ? 1 : 0;
    else if (!cam->m->color) r = IS_NOT_SUPPORTED;
    else switch (cmd) {
    case 1: *i = s->sat_u; break;
    case 2: *i = SAT_MIN; break;
    case 3: *i = SAT_MAX; break;
    case 4: *i = 1; break;
    case 5: *i = SAT_DEFAULT; break;
    case 6: if (!sat_ok(*i)) r = IS_INVALID_PARAMETER; else s->sat_u = s->sat_v = *i; break;
    default: r = IS_INVALID_PARAMETER;
    }
    SIM_UNLOCK();
    return r ? sim_err(cam, r) : r;
}

/* saturation and colour correction: scale the colour differences, keep the luminance */
static void stage_chroma(sim_cam *cam, sim_image *img)
{
    struct color_state *s = &st[cam->slot];
    if (img->mono) return;
    double k = s->ccor_mode ? 1.0 + s->ccor_factor : 1.0;
    double ku = k * s->sat_u / 100.0, kv = k * s->sat_v / 100.0;
    if (ku == 1.0 && kv == 1.0) return;
    size_t n = (size_t)img->width * img->height;
    for (size_t i = 0; i < n; i++) {
        double r = img->r[i], g = img->g[i], b = img->b[i];
        double y = 0.299 * r + 0.587 * g + 0.114 * b;
        double r2 = y + (r - y) * kv, b2 = y + (b - y) * ku;
        img->r[i] = (float)r2;
        img->b[i] = (float)b2;
        img->g[i] = (float)((y - 0.299 * r2 - 0.114 * b2) / 0.587);
    }
}

/* ---- parameter sets ---- */
static void get_gamma(sim_cam *c, char *o, size_t n) { snprintf(o, n, "%d %d", st[c->slot].gamma, st[c->slot].hw_gamma); }
static int set_gamma_p(sim_cam *c, const char *t)
{
    int g, h;
    if (sscanf(t, "%d %d", &g, &h) != 2) return IS_INVALID_PARAMETER;
    int r = is_SetGamma(c->handle, g);
    return r ? r : is_SetHardwareGamma(c->handle, h);
}
static void get_ccor(sim_cam *c, char *o, size_t n) { snprintf(o, n, "%d %.17g", st[c->slot].ccor_mode, st[c->slot].ccor_factor); }
static int set_ccor(sim_cam *c, const char *t)
{
    int m;
    double f;
    if (sscanf(t, "%d %lf", &m, &f) != 2) return IS_INVALID_PARAMETER;
    if (!c->m->color) return IS_SUCCESS;
    return is_SetColorCorrection(c->handle, m | CCOR_FACTOR, &f);
}
static void get_ct(sim_cam *c, char *o, size_t n)
{
    snprintf(o, n, "%u %u %u", st[c->slot].temperature, st[c->slot].rgb_model, st[c->slot].lsc_model);
}
static int set_ct(sim_cam *c, const char *t)
{
    UINT v[3];
    if (sscanf(t, "%u %u %u", &v[0], &v[1], &v[2]) != 3) return IS_INVALID_PARAMETER;
    if (!c->m->color) return IS_SUCCESS;
    int r = is_ColorTemperature(c->handle, 0, &v[0], 4);
    if (!r) r = is_ColorTemperature(c->handle, 1, &v[1], 4);
    return r ? r : is_ColorTemperature(c->handle, 10, &v[2], 4);
}
static void get_sat(sim_cam *c, char *o, size_t n) { snprintf(o, n, "%d %d", st[c->slot].sat_u, st[c->slot].sat_v); }
static int set_sat(sim_cam *c, const char *t)
{
    int u, v;
    if (sscanf(t, "%d %d", &u, &v) != 2) return IS_INVALID_PARAMETER;
    return c->m->color ? is_SetSaturation(c->handle, u, v) : IS_SUCCESS;
}
static void get_conv(sim_cam *c, char *o, size_t n)
{
    size_t k = 0;
    o[0] = 0;
    for (int m = 0; m < N_MODES && k + 16 < n; m++)
        if (st[c->slot].conv[m] != 0xff) k += (size_t)snprintf(o + k, n - k, "%d:%d ", m, st[c->slot].conv[m]);
}
static int set_conv(sim_cam *c, const char *t)
{
    memset(st[c->slot].conv, 0xff, sizeof st[c->slot].conv);
    int m, v, k, r = IS_SUCCESS;
    while (sscanf(t, "%d:%d%n", &m, &v, &k) == 2) {
        int e = is_SetColorConverter(c->handle, m, v);
        if (e) r = e;
        t += k;
    }
    return r;
}

static void __attribute__((constructor)) color_init(void)
{
    sim_on_open(color_open);
    sim_add_stage(150, stage_chroma);
    sim_add_stage(210, stage_gamma);
    sim_add_param("gamma", get_gamma, set_gamma_p);
    sim_add_param("color_converter", get_conv, set_conv);
    sim_add_param("color_correction", get_ccor, set_ccor);
    sim_add_param("color_temperature", get_ct, set_ct);
    sim_add_param("saturation", get_sat, set_sat);
}
