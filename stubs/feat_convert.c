/*
 * Stand-in for the camera driver: a simulated camera, NOT the real driver.
 *
 * feat_convert.c - is_Convert: converts one image buffer of the camera into another one's pixel
 * format. The source format is the colour mode the buffer was last filled in (by a frame), else
 * the camera's colour mode if its bits per pixel match the buffer, else grey (8-16 bit) or BGR(A)
 * (24/32 bit). Sources: Mono8/10/12/16, SensorRaw8/10/12/16 (each 2x2 Bayer cell becomes one
 * colour: its red, its blue and the mean of its two greens), RGB/BGR 8 packed with or without
 * alpha/Y. Destinations: Mono8/10/12/16 (grey = mean of R, G, B) and the 8-bit packed RGB/BGR
 * formats. The gamma (100 = 1.0, 0 = none) maps every channel as Y = 255 * (X / 255)^(100 / gamma).
 */
#include "sim.h"

#include <math.h>
#include <stdlib.h>
#include <string.h>

#define MAX_TRACKED 256
static struct { sim_buf *b; int mode; } filled[SIM_MAX_CAMS][MAX_TRACKED];

static int *mode_slot(sim_cam *cam, const sim_buf *b, int add)
{
    for (int i = 0; i < MAX_TRACKED; i++) if (filled[cam->slot][i].b == b) return &filled[cam->slot][i].mode;
    if (add)
        for (int i = 0; i < MAX_TRACKED; i++)
            if (!filled[cam->slot][i].b) { filled[cam->slot][i].b = (sim_buf *)b; return &filled[cam->slot][i].mode; }
    return NULL;
}

static void record_mode(sim_cam *cam, sim_buf *b, const sim_image *img)
{
    (void)img;
    if (sim_buf_find(cam, b->mem, b->id) != b) return;    /* not a host buffer */
    int *m = mode_slot(cam, b, 1);
    if (m) *m = cam->color_mode & ~0x4000;
}

static void forget(sim_cam *cam, sim_buf *b)
{
    for (int i = 0; i < MAX_TRACKED; i++) if (filled[cam->slot][i].b == b) filled[cam->slot][i].b = NULL;
}

static void __attribute__((constructor)) convert_init(void)
{
    sim_add_after_fill(record_mode);
    sim_on_buf_free(forget);
}

static int grey_bits(int mode)
{
    switch (mode) {
    case 6: case 11: return 8;
    case 34: case 33: return 10;
    case 26: case 27: return 12;
    case 28: case 29: return 16;
    default: return 0;
    }
}

static int is_raw(int mode) { return mode == 11 || mode == 33 || mode == 27 || mode == 29; }

/* byte offsets of R, G, B in an 8-bit packed mode; -1 = not such a mode */
static int rgb_offsets(int mode, int *o)
{
    switch (mode) {
    case 1: case 0: case 24: o[0] = 2; o[1] = 1; o[2] = 0; return 0;         /* BGR8, BGRA8, BGRY8 */
    case 129: case 128: case 152: o[0] = 0; o[1] = 1; o[2] = 2; return 0;    /* RGB8, RGBA8, RGBY8 */
    default: return -1;
    }
}

static int source_mode(sim_cam *cam, const sim_buf *b)
{
    int *m = mode_slot(cam, b, 0);
    if (m && sim_mode_bpp(*m) == b->bpp) return *m;
    int cur = cam->color_mode & ~0x4000;
    if (sim_mode_bpp(cur) == b->bpp) return cur;
    switch (b->bpp) {
    case 8: return 6;
    case 10: return 34;
    case 12: return 26;
    case 16: return 28;
    case 24: return 1;
    case 32: return 0;
    default: return -1;
    }
}

/* BUFFER_CONVERSION_PARAMS, 80 bytes */
typedef struct {
    BYTE *src, *dst; INT format, converter, gamma, edge, color_correction, sat_u, sat_v; BYTE reserved[32];
} conversion_params;
_Static_assert(sizeof(conversion_params) == 80, "BUFFER_CONVERSION_PARAMS layout");

static unsigned rd16(const BYTE *p) { return (unsigned)p[0] | (unsigned)p[1] << 8; }

