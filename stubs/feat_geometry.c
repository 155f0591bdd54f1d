/*
 * Stand-in for the camera driver: a simulated camera, NOT the real driver.
 *
 * feat_geometry.c - binning, subsampling, the sensor scaler, image formats, multi-AOI,
 * AOI sequences and sensor test images.
 *
 * Binning (bH x bV), subsampling (sH x sV) and the scaler factor f shrink the image: the full
 * image is sensor / (b * s * f), rounded down to the AOI increments; changing one of them resets
 * the AOI to the new full image. A pixel at image position (X, Y) (AOI origin included) sees the
 * sensor from (floor(X * f) * sH * bH, floor(Y * f) * sV * bV); binning averages the bH x bV
 * sensor pixels there, subsampling takes the first one, so the scene of sim_capture.c becomes
 *     v = mean over i < bH, j < bV of ((Xs + i + Ys + j + n) mod 128).
 * An enabled AOI sequence moves the AOI origin frame by frame through AOI 1 and the enabled AOIs
 * 2..4, each for its number of cycle repetitions (0 = stay). A selected test image replaces the
 * scene after exposure and gain (see stage_test_image for the patterns).
 */
#include "sim.h"

#include <math.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

/* test image bits (src/Defines/TestImageMode.cs) */
enum {
    TI_WHITE = 0x1, TI_BLACK = 0x2, TI_HGREY = 0x4, TI_VGREY = 0x8, TI_DGREY = 0x10, TI_MONO_BARS = 0x200,
    TI_COLOR_BARS = 0x400, TI_VARIABLE_GREY = 0x20000, TI_CHESS = 0x80000000u
};

typedef struct { const char *name; int w, h, x, y, binning, subsampling; double scaler; } format_desc;

/* what each simulated camera offers (rows as in sim_models[]) */
static const struct geo_model {
    int binning, binning_type, subsampling, subsampling_type;   /* supported mode masks; 1 colour, 2 mono */
    int scaler_modes;                                           /* 0 none; 1 enable, 2 anti-aliasing */
    double scaler_min, scaler_max, scaler_inc;
    int multi_max, multi_mode;                                  /* multi-AOI: maximum number, axes mode */
    int aoi_seq;                                                /* AOI sequence: mask of AOIs 2..4 (1, 2, 4) */
    unsigned test_images;
    UINT capture_modes;                                         /* Defines.CaptureMode bits of the formats */
    format_desc formats[6];
} geo_models[SIM_MAX_CAMS] = {
    {
        .binning = 1 | 2 | 4 | 8, .binning_type = 1, .subsampling = 1 | 2 | 4 | 8, .subsampling_type = 1,
        .scaler_modes = 1 | 2, .scaler_min = 1.0, .scaler_max = 4.0, .scaler_inc = 0.25,
        .multi_max = 8, .multi_mode = 1, .aoi_seq = 1 | 2 | 4,
        .test_images = TI_WHITE | TI_BLACK | TI_HGREY | TI_VGREY | TI_DGREY | TI_COLOR_BARS | TI_VARIABLE_GREY | TI_CHESS,
        .capture_modes = 1 | 2 | 16 | 32,
        .formats = {
            {"1280x1024 full sensor", 1280, 1024, 0, 0, 0, 0, 1.0},
            {"640x480 centre", 640, 480, 320, 272, 0, 0, 1.0},
            {"640x512 2x binning", 640, 512, 0, 0, 1 | 2, 0, 1.0},
            {"320x256 4x subsampling", 320, 256, 0, 0, 0, 4 | 8, 1.0},
            {"640x512 scaler 2.0", 640, 512, 0, 0, 0, 0, 2.0},
        },
    },
    {
        .binning = 1 | 2 | 16 | 32, .binning_type = 2, .subsampling = 1 | 2 | 4 | 8, .subsampling_type = 2,
        .multi_max = 4, .multi_mode = 2,
        .test_images = TI_WHITE | TI_BLACK | TI_HGREY | TI_VGREY | TI_MONO_BARS | TI_VARIABLE_GREY,
        .capture_modes = 1 | 2 | 16 | 32 | 256 | 512,
        .formats = {
            {"752x480 full sensor", 752, 480, 0, 0, 0, 0, 1.0},
            {"376x240 2x binning", 376, 240, 0, 0, 1 | 2, 0, 1.0},
            {"320x240 centre", 320, 240, 216, 120, 0, 0, 1.0},
        },
    },
};

