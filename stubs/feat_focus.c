/*
 * Stand-in for the camera driver: a simulated camera, NOT the real driver.
 *
 * feat_focus.c - focus, zoom and the sharpness measure: is_Focus 0-58, is_Zoom 0-6,
 * is_Measure 1-4.
 *
 * The lens of each simulated camera is described in lens_desc[] (one row per row of sim_models[]).
 * The scene has one object distance at which the picture is sharpest: lens position `best`.
 * The sharpness the lens sees at position f is
 *     s(f) = round(1000 * exp(-((f - best) / width)^2))
 * An auto-focus run (FOC_CMD_SET_ENABLE_AUTOFOCUS_ONCE, or switching auto focus on) searches the
 * auto-focus limit [min, max] for the position of the highest s(f) (a coarse scan of 32 steps,
 * then the increment around the best step), moves the lens there, and after the lens response
 * time (ms) on its own thread: sets the status to "focused", calls the kept callback
 * (cb(focus value, sharpness, context)) and signals event 19 (auto focus finished).
 * Switching auto focus off during a run cancels it (status "cancel", no callback).
 *
 * is_Measure computes the sharpness of a rectangle of an image buffer (the given buffer, or the
 * last captured frame when the pointer is NULL) from its pixels: Tenengrad (mean squared Sobel
 * gradient), mean score (mean absolute neighbour difference), histogram variance (variance of the
 * grey values) or Sobel (mean absolute Sobel gradient).
 *
 * Parameter sets save "focus_manual" and "zoom".
 */
#include "sim.h"

#include <math.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

enum { EV_AUTOFOCUS_FINISHED = 19 };
enum { FS_FOCUSED = 2, FS_FOCUSING = 4, FS_CANCEL = 16 };

typedef struct lens_desc {
    UINT caps;                          /* FOC_CAP_* bits; 0 = fixed lens */
    UINT fmin, fmax, finc, fdef;        /* manual focus range */
    UINT best, width;                   /* the scene: sharpest position, width of the peak */
    UINT sharp_algos, sharp_def, peak_algos, peak_def;
    UINT af_aois, zone_weights;
    WORD lens_time_def; BYTE hyst_def;
    UINT zoom_caps; double zmin, zmax, zinc, zdef;
} lens_desc;

static const lens_desc lens_descs[SIM_MAX_CAMS] = {
    {   /* ID 1: motor-focus lens and digital zoom */
        .caps = 0x1FFF, .fmin = 0, .fmax = 1023, .finc = 1, .fdef = 256, .best = 612, .width = 150,
        .sharp_algos = 0x7, .sharp_def = 1, .peak_algos = 0xF, .peak_def = 1, .af_aois = 5, .zone_weights = 9,
        .lens_time_def = 20, .hyst_def = 3,
        .zoom_caps = 1, .zmin = 1.0, .zmax = 4.0, .zinc = 0.5, .zdef = 1.0,
    },
    {   /* ID 2: fixed lens, no zoom */
        .caps = 0,
    },
};

INT is_Focus(INT hCam, UINT cmd, void *p, UINT cb);
INT is_Zoom(INT hCam, UINT cmd, void *p, UINT cb);

typedef struct { int x, y, w, h; } rect;
typedef struct { rect r; int weight; int set; } af_aoi;

static struct focus_state {
    UINT manual;
    int af_enabled, status, gen;        /* gen: counts runs, so a stale run does nothing */
    rect zone; UINT zone_preset; int weights[9];
    UINT sharp_algo, peak_algo;
    af_aoi aois[8];
    int lim_min, lim_max;
    WORD lens_time; BYTE hyst;
    void *cb_fn, *cb_ctx;
    double zoom;
    rect measure[5];
    UINT measure_algo;
} st[SIM_MAX_CAMS];

static const lens_desc *L(sim_cam *cam) { return &lens_descs[cam->slot]; }

static double sharp_exact(const lens_desc *d, double f)
{
    double t = (f - d->best) / d->width;
    return 1000.0 * exp(-t * t);
}

static int sharp_at(const lens_desc *d, double f) { return (int)lround(sharp_exact(d, f)); }

