/*
 * Stand-in for the camera driver: a simulated camera, NOT the real driver.
 *
 * feat_auto.c - auto features: is_SetAutoParameter (software side 0x8000-0x803C,
 * 0x8800-0x8807; sensor side 0x801E-0x8038, 0x8808-0x8817), is_GetAutoInfo (108 bytes) and
 * is_AutoParameter (auto white balance 1-8, AES peak 10/11/14-17, the library's struct layouts),
 * and the is_AOI commands of the auto-brightness (48 set / 49 get) and auto-white-balance (50 / 51)
 * rectangles (IS_RECT, sensor coordinates; not set = the whole sensor).
 *
 * What each simulated camera offers comes from auto_desc[] below (the auto-feature columns of the
 * camera description, one row per row of sim_models[]). Parameter sets save "auto_brightness"
 * (reference, software shutter/gain switches and maxima).
 *
 * The controllers run on every captured frame (after-fill hook):
 *  - auto brightness (software shutter/gain, "once", or the sensor-side shutter/gain switches):
 *    the mean brightness of the auto-brightness rectangle (8-bit scale, clipped; the part of it
 *    inside the image, or the whole frame when none is inside) is driven toward the reference by
 *        new = old * (reference / mean) ^ (speed / 100)
 *    applied to the exposure first (up to the auto shutter maximum and the frame time; with auto
 *    frame rate the frame rate is lowered to make room), then to the master gain (up to the auto
 *    gain maximum). A step is taken once more than "skip frames" frames have passed since the
 *    last step. When |reference - mean| <= hysteresis the controller is finished: a "once" run
 *    ends and event 13 (auto brightness finished) is signalled once per run.
 *  - auto white balance (colour cameras; is_AutoParameter AWB enable 1 = on, 2 = once): the
 *    red and blue channel factors are driven so that mean red = mean green + red offset and
 *    mean blue = mean green + blue offset (means over the auto-white-balance rectangle, as for
 *    brightness; same speed law, WB skip frames, WB hysteresis); the
 *    three factors are then scaled so that the smallest is 1 and set as the channel gains
 *    (0..100, within the white-balance gain range). When both are within the hysteresis (or at a
 *    gain limit) event 12 (white balance finished) is signalled once per run.
 *  - AES peak (is_AutoParameter 10 = on): instead of the mean, the brightest value of the
 *    configured channels (in the configured rectangle) is driven to the configured reference by
 *    the exposure, within the configured exposure range; event 13 when it is within the
 *    configured hysteresis.
 */
#include "sim.h"

#include <math.h>
#include <stdio.h>
#include <string.h>

/* AutoAbilityMode bits (src/Defines/AutoAbilityMode.cs) */
enum {
    AA_SHUTTER = 1, AA_GAIN = 2, AA_WB = 4, AA_WB_R = 8, AA_WB_G = 16, AA_WB_B = 32, AA_FRAMERATE = 64,
    AA_S_SHUTTER = 128, AA_S_GAIN = 256, AA_S_GAIN_SHUTTER = 512, AA_S_FRAMERATE = 1024, AA_S_WB = 2048,
    AA_S_REFERENCE = 4096, AA_S_SPEED = 8192, AA_S_HYST = 16384, AA_S_SKIP = 32768,
    AA_S_CONTRAST = 65536, AA_S_FDT_AOI = 131072, AA_S_BACKLIGHT = 262144
};

enum { EV_WB_FINISHED = 12, EV_BRIGHTNESS_FINISHED = 13 };

/* the auto-feature columns of the camera description */
typedef struct auto_desc {
    int ability;                      /* AutoAbilityMode bits */
    int shutter_photom, gain_photom;  /* supported photometry modes (bit masks) */
    int anti_flicker;                 /* supported anti-flicker modes */
    int sensor_wb;                    /* supported sensor white-balance modes */
    int reference_def, speed_def, hyst_def, hyst_max, skip_def, skip_max;
    int wb_offset_min, wb_offset_max;
    int awb_types, awb_type_def, awb_models, awb_model_def;
    double contrast_min, contrast_max, contrast_inc, contrast_def;
    int shutter_photom_def, gain_photom_def, anti_flicker_def;
    int aes_ref_def, aes_skip_max, aes_hyst_max;
} auto_desc;

