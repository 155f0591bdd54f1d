/*
 * Stand-in for the camera driver: a simulated camera, NOT the real driver.
 *
 * feat_image_controls.c - sharpness, edge enhancement, black level, ROP effect (mirroring),
 * hot pixel correction and lists, image stabilisation and scene presets.
 *  - is_Sharpness 0-6 and is_EdgeEnhancement 1-4: levels 0..9, default 0.
 *  - is_Blacklevel 1-8: auto black level on/off (default on) and an offset 0..255 (default 0)
 *    that pixel stage 120 adds on the 8-bit scale.
 *  - is_SetRopEffect: mirror up-down (8) and left-right (0x40); pixel stage 10 flips the image.
 *  - is_HotPixel: correction mode bits (sensor 1, camera 2, software 4), the factory list (hot
 *    pixels of the simulated sensor, placed from its size), the camera user list (at most
 *    HP_CAMERA_MAX entries), the software user list (also saved to / loaded from a text file
 *    named in UTF-16), the merged list (factory + camera user list) and adaptive correction,
 *    which detects the factory hot pixels inside the AOI.
 *    Lists travel as INT16 { n, x0, y0, x1, y1, ... }.
 *  - is_ImageStabilization 0-3 and is_ScenePreset 1-4: kept settings.
 */
#include "sim.h"

#include <stdio.h>
#include <stdlib.h>
#include <string.h>

enum { SHARP_MIN = 0, SHARP_MAX = 9, SHARP_DEFAULT = 0, EDGE_MIN = 0, EDGE_MAX = 9, EDGE_DEFAULT = 0 };
enum { BL_CAPS = 1 | 2, BL_MODE_DEFAULT = 1, BL_OFF_MIN = 0, BL_OFF_MAX = 255, BL_OFF_INC = 1, BL_OFF_DEFAULT = 0 };
enum { ROP_UPDOWN = 0x8, ROP_LEFTRIGHT = 0x40, ROP_SUPPORTED = ROP_UPDOWN | ROP_LEFTRIGHT };
enum { HP_SENSOR = 1, HP_CAMERA = 2, HP_SOFTWARE = 4, HP_SUPPORTED = 7, HP_DEFAULT = HP_SENSOR };
enum { HP_CAMERA_MAX = 64, HP_SOFTWARE_MAX = 4096 };
enum { HPA_SENS_MIN = 1, HPA_SENS_MAX = 5, HPA_SENS_DEFAULT = 3 };
enum { SCENE_DEFAULT = 1, SCENES_COLOR = 1 | 2 | 4 | 8 | 16 | 64 | 128, SCENES_MONO = 1 | 16 };

typedef struct { short x, y; } hp_pos;

static struct ic_state {
    int sharpness, edge;
    int bl_mode, bl_offset;
    int rop;
    int hp_mode;
    hp_pos cam_list[HP_CAMERA_MAX]; int n_cam;
    hp_pos *sw_list; int n_sw, sw_exists;
    int hpa_enable, hpa_mode, hpa_sens;
    int stab;
    UINT scene;
} st[SIM_MAX_CAMS];

static void ic_open(sim_cam *cam)
{
    struct ic_state *s = &st[cam->slot];
    s->sharpness = SHARP_DEFAULT;
    s->edge = EDGE_DEFAULT;
    s->bl_mode = BL_MODE_DEFAULT;
    s->bl_offset = BL_OFF_DEFAULT;
    s->rop = 0;
    s->hp_mode = HP_DEFAULT;
    s->hpa_enable = 0;
    s->hpa_mode = 0;
    s->hpa_sens = HPA_SENS_DEFAULT;
    s->stab = 0;
    s->scene = SCENE_DEFAULT;
    free(s->sw_list);                   /* the software list lives in the driver session */
    s->sw_list = NULL;
    s->n_sw = s->sw_exists = 0;
    /* the camera user list is kept in the camera: it survives closing and resets */
}