/* AOI_SEQUENCE_PARAMS, 112 bytes */
typedef struct {
    INT index, reps, x, y; double exposure; INT gain, binning, subsampling, detach; double scaler; INT in_use;
    BYTE reserved[60];
} aoi_seq_params;
_Static_assert(sizeof(aoi_seq_params) == 112 && offsetof(aoi_seq_params, scaler) == 40, "AOI_SEQUENCE_PARAMS layout");

typedef struct { INT x, y, w, h, status; } multi_desc;
enum { MA_USER = 1, MA_VALID = 4, MA_CONFLICT = 8, MA_ERROR = 16, MA_UNUSED = 32 };
#define MULTI_CAP 16

static struct geo {
    int binning, subsampling, scaler_mode;
    double scaler;
    unsigned test_image;
    int test_param;
    multi_desc multi[MULTI_CAP];
    int n_multi;
    UINT axes[16];
    aoi_seq_params seq[4];
    int seq_set[4];
    int seq_enable, seq_entry, seq_count;
} st[SIM_MAX_CAMS];

/* ---- factors ---- */
static const int factor_of_bit[7] = {2, 4, 3, 5, 6, 8, 16};

/* factor of a binning/subsampling mode in one direction (0 vertical, 1 horizontal); 0 = two bits */
static int mode_factor(int mode, int horizontal)
{
    int f = 1, n = 0;
    for (int i = 0; i < 7; i++)
        if (mode & (1 << (2 * i + horizontal))) { f = factor_of_bit[i]; n++; }
    return n > 1 ? 0 : f;
}

static int mode_valid(int mode, int supported)
{
    return mode >= 0 && !(mode & ~supported) && mode_factor(mode, 0) && mode_factor(mode, 1);
}

static double scaler_of(const struct geo *g) { return g->scaler_mode ? g->scaler : 1.0; }

static void full_size(sim_cam *cam, int *w, int *h)
{
    const struct geo *g = &st[cam->slot];
    double s = scaler_of(g);
    int W = (int)(*w / (mode_factor(g->binning, 1) * mode_factor(g->subsampling, 1)) / s);
    int H = (int)(*h / (mode_factor(g->binning, 0) * mode_factor(g->subsampling, 0)) / s);
    *w = W - W % cam->m->aoi_inc_w;
    *h = H - H % cam->m->aoi_inc_h;
}

static void aoi_to_full(sim_cam *cam)
{
    cam->aoi_x = cam->aoi_y = 0;
    sim_full_size(cam, &cam->aoi_w, &cam->aoi_h);
}

static int capture_running(sim_cam *cam) { return cam->cap_mode == SIM_CAP_LIVE && cam->cap_active; }

static int aoi_fits(sim_cam *cam, int x, int y, int w, int h)
{
    const sim_model *m = cam->m;
    int fw, fh;
    sim_full_size(cam, &fw, &fh);
    return x >= 0 && y >= 0 && w >= m->aoi_min_w && h >= m->aoi_min_h && x + w <= fw && y + h <= fh &&
           w % m->aoi_inc_w == 0 && h % m->aoi_inc_h == 0 && x % m->aoi_pos_inc_x == 0 && y % m->aoi_pos_inc_y == 0;
}

/* ---- setters shared by the entry points, image formats and parameter sets ---- */
static int set_binning(sim_cam *cam, int mode)
{
    if (!mode_valid(mode, geo_models[cam->slot].binning)) return IS_INVALID_PARAMETER;
    if (capture_running(cam)) return IS_CAPTURE_RUNNING;
    if (st[cam->slot].binning != mode) { st[cam->slot].binning = mode; aoi_to_full(cam); }
    return IS_SUCCESS;
}

static int set_subsampling(sim_cam *cam, int mode)
{
    if (!mode_valid(mode, geo_models[cam->slot].subsampling)) return IS_INVALID_PARAMETER;
    if (capture_running(cam)) return IS_CAPTURE_RUNNING;
    if (st[cam->slot].subsampling != mode) { st[cam->slot].subsampling = mode; aoi_to_full(cam); }
    return IS_SUCCESS;
}