static const auto_desc auto_descs[SIM_MAX_CAMS] = {
    {   /* ID 1: colour USB camera, software and sensor auto features */
        .ability = 0x7FFFF, .shutter_photom = 0x1F, .gain_photom = 0x0F, .anti_flicker = 0x07, .sensor_wb = 0xFF,
        .reference_def = 128, .speed_def = 50, .hyst_def = 2, .hyst_max = 10, .skip_def = 4, .skip_max = 100,
        .wb_offset_min = -50, .wb_offset_max = 50,
        .awb_types = 0x3, .awb_type_def = 0x1, .awb_models = 0x1F, .awb_model_def = 0x2,
        .contrast_min = 0.0, .contrast_max = 1.0, .contrast_inc = 0.01, .contrast_def = 0.0,
        .shutter_photom_def = 0x1, .gain_photom_def = 0x1, .anti_flicker_def = 0,
        .aes_ref_def = 200, .aes_skip_max = 100, .aes_hyst_max = 50,
    },
    {   /* ID 2: mono Ethernet camera, software brightness and frame rate only */
        .ability = AA_SHUTTER | AA_GAIN | AA_FRAMERATE, .shutter_photom = 0, .gain_photom = 0, .anti_flicker = 0,
        .sensor_wb = 0,
        .reference_def = 128, .speed_def = 50, .hyst_def = 2, .hyst_max = 10, .skip_def = 4, .skip_max = 100,
        .wb_offset_min = 0, .wb_offset_max = 0,
        .awb_types = 0, .awb_type_def = 0, .awb_models = 0, .awb_model_def = 0,
        .shutter_photom_def = 0, .gain_photom_def = 0, .anti_flicker_def = 0,
        .aes_ref_def = 200, .aes_skip_max = 100, .aes_hyst_max = 50,
    },
};

/* AES peak configuration, kept in one form; sent as the 63-byte packed or 88-byte layout */
typedef struct aes_cfg {
    int mode; int rect[4]; UINT skip, hyst, ref, channel; double max, min; UINT pmode, gran;
} aes_cfg;

static struct auto_state {
    /* software side */
    int sw_gain, sw_shutter, sw_fps, bright_once;
    double reference, gain_max, shutter_max, speed, hyst, skip;
    int awb;                                   /* 0 off, 1 on, 2 once */
    double wb_speed, wb_hyst, wb_skip, wb_off_r, wb_off_b, wb_gain_min, wb_gain_max;
    int awb_type, awb_model;
    /* sensor side */
    int s_gain, s_shutter, s_gain_shutter, s_fps, s_wb, s_fdt_aoi, s_backlight;
    int shutter_photom, gain_photom, anti_flicker;
    double contrast;
    /* AES peak */
    int aes_enable; aes_cfg aes;
    /* is_AOI auto-brightness / auto-white-balance rectangles (x, y, w, h; w == 0: not set) */
    int aoi_bright[4], aoi_wb[4];
    /* controller status (for is_GetAutoInfo) */
    int frames_since_step, wb_frames_since_step;
    int bright_value, bright_err, bright_status, bright_done;
    int wb_value[3], wb_err[3], wb_status[3], wb_done;
} st[SIM_MAX_CAMS];

static const auto_desc *D(sim_cam *cam) { return &auto_descs[cam->slot]; }

static aes_cfg aes_default(sim_cam *cam)
{
    aes_cfg c;
    memset(&c, 0, sizeof c);
    c.mode = 1;
    c.skip = (UINT)D(cam)->skip_def;
    c.hyst = (UINT)D(cam)->hyst_def;
    c.ref = (UINT)D(cam)->aes_ref_def;
    c.channel = 1;
    c.min = cam->m->exp_min;
    c.max = cam->m->exp_max;
    return c;
}

static void auto_open(sim_cam *cam)
{
    struct auto_state *s = &st[cam->slot];
    const auto_desc *d = D(cam);
    memset(s, 0, sizeof *s);
    s->reference = d->reference_def;
    s->gain_max = 100;
    s->shutter_max = cam->m->exp_max;
    s->speed = s->wb_speed = d->speed_def;
    s->hyst = s->wb_hyst = d->hyst_def;
    s->skip = s->wb_skip = d->skip_def;
    s->wb_gain_min = 0;
    s->wb_gain_max = 100;
    s->awb_type = d->awb_type_def;
    s->awb_model = d->awb_model_def;
    s->shutter_photom = d->shutter_photom_def;
    s->gain_photom = d->gain_photom_def;
    s->anti_flicker = d->anti_flicker_def;
    s->contrast = d->contrast_def;
    s->aes = aes_default(cam);
    s->bright_status = s->wb_status[0] = s->wb_status[1] = s->wb_status[2] = 4; /* disabled */
}

static int set_auto(sim_cam *cam, int param, double *v1, double *v2);

/* ---- controllers ---- */
static double clampd(double v, double lo, double hi) { return v < lo ? lo : v > hi ? hi : v; }

static double step_factor(double target, double mean, double speed)
{
    if (mean < 0.5) mean = 0.5;
    double s = clampd(speed, 1, 100) / 100.0;
    return pow(target / mean, s);
}