static int get_int(void *p, UINT cb, int v)
{
    if (!p) return IS_NULL_POINTER;
    if (cb < sizeof(INT)) return IS_INVALID_BUFFER_SIZE;
    *(INT *)p = v;
    return IS_SUCCESS;
}

static int read_int(void *p, UINT cb, int *v)
{
    if (!p) return IS_NULL_POINTER;
    if (cb < sizeof(INT)) return IS_INVALID_BUFFER_SIZE;
    *v = *(INT *)p;
    return IS_SUCCESS;
}

#define ENTRY_BEGIN                                                                 \
    SIM_LOCK();                                                                     \
    sim_cam *cam = sim_cam_get(hCam);                                               \
    if (!cam) { SIM_UNLOCK(); return sim_err(NULL, IS_INVALID_CAMERA_HANDLE); }     \
    struct ic_state *s = &st[cam->slot];                                            \
    int r = IS_SUCCESS, v = 0;                                                      \
    (void)v; (void)s;
#define ENTRY_END                                                                   \
    SIM_UNLOCK();                                                                   \
    return r ? sim_err(cam, r) : r;

/* ---- sharpness (0 caps, 1 get, 2/3/4 min/max/inc, 5 default, 6 set) ---- */
INT is_Sharpness(INT hCam, UINT cmd, void *p, UINT cb)
{
    ENTRY_BEGIN
    switch (cmd) {
    case 0: r = get_int(p, cb, 1); break;
    case 1: r = get_int(p, cb, s->sharpness); break;
    case 2: r = get_int(p, cb, SHARP_MIN); break;
    case 3: r = get_int(p, cb, SHARP_MAX); break;
    case 4: r = get_int(p, cb, 1); break;
    case 5: r = get_int(p, cb, SHARP_DEFAULT); break;
    case 6:
        if (!(r = read_int(p, cb, &v))) {
            if (v < SHARP_MIN || v > SHARP_MAX) r = IS_INVALID_PARAMETER;
            else s->sharpness = v;
        }
        break;
    default: r = IS_INVALID_PARAMETER;
    }
    ENTRY_END
}

/* ---- edge enhancement (1 range INT[3], 2 default, 3 get, 4 set) ---- */
INT is_EdgeEnhancement(INT hCam, UINT cmd, void *p, UINT cb)
{
    ENTRY_BEGIN
    switch (cmd) {
    case 1:
        if (!p) r = IS_NULL_POINTER;
        else if (cb < 12) r = IS_INVALID_BUFFER_SIZE;
        else { INT rg[3] = {EDGE_MIN, EDGE_MAX, 1}; memcpy(p, rg, sizeof rg); }
        break;
    case 2: r = get_int(p, cb, EDGE_DEFAULT); break;
    case 3: r = get_int(p, cb, s->edge); break;
    case 4:
        if (!(r = read_int(p, cb, &v))) {
            if (v < EDGE_MIN || v > EDGE_MAX) r = IS_INVALID_PARAMETER;
            else s->edge = v;
        }
        break;
    default: r = IS_INVALID_PARAMETER;
    }
    ENTRY_END
}

/* ---- black level (1 caps, 2 mode default, 3 get mode, 4 set mode, 5 offset default,
 *      6 offset range INT[3], 7 get offset, 8 set offset) ---- */