/* zone presets: a 3 x 3 grid of the full sensor */
static rect zone_of(sim_cam *cam, UINT preset, int *ok)
{
    int fw, fh;
    sim_full_size(cam, &fw, &fh);
    int col, row;
    *ok = 1;
    switch (preset) {
    case 0: col = 1; row = 1; break;      /* centre */
    case 1: col = 0; row = 0; break;      /* upper left */
    case 2: col = 0; row = 2; break;      /* bottom left */
    case 4: col = 2; row = 0; break;      /* upper right */
    case 8: col = 2; row = 2; break;      /* bottom right */
    case 16: col = 1; row = 0; break;     /* upper centre */
    case 32: col = 1; row = 2; break;     /* bottom centre */
    case 64: col = 0; row = 1; break;     /* centre left */
    case 128: col = 2; row = 1; break;    /* centre right */
    default: *ok = 0; col = row = 1;
    }
    int w = fw / 3 & ~7, h = fh / 3 & ~7;
    rect r = { col * (fw / 3) & ~7, row * (fh / 3) & ~7, w, h };
    return r;
}

static void focus_open(sim_cam *cam)
{
    struct focus_state *s = &st[cam->slot];
    const lens_desc *d = L(cam);
    int gen = s->gen + 1, ok;
    memset(s, 0, sizeof *s);
    s->gen = gen;
    s->manual = d->fdef;
    s->zone = zone_of(cam, 0, &ok);
    for (int i = 0; i < 9; i++) s->weights[i] = 50;
    s->sharp_algo = d->sharp_def;
    s->peak_algo = d->peak_def;
    s->lim_min = (int)d->fmin;
    s->lim_max = (int)d->fmax;
    s->lens_time = d->lens_time_def;
    s->hyst = d->hyst_def;
    s->zoom = d->zdef;
    s->measure_algo = 1;
    int fw, fh;
    sim_full_size(cam, &fw, &fh);
    for (int i = 0; i < 5; i++) s->measure[i] = (rect){ 0, 0, fw, fh };
}

static void focus_close(sim_cam *cam) { st[cam->slot].gen++; st[cam->slot].cb_fn = NULL; }

/* parameter sets: manual focus and zoom ("-" for a camera without them) */
static void get_focus(sim_cam *cam, char *o, size_t n)
{
    if (L(cam)->caps) snprintf(o, n, "%u", st[cam->slot].manual); else snprintf(o, n, "-");
}
static int set_focus(sim_cam *cam, const char *t)
{
    if (!L(cam)->caps) return IS_SUCCESS;
    UINT v = (UINT)strtoul(t, NULL, 10);
    return is_Focus(cam->handle, 7, &v, 4);
}
static void get_zoom(sim_cam *cam, char *o, size_t n)
{
    if (L(cam)->zoom_caps) snprintf(o, n, "%.17g", st[cam->slot].zoom); else snprintf(o, n, "-");
}
static int set_zoom(sim_cam *cam, const char *t)
{
    if (!L(cam)->zoom_caps) return IS_SUCCESS;
    double z = atof(t);
    return is_Zoom(cam->handle, 3, &z, 8);
}

static void __attribute__((constructor)) focus_init(void)
{
    sim_on_open(focus_open);
    sim_on_close(focus_close);
    sim_add_param("focus_manual", get_focus, set_focus);
    sim_add_param("zoom", get_zoom, set_zoom);
}

/* ---- auto-focus run ---- */
static UINT af_search(const lens_desc *d, int lo, int hi)
{
    int best = lo;
    double bs = -1;
    int step = (hi - lo) / 32;
    if (step < (int)d->finc) step = (int)d->finc;
    for (int f = lo; f <= hi; f += step) { double v = sharp_exact(d, f); if (v > bs) { bs = v; best = f; } }
    int a = best - step < lo ? lo : best - step, b = best + step > hi ? hi : best + step;
    for (int f = a; f <= b; f += (int)d->finc) { double v = sharp_exact(d, f); if (v > bs) { bs = v; best = f; } }
    return (UINT)best;
}