static void brightness_step(sim_cam *cam, struct auto_state *s, double mean)
{
    const sim_model *m = cam->m;
    int do_shutter = s->sw_shutter || s->s_shutter || s->s_gain_shutter || s->bright_once;
    int do_gain = s->sw_gain || s->s_gain || s->s_gain_shutter || s->bright_once;
    s->bright_value = (int)lround(mean);
    s->bright_err = (int)lround(s->reference - mean);
    if (!do_shutter && !do_gain) { s->bright_status = 4; return; }
    if (fabs(s->reference - mean) <= s->hyst) {
        s->bright_status = 2;
        if (!s->bright_done) {
            s->bright_done = 1;
            s->bright_once = 0;
            sim_signal(cam, EV_BRIGHTNESS_FINISHED);
        }
        return;
    }
    s->bright_status = 1;
    s->bright_done = 0;
    if (++s->frames_since_step <= (int)s->skip) return;
    s->frames_since_step = 0;
    double f = step_factor(s->reference, mean, s->speed);
    double gk = 1.0 + cam->gain[0] / 100.0 * (m->gain_max_factor - 1.0);
    double want = f * gk;                       /* wanted exposure * gain product relative to now */
    if (do_shutter) {
        double frame_ms = 1000.0 / (s->sw_fps || s->s_fps ? m->fps_min : cam->fps);
        double hi = fmin(fmin(s->shutter_max, m->exp_max), frame_ms);
        double e = clampd(round(cam->exposure * want / gk / m->exp_inc) * m->exp_inc, m->exp_min, hi);
        /* when lowering, take the gain down first */
        if (do_gain && f < 1.0 && cam->gain[0] > 0) e = cam->exposure;
        want = want * cam->exposure / e;        /* what remains for the gain */
        cam->exposure = e;
        if ((s->sw_fps || s->s_fps) && 1000.0 / cam->fps < e) cam->fps = fmax(m->fps_min, 1000.0 / e);
    }
    if (do_gain && m->gain_max_factor > 1.0) {
        double g = (want - 1.0) / (m->gain_max_factor - 1.0) * 100.0;
        cam->gain[0] = (int)lround(clampd(g, 0, s->gain_max));
    }
}

static void wb_step(sim_cam *cam, struct auto_state *s, const double mean[3])
{
    for (int c = 0; c < 3; c++) s->wb_value[c] = (int)lround(mean[c]);
    double target[3] = { mean[1] + s->wb_off_r, mean[1], mean[1] + s->wb_off_b };
    for (int c = 0; c < 3; c++) s->wb_err[c] = (int)lround(target[c] - mean[c]);
    if (!s->awb || !cam->m->color) { s->wb_status[0] = s->wb_status[1] = s->wb_status[2] = 4; return; }
    int done = 1;
    for (int c = 0; c < 3; c += 2) {
        int idx = c + 1;                        /* gain[1] red, gain[3] blue */
        int at_limit = (target[c] > mean[c] && cam->gain[idx] >= s->wb_gain_max) ||
                       (target[c] < mean[c] && cam->gain[2] >= s->wb_gain_max);
        s->wb_status[c] = (fabs(target[c] - mean[c]) <= s->wb_hyst || at_limit) ? 2 : 1;
        if (s->wb_status[c] != 2) done = 0;
    }
    s->wb_status[1] = 2;
    if (done) {
        if (!s->wb_done) {
            s->wb_done = 1;
            if (s->awb == 2) s->awb = 0;
            sim_signal(cam, EV_WB_FINISHED);
        }
        return;
    }
    s->wb_done = 0;
    if (++s->wb_frames_since_step <= (int)s->wb_skip) return;
    s->wb_frames_since_step = 0;
    /* channel factors: red and blue toward their targets, green kept; then all scaled so that
     * the smallest factor is 1 (gains only amplify) */
    double k[3];
    for (int c = 0; c < 3; c++) k[c] = 1.0 + cam->gain[c + 1] / 100.0;
    for (int c = 0; c < 3; c += 2) k[c] *= step_factor(target[c], mean[c], s->wb_speed);
    double kmin = fmin(k[0], fmin(k[1], k[2]));
    for (int c = 0; c < 3; c++)
        cam->gain[c + 1] = (int)lround(clampd((k[c] / kmin - 1.0) * 100.0, s->wb_gain_min, s->wb_gain_max));
}

/* AES peak: the brightest value of the selected channels (inside the user rectangle, if set) is
 * driven to the configured reference by the exposure, within the configured exposure range */
static void aes_step(sim_cam *cam, struct auto_state *s, const sim_image *img)
{
    const aes_cfg *c = &s->aes;
    int x0 = 0, y0 = 0, x1 = img->width, y1 = img->height;
    if (c->rect[2] && c->rect[3]) {
        x0 = c->rect[0] - img->x0; y0 = c->rect[1] - img->y0;
        x1 = x0 + c->rect[2]; y1 = y0 + c->rect[3];
        if (x0 < 0) x0 = 0;
        if (y0 < 0) y0 = 0;
        if (x1 > img->width) x1 = img->width;
        if (y1 > img->height) y1 = img->height;
    }
    float peak = 0;
    for (int y = y0; y < y1; y++)
        for (int x = x0; x < x1; x++) {
            size_t i = (size_t)y * img->width + x;
            if (c->channel & 1) peak = fmaxf(peak, img->r[i]);
            if ((c->channel & 2) && !img->mono) peak = fmaxf(peak, img->g[i]);
            if ((c->channel & 4) && !img->mono) peak = fmaxf(peak, img->b[i]);
        }
    peak = fminf(peak, 255);
    s->bright_value = (int)lround(peak);
    s->bright_err = (int)c->ref - s->bright_value;
    if (fabs((double)c->ref - peak) <= c->hyst) {
        s->bright_status = 2;
        if (!s->bright_done) { s->bright_done = 1; sim_signal(cam, EV_BRIGHTNESS_FINISHED); }
        return;
    }
    s->bright_status = 1;
    s->bright_done = 0;
    if (++s->frames_since_step <= (int)c->skip) return;
    s->frames_since_step = 0;
    double hi = fmin(c->max, 1000.0 / cam->fps);
    double e = cam->exposure * step_factor(c->ref, peak, s->speed);
    cam->exposure = clampd(round(e / cam->m->exp_inc) * cam->m->exp_inc, fmax(c->min, cam->m->exp_min), hi);
}