INT is_Blacklevel(INT hCam, UINT cmd, void *p, UINT cb)
{
    ENTRY_BEGIN
    switch (cmd) {
    case 1: r = get_int(p, cb, BL_CAPS); break;
    case 2: r = get_int(p, cb, BL_MODE_DEFAULT); break;
    case 3: r = get_int(p, cb, s->bl_mode); break;
    case 4:
        if (!(r = read_int(p, cb, &v))) {
            if (v != 0 && v != 1) r = IS_INVALID_PARAMETER;
            else s->bl_mode = v;
        }
        break;
    case 5: r = get_int(p, cb, BL_OFF_DEFAULT); break;
    case 6:
        if (!p) r = IS_NULL_POINTER;
        else if (cb < 12) r = IS_INVALID_BUFFER_SIZE;
        else { INT rg[3] = {BL_OFF_MIN, BL_OFF_MAX, BL_OFF_INC}; memcpy(p, rg, sizeof rg); }
        break;
    case 7: r = get_int(p, cb, s->bl_offset); break;
    case 8:
        if (!(r = read_int(p, cb, &v))) {
            if (v < BL_OFF_MIN || v > BL_OFF_MAX) r = IS_INVALID_PARAMETER;
            else s->bl_offset = v;
        }
        break;
    default: r = IS_INVALID_PARAMETER;
    }
    ENTRY_END
}

static void stage_blacklevel(sim_cam *cam, sim_image *img)
{
    float o = (float)st[cam->slot].bl_offset;
    if (o == 0) return;
    size_t n = (size_t)img->width * img->height;
    for (size_t i = 0; i < n; i++) { img->r[i] += o; img->g[i] += o; img->b[i] += o; }
}

/* ---- ROP effect: GET codes return the mask ---- */
INT is_SetRopEffect(INT hCam, INT effect, INT param, INT reserved)
{
    (void)reserved;
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    if (!cam) { SIM_UNLOCK(); return sim_err(NULL, IS_INVALID_CAMERA_HANDLE); }
    struct ic_state *s = &st[cam->slot];
    int r = IS_SUCCESS;
    if (effect == 0x8000) r = s->rop;                                 /* IS_GET_ROP_EFFECT */
    else if (effect == 0x8001) r = ROP_SUPPORTED;                     /* IS_GET_SUPPORTED_ROP_EFFECT */
    else if (effect < 0 || (effect & ~ROP_SUPPORTED) || (param != 0 && param != 1)) r = sim_err(cam, IS_INVALID_PARAMETER);
    else if (effect == 0) s->rop = 0;                                 /* no mirroring */
    else if (param) s->rop |= effect;
    else s->rop &= ~effect;
    SIM_UNLOCK();
    return r;
}

static void flip(float *pl, int w, int h, int updown, int leftright)
{
    if (updown)
        for (int y = 0; y < h / 2; y++)
            for (int x = 0; x < w; x++) {
                float t = pl[(size_t)y * w + x];
                pl[(size_t)y * w + x] = pl[(size_t)(h - 1 - y) * w + x];
                pl[(size_t)(h - 1 - y) * w + x] = t;
            }
    if (leftright)
        for (int y = 0; y < h; y++)
            for (int x = 0; x < w / 2; x++) {
                float *row = pl + (size_t)y * w, t = row[x];
                row[x] = row[w - 1 - x];
                row[w - 1 - x] = t;
            }
}

static void stage_rop(sim_cam *cam, sim_image *img)
{
    int rop = st[cam->slot].rop;
    if (!rop) return;
    float *pl[3] = {img->r, img->g, img->b};
    for (int c = 0; c < 3; c++) flip(pl[c], img->width, img->height, rop & ROP_UPDOWN, rop & ROP_LEFTRIGHT);
}

/* ---- hot pixels ---- */
/* factory list: 4 + slot hot pixels spread over the sensor, placed from its size */
static int factory_list(sim_cam *cam, hp_pos *out)
{
    int n = 4 + cam->slot, w = cam->m->width, h = cam->m->height;
    for (int k = 0; k < n; k++) { out[k].x = (short)(w * (2 * k + 1) / 11); out[k].y = (short)(h * (3 * k + 2) / 13); }
    return n;
}

static int merged_list(sim_cam *cam, hp_pos *out)
{
    struct ic_state *s = &st[cam->slot];
    int n = factory_list(cam, out);
    for (int i = 0; i < s->n_cam; i++) {
        int dup = 0;
        for (int j = 0; j < n && !dup; j++) dup = out[j].x == s->cam_list[i].x && out[j].y == s->cam_list[i].y;
        if (!dup) out[n++] = s->cam_list[i];
    }
    return n;
}