static int set_scaler(sim_cam *cam, UINT mode, double f)
{
    const struct geo_model *gm = &geo_models[cam->slot];
    struct geo *g = &st[cam->slot];
    if (!gm->scaler_modes) return IS_NOT_SUPPORTED;
    if (mode & ~(UINT)gm->scaler_modes) return IS_INVALID_MODE;
    if (mode) {
        double steps = (f - gm->scaler_min) / gm->scaler_inc;
        if (!(f >= gm->scaler_min - 1e-9 && f <= gm->scaler_max + 1e-9) || fabs(steps - round(steps)) > 1e-6)
            return IS_INVALID_PARAMETER;
    }
    if (capture_running(cam)) return IS_CAPTURE_RUNNING;
    double before = scaler_of(g);
    g->scaler_mode = (int)mode;
    g->scaler = mode ? f : 1.0;
    if (scaler_of(g) != before) aoi_to_full(cam);
    return IS_SUCCESS;
}

/* ---- hooks ---- */
static void geo_reset(sim_cam *cam)
{
    struct geo *g = &st[cam->slot];
    memset(g, 0, sizeof *g);
    g->scaler = 1.0;
}

/* the origin of this frame's AOI: the AOI, or the AOI sequence's entry for this frame */
static void seq_origin(sim_cam *cam, int *x, int *y)
{
    struct geo *g = &st[cam->slot];
    *x = cam->aoi_x;
    *y = cam->aoi_y;
    if (!g->seq_enable) return;
    static const int idx_of_bit[3] = {1, 2, 3};
    int order[4] = {0}, n = 1;
    for (int b = 0; b < 3; b++) if (g->seq_enable & (1 << b)) order[n++] = idx_of_bit[b];
    if (g->seq_entry >= n) { g->seq_entry = 0; g->seq_count = 0; }
    int i = order[g->seq_entry];
    if (g->seq_set[i]) { *x = g->seq[i].x; *y = g->seq[i].y; }
    int reps = g->seq_set[i] ? g->seq[i].reps : 1;
    if (reps > 0 && ++g->seq_count >= reps) { g->seq_entry = (g->seq_entry + 1) % n; g->seq_count = 0; }
}

static void stage_geometry(sim_cam *cam, sim_image *img)
{
    const struct geo *g = &st[cam->slot];
    int px, py;
    seq_origin(cam, &px, &py);
    int bh = mode_factor(g->binning, 1), bv = mode_factor(g->binning, 0);
    int sh = mode_factor(g->subsampling, 1) * bh, sv = mode_factor(g->subsampling, 0) * bv;
    double s = scaler_of(g);
    if (bh == 1 && bv == 1 && sh == 1 && sv == 1 && s == 1.0 && px == img->x0 && py == img->y0) return;
    img->x0 = px;
    img->y0 = py;
    for (int y = 0; y < img->height; y++) {
        long Ys = (long)floor((py + y) * s) * sv;
        for (int x = 0; x < img->width; x++) {
            long Xs = (long)floor((px + x) * s) * sh;
            long sum = 0;
            for (int j = 0; j < bv; j++)
                for (int i = 0; i < bh; i++) sum += (Xs + i + Ys + j + (long)img->frame_no) % 128;
            float v = (float)sum / (float)(bh * bv);
            size_t k = (size_t)y * img->width + x;
            img->r[k] = v;
            img->g[k] = img->mono ? v : 127.0f - v;
            img->b[k] = img->mono ? v : 64.0f;
        }
    }
}

/* test images, at image position (X, Y) of the full image fw x fh:
 * white 255, black 0, horizontal grey 255*X/(fw-1), vertical grey 255*Y/(fh-1), diagonal grey
 * 255*(X+Y)/(fw+fh-2), variable grey = the parameter, chess squares of parameter size (255 on
 * even squares), grey bars 255*k/7 and colour bars (white, yellow, cyan, green, magenta, red,
 * blue, black) in eight columns k = 8*X/fw. */