typedef struct { int slot, gen; long wait_ms; } af_job;

static void *af_thread(void *arg)
{
    af_job job = *(af_job *)arg;
    free(arg);
    if (job.wait_ms > 0) usleep((useconds_t)job.wait_ms * 1000);
    SIM_LOCK();
    sim_cam *cam = &sim_cams[job.slot];
    struct focus_state *s = &st[job.slot];
    if (!cam->open || s->gen != job.gen) { SIM_UNLOCK(); return NULL; }
    const lens_desc *d = L(cam);
    s->manual = af_search(d, s->lim_min, s->lim_max);
    s->status = FS_FOCUSED;
    void (*fn)(UINT, INT, void *) = (void (*)(UINT, INT, void *))s->cb_fn;
    void *ctx = s->cb_ctx;
    UINT f = s->manual;
    INT sharp = sharp_at(d, f);
    sim_signal(cam, EV_AUTOFOCUS_FINISHED);
    sim_broadcast();
    SIM_UNLOCK();
    if (fn) fn(f, sharp, ctx);
    return NULL;
}

static int af_start(sim_cam *cam)
{
    struct focus_state *s = &st[cam->slot];
    af_job *job = malloc(sizeof *job);
    if (!job) return IS_OUT_OF_MEMORY;
    s->gen++;
    s->status = FS_FOCUSING;
    job->slot = cam->slot;
    job->gen = s->gen;
    /* the lens travels about 10 response times during a search */
    job->wait_ms = 10L * s->lens_time;
    pthread_t t;
    if (pthread_create(&t, NULL, af_thread, job) != 0) { free(job); return IS_NO_SUCCESS; }
    pthread_detach(t);
    return IS_SUCCESS;
}

/* ---- is_Focus ---- */
static int rect_ok(sim_cam *cam, const rect *r, int minw, int minh)
{
    int fw, fh;
    sim_full_size(cam, &fw, &fh);
    return r->x >= 0 && r->y >= 0 && r->w >= minw && r->h >= minh && r->x + r->w <= fw && r->y + r->h <= fh;
}

#define NEED(n) do { if (!p) return IS_NULL_POINTER; if (cb < (UINT)(n)) return IS_INVALID_PARAMETER; } while (0)
#define CAP(bit) do { if (!(d->caps & (bit))) return IS_NOT_SUPPORTED; } while (0)