/* mean of each channel over the part of rectangle rc (sensor coordinates) inside the image;
 * the whole image when rc is not set or lies outside it */
static void region_mean(const sim_image *img, const int rc[4], double mean[3])
{
    int x0 = 0, y0 = 0, x1 = img->width, y1 = img->height;
    if (rc[2]) {
        int a = rc[0] - img->x0, b = rc[1] - img->y0;
        int c = a + rc[2], d = b + rc[3];
        if (a < 0) a = 0;
        if (b < 0) b = 0;
        if (c > img->width) c = img->width;
        if (d > img->height) d = img->height;
        if (a < c && b < d) { x0 = a; y0 = b; x1 = c; y1 = d; }
    }
    double sum[3] = {0, 0, 0};
    for (int y = y0; y < y1; y++)
        for (int x = x0; x < x1; x++) {
            size_t i = (size_t)y * img->width + x;
            sum[0] += fminf(fmaxf(img->r[i], 0), 255);
            sum[1] += fminf(fmaxf(img->g[i], 0), 255);
            sum[2] += fminf(fmaxf(img->b[i], 0), 255);
        }
    double n = (double)(x1 - x0) * (y1 - y0);
    for (int c = 0; c < 3; c++) mean[c] = sum[c] / n;
}

static void auto_after_fill(sim_cam *cam, sim_buf *b, const sim_image *img)
{
    (void)b;
    struct auto_state *s = &st[cam->slot];
    if (!img->width || !img->height) return;
    double mean[3], wb_mean[3];
    region_mean(img, s->aoi_bright, mean);
    region_mean(img, s->aoi_wb, wb_mean);
    if (s->aes_enable) aes_step(cam, s, img);
    else brightness_step(cam, s, (mean[0] + mean[1] + mean[2]) / 3.0);
    wb_step(cam, s, wb_mean);
}

/* is_AOI 48/49 (auto brightness) and 50/51 (auto white balance): IS_RECT in sensor coordinates */
static int auto_aoi_cmd(sim_cam *cam, int hCam, UINT cmd, void *p, UINT cb)
{
    (void)hCam;
    if (cmd < 48 || cmd > 51) return SIM_PASS;
    int *rc = cmd < 50 ? st[cam->slot].aoi_bright : st[cam->slot].aoi_wb;
    int fw, fh, v[4];
    sim_full_size(cam, &fw, &fh);
    if (cb < sizeof v) return IS_INVALID_BUFFER_SIZE;
    if (cmd == 49 || cmd == 51) {
        if (rc[2]) memcpy(v, rc, sizeof v);
        else { v[0] = v[1] = 0; v[2] = fw; v[3] = fh; }
        memcpy(p, v, sizeof v);
        return IS_SUCCESS;
    }
    memcpy(v, p, sizeof v);
    if (v[0] < 0 || v[1] < 0 || v[2] <= 0 || v[3] <= 0 || v[0] + v[2] > fw || v[1] + v[3] > fh)
        return IS_INVALID_PARAMETER;
    memcpy(rc, v, sizeof v);
    return IS_SUCCESS;
}

/* parameter sets: reference, software shutter/gain switches, their maxima */
static void get_bright(sim_cam *cam, char *o, size_t n)
{
    struct auto_state *s = &st[cam->slot];
    snprintf(o, n, "%.17g %d %d %.17g %.17g", s->reference, s->sw_shutter, s->sw_gain, s->gain_max, s->shutter_max);
}

static int set_bright(sim_cam *cam, const char *t)
{
    double v[5];
    if (sscanf(t, "%lf %lf %lf %lf %lf", &v[0], &v[1], &v[2], &v[3], &v[4]) != 5) return IS_INVALID_PARAMETER;
    const int cmd[5] = { 0x8000, 0x8802, 0x8800, 0x8002, 0x8004 };
    for (int i = 0; i < 5; i++) {
        int r = set_auto(cam, cmd[i], &v[i], NULL);
        if (r) return r;
    }
    return IS_SUCCESS;
}

static void __attribute__((constructor)) auto_init(void)
{
    sim_on_open(auto_open);
    sim_add_after_fill(auto_after_fill);
    sim_add_cmd("is_AOI", auto_aoi_cmd);
    sim_add_param("auto_brightness", get_bright, set_bright);
}