static void stage_test_image(sim_cam *cam, sim_image *img)
{
    const struct geo *g = &st[cam->slot];
    if (!g->test_image) return;
    static const float bars[8][3] = {{255, 255, 255}, {255, 255, 0}, {0, 255, 255}, {0, 255, 0},
                                     {255, 0, 255}, {255, 0, 0}, {0, 0, 255}, {0, 0, 0}};
    int fw, fh;
    sim_full_size(cam, &fw, &fh);
    for (int y = 0; y < img->height; y++)
        for (int x = 0; x < img->width; x++) {
            int X = img->x0 + x, Y = img->y0 + y, k = (int)(8L * X / fw);
            float r, gr, b;
            switch (g->test_image) {
            case TI_WHITE: r = 255; break;
            case TI_BLACK: r = 0; break;
            case TI_HGREY: r = roundf(255.0f * X / (fw - 1)); break;
            case TI_VGREY: r = roundf(255.0f * Y / (fh - 1)); break;
            case TI_DGREY: r = roundf(255.0f * (X + Y) / (fw + fh - 2)); break;
            case TI_VARIABLE_GREY: r = (float)g->test_param; break;
            case TI_CHESS: r = ((X / g->test_param + Y / g->test_param) & 1) ? 0 : 255; break;
            case TI_MONO_BARS: r = roundf(255.0f * k / 7); break;
            default: r = bars[k][0]; break;
            }
            gr = b = r;
            if (g->test_image == TI_COLOR_BARS) {
                gr = bars[k][1];
                b = bars[k][2];
                if (img->mono) r = gr = b = (r + gr + b) / 3.0f;
            }
            size_t i = (size_t)y * img->width + x;
            img->r[i] = r;
            img->g[i] = gr;
            img->b[i] = b;
        }
}

static void p_get_bin(sim_cam *c, char *o, size_t n) { snprintf(o, n, "%d", st[c->slot].binning); }
static int p_set_bin(sim_cam *c, const char *t) { return set_binning(c, atoi(t)); }
static void p_get_sub(sim_cam *c, char *o, size_t n) { snprintf(o, n, "%d", st[c->slot].subsampling); }
static int p_set_sub(sim_cam *c, const char *t) { return set_subsampling(c, atoi(t)); }
static void p_get_scaler(sim_cam *c, char *o, size_t n) { snprintf(o, n, "%d %.17g", st[c->slot].scaler_mode, st[c->slot].scaler); }
static int p_set_scaler(sim_cam *c, const char *t)
{
    int mode;
    double f;
    if (sscanf(t, "%d %lf", &mode, &f) != 2) return IS_INVALID_PARAMETER;
    return geo_models[c->slot].scaler_modes ? set_scaler(c, (UINT)mode, f) : IS_SUCCESS;
}

static int aoi_cmd(sim_cam *cam, int hCam, UINT cmd, void *p, UINT cb);

static void __attribute__((constructor)) geo_init(void)
{
    sim_on_open(geo_reset);
    sim_add_full_size_hook(full_size);
    sim_add_stage(1, stage_geometry);
    sim_add_stage(110, stage_test_image);
    sim_add_cmd("is_AOI", aoi_cmd);
    /* restored before the AOI of the core (feature constructors run first), which they reset */
    sim_add_param("binning", p_get_bin, p_set_bin);
    sim_add_param("subsampling", p_get_sub, p_set_sub);
    sim_add_param("sensor_scaler", p_get_scaler, p_set_scaler);
}

/* ================= entry points ================= */

/* mode, or a GET code whose answer is the return value */
static INT bin_or_sub(INT hCam, INT mode, int binning)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    if (!cam) { SIM_UNLOCK(); return sim_err(NULL, IS_INVALID_CAMERA_HANDLE); }
    const struct geo_model *gm = &geo_models[cam->slot];
    int cur = binning ? st[cam->slot].binning : st[cam->slot].subsampling, r;
    switch (mode) {
    case 0x8000: r = cur; break;
    case 0x8001: r = binning ? gm->binning : gm->subsampling; break;
    case 0x8002: r = binning ? gm->binning_type : gm->subsampling_type; break;
    case 0x8004: r = mode_factor(cur, 1); break;
    case 0x8008: r = mode_factor(cur, 0); break;
    default:
        r = binning ? set_binning(cam, mode) : set_subsampling(cam, mode);
        if (r) sim_err(cam, r);
    }
    SIM_UNLOCK();
    return r;
}

INT is_SetBinning(INT hCam, INT mode) { return bin_or_sub(hCam, mode, 1); }
INT is_SetSubSampling(INT hCam, INT mode) { return bin_or_sub(hCam, mode, 0); }