static int focus_cmd(sim_cam *cam, UINT cmd, void *p, UINT cb)
{
    struct focus_state *s = &st[cam->slot];
    const lens_desc *d = L(cam);
    UINT u;
    int fw, fh;
    sim_full_size(cam, &fw, &fh);
    if (cmd == 0) { NEED(4); memcpy(p, &d->caps, 4); return IS_SUCCESS; }
    if (!d->caps) return IS_NOT_SUPPORTED;
    switch (cmd) {
    case 1: CAP(0x1);
        if (s->status == FS_FOCUSING) { s->gen++; s->status = FS_CANCEL; }
        s->af_enabled = 0; return IS_SUCCESS;
    case 2: CAP(0x1); s->af_enabled = 1; return af_start(cam);
    case 3: CAP(0x1); NEED(4); u = (UINT)s->af_enabled; memcpy(p, &u, 4); return IS_SUCCESS;
    case 15: CAP(0x1); return af_start(cam);
    case 16: CAP(0x1); NEED(4); u = (UINT)s->status; memcpy(p, &u, 4); return IS_SUCCESS;
    case 6: CAP(0x4); NEED(4); {
            /* object distance class from the lens position: far third, near, macro */
            UINT span = d->fmax - d->fmin, rel = s->manual - d->fmin;
            u = rel < span / 3 ? 2u : rel < 2 * span / 3 ? 1u : 4u;
            memcpy(p, &u, 4); return IS_SUCCESS;
        }
    case 7: CAP(0x2); NEED(4); memcpy(&u, p, 4);
        if (u < d->fmin || u > d->fmax || (u - d->fmin) % d->finc) return IS_INVALID_PARAMETER;
        if (s->status == FS_FOCUSING) { s->gen++; s->status = FS_CANCEL; }
        s->manual = u; return IS_SUCCESS;
    case 8: CAP(0x2); NEED(4); memcpy(p, &s->manual, 4); return IS_SUCCESS;
    case 9: CAP(0x2); NEED(4); memcpy(p, &d->fmin, 4); return IS_SUCCESS;
    case 10: CAP(0x2); NEED(4); memcpy(p, &d->fmax, 4); return IS_SUCCESS;
    case 11: CAP(0x2); NEED(4); memcpy(p, &d->finc, 4); return IS_SUCCESS;
    /* zone */
    case 17: { CAP(0x20); NEED(16); rect r; memcpy(&r, p, 16);
            if (!rect_ok(cam, &r, 32, 32) || r.x % 8 || r.y % 8 || r.w % 8 || r.h % 8) return IS_INVALID_PARAMETER;
            s->zone = r; return IS_SUCCESS; }
    case 18: CAP(0x20); NEED(16); memcpy(p, &s->zone, 16); return IS_SUCCESS;
    case 19: { CAP(0x20); NEED(16); int ok; rect r = zone_of(cam, 0, &ok); memcpy(p, &r, 16); return IS_SUCCESS; }
    case 20: case 21: case 22: case 23: case 24: case 25: { CAP(0x20); NEED(8);
            INT v[2];
            if (cmd == 20) { v[0] = 0; v[1] = 0; }
            else if (cmd == 21) { v[0] = fw - 32; v[1] = fh - 32; }
            else if (cmd == 23) { v[0] = 32; v[1] = 32; }
            else if (cmd == 24) { v[0] = fw; v[1] = fh; }
            else { v[0] = 8; v[1] = 8; }
            memcpy(p, v, 8); return IS_SUCCESS; }
    case 28: CAP(0x20); NEED(4); memcpy(p, &d->zone_weights, 4); return IS_SUCCESS;
    case 26: { CAP(0x20); NEED(4 * d->zone_weights); INT w[9];
            memcpy(w, p, 4 * d->zone_weights);
            for (UINT i = 0; i < d->zone_weights; i++) if (w[i] < 0 || w[i] > 100) return IS_INVALID_PARAMETER;
            memcpy(s->weights, w, 4 * d->zone_weights); return IS_SUCCESS; }
    case 27: CAP(0x20); NEED(4 * d->zone_weights); memcpy(p, s->weights, 4 * d->zone_weights); return IS_SUCCESS;
    case 29: { CAP(0x20); NEED(4 * d->zone_weights); INT w[9];
            for (int i = 0; i < 9; i++) w[i] = 50;
            memcpy(p, w, 4 * d->zone_weights); return IS_SUCCESS; }
    case 30: { CAP(0x20); NEED(4); int ok; memcpy(&u, p, 4); rect r = zone_of(cam, u, &ok);
            if (!ok) return IS_INVALID_PARAMETER;
            s->zone_preset = u; s->zone = r; return IS_SUCCESS; }
    case 31: CAP(0x20); NEED(4); memcpy(p, &s->zone_preset, 4); return IS_SUCCESS;
    case 32: CAP(0x20); NEED(4); u = 0; memcpy(p, &u, 4); return IS_SUCCESS;
    case 33: CAP(0x20); NEED(4); u = 1; memcpy(p, &u, 4); return IS_SUCCESS;
    /* algorithms */
    case 35: CAP(0x40); NEED(4); memcpy(p, &d->sharp_algos, 4); return IS_SUCCESS;
    case 36: CAP(0x40); NEED(4); memcpy(&u, p, 4);
        if (!u || (u & (u - 1)) || !(u & d->sharp_algos)) return IS_INVALID_PARAMETER;
        s->sharp_algo = u; return IS_SUCCESS;
    case 37: CAP(0x40); NEED(4); memcpy(p, &s->sharp_algo, 4); return IS_SUCCESS;
    case 38: CAP(0x40); NEED(4); memcpy(p, &d->sharp_def, 4); return IS_SUCCESS;
    case 39: CAP(0x80); NEED(4); memcpy(p, &d->peak_algos, 4); return IS_SUCCESS;
    case 40: CAP(0x80); NEED(4); memcpy(&u, p, 4);
        if (!u || (u & (u - 1)) || !(u & d->peak_algos)) return IS_INVALID_PARAMETER;
        s->peak_algo = u; return IS_SUCCESS;
    case 41: CAP(0x80); NEED(4); memcpy(p, &s->peak_algo, 4); return IS_SUCCESS;
    case 42: CAP(0x80); NEED(4); memcpy(p, &d->peak_def, 4); return IS_SUCCESS;
    /* auto-focus AOIs: {UINT number; IS_RECT; INT weight} */
    case 43: CAP(0x100); NEED(4); memcpy(p, &d->af_aois, 4); return IS_SUCCESS;
    case 44: { CAP(0x100); NEED(24); UINT n; rect r; INT w;
            memcpy(&n, p, 4); memcpy(&r, (BYTE *)p + 4, 16); memcpy(&w, (BYTE *)p + 20, 4);
            if (n >= d->af_aois || !rect_ok(cam, &r, 32, 32) || w < 0 || w > 100) return IS_INVALID_PARAMETER;
            s->aois[n].r = r; s->aois[n].weight = w; s->aois[n].set = 1; return IS_SUCCESS; }
    case 45: { CAP(0x100); NEED(24); UINT n; memcpy(&n, p, 4);
            if (n >= d->af_aois) return IS_INVALID_PARAMETER;
            memcpy((BYTE *)p + 4, &s->aois[n].r, 16); memcpy((BYTE *)p + 20, &s->aois[n].weight, 4);
            return IS_SUCCESS; }
    case 47: { CAP(0x100); NEED(8); INT v[2] = { 32, 32 }; memcpy(p, v, 8); return IS_SUCCESS; }
    case 48: { CAP(0x100); NEED(4); memcpy(&u, p, 4);
            if (u != 1) return IS_INVALID_PARAMETER;     /* AutoFocusAoiPreset.Center */
            int ok; memset(s->aois, 0, sizeof s->aois);
            s->aois[0].r = zone_of(cam, 0, &ok); s->aois[0].weight = 100; s->aois[0].set = 1;
            return IS_SUCCESS; }
    /* limit {INT min; INT max} */
    case 49: { CAP(0x200); NEED(8); INT v[2]; memcpy(v, p, 8);
            if (v[0] < (INT)d->fmin || v[1] > (INT)d->fmax || v[0] >= v[1]) return IS_INVALID_PARAMETER;
            s->lim_min = v[0]; s->lim_max = v[1]; return IS_SUCCESS; }
    case 50: { CAP(0x200); NEED(8); INT v[2] = { s->lim_min, s->lim_max }; memcpy(p, v, 8); return IS_SUCCESS; }
    case 51: { CAP(0x200); NEED(8); INT v[2] = { (INT)d->fmin, (INT)d->fmax }; memcpy(p, v, 8); return IS_SUCCESS; }
    /* lens response time: WORD (2 bytes) */
    case 52: CAP(0x400); NEED(2); memcpy(&s->lens_time, p, 2); return IS_SUCCESS;
    case 53: CAP(0x400); NEED(2); memcpy(p, &s->lens_time, 2); return IS_SUCCESS;
    case 54: CAP(0x400); NEED(2); memcpy(p, &d->lens_time_def, 2); return IS_SUCCESS;
    /* hysteresis: BYTE (1 byte) */
    case 55: CAP(0x800); NEED(1); memcpy(&s->hyst, p, 1); return IS_SUCCESS;
    case 56: CAP(0x800); NEED(1); memcpy(p, &s->hyst, 1); return IS_SUCCESS;
    case 57: CAP(0x800); NEED(1); memcpy(p, &d->hyst_def, 1); return IS_SUCCESS;
    /* callback {void *fn; void *ctx} */
    case 58: CAP(0x1000); NEED(16);
        memcpy(&s->cb_fn, p, 8); memcpy(&s->cb_ctx, (BYTE *)p + 8, 8); return IS_SUCCESS;
    }
    return IS_INVALID_PARAMETER;
}