/* ---- is_SetAutoParameter ---- */
static int in_range(double v, double lo, double hi) { return v >= lo && v <= hi; }
static int one_bit_of(int v, int mask) { return v == 0 || ((v & (v - 1)) == 0 && (v & mask) == v); }

/* value set for a 0/1 switch */
static int set_switch(int *dst, double v)
{
    if (v != 0 && v != 1) return IS_INVALID_PARAMETER;
    *dst = (int)v;
    return IS_SUCCESS;
}

static int set_auto(sim_cam *cam, int param, double *v1, double *v2)
{
    struct auto_state *s = &st[cam->slot];
    const auto_desc *d = D(cam);
    const int ab = d->ability;
    int need = 0;
    /* the capability each command needs */
    switch (param) {
    case 0x8000: case 0x8001: case 0x8039: case 0x8006: case 0x8007: case 0x8010: case 0x8011:
    case 0x8012: case 0x8013: case 0x8014: case 0x8018: case 0x8019: case 0x801A:
        need = AA_SHUTTER | AA_GAIN; break;
    case 0x8002: case 0x8003: case 0x8800: case 0x8801: need = AA_GAIN; break;
    case 0x8004: case 0x8005: case 0x8802: case 0x8803: need = AA_SHUTTER; break;
    case 0x8806: case 0x8807: need = AA_FRAMERATE; break;
    case 0x8008: case 0x8009: case 0x800A: case 0x800B: case 0x800C: case 0x800D: case 0x800E: case 0x800F:
    case 0x8015: case 0x8016: case 0x8017: case 0x801B: case 0x801C: case 0x801D: case 0x803A: case 0x803B:
    case 0x803C: case 0x8804: case 0x8805:
        need = AA_WB; break;
    case 0x801E: case 0x8020: case 0x8022: case 0x8810: case 0x8811: need = AA_S_SHUTTER; break;
    case 0x801F: case 0x8021: case 0x8023: case 0x8808: case 0x8809: need = AA_S_GAIN; break;
    case 0x8812: case 0x8813: need = AA_S_GAIN_SHUTTER; break;
    case 0x8814: case 0x8815: need = AA_S_FRAMERATE; break;
    case 0x8816: case 0x8817: need = AA_S_WB; break;
    case 0x8024: case 0x8025: case 0x8026: case 0x8027: case 0x8028: need = AA_S_CONTRAST; break;
    case 0x8029: case 0x8030: need = AA_S_FDT_AOI; break;
    case 0x8031: case 0x8032: case 0x8033: case 0x8034: case 0x8035: need = AA_S_BACKLIGHT; break;
    case 0x8036: case 0x8037: case 0x8038:
        if (!d->anti_flicker) return IS_NOT_SUPPORTED;
        break;
    default: return IS_INVALID_PARAMETER;
    }
    if (need && !(ab & need)) return IS_NOT_SUPPORTED;
    if (!v1) return IS_NULL_POINTER;
    int pair = param == 0x8008 || param == 0x8009 || param == 0x800A || param == 0x800B || param == 0x8014 ||
               param == 0x8017 || param == 0x801A || param == 0x801D || param == 0x8026 || param == 0x803A ||
               param == 0x803B || param == 0x803C || param == 0x8033;
    if (pair && !v2) return IS_NULL_POINTER;
    double v = *v1;
    switch (param) {
    /* ---- software brightness ---- */
    case 0x8000: if (!in_range(v, 0, 255)) return IS_INVALID_PARAMETER;
        s->reference = v; s->bright_done = 0; return IS_SUCCESS;
    case 0x8001: *v1 = s->reference; return IS_SUCCESS;
    case 0x8039: *v1 = d->reference_def; return IS_SUCCESS;
    case 0x8002: if (!in_range(v, 0, 100)) return IS_INVALID_PARAMETER;
        s->gain_max = v; return IS_SUCCESS;
    case 0x8003: *v1 = s->gain_max; return IS_SUCCESS;
    case 0x8004: if (!in_range(v, cam->m->exp_min, cam->m->exp_max)) return IS_INVALID_PARAMETER;
        s->shutter_max = v; return IS_SUCCESS;
    case 0x8005: *v1 = s->shutter_max; return IS_SUCCESS;
    case 0x8006: if (!in_range(v, 0, 100)) return IS_INVALID_PARAMETER;
        s->speed = v; return IS_SUCCESS;
    case 0x8007: *v1 = s->speed; return IS_SUCCESS;
    case 0x8010: { int r = set_switch(&s->bright_once, v); if (!r) s->bright_done = 0; return r; }
    case 0x8011: *v1 = s->bright_once; return IS_SUCCESS;
    case 0x8012: if (!in_range(v, 0, d->hyst_max)) return IS_INVALID_PARAMETER;
        s->hyst = v; return IS_SUCCESS;
    case 0x8013: *v1 = s->hyst; return IS_SUCCESS;
    case 0x8014: *v1 = 0; *v2 = d->hyst_max; return IS_SUCCESS;
    case 0x8018: if (!in_range(v, 0, d->skip_max)) return IS_INVALID_PARAMETER;
        s->skip = v; return IS_SUCCESS;
    case 0x8019: *v1 = s->skip; return IS_SUCCESS;
    case 0x801A: *v1 = 0; *v2 = d->skip_max; return IS_SUCCESS;
    case 0x8800: { int r = set_switch(&s->sw_gain, v); if (!r) s->bright_done = 0; return r; }
    case 0x8801: *v1 = s->sw_gain; return IS_SUCCESS;
    case 0x8802: { int r = set_switch(&s->sw_shutter, v); if (!r) s->bright_done = 0; return r; }
    case 0x8803: *v1 = s->sw_shutter; return IS_SUCCESS;
    case 0x8806: return set_switch(&s->sw_fps, v);
    case 0x8807: *v1 = s->sw_fps; return IS_SUCCESS;
    /* ---- software white balance ---- */
    case 0x8008:
        if (!in_range(v, d->wb_offset_min, d->wb_offset_max) || !in_range(*v2, d->wb_offset_min, d->wb_offset_max))
            return IS_INVALID_PARAMETER;
        s->wb_off_r = v; s->wb_off_b = *v2; s->wb_done = 0; return IS_SUCCESS;
    case 0x8009: *v1 = s->wb_off_r; *v2 = s->wb_off_b; return IS_SUCCESS;
    case 0x803A: *v1 = 0; *v2 = 0; return IS_SUCCESS;
    case 0x803B: *v1 = d->wb_offset_min; *v2 = d->wb_offset_min; return IS_SUCCESS;
    case 0x803C: *v1 = d->wb_offset_max; *v2 = d->wb_offset_max; return IS_SUCCESS;
    case 0x800A:
        if (!in_range(v, 0, 100) || !in_range(*v2, 0, 100) || v > *v2) return IS_INVALID_PARAMETER;
        s->wb_gain_min = v; s->wb_gain_max = *v2; return IS_SUCCESS;
    case 0x800B: *v1 = s->wb_gain_min; *v2 = s->wb_gain_max; return IS_SUCCESS;
    case 0x800C: if (!in_range(v, 0, 100)) return IS_INVALID_PARAMETER;
        s->wb_speed = v; return IS_SUCCESS;
    case 0x800D: *v1 = s->wb_speed; return IS_SUCCESS;
    case 0x800E: if (v != 0 && v != 1) return IS_INVALID_PARAMETER;
        s->awb = v ? 2 : (s->awb == 2 ? 0 : s->awb); s->wb_done = 0; return IS_SUCCESS;
    case 0x800F: *v1 = s->awb == 2; return IS_SUCCESS;
    case 0x8015: if (!in_range(v, 0, d->hyst_max)) return IS_INVALID_PARAMETER;
        s->wb_hyst = v; return IS_SUCCESS;
    case 0x8016: *v1 = s->wb_hyst; return IS_SUCCESS;
    case 0x8017: *v1 = 0; *v2 = d->hyst_max; return IS_SUCCESS;
    case 0x801B: if (!in_range(v, 0, d->skip_max)) return IS_INVALID_PARAMETER;
        s->wb_skip = v; return IS_SUCCESS;
    case 0x801C: *v1 = s->wb_skip; return IS_SUCCESS;
    case 0x801D: *v1 = 0; *v2 = d->skip_max; return IS_SUCCESS;
    case 0x8804: if (v != 0 && v != 1) return IS_INVALID_PARAMETER;
        s->awb = (int)v; s->wb_done = 0; return IS_SUCCESS;
    case 0x8805: *v1 = s->awb == 1; return IS_SUCCESS;
    /* ---- sensor side ---- */
    case 0x801E: if (!one_bit_of((int)v, d->shutter_photom) || v != (int)v) return IS_INVALID_PARAMETER;
        s->shutter_photom = (int)v; return IS_SUCCESS;
    case 0x8020: *v1 = s->shutter_photom; return IS_SUCCESS;
    case 0x8022: *v1 = d->shutter_photom_def; return IS_SUCCESS;
    case 0x801F: if (!one_bit_of((int)v, d->gain_photom) || v != (int)v) return IS_INVALID_PARAMETER;
        s->gain_photom = (int)v; return IS_SUCCESS;
    case 0x8021: *v1 = s->gain_photom; return IS_SUCCESS;
    case 0x8023: *v1 = d->gain_photom_def; return IS_SUCCESS;
    case 0x8808: { int r = set_switch(&s->s_gain, v); if (!r) s->bright_done = 0; return r; }
    case 0x8809: *v1 = s->s_gain; return IS_SUCCESS;
    case 0x8810: { int r = set_switch(&s->s_shutter, v); if (!r) s->bright_done = 0; return r; }
    case 0x8811: *v1 = s->s_shutter; return IS_SUCCESS;
    case 0x8812: { int r = set_switch(&s->s_gain_shutter, v); if (!r) s->bright_done = 0; return r; }
    case 0x8813: *v1 = s->s_gain_shutter; return IS_SUCCESS;
    case 0x8814: return set_switch(&s->s_fps, v);
    case 0x8815: *v1 = s->s_fps; return IS_SUCCESS;
    case 0x8816: if (!one_bit_of((int)v, d->sensor_wb) || v != (int)v) return IS_INVALID_PARAMETER;
        s->s_wb = (int)v; return IS_SUCCESS;
    case 0x8817: *v1 = s->s_wb; return IS_SUCCESS;
    case 0x8024: if (!in_range(v, d->contrast_min, d->contrast_max)) return IS_INVALID_PARAMETER;
        s->contrast = v; return IS_SUCCESS;
    case 0x8025: *v1 = s->contrast; return IS_SUCCESS;
    case 0x8026: *v1 = d->contrast_min; *v2 = d->contrast_max; return IS_SUCCESS;
    case 0x8027: *v1 = d->contrast_inc; return IS_SUCCESS;
    case 0x8028: *v1 = d->contrast_def; return IS_SUCCESS;
    case 0x8029: return set_switch(&s->s_fdt_aoi, v);
    case 0x8030: *v1 = s->s_fdt_aoi; return IS_SUCCESS;
    case 0x8031: return set_switch(&s->s_backlight, v);
    case 0x8032: *v1 = s->s_backlight; return IS_SUCCESS;
    case 0x8033: *v1 = 0; *v2 = 1; return IS_SUCCESS;
    case 0x8034: *v1 = 1; return IS_SUCCESS;
    case 0x8035: *v1 = 0; return IS_SUCCESS;
    case 0x8036: if (!one_bit_of((int)v, d->anti_flicker) || v != (int)v) return IS_INVALID_PARAMETER;
        s->anti_flicker = (int)v; return IS_SUCCESS;
    case 0x8037: *v1 = s->anti_flicker; return IS_SUCCESS;
    case 0x8038: *v1 = d->anti_flicker_def; return IS_SUCCESS;
    }
    return IS_INVALID_PARAMETER;
}