INT is_SetSensorScaler(INT hCam, UINT mode, double factor)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    if (!cam) { SIM_UNLOCK(); return sim_err(NULL, IS_INVALID_CAMERA_HANDLE); }
    int r = set_scaler(cam, mode, factor);
    SIM_UNLOCK();
    return r ? sim_err(cam, r) : r;
}

/* SENSORSCALERINFO, 128 bytes */
typedef struct {
    INT cur_mode, steps; double inc, min, max, cur; INT supported; BYTE reserved[84];
} scaler_info;
_Static_assert(sizeof(scaler_info) == 128 && offsetof(scaler_info, supported) == 40, "SENSORSCALERINFO layout");

INT is_GetSensorScalerInfo(INT hCam, void *p, INT size)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    if (!cam) { SIM_UNLOCK(); return sim_err(NULL, IS_INVALID_CAMERA_HANDLE); }
    const struct geo_model *gm = &geo_models[cam->slot];
    int r = IS_SUCCESS;
    if (!p) r = IS_NULL_POINTER;
    else if (size != (INT)sizeof(scaler_info)) r = IS_BAD_STRUCTURE_SIZE;
    else if (!gm->scaler_modes) r = IS_NOT_SUPPORTED;
    else {
        scaler_info si;
        memset(&si, 0, sizeof si);
        si.cur_mode = st[cam->slot].scaler_mode;
        si.steps = (int)lround((gm->scaler_max - gm->scaler_min) / gm->scaler_inc) + 1;
        si.inc = gm->scaler_inc;
        si.min = gm->scaler_min;
        si.max = gm->scaler_max;
        si.cur = scaler_of(&st[cam->slot]);
        si.supported = gm->scaler_modes;
        memcpy(p, &si, sizeof si);
    }
    SIM_UNLOCK();
    return r ? sim_err(cam, r) : r;
}

/* ---- image formats: header of 6 INT (entry size 192 @0, count @4), then the entries ---- */
typedef struct {
    INT id, w, h, x, y; UINT capture_mode, binning, subsampling; char name[64]; double scaler; BYTE reserved[88];
} format_info;
_Static_assert(sizeof(format_info) == 192 && offsetof(format_info, scaler) == 96, "IMAGE_FORMAT_INFO layout");

static int n_formats(int slot)
{
    int n = 0;
    while (n < 6 && geo_models[slot].formats[n].name) n++;
    return n;
}

INT is_ImageFormat(INT hCam, UINT cmd, void *p, UINT cb)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    if (!cam) { SIM_UNLOCK(); return sim_err(NULL, IS_INVALID_CAMERA_HANDLE); }
    const struct geo_model *gm = &geo_models[cam->slot];
    int r = IS_SUCCESS, n = n_formats(cam->slot);
    if (!p) r = IS_NULL_POINTER;
    else switch (cmd) {
    case 1:                                                     /* GET_NUM_ENTRIES */
        if (cb < 4) r = IS_INVALID_BUFFER_SIZE; else *(UINT *)p = (UINT)n;
        break;
    case 2: {                                                   /* GET_LIST */
        INT head[2];
        if (cb < 24) { r = IS_INVALID_BUFFER_SIZE; break; }
        memcpy(head, p, sizeof head);
        if (head[0] != (INT)sizeof(format_info) || head[1] < 0) { r = IS_INVALID_PARAMETER; break; }
        if (cb < 24 + (UINT)head[1] * sizeof(format_info)) { r = IS_INVALID_BUFFER_SIZE; break; }
        int k = head[1] < n ? head[1] : n;
        for (int i = 0; i < k; i++) {
            const format_desc *f = &gm->formats[i];
            format_info fi;
            memset(&fi, 0, sizeof fi);
            fi = (format_info){.id = i + 1, .w = f->w, .h = f->h, .x = f->x, .y = f->y, .capture_mode = gm->capture_modes,
                               .binning = (UINT)f->binning, .subsampling = (UINT)f->subsampling, .scaler = f->scaler};
            strncpy(fi.name, f->name, sizeof fi.name - 1);
            memcpy((BYTE *)p + 24 + i * sizeof fi, &fi, sizeof fi);
        }
        head[1] = k;
        memcpy((BYTE *)p + 4, &head[1], 4);
        break;
    }
    case 3: {                                                   /* SET_FORMAT */
        if (cb < 4) { r = IS_INVALID_BUFFER_SIZE; break; }
        INT id = *(INT *)p;
        if (id < 1 || id > n) { r = IS_INVALID_PARAMETER; break; }
        const format_desc *f = &gm->formats[id - 1];
        if (capture_running(cam)) { r = IS_CAPTURE_RUNNING; break; }
        if ((r = set_binning(cam, f->binning)) || (r = set_subsampling(cam, f->subsampling))) break;
        if (gm->scaler_modes && (r = set_scaler(cam, f->scaler != 1.0 ? 1 : 0, f->scaler))) break;
        if (!aoi_fits(cam, f->x, f->y, f->w, f->h)) { r = IS_INVALID_PARAMETER; break; }
        cam->aoi_x = f->x; cam->aoi_y = f->y; cam->aoi_w = f->w; cam->aoi_h = f->h;
        break;
    }
    case 4:                                                     /* GET_ARBITRARY_AOI_SUPPORTED */
        if (cb < 4) r = IS_INVALID_BUFFER_SIZE; else *(UINT *)p = 1;
        break;
    default: r = IS_INVALID_PARAMETER;
    }
    SIM_UNLOCK();
    return r ? sim_err(cam, r) : r;
}

