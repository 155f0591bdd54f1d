/*
 * Stand-in for the camera driver: a simulated camera, NOT the real driver.
 *
 * feat_lut.c - the look-up table: is_LUT 1, 2, 5, 6, 16, 19, 256, 257, is_DeviceFeature 39/40
 * (apply the LUT to RAW modes too) and the older is_SetCameraLUT / is_GetCameraLUT.
 *
 * Each camera keeps one table of 3 channels x 64 entries, values 0..1 (entry i is the output
 * for the input i / 63 of the full scale). The presets are formulas of x = i / 63 (preset_value).
 * While the LUT is enabled, pixel stage 200 maps every channel v (0..255) through its table
 * with linear interpolation: out = 255 * table(v / 255). A mono image takes the luminance of
 * the three outputs. RAW colour modes skip the LUT unless is_DeviceFeature 40 allows it.
 *
 * IS_LUT_CONFIGURATION_PRESET_64 (1552 B): INT predefinedLutID @0, double dblValues[192] @8
 * (red 0..63, green 64..127, blue 128..191), INT bAllChannelsAreEqual @1544.
 * LUT files (is_LUT 256/257, UTF-16 NUL-terminated name): a text file "LUT 64 3" followed by
 * 64 lines "red green blue".
 */
#include "sim.h"

#include <math.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define LUT_N 64
enum { MODE_DEFAULT = 0, MODE_HW = 1, MODE_SW = 2 };
enum { BITS_HW = 10, BITS_SW = 12 };
enum { N_PRESETS = 15 };

int feat_gamma_active(sim_cam *cam);   /* feat_color.c */

static struct lut_state {
    int enabled, mode;
    double t[3][LUT_N];
    UINT raw_with_lut;
} st[SIM_MAX_CAMS];

static double clamp01(double v) { return v < 0 ? 0 : v > 1 ? 1 : v; }

/* preset id (Defines.LutPreset) -> value of channel c at x */
static double preset_value(int id, int c, double x)
{
    switch (id) {
    case 0: return x;                                                        /* identity */
    case 1: return 1.0 - x;                                                  /* negative */
    case 2: return c == 0 ? sqrt(x) : c == 1 ? x : x * x;                    /* glow 1 */
    case 3: return c == 0 ? x : c == 1 ? sqrt(x) : x * x;                    /* glow 2 */
    case 4: return pow(x, 0.4);                                              /* astro 1 */
    case 5: return 0.5 + 0.5 * cos(2 * M_PI * (x - c / 3.0));               /* rainbow 1 */
    case 6: return c == 0 ? x : c == 1 ? 1.0 - x : (x < 0.5 ? 2 * x : 2 - 2 * x); /* map 1 */
    case 7: return clamp01(3 * x - c);                                       /* hot */
    case 8: return x * (c == 0 ? 1.0 : c == 1 ? 0.85 : 0.65);                /* sepia */
    case 9: case 10: case 11: return c == id - 9 ? x : 0.0;                  /* only red/green/blue */
    case 12: case 13: case 14: return clamp01(x * (1 << (id - 11)));         /* digital gain 2x/4x/8x */
    default: return x;
    }
}

static void fill_preset(double t[3][LUT_N], int id)
{
    for (int c = 0; c < 3; c++)
        for (int i = 0; i < LUT_N; i++) t[c][i] = preset_value(id, c, i / (double)(LUT_N - 1));
}

static void lut_open(sim_cam *cam)
{
    struct lut_state *s = &st[cam->slot];
    s->enabled = 0;
    s->mode = MODE_DEFAULT;
    s->raw_with_lut = 0;
    fill_preset(s->t, 0);
}

static int lut_state_id(sim_cam *cam)
{
    struct lut_state *s = &st[cam->slot];
    int g = feat_gamma_active(cam) ? 0x100 : 0, l = s->enabled ? 0x200 : 0;
    if (!g && !l) return 0;                                                  /* inactive */
    return g | l | (s->mode == MODE_SW ? 0x20 : 0x10);
}