INT is_Focus(INT hCam, UINT cmd, void *p, UINT cb)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    int r = cam ? sim_err(cam, focus_cmd(cam, cmd, p, cb)) : sim_err(NULL, IS_INVALID_CAMERA_HANDLE);
    SIM_UNLOCK();
    return r;
}

/* ---- is_Zoom (double factors; list from the range) ---- */
static UINT zoom_count(const lens_desc *d) { return (UINT)lround((d->zmax - d->zmin) / d->zinc) + 1; }

static int zoom_cmd(sim_cam *cam, UINT cmd, void *p, UINT cb)
{
    struct focus_state *s = &st[cam->slot];
    const lens_desc *d = L(cam);
    if (cmd == 0) { NEED(4); memcpy(p, &d->zoom_caps, 4); return IS_SUCCESS; }
    if (!d->zoom_caps) return IS_NOT_SUPPORTED;
    switch (cmd) {
    case 1: { NEED(4); UINT n = zoom_count(d); memcpy(p, &n, 4); return IS_SUCCESS; }
    case 2: { if (!p) return IS_NULL_POINTER;
            UINT n = zoom_count(d);
            if (cb < 8 * n) return IS_INVALID_PARAMETER;
            for (UINT i = 0; i < n; i++) { double z = d->zmin + i * d->zinc; memcpy((BYTE *)p + 8 * i, &z, 8); }
            return IS_SUCCESS; }
    case 3: { NEED(8); double z; memcpy(&z, p, 8);
            double k = (z - d->zmin) / d->zinc;
            if (z < d->zmin - 1e-9 || z > d->zmax + 1e-9 || fabs(k - lround(k)) > 1e-6) return IS_INVALID_PARAMETER;
            s->zoom = z; return IS_SUCCESS; }
    case 4: NEED(8); memcpy(p, &s->zoom, 8); return IS_SUCCESS;
    case 5: { NEED(24); double r[3] = { d->zmin, d->zmax, d->zinc }; memcpy(p, r, 24); return IS_SUCCESS; }
    case 6: NEED(8); memcpy(p, &d->zdef, 8); return IS_SUCCESS;
    }
    return IS_INVALID_PARAMETER;
}