/* ---- test images ---- */
static int test_range(sim_cam *cam, unsigned mode, int *min, int *max)
{
    if (!mode || (mode & (mode - 1)) || !(geo_models[cam->slot].test_images & mode)) return IS_NOT_SUPPORTED;
    *min = *max = 0;
    if (mode == TI_VARIABLE_GREY) *max = 255;
    if (mode == TI_CHESS) { *min = 1; *max = 256; }
    return IS_SUCCESS;
}

INT is_SetSensorTestImage(INT hCam, INT image, INT param)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    if (!cam) { SIM_UNLOCK(); return sim_err(NULL, IS_INVALID_CAMERA_HANDLE); }
    struct geo *g = &st[cam->slot];
    int r = IS_SUCCESS, min, max;
    if (image == 0) g->test_image = 0;
    else if (!(r = test_range(cam, (unsigned)image, &min, &max))) {
        if (min != max && (param < min || param > max)) r = IS_INVALID_PARAMETER;
        else { g->test_image = (unsigned)image; g->test_param = param; }
    }
    SIM_UNLOCK();
    return r ? sim_err(cam, r) : r;
}

INT is_GetSupportedTestImages(INT hCam, INT *p)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    if (!cam) { SIM_UNLOCK(); return sim_err(NULL, IS_INVALID_CAMERA_HANDLE); }
    if (p) *p = (INT)geo_models[cam->slot].test_images;
    SIM_UNLOCK();
    return p ? IS_SUCCESS : sim_err(cam, IS_NULL_POINTER);
}

INT is_GetTestImageValueRange(INT hCam, INT image, INT *pMin, INT *pMax)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    if (!cam) { SIM_UNLOCK(); return sim_err(NULL, IS_INVALID_CAMERA_HANDLE); }
    int r, min = 0, max = 0;
    if (!pMin || !pMax) r = IS_NULL_POINTER;
    else if (!(r = test_range(cam, (unsigned)image, &min, &max))) { *pMin = min; *pMax = max; }
    SIM_UNLOCK();
    return r ? sim_err(cam, r) : r;
}

/* ---- is_AOI: multi-AOI and AOI sequences ---- */
typedef struct { INT size; multi_desc *desc; } multi_container;
_Static_assert(sizeof(multi_container) == 16, "MultiAoiContainer layout");

/* check the caller's AOIs and write each one's status; returns the number of bad ones or -1 */
static int multi_check(sim_cam *cam, multi_desc *d, int n)
{
    int bad = 0;
    for (int i = 0; i < n; i++) {
        if (d[i].status & MA_UNUSED) continue;
        int st_ = MA_USER | MA_VALID;
        if (!aoi_fits(cam, d[i].x, d[i].y, d[i].w, d[i].h)) st_ = MA_USER | MA_ERROR;
        else for (int j = 0; j < n; j++) {
            if (j == i || (d[j].status & MA_UNUSED)) continue;
            if (d[i].x < d[j].x + d[j].w && d[j].x < d[i].x + d[i].w && d[i].y < d[j].y + d[j].h && d[j].y < d[i].y + d[i].h)
                st_ = MA_USER | MA_CONFLICT;
        }
        bad += !(st_ & MA_VALID);
        d[i].status = st_;
    }
    return bad;
}