static int file_name(const void *p, char *out, size_t n)
{
    return p && !sim_utf16_to_utf8(p, 2048, out, n) ? IS_SUCCESS : IS_INVALID_PARAMETER;
}

static int lut_save(struct lut_state *s, const char *path)
{
    FILE *f = fopen(path, "w");
    if (!f) return IS_FILE_WRITE_OPEN_ERROR;
    fprintf(f, "LUT %d 3\n", LUT_N);
    for (int i = 0; i < LUT_N; i++) fprintf(f, "%.17g %.17g %.17g\n", s->t[0][i], s->t[1][i], s->t[2][i]);
    return fclose(f) ? IS_NO_SUCCESS : IS_SUCCESS;
}

static int lut_load(struct lut_state *s, const char *path)
{
    FILE *f = fopen(path, "r");
    if (!f) return IS_FILE_READ_OPEN_ERROR;
    double t[3][LUT_N];
    int n = 0, ch = 0, r = IS_SUCCESS;
    if (fscanf(f, "LUT %d %d", &n, &ch) != 2 || n != LUT_N || ch != 3) r = IS_INVALID_PARAMETER;
    for (int i = 0; !r && i < LUT_N; i++)
        for (int c = 0; !r && c < 3; c++)
            if (fscanf(f, "%lf", &t[c][i]) != 1 || !(t[c][i] >= 0 && t[c][i] <= 1)) r = IS_INVALID_PARAMETER;
    fclose(f);
    if (!r) memcpy(s->t, t, sizeof t);
    return r;
}

INT is_LUT(INT hCam, UINT cmd, void *p, UINT cb)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    if (!cam) { SIM_UNLOCK(); return sim_err(NULL, IS_INVALID_CAMERA_HANDLE); }
    struct lut_state *s = &st[cam->slot];
    int r = IS_SUCCESS;
    char path[4096];
    if (!p) r = IS_NULL_POINTER;
    else switch (cmd) {
    case 1: case 2: {                                                        /* SET_ENABLED, SET_MODE */
        if (cb < sizeof(UINT)) { r = IS_INVALID_BUFFER_SIZE; break; }
        UINT v = *(UINT *)p;
        if (cmd == 1 ? v > 1 : v > MODE_SW) r = IS_INVALID_PARAMETER;
        else if (cmd == 1) s->enabled = (int)v;
        else s->mode = (int)v;
        break;
    }
    case 5: {                                                                /* GET_STATE */
        if (cb < 16) { r = IS_INVALID_BUFFER_SIZE; break; }
        INT v[4] = {s->enabled, lut_state_id(cam), s->mode, s->mode == MODE_SW ? BITS_SW : BITS_HW};
        memcpy(p, v, sizeof v);
        break;
    }
    case 6: {                                                                /* GET_SUPPORT_INFO */
        if (cb < 24) { r = IS_INVALID_BUFFER_SIZE; break; }
        INT v[6] = {1, 1, BITS_HW, BITS_SW, cam->m->color ? 3 : 1, 3};
        memcpy(p, v, sizeof v);
        break;
    }
    case 16: case 19: {                                                      /* SET_USER_LUT, GET_PRESET_LUT */
        if (cb < 1552) { r = IS_INVALID_BUFFER_SIZE; break; }
        BYTE *b = p;
        double t[3][LUT_N];
        if (cmd == 19) {
            INT id;
            memcpy(&id, b, 4);
            if (id < 0 || id >= N_PRESETS) { r = IS_INVALID_PARAMETER; break; }
            fill_preset(t, id);
            INT eq = id != 2 && id != 3 && id != 5 && id != 6 && id != 8 && (id < 9 || id > 11);
            memcpy(b + 8, t, sizeof t);
            memcpy(b + 1544, &eq, 4);
            break;
        }
        INT eq;
        memcpy(t, b + 8, sizeof t);
        memcpy(&eq, b + 1544, 4);
        if (eq) { memcpy(t[1], t[0], sizeof t[0]); memcpy(t[2], t[0], sizeof t[0]); }
        for (int c = 0; c < 3 && !r; c++)
            for (int i = 0; i < LUT_N; i++) if (!(t[c][i] >= 0 && t[c][i] <= 1)) { r = IS_INVALID_PARAMETER; break; }
        if (!r) memcpy(s->t, t, sizeof t);
        break;
    }
    case 256: if (!(r = file_name(p, path, sizeof path))) r = lut_load(s, path); break;
    case 257: if (!(r = file_name(p, path, sizeof path))) r = lut_save(s, path); break;
    default: r = IS_INVALID_PARAMETER;
    }
    SIM_UNLOCK();
    return r ? sim_err(cam, r) : r;
}