INT is_SetAutoParameter(INT hCam, INT param, double *v1, double *v2)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    int r = cam ? sim_err(cam, set_auto(cam, param, v1, v2)) : sim_err(NULL, IS_INVALID_CAMERA_HANDLE);
    SIM_UNLOCK();
    return r;
}

/* ---- is_GetAutoInfo: 108 bytes ---- */
static void put_i32(BYTE *p, int off, int v) { memcpy(p + off, &v, 4); }

INT is_GetAutoInfo(INT hCam, BYTE *p)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    int r = IS_SUCCESS;
    if (!cam) r = sim_err(NULL, IS_INVALID_CAMERA_HANDLE);
    else if (!p) r = sim_err(cam, IS_NULL_POINTER);
    else {
        struct auto_state *s = &st[cam->slot];
        const auto_desc *d = D(cam);
        memset(p, 0, 108);
        put_i32(p, 0, d->ability);
        put_i32(p, 4, s->bright_value);
        put_i32(p, 8, s->bright_err);
        int ctrl = (s->sw_shutter || s->s_shutter || s->s_gain_shutter || s->bright_once ? 1 : 0) |
                   (s->sw_gain || s->s_gain || s->s_gain_shutter || s->bright_once ? 2 : 0);
        put_i32(p, 12, ctrl);
        if (s->aes_enable) ctrl |= 1;
        put_i32(p, 16, ctrl ? s->bright_status : 4);
        for (int c = 0; c < 3; c++) {
            put_i32(p, 20 + 12 * c, s->wb_value[c]);
            put_i32(p, 24 + 12 * c, s->wb_err[c]);
            put_i32(p, 28 + 12 * c, s->awb ? s->wb_status[c] : 4);
        }
        put_i32(p, 56, s->awb ? 1 : 0);
        put_i32(p, 60, d->shutter_photom);
        put_i32(p, 64, d->gain_photom);
        put_i32(p, 68, d->anti_flicker);
        put_i32(p, 72, d->sensor_wb);
    }
    SIM_UNLOCK();
    return r;
}