INT is_Zoom(INT hCam, UINT cmd, void *p, UINT cb)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    int r = cam ? sim_err(cam, zoom_cmd(cam, cmd, p, cb)) : sim_err(NULL, IS_INVALID_CAMERA_HANDLE);
    SIM_UNLOCK();
    return r;
}

/* ---- is_Measure ---- */
/* grey value (8-bit scale) of pixel (x, y) of a buffer */
static double grey(const sim_buf *b, int x, int y)
{
    const BYTE *q = b->mem + (size_t)y * b->pitch + (size_t)x * sim_bytes_pp(b->bpp);
    switch (sim_bytes_pp(b->bpp)) {
    case 1: return q[0];
    case 2: return (q[0] | q[1] << 8) * 255.0 / ((1u << (b->bpp > 16 ? 16 : b->bpp)) - 1);
    case 3: return (q[0] + q[1] + q[2]) / 3.0;
    default: return (q[0] + q[1] + q[2]) / 3.0;
    }
}

static double sharpness(const sim_buf *b, const rect *r, UINT algo)
{
    double acc = 0, acc2 = 0;
    long n = 0;
    if (algo == 4) {                               /* histogram variance */
        for (int y = r->y; y < r->y + r->h; y++)
            for (int x = r->x; x < r->x + r->w; x++) { double v = grey(b, x, y); acc += v; acc2 += v * v; n++; }
        if (!n) return 0;
        double m = acc / n;
        return acc2 / n - m * m;
    }
    for (int y = r->y + 1; y < r->y + r->h - 1; y++)
        for (int x = r->x + 1; x < r->x + r->w - 1; x++) {
            if (algo == 2) {                       /* mean score */
                acc += fabs(grey(b, x + 1, y) - grey(b, x, y)) + fabs(grey(b, x, y + 1) - grey(b, x, y));
            } else {
                double gx = grey(b, x + 1, y - 1) + 2 * grey(b, x + 1, y) + grey(b, x + 1, y + 1)
                          - grey(b, x - 1, y - 1) - 2 * grey(b, x - 1, y) - grey(b, x - 1, y + 1);
                double gy = grey(b, x - 1, y + 1) + 2 * grey(b, x, y + 1) + grey(b, x + 1, y + 1)
                          - grey(b, x - 1, y - 1) - 2 * grey(b, x, y - 1) - grey(b, x + 1, y - 1);
                acc += algo == 0x10 ? sqrt(gx * gx + gy * gy) : gx * gx + gy * gy;
            }
            n++;
        }
    return n ? acc / n : 0;
}