static int put_list(void *p, UINT cb, const hp_pos *l, int n)
{
    if (!p) return IS_NULL_POINTER;
    if (cb < (UINT)(1 + 2 * n) * sizeof(short)) return IS_INVALID_BUFFER_SIZE;
    short *o = p;
    o[0] = (short)n;
    for (int i = 0; i < n; i++) { o[1 + 2 * i] = l[i].x; o[2 + 2 * i] = l[i].y; }
    return IS_SUCCESS;
}

/* read { n, x, y, ... } of at most max entries inside the sensor; returns n, or -status */
static int take_list(sim_cam *cam, const void *p, UINT cb, int max, hp_pos *out)
{
    if (!p) return -IS_NULL_POINTER;
    if (cb < sizeof(short)) return -IS_INVALID_BUFFER_SIZE;
    const short *in = p;
    int n = in[0];
    if (n < 0 || n > max) return -IS_INVALID_PARAMETER;
    if (cb < (UINT)(1 + 2 * n) * sizeof(short)) return -IS_INVALID_BUFFER_SIZE;
    for (int i = 0; i < n; i++) {
        short x = in[1 + 2 * i], y = in[2 + 2 * i];
        if (x < 0 || y < 0 || x >= cam->m->width || y >= cam->m->height) return -IS_INVALID_PARAMETER;
        if (out) { out[i].x = x; out[i].y = y; }
    }
    return n;
}

static int sw_file(sim_cam *cam, int save, const WCHAR16 *name)
{
    struct ic_state *s = &st[cam->slot];
    char path[4096];
    if (!name || sim_utf16_to_utf8(name, 2048, path, sizeof path)) return IS_INVALID_PARAMETER;
    if (save) {
        FILE *f = fopen(path, "w");
        if (!f) return IS_FILE_WRITE_OPEN_ERROR;
        fprintf(f, "hotpixels %d\n", s->n_sw);
        for (int i = 0; i < s->n_sw; i++) fprintf(f, "%d %d\n", s->sw_list[i].x, s->sw_list[i].y);
        return fclose(f) ? IS_NO_SUCCESS : IS_SUCCESS;
    }
    FILE *f = fopen(path, "r");
    if (!f) return IS_FILE_READ_OPEN_ERROR;
    int n, r = IS_SUCCESS;
    hp_pos *l = NULL;
    if (fscanf(f, "hotpixels %d", &n) != 1 || n < 0 || n > HP_SOFTWARE_MAX) r = IS_INVALID_PARAMETER;
    else if (!(l = malloc(sizeof *l * (n ? n : 1)))) r = IS_OUT_OF_MEMORY;
    for (int i = 0; !r && i < n; i++) {
        int x, y;
        if (fscanf(f, "%d %d", &x, &y) != 2 || x < 0 || y < 0 || x >= cam->m->width || y >= cam->m->height) r = IS_INVALID_PARAMETER;
        else { l[i].x = (short)x; l[i].y = (short)y; }
    }
    fclose(f);
    if (r) { free(l); return r; }
    free(s->sw_list);
    s->sw_list = l;
    s->n_sw = n;
    s->sw_exists = 1;
    return IS_SUCCESS;
}

/* factory hot pixels inside the AOI, as the adaptive correction finds them */
static int detected(sim_cam *cam)
{
    hp_pos l[16];
    int n = factory_list(cam, l), k = 0;
    for (int i = 0; i < n; i++)
        if (l[i].x >= cam->aoi_x && l[i].x < cam->aoi_x + cam->aoi_w && l[i].y >= cam->aoi_y && l[i].y < cam->aoi_y + cam->aoi_h) k++;
    return k;
}