static int device_feature_cmd(sim_cam *cam, int hCam, UINT cmd, void *p, UINT cb)
{
    (void)hCam;
    if (cmd != 39 && cmd != 40) return SIM_PASS;
    if (!cam) return IS_INVALID_CAMERA_HANDLE;
    if (!p) return IS_NULL_POINTER;
    if (cb < sizeof(UINT)) return IS_INVALID_BUFFER_SIZE;
    if (cmd == 39) { *(UINT *)p = st[cam->slot].raw_with_lut; return IS_SUCCESS; }
    UINT v = *(UINT *)p;
    if (v > 1) return IS_INVALID_PARAMETER;
    st[cam->slot].raw_with_lut = v;
    return IS_SUCCESS;
}

/* ---- older interface: mode bits 1 enable, 2 set values, 0x100.. presets; 8 user, 0x10 complete ---- */
static int legacy_preset(UINT bits)
{
    for (int i = 0; i < 12; i++) if (bits == 0x100u << i) return i;   /* 0x100 .. 0x80000 */
    return -1;
}

INT is_SetCameraLUT(INT hCam, UINT mode, UINT entries, double *r_, double *g_, double *b_)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    if (!cam) { SIM_UNLOCK(); return sim_err(NULL, IS_INVALID_CAMERA_HANDLE); }
    struct lut_state *s = &st[cam->slot];
    int r = IS_SUCCESS;
    UINT presets = mode & 0xFFF00;
    if (mode & ~(0xFFF00u | 3u)) r = IS_INVALID_PARAMETER;
    else if (mode & 2) {                                                     /* IS_SET_CAMERA_LUT_VALUES */
        double *in[3] = {r_, g_, b_};
        if (!r_ || !g_ || !b_) r = IS_NULL_POINTER;
        else if (entries != LUT_N || presets) r = IS_INVALID_PARAMETER;
        else {
            for (int c = 0; c < 3 && !r; c++)
                for (int i = 0; i < LUT_N; i++) if (!(in[c][i] >= 0 && in[c][i] <= 1)) { r = IS_INVALID_PARAMETER; break; }
            for (int c = 0; c < 3 && !r; c++) memcpy(s->t[c], in[c], sizeof s->t[c]);
        }
    } else if (presets) {
        int id = legacy_preset(presets);
        if (id < 0) r = IS_INVALID_PARAMETER;
        else fill_preset(s->t, id);
    }
    if (!r && !(mode & 2)) s->enabled = mode & 1;
    SIM_UNLOCK();
    return r ? sim_err(cam, r) : r;
}