/* AOIs described by axes: X_Y mode = 4 (x, y) origins of AOIs of the current AOI size (a pair
 * (0, 0) after the first is unused); Y mode = 8 full-width bands (y, height), height 0 unused */
static int axes_to_multi(sim_cam *cam, int mode, const UINT *ax, multi_desc *d)
{
    int fw, fh, n = 0;
    sim_full_size(cam, &fw, &fh);
    for (int i = 0; i < (mode == 1 ? 4 : 8); i++) {
        if (mode == 1 && (i == 0 || ax[2 * i] || ax[2 * i + 1]))
            d[n++] = (multi_desc){(INT)ax[2 * i], (INT)ax[2 * i + 1], cam->aoi_w, cam->aoi_h, MA_USER};
        if (mode == 2 && ax[2 * i + 1]) d[n++] = (multi_desc){0, (INT)ax[2 * i], fw, (INT)ax[2 * i + 1], MA_USER};
    }
    return n;
}

static int multi_cmd(sim_cam *cam, UINT cmd, void *p, UINT cb)
{
    const struct geo_model *gm = &geo_models[cam->slot];
    struct geo *g = &st[cam->slot];
    UINT base = cmd & ~0xFFu, mode = cmd & 0xFF;
    if (!gm->multi_max) return IS_NOT_SUPPORTED;
    if (base == 0x800) { g->n_multi = 0; memset(g->axes, 0, sizeof g->axes); return IS_SUCCESS; }
    if (!p) return IS_NULL_POINTER;
    if (base == 0x100) { if (cb < 4) return IS_INVALID_BUFFER_SIZE; *(UINT *)p = (UINT)gm->multi_mode; return IS_SUCCESS; }
    if ((base == 0x200 || base == 0x400) && (mode == 1 || mode == 2)) {     /* axes */
        UINT n_ax = mode == 1 ? 8 : 16;
        if ((int)mode != gm->multi_mode) return IS_INVALID_MODE;
        if (cb < 4 * n_ax) return IS_INVALID_BUFFER_SIZE;
        if (base == 0x400) { memcpy(p, g->axes, 4 * n_ax); return IS_SUCCESS; }
        multi_desc d[8];
        UINT ax[16] = {0};
        memcpy(ax, p, 4 * n_ax);
        int n = axes_to_multi(cam, (int)mode, ax, d);
        if (n == 0 || n > gm->multi_max || multi_check(cam, d, n)) return IS_INVALID_PARAMETER;
        memcpy(g->axes, ax, sizeof ax);
        memcpy(g->multi, d, (size_t)n * sizeof d[0]);
        g->n_multi = n;
        return IS_SUCCESS;
    }
    if (base == 0x400 && mode >= 3 && mode <= 7 && mode != 4 && mode != 5) {
        if (mode == 6) {                                                     /* minimum size */
            if (cb < 8) return IS_INVALID_BUFFER_SIZE;
            INT v[2] = {cam->m->aoi_min_w, cam->m->aoi_min_h};
            memcpy(p, v, 8);
            return IS_SUCCESS;
        }
        if (cb < 4) return IS_INVALID_BUFFER_SIZE;
        *(INT *)p = mode == 3 ? gm->multi_max : g->n_multi > 0;             /* maximum number / enabled */
        return IS_SUCCESS;
    }
    if (!((base == 0x200 && (mode == 0 || mode == 5)) || (base == 0x400 && (mode == 0 || mode == 4))))
        return IS_INVALID_PARAMETER;
    /* descriptor lists: the container holds a pointer to the caller's descriptors */
    if (cb < sizeof(multi_container)) return IS_INVALID_BUFFER_SIZE;
    multi_container c;
    memcpy(&c, p, sizeof c);
    if (c.size < 0 || (c.size > 0 && !c.desc)) return IS_NULL_POINTER;
    if (base == 0x400) {
        int fw, fh, k;
        if (mode == 4) {                                                     /* default: the full image */
            sim_full_size(cam, &fw, &fh);
            if (c.size < 1) return IS_INVALID_PARAMETER;
            c.desc[0] = (multi_desc){0, 0, fw, fh, MA_VALID};
            k = 1;
        } else {
            k = g->n_multi < c.size ? g->n_multi : c.size;
            memcpy(c.desc, g->multi, (size_t)k * sizeof(multi_desc));
        }
        ((multi_container *)p)->size = k;
        return IS_SUCCESS;
    }
    if (c.size < 1 || c.size > gm->multi_max) return IS_INVALID_PARAMETER;
    multi_desc d[MULTI_CAP];
    memcpy(d, c.desc, (size_t)c.size * sizeof d[0]);
    int bad = multi_check(cam, d, c.size);
    memcpy(c.desc, d, (size_t)c.size * sizeof d[0]);
    if (bad) return IS_INVALID_PARAMETER;
    if (mode == 5) return IS_SUCCESS;                                        /* only verify */
    g->n_multi = 0;
    for (int i = 0; i < c.size; i++) if (!(d[i].status & MA_UNUSED)) g->multi[g->n_multi++] = d[i];
    return IS_SUCCESS;
}