INT is_HotPixel(INT hCam, UINT cmd, void *p, UINT cb)
{
    ENTRY_BEGIN
    hp_pos l[16 + HP_CAMERA_MAX];
    int n;
    switch (cmd) {
    case 0: s->hp_mode &= ~(HP_CAMERA | HP_SOFTWARE); break;           /* disable camera/software correction */
    case 1: s->hp_mode |= HP_SENSOR; break;
    case 2: s->hp_mode |= HP_CAMERA; break;
    case 4: s->hp_mode |= HP_SOFTWARE; break;
    case 8: s->hp_mode &= ~HP_SENSOR; break;
    case 0x8000: r = get_int(p, cb, s->hp_mode); break;
    case 0x8001: r = get_int(p, cb, HP_SUPPORTED); break;
    case 0x8100: r = s->sw_exists ? IS_SUCCESS : IS_NO_SUCCESS; break;
    case 0x8101: r = get_int(p, cb, s->n_sw); break;
    case 0x8102: r = put_list(p, cb, s->sw_list, s->n_sw); break;
    case 0x8103: {
        hp_pos *nl = NULL;
        n = take_list(cam, p, cb, HP_SOFTWARE_MAX, NULL);
        if (n < 0) { r = -n; break; }
        if (!(nl = malloc(sizeof *nl * (n ? n : 1)))) { r = IS_OUT_OF_MEMORY; break; }
        take_list(cam, p, cb, HP_SOFTWARE_MAX, nl);
        free(s->sw_list);
        s->sw_list = nl;
        s->n_sw = n;
        s->sw_exists = 1;
        break;
    }
    case 0x8111: r = sw_file(cam, 1, p); break;
    case 0x8112: r = sw_file(cam, 0, p); break;
    case 0x8106: break;                                                 /* the factory list exists */
    case 0x8107: r = get_int(p, cb, factory_list(cam, l)); break;
    case 0x8108: n = factory_list(cam, l); r = put_list(p, cb, l, n); break;
    case 0x8109: r = s->n_cam ? IS_SUCCESS : IS_NO_SUCCESS; break;
    case 0x810A: r = get_int(p, cb, s->n_cam); break;
    case 0x810B: r = put_list(p, cb, s->cam_list, s->n_cam); break;
    case 0x810C:
        n = take_list(cam, p, cb, HP_CAMERA_MAX, NULL);
        if (n < 0) r = -n;
        else { take_list(cam, p, cb, HP_CAMERA_MAX, s->cam_list); s->n_cam = n; }
        break;
    case 0x810D: r = get_int(p, cb, HP_CAMERA_MAX); break;
    case 0x810E: s->n_cam = 0; break;
    case 0x810F: r = get_int(p, cb, merged_list(cam, l)); break;
    case 0x8110: n = merged_list(cam, l); r = put_list(p, cb, l, n); break;
    case 0x8113: r = get_int(p, cb, s->hpa_enable); break;
    case 0x8114: r = get_int(p, cb, 0); break;
    case 0x8115:
        if (!(r = read_int(p, cb, &v))) { if (v != 0 && v != 1) r = IS_INVALID_PARAMETER; else s->hpa_enable = v; }
        break;
    case 0x8116: r = get_int(p, cb, s->hpa_mode); break;
    case 0x8117: r = get_int(p, cb, 0); break;
    case 0x8118:
        if (!(r = read_int(p, cb, &v))) { if (v != 0 && v != 1 && v != 2 && v != 4) r = IS_INVALID_PARAMETER; else s->hpa_mode = v; }
        break;
    case 0x8119: r = get_int(p, cb, s->hpa_sens); break;
    case 0x8120: r = get_int(p, cb, HPA_SENS_DEFAULT); break;
    case 0x8121: r = get_int(p, cb, HPA_SENS_MIN); break;
    case 0x8122: r = get_int(p, cb, HPA_SENS_MAX); break;
    case 0x8123:
        if (!(r = read_int(p, cb, &v))) { if (v < HPA_SENS_MIN || v > HPA_SENS_MAX) r = IS_INVALID_PARAMETER; else s->hpa_sens = v; }
        break;
    case 0x8125: r = get_int(p, cb, s->hpa_enable ? detected(cam) : 0); break;
    case 0x8127: r = get_int(p, cb, 0); break;                          /* the factory pixels are isolated */
    default: r = IS_INVALID_PARAMETER;
    }
    ENTRY_END
}