static int convert(sim_cam *cam, const conversion_params *cp)
{
    sim_buf *s = cp->src ? sim_buf_find(cam, cp->src, 0) : NULL, *d = cp->dst ? sim_buf_find(cam, cp->dst, 0) : NULL;
    if (!s || !d) return IS_INVALID_MEMORY_POINTER;
    int sm = source_mode(cam, s), dm = cp->format & ~0x4000, so[3], dof[3];
    int sgrey = grey_bits(sm), dgrey = grey_bits(dm);
    if ((!sgrey && rgb_offsets(sm, so)) || (!dgrey && rgb_offsets(dm, dof)) || is_raw(dm)) return IS_INVALID_COLOR_FORMAT;
    if (sim_mode_bpp(dm) != d->bpp || d->width < s->width || d->height < s->height) return IS_INVALID_BUFFER_SIZE;
    if (cp->gamma < 0 || cp->gamma > 1000) return IS_INVALID_PARAMETER;
    double expo = cp->gamma ? 100.0 / cp->gamma : 1.0;
    int w = s->width, h = s->height, sb = sim_bytes_pp(s->bpp), db = sim_bytes_pp(d->bpp);
    float *px = malloc((size_t)w * h * 3 * sizeof(float));   /* R, G, B per pixel on the 8-bit scale */
    if (!px) return IS_OUT_OF_MEMORY;
    float scale = sgrey ? 255.0f / (float)((1u << sgrey) - 1) : 1.0f;
    for (int y = 0; y < h; y++)
        for (int x = 0; x < w; x++) {
            float *o = px + 3 * ((size_t)y * w + x);
            if (!sgrey) {
                const BYTE *p = s->mem + (size_t)y * s->pitch + (size_t)x * sb;
                for (int c = 0; c < 3; c++) o[c] = p[so[c]];
                continue;
            }
            float v[4];
            int cx = x & ~1, cy = y & ~1, n = is_raw(sm) && cam->m->color ? 4 : 1;
            for (int k = 0; k < n; k++) {
                int X = n == 1 ? x : cx + (k & 1), Y = n == 1 ? y : cy + (k >> 1);
                if (X >= w) X = w - 1;
                if (Y >= h) Y = h - 1;
                const BYTE *p = s->mem + (size_t)Y * s->pitch + (size_t)X * sb;
                v[k] = (sgrey == 8 ? p[0] : (float)rd16(p)) * scale;
            }
            if (n == 1) { o[0] = o[1] = o[2] = v[0]; continue; }
            int red_first = cam->m->bayer_upper_left == 0;   /* cells: 0 UL, 1 UR, 2 LL, 3 LR */
            o[0] = red_first ? v[0] : v[3];
            o[1] = (v[1] + v[2]) / 2.0f;
            o[2] = red_first ? v[3] : v[0];
        }
    unsigned dmax = dgrey ? (1u << dgrey) - 1 : 255;
    for (int y = 0; y < h; y++)
        for (int x = 0; x < w; x++) {
            float *o = px + 3 * ((size_t)y * w + x);
            float c[3];
            for (int k = 0; k < 3; k++) c[k] = expo == 1.0 ? o[k] : (float)(255.0 * pow(o[k] / 255.0, expo));
            BYTE *p = d->mem + (size_t)y * d->pitch + (size_t)x * db;
            if (dgrey) {
                long v = lrintf((c[0] + c[1] + c[2]) / 3.0f * (float)dmax / 255.0f);
                if (v < 0) v = 0;
                if (v > (long)dmax) v = (long)dmax;
                if (dgrey == 8) p[0] = (BYTE)v; else { p[0] = (BYTE)v; p[1] = (BYTE)(v >> 8); }
                continue;
            }
            for (int k = 0; k < 3; k++) {
                long v = lrintf(c[k]);
                p[dof[k]] = (BYTE)(v < 0 ? 0 : v > 255 ? 255 : v);
            }
            if (db == 4) p[3] = dm == 24 || dm == 152 ? (BYTE)lrintf((c[0] + c[1] + c[2]) / 3.0f) : 0;
        }
    free(px);
    return IS_SUCCESS;
}

INT is_Convert(INT hCam, UINT cmd, void *p, UINT cb)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    if (!cam) { SIM_UNLOCK(); return sim_err(NULL, IS_INVALID_CAMERA_HANDLE); }
    int r;
    if (cmd != 1) r = IS_INVALID_PARAMETER;
    else if (!p) r = IS_NULL_POINTER;
    else if (cb < sizeof(conversion_params)) r = IS_INVALID_BUFFER_SIZE;
    else {
        conversion_params cp;
        memcpy(&cp, p, sizeof cp);
        r = convert(cam, &cp);
    }
    SIM_UNLOCK();
    return r ? sim_err(cam, r) : r;
}