static int seq_slot(INT index) { return index == 0 ? 0 : index == 1 ? 1 : index == 2 ? 2 : index == 4 ? 3 : -1; }

static int aoi_seq_cmd(sim_cam *cam, UINT cmd, void *p, UINT cb)
{
    const struct geo_model *gm = &geo_models[cam->slot];
    struct geo *g = &st[cam->slot];
    if (!p) return IS_NULL_POINTER;
    if (cmd == 80) { if (cb < 4) return IS_INVALID_BUFFER_SIZE; *(INT *)p = gm->aoi_seq; return IS_SUCCESS; }
    if (!gm->aoi_seq) return IS_NOT_SUPPORTED;
    if (cmd == 83 || cmd == 84) {
        if (cb < 4) return IS_INVALID_BUFFER_SIZE;
        if (cmd == 84) { *(INT *)p = g->seq_enable; return IS_SUCCESS; }
        INT mask = *(INT *)p;
        if (mask & ~gm->aoi_seq) return IS_INVALID_PARAMETER;
        g->seq_enable = mask;
        g->seq_entry = g->seq_count = 0;
        return IS_SUCCESS;
    }
    if (cb < sizeof(aoi_seq_params)) return IS_INVALID_BUFFER_SIZE;
    aoi_seq_params a;
    memcpy(&a, p, sizeof a);
    int i = seq_slot(a.index);
    if (i < 0 || (i > 0 && !(gm->aoi_seq & (1 << (i - 1))))) return IS_INVALID_PARAMETER;
    if (cmd == 82) {
        if (!g->seq_set[i]) {
            memset(&a, 0, sizeof a);
            a = (aoi_seq_params){.index = ((aoi_seq_params *)p)->index, .reps = 1, .x = cam->aoi_x, .y = cam->aoi_y,
                                 .exposure = cam->exposure, .gain = cam->gain[0], .scaler = 1.0};
        } else a = g->seq[i];
        memcpy(p, &a, sizeof a);
        return IS_SUCCESS;
    }
    const sim_model *m = cam->m;
    if (!aoi_fits(cam, a.x, a.y, cam->aoi_w, cam->aoi_h) || a.reps < 0 || a.gain < 0 || a.gain > 100 ||
        !(a.exposure >= m->exp_min && a.exposure <= m->exp_max) || !mode_valid(a.binning, gm->binning) ||
        !mode_valid(a.subsampling, gm->subsampling) || !(a.scaler >= 1.0 && a.scaler <= (gm->scaler_modes ? gm->scaler_max : 1.0)))
        return IS_INVALID_PARAMETER;
    g->seq[i] = a;
    g->seq_set[i] = 1;
    return IS_SUCCESS;
}

static int aoi_cmd(sim_cam *cam, int hCam, UINT cmd, void *p, UINT cb)
{
    (void)hCam;
    if (cmd >= 80 && cmd <= 84) return cam ? aoi_seq_cmd(cam, cmd, p, cb) : IS_INVALID_CAMERA_HANDLE;
    if (cmd >= 0x100 && cmd <= 0x8FF) return cam ? multi_cmd(cam, cmd, p, cb) : IS_INVALID_CAMERA_HANDLE;
    return SIM_PASS;
}