/* ---- image stabilisation (0 caps, 1 disable, 2 enable, 3 get) ---- */
INT is_ImageStabilization(INT hCam, UINT cmd, void *p, UINT cb)
{
    ENTRY_BEGIN
    switch (cmd) {
    case 0: r = get_int(p, cb, 1); break;
    case 1: s->stab = 0; break;
    case 2: s->stab = 1; break;
    case 3: r = get_int(p, cb, s->stab); break;
    default: r = IS_INVALID_PARAMETER;
    }
    ENTRY_END
}

/* ---- scene presets (1 supported, 2 set, 3 get, 4 default) ---- */
INT is_ScenePreset(INT hCam, UINT cmd, void *p, UINT cb)
{
    ENTRY_BEGIN
    UINT sup = cam->m->color ? SCENES_COLOR : SCENES_MONO;
    switch (cmd) {
    case 1: r = get_int(p, cb, (int)sup); break;
    case 2:
        if (!(r = read_int(p, cb, &v))) {
            UINT u = (UINT)v;
            if (!u || (u & (u - 1)) || (u & ~sup)) r = IS_INVALID_PARAMETER;
            else s->scene = u;
        }
        break;
    case 3: r = get_int(p, cb, (int)s->scene); break;
    case 4: r = get_int(p, cb, SCENE_DEFAULT); break;
    default: r = IS_INVALID_PARAMETER;
    }
    ENTRY_END
}

/* ---- parameter sets ---- */
static void get_ic(sim_cam *c, char *o, size_t n)
{
    struct ic_state *s = &st[c->slot];
    snprintf(o, n, "%d %d %d %d %d %d %d %d %d %d %u", s->sharpness, s->edge, s->bl_mode, s->bl_offset, s->rop,
             s->hp_mode, s->hpa_enable, s->hpa_mode, s->hpa_sens, s->stab, s->scene);
}
static int set_ic(sim_cam *c, const char *t)
{
    int v[10];
    UINT scene;
    if (sscanf(t, "%d %d %d %d %d %d %d %d %d %d %u", &v[0], &v[1], &v[2], &v[3], &v[4], &v[5], &v[6], &v[7], &v[8],
               &v[9], &scene) != 11)
        return IS_INVALID_PARAMETER;
    int h = c->handle, r = 0, e;
#define TRY(x) if ((e = (x))) r = e
    TRY(is_Sharpness(h, 6, &v[0], 4));
    TRY(is_EdgeEnhancement(h, 4, &v[1], 4));
    TRY(is_Blacklevel(h, 4, &v[2], 4));
    TRY(is_Blacklevel(h, 8, &v[3], 4));
    TRY(is_SetRopEffect(h, 0, 0, 0));
    if (v[4]) TRY(is_SetRopEffect(h, v[4], 1, 0));
    if ((v[5] & ~HP_SUPPORTED) == 0) st[c->slot].hp_mode = v[5]; else r = IS_INVALID_PARAMETER;
    TRY(is_HotPixel(h, 0x8115, &v[6], 4));
    TRY(is_HotPixel(h, 0x8118, &v[7], 4));
    TRY(is_HotPixel(h, 0x8123, &v[8], 4));
    TRY(is_ImageStabilization(h, v[9] ? 2 : 1, NULL, 0));
    TRY(is_ScenePreset(h, 2, &scene, 4));
#undef TRY
    return r;
}

static void __attribute__((constructor)) ic_init(void)
{
    sim_on_open(ic_open);
    sim_add_stage(10, stage_rop);
    sim_add_stage(120, stage_blacklevel);
    sim_add_param("image_controls", get_ic, set_ic);
}