/* ---- is_AutoParameter ---- */
static void rd(const void *p, int off, void *v, size_t n) { memcpy(v, (const BYTE *)p + off, n); }
static void wr(void *p, int off, const void *v, size_t n) { memcpy((BYTE *)p + off, v, n); }

/* layouts: packed 63 bytes (doubles at 36/44, mode/granularity at 52/56) or natural 88 bytes
 * (doubles at 40/48, 32 reserved bytes) */
static void aes_write(void *p, UINT cb, const aes_cfg *c)
{
    int white = cb == 88;
    memset(p, 0, cb);
    wr(p, 0, &c->mode, 4);
    wr(p, 4, c->rect, 16);
    wr(p, 20, &c->skip, 4); wr(p, 24, &c->hyst, 4); wr(p, 28, &c->ref, 4); wr(p, 32, &c->channel, 4);
    wr(p, white ? 40 : 36, &c->max, 8);
    wr(p, white ? 48 : 44, &c->min, 8);
    if (!white) { wr(p, 52, &c->pmode, 4); wr(p, 56, &c->gran, 4); }
}

static void aes_read(const void *p, UINT cb, aes_cfg *c)
{
    int white = cb == 88;
    rd(p, 0, &c->mode, 4);
    rd(p, 4, c->rect, 16);
    rd(p, 20, &c->skip, 4); rd(p, 24, &c->hyst, 4); rd(p, 28, &c->ref, 4); rd(p, 32, &c->channel, 4);
    rd(p, white ? 40 : 36, &c->max, 8);
    rd(p, white ? 48 : 44, &c->min, 8);
    if (!white) { rd(p, 52, &c->pmode, 4); rd(p, 56, &c->gran, 4); }
}