INT is_GetCameraLUT(INT hCam, UINT mode, UINT entries, double *r_, double *g_, double *b_)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    if (!cam) { SIM_UNLOCK(); return sim_err(NULL, IS_INVALID_CAMERA_HANDLE); }
    struct lut_state *s = &st[cam->slot];
    int r = IS_SUCCESS;
    double t[3][LUT_N];
    if (mode == 0x20) { SIM_UNLOCK(); return cam->m->color ? 3 : 1; }       /* SUPPORTED_CHANNELS */
    if (mode == 8) memcpy(t, s->t, sizeof t);                                /* user values */
    else if (mode == 0x10) { if (s->enabled) memcpy(t, s->t, sizeof t); else fill_preset(t, 0); } /* complete */
    else if (legacy_preset(mode) >= 0) fill_preset(t, legacy_preset(mode));
    else r = IS_INVALID_PARAMETER;
    if (!r && (!r_ || !g_ || !b_)) r = IS_NULL_POINTER;
    if (!r) {
        UINT n = entries < LUT_N ? entries : LUT_N;
        memcpy(r_, t[0], n * sizeof(double));
        memcpy(g_, t[1], n * sizeof(double));
        memcpy(b_, t[2], n * sizeof(double));
    }
    SIM_UNLOCK();
    return r ? sim_err(cam, r) : r;
}

/* ---- the pixel stage ---- */
static float map(const double *t, float v)
{
    double x = (v < 0 ? 0 : v > 255 ? 255 : v) / 255.0 * (LUT_N - 1);
    int i = (int)x;
    if (i >= LUT_N - 1) return (float)(255.0 * t[LUT_N - 1]);
    return (float)(255.0 * (t[i] + (x - i) * (t[i + 1] - t[i])));
}

static void stage_lut(sim_cam *cam, sim_image *img)
{
    struct lut_state *s = &st[cam->slot];
    int mode = cam->color_mode & ~0x4000;
    int raw = mode == 11 || mode == 33 || mode == 27 || mode == 29;
    if (!s->enabled || (raw && cam->m->color && !s->raw_with_lut)) return;
    size_t n = (size_t)img->width * img->height;
    for (size_t i = 0; i < n; i++) {
        float r = map(s->t[0], img->r[i]), g = map(s->t[1], img->g[i]), b = map(s->t[2], img->b[i]);
        if (img->mono) r = g = b = 0.299f * r + 0.587f * g + 0.114f * b;
        img->r[i] = r; img->g[i] = g; img->b[i] = b;
    }
}

/* ---- parameter sets: enable, mode, raw, then the 192 values ---- */
static void get_lut(sim_cam *c, char *o, size_t n)
{
    struct lut_state *s = &st[c->slot];
    size_t k = (size_t)snprintf(o, n, "%d %d %u", s->enabled, s->mode, s->raw_with_lut);
    for (int ch = 0; ch < 3; ch++)
        for (int i = 0; i < LUT_N && k < n; i++) k += (size_t)snprintf(o + k, n - k, " %.9g", s->t[ch][i]);
}
static int set_lut(sim_cam *c, const char *t)
{
    struct lut_state *s = &st[c->slot];
    int e, m, k;
    UINT raw;
    double v[3][LUT_N];
    if (sscanf(t, "%d %d %u%n", &e, &m, &raw, &k) != 3 || e < 0 || e > 1 || m < 0 || m > MODE_SW || raw > 1)
        return IS_INVALID_PARAMETER;
    t += k;
    for (int ch = 0; ch < 3; ch++)
        for (int i = 0; i < LUT_N; i++) {
            if (sscanf(t, "%lf%n", &v[ch][i], &k) != 1 || !(v[ch][i] >= 0 && v[ch][i] <= 1)) return IS_INVALID_PARAMETER;
            t += k;
        }
    s->enabled = e;
    s->mode = m;
    s->raw_with_lut = raw;
    memcpy(s->t, v, sizeof v);
    return IS_SUCCESS;
}

static void __attribute__((constructor)) lut_init(void)
{
    sim_on_open(lut_open);
    sim_add_cmd("is_DeviceFeature", device_feature_cmd);
    sim_add_stage(200, stage_lut);
    sim_add_param("lut", get_lut, set_lut);
}