/* MEASURE_SHARPNESS_INFO (32 B: UINT number, float value, IS_RECT @8, BYTE* image @24) or the older
 * MEASURE_SHARPNESS_AOI_INFO (24 B: UINT number, UINT value, IS_RECT @8) */
static int measure_cmd(sim_cam *cam, UINT cmd, void *p, UINT cb)
{
    struct focus_state *s = &st[cam->slot];
    if (!p) return IS_NULL_POINTER;
    switch (cmd) {
    case 1: case 2: {
        if (cb != 24 && cb != 32) return IS_INVALID_PARAMETER;
        UINT n;
        memcpy(&n, p, 4);
        if (n >= 5) return IS_INVALID_PARAMETER;
        if (cmd == 1) {
            rect r;
            memcpy(&r, (BYTE *)p + 8, 16);
            if (!rect_ok(cam, &r, 3, 3)) return IS_INVALID_PARAMETER;
            s->measure[n] = r;
            return IS_SUCCESS;
        }
        BYTE *mem = NULL;
        if (cb == 32) memcpy(&mem, (BYTE *)p + 24, 8);
        sim_buf *b = mem ? sim_buf_find(cam, mem, 0) : cam->last;
        if (mem && !b) return IS_INVALID_MEMORY_POINTER;
        if (!b || !b->info.frame_no) return IS_NO_ACTIVE_IMG_MEM;
        rect r = s->measure[n];
        if (r.x + r.w > b->width) r.w = b->width - r.x;
        if (r.y + r.h > b->height) r.h = b->height - r.y;
        if (r.w < 3 || r.h < 3) return IS_INVALID_PARAMETER;
        double v = sharpness(b, &r, s->measure_algo);
        memcpy((BYTE *)p + 8, &r, 16);
        if (cb == 32) { float f = (float)v; memcpy((BYTE *)p + 4, &f, 4); }
        else { UINT u = (UINT)lround(v); memcpy((BYTE *)p + 4, &u, 4); }
        return IS_SUCCESS;
    }
    case 3: {
        if (cb < 4) return IS_INVALID_PARAMETER;
        UINT preset;
        memcpy(&preset, p, 4);
        if (preset != 1) return IS_INVALID_PARAMETER;
        /* preset 1: the centre and the four quadrant centres, each a quarter of the sensor */
        int fw, fh;
        sim_full_size(cam, &fw, &fh);
        int w = fw / 4, h = fh / 4;
        s->measure[0] = (rect){ (fw - w) / 2, (fh - h) / 2, w, h };
        for (int i = 0; i < 4; i++) s->measure[i + 1] = (rect){ (i % 2) * fw / 2 + fw / 8, (i / 2) * fh / 2 + fh / 8, w, h };
        return IS_SUCCESS;
    }
    case 4: {
        if (cb < 4) return IS_INVALID_PARAMETER;
        UINT a;
        memcpy(&a, p, 4);
        if (a != 1 && a != 2 && a != 4 && a != 0x10) return IS_INVALID_PARAMETER;
        s->measure_algo = a;
        return IS_SUCCESS;
    }
    }
    return IS_INVALID_PARAMETER;
}

INT is_Measure(INT hCam, UINT cmd, void *p, UINT cb)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    int r = cam ? sim_err(cam, measure_cmd(cam, cmd, p, cb)) : sim_err(NULL, IS_INVALID_CAMERA_HANDLE);
    SIM_UNLOCK();
    return r;
}