static int aes_check(sim_cam *cam, const aes_cfg *c)
{
    const auto_desc *d = D(cam);
    int fw, fh;
    sim_full_size(cam, &fw, &fh);
    if (c->skip > (UINT)d->aes_skip_max || c->hyst > (UINT)d->aes_hyst_max || c->ref > 255) return IS_INVALID_PARAMETER;
    UINT channels = cam->m->color ? 7u : 1u;
    if (!c->channel || (c->channel & ~channels)) return IS_INVALID_PARAMETER;
    if (c->min > c->max || c->min < cam->m->exp_min || c->max > cam->m->exp_max) return IS_INVALID_PARAMETER;
    if (c->rect[2] || c->rect[3]) {
        if (c->rect[0] < 0 || c->rect[1] < 0 || c->rect[2] <= 0 || c->rect[3] <= 0 ||
            c->rect[0] + c->rect[2] > fw || c->rect[1] + c->rect[3] > fh) return IS_INVALID_PARAMETER;
    }
    if (c->pmode > 2) return IS_INVALID_PARAMETER;
    return IS_SUCCESS;
}

static int auto_param(sim_cam *cam, UINT cmd, void *p, UINT cb)
{
    struct auto_state *s = &st[cam->slot];
    const auto_desc *d = D(cam);
    if (cmd >= 1 && cmd <= 8) {
        if (!(d->ability & AA_WB)) return IS_NOT_SUPPORTED;
        if (!p) return IS_NULL_POINTER;
        if (cb < 4) return IS_INVALID_PARAMETER;
        INT v;
        memcpy(&v, p, 4);
        switch (cmd) {
        case 1: v = d->awb_types; break;
        case 2: v = s->awb_type; break;
        case 3: if (!v || !one_bit_of(v, d->awb_types)) return IS_INVALID_PARAMETER;
            s->awb_type = v; return IS_SUCCESS;
        case 4: v = s->awb; break;
        case 5: if (v < 0 || v > 2) return IS_INVALID_PARAMETER;
            s->awb = v; s->wb_done = 0; s->wb_frames_since_step = 0; return IS_SUCCESS;
        case 6: v = d->awb_models; break;
        case 7: v = s->awb_model; break;
        case 8: if (!v || !one_bit_of(v, d->awb_models)) return IS_INVALID_PARAMETER;
            s->awb_model = v; return IS_SUCCESS;
        }
        memcpy(p, &v, 4);
        return IS_SUCCESS;
    }
    if (cmd == 10 || cmd == 11 || (cmd >= 14 && cmd <= 17)) {
        if (!(d->ability & AA_SHUTTER)) return IS_NOT_SUPPORTED;
        if (!p) return IS_NULL_POINTER;
        if (cmd == 10 || cmd == 11) {
            if (cb < 4) return IS_INVALID_PARAMETER;
            UINT v;
            if (cmd == 11) { v = (UINT)s->aes_enable; memcpy(p, &v, 4); return IS_SUCCESS; }
            memcpy(&v, p, 4);
            if (v > 1) return IS_INVALID_PARAMETER;
            s->aes_enable = (int)v;
            return IS_SUCCESS;
        }
        INT mode;
        memcpy(&mode, p, 4);
        if (mode != 1) return IS_INVALID_PARAMETER;       /* only the peak-white algorithm */
        if (cmd == 17) {
            if (cb != 43 && cb != 76) return IS_BAD_STRUCTURE_SIZE;
            INT r[9] = { 0, d->aes_skip_max, 1, 0, d->aes_hyst_max, 1, 0, 255, 1 };
            memset(p, 0, cb);
            wr(p, 0, &mode, 4);
            wr(p, 4, r, sizeof r);
            return IS_SUCCESS;
        }
        if (cb != 63 && cb != 88) return IS_BAD_STRUCTURE_SIZE;
        if (cmd == 15) { aes_write(p, cb, &s->aes); return IS_SUCCESS; }
        if (cmd == 16) { aes_cfg c = aes_default(cam); aes_write(p, cb, &c); return IS_SUCCESS; }
        aes_cfg c = s->aes;
        aes_read(p, cb, &c);
        int r = aes_check(cam, &c);
        if (r) return r;
        s->aes = c;
        return IS_SUCCESS;
    }
    return IS_INVALID_PARAMETER;
}

INT is_AutoParameter(INT hCam, UINT cmd, void *p, UINT cb)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    int r = cam ? sim_err(cam, auto_param(cam, cmd, p, cb)) : sim_err(NULL, IS_INVALID_CAMERA_HANDLE);
    SIM_UNLOCK();
    return r;
}
