/*
 * Stand-in for the camera driver: a simulated camera, NOT the real driver.
 *
 * feat_device.c - device features: is_DeviceFeature commands 1-114 (through the
 * core's command dispatch, sim_add_cmd) and is_SetGlobalShutter.
 *
 * What each simulated camera offers (the capability mask of GET_SUPPORTED_FEATURES and the
 * ranges/defaults of each feature) comes from dev_desc[] below, the device-feature columns of the
 * camera description. A command of a feature whose capability bit is not set answers
 * IS_NOT_SUPPORTED; a value outside its range or list IS_INVALID_PARAMETER. Every write is exactly
 * the caller's pointee: a UINT/INT is 4 bytes, ranges 12, the temperature 8, the
 * timestamp configuration 12, the multi-integration scope 128, the cycles 16 each, the external
 * interface configuration 22.
 *
 * Commands other feature files implement (39/40 raw LUT, 68-70 extended pixel clock, 82-84 level
 * controlled trigger, and anything sent without an open camera) are passed on (SIM_PASS).
 *
 * The temperature is computed from the description's base temperature, the pixel clock and the
 * number of frames since the camera was opened (it warms up while it works, 0.01 °C per frame, at
 * most +1 °C); the status compares it with the warning and critical thresholds.
 * Parameter sets save "shutter_mode".
 */
#include "sim.h"

#include <math.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

enum {
    CAP_ROLLING = 0x1, CAP_GLOBAL = 0x2, CAP_LINESCAN_FAST = 0x4, CAP_LINESCAN_NUMBER = 0x8, CAP_XS_HS = 0x10,
    CAP_LOG = 0x20, CAP_ROLLING_GLOBAL_START = 0x40, CAP_GLOBAL_ALT_TIMING = 0x80, CAP_VAOI_MERGE = 0x100,
    CAP_FPN = 0x200, CAP_SOURCE_GAIN = 0x400, CAP_BLACK_REF = 0x800, CAP_BIT_DEPTH = 0x1000,
    CAP_TEMPERATURE = 0x2000, CAP_JPEG = 0x4000, CAP_NOISE = 0x8000, CAP_TIMESTAMP = 0x10000,
    CAP_IMAGE_EFFECT = 0x20000, CAP_EXT_PCLK = 0x40000, CAP_MULTI_INT = 0x80000, CAP_WDR = 0x100000,
    CAP_LEVEL_TRIGGER = 0x200000, CAP_I2C_RSC = 0x400000, CAP_TEMP_STATUS = 0x800000, CAP_MEMORY = 0x1000000,
    CAP_EXT_IF = 0x2000000, CAP_END_OF_EXPOSURE = 0x4000000
};
#define SHUTTER_CAPS (CAP_ROLLING | CAP_GLOBAL | CAP_ROLLING_GLOBAL_START | CAP_GLOBAL_ALT_TIMING)

typedef struct dev_desc {
    UINT caps;
    UINT shutter_def;
    INT log_value[4], log_gain[4];           /* min, max, inc, default */
    INT source_gain[4];
    INT jpeg[4];
    UINT black_ref_modes, bit_depths, bit_depth_def;
    UINT merge_line_modes, merge_heights[8], n_merge_heights, merge_height_def;
    double temp_base, temp_warn, temp_crit, temp_nominal;
    double mi_scope[11]; UINT mi_cycles[2];  /* IS_MULTI_INTEGRATION_SCOPE doubles, cycles min/max */
    UINT ext_if_types; WORD ext_if_def;
    UINT fpn_calibrated;
} dev_desc;

static const dev_desc dev_descs[SIM_MAX_CAMS] = {
    {   /* ID 1: colour USB camera */
        .caps = CAP_ROLLING | CAP_GLOBAL | CAP_ROLLING_GLOBAL_START | CAP_XS_HS | CAP_LOG | CAP_SOURCE_GAIN |
                CAP_BLACK_REF | CAP_BIT_DEPTH | CAP_TEMPERATURE | CAP_JPEG | CAP_NOISE | CAP_TIMESTAMP |
                CAP_IMAGE_EFFECT | CAP_I2C_RSC | CAP_TEMP_STATUS | CAP_END_OF_EXPOSURE,
        .shutter_def = CAP_GLOBAL,
        .log_value = { 0, 30, 1, 10 }, .log_gain = { 1, 3, 1, 1 },
        .source_gain = { -6, 6, 1, 0 }, .jpeg = { 1, 9, 1, 5 },
        .black_ref_modes = 0x3, .bit_depths = 0x1 | 0x2 | 0x4, .bit_depth_def = 0,
        .temp_base = 38.5, .temp_warn = 60.0, .temp_crit = 70.0, .temp_nominal = 40.0,
    },
    {   /* ID 2: mono Ethernet camera */
        .caps = CAP_GLOBAL | CAP_LINESCAN_FAST | CAP_LINESCAN_NUMBER | CAP_VAOI_MERGE | CAP_FPN | CAP_BLACK_REF |
                CAP_TEMPERATURE | CAP_TIMESTAMP | CAP_MULTI_INT | CAP_WDR | CAP_TEMP_STATUS |
                CAP_MEMORY | CAP_EXT_IF | CAP_END_OF_EXPOSURE,
        .shutter_def = CAP_GLOBAL,
        .black_ref_modes = 0x2,
        .merge_line_modes = 0x7, .merge_heights = { 2, 4, 6, 8, 10, 12, 14, 16 }, .n_merge_heights = 8,
        .merge_height_def = 2,
        .temp_base = 45.0, .temp_warn = 60.0, .temp_crit = 70.0, .temp_nominal = 40.0,
        .mi_scope = { 0.01, 100.0, 0.01, 0.01, 100.0, 0.01, 0.02, 200.0, 0.01, 1.0, 0.1 }, .mi_cycles = { 1, 8 },
        .ext_if_types = 1 /* I2C */, .ext_if_def = 1, .fpn_calibrated = 1,
    },
};

static struct dev_state {
    UINT shutter, linescan, linescan_number, xs_hs, log_mode, log_value, log_gain;
    UINT merge_mode, merge_pos, merge_height, merge_add_pos;
    UINT fpn, fpn_loading, black_ref, bit_depth, jpeg, noise, image_effect, wdr, i2c_rsc, alt_trigger;
    INT source_gain, mi_mode;
    INT ts[3];                          /* mode, pin, edge */
    double mi[8][2]; UINT mi_n;
    uint64_t frame0;
} st[SIM_MAX_CAMS];

static const dev_desc *D(sim_cam *cam) { return &dev_descs[cam->slot]; }

static void dev_open(sim_cam *cam)
{
    struct dev_state *s = &st[cam->slot];
    const dev_desc *d = D(cam);
    memset(s, 0, sizeof *s);
    s->shutter = d->shutter_def;
    s->log_mode = 1;                    /* LogMode.Off */
    s->log_value = (UINT)d->log_value[3];
    s->log_gain = (UINT)d->log_gain[3];
    s->merge_height = d->merge_height_def;
    s->bit_depth = d->bit_depth_def;
    s->jpeg = (UINT)d->jpeg[3];
    s->source_gain = d->source_gain[3];
    s->ts[0] = -1;                      /* TimestampMode.Ignore, pin None, falling edge */
    s->frame0 = cam->frame_no;
}

double sim_temperature(sim_cam *cam)
{
    const dev_desc *d = D(cam);
    double frames = (double)(cam->frame_no - st[cam->slot].frame0);
    return d->temp_base + cam->pixel_clock * 0.05 + fmin(frames * 0.01, 1.0);
}

/* pointee helpers: exactly 4 bytes in or out */
#define NEED(n) do { if (!p) return IS_NULL_POINTER; if (cb < (UINT)(n)) return IS_INVALID_PARAMETER; } while (0)
#define CAP(bits) do { if (!(d->caps & (bits))) return IS_NOT_SUPPORTED; } while (0)
#define GETU(val) do { NEED(4); UINT v_ = (UINT)(val); memcpy(p, &v_, 4); return IS_SUCCESS; } while (0)
#define SETU(dst, ok) do { NEED(4); UINT v; memcpy(&v, p, 4); if (!(ok)) return IS_INVALID_PARAMETER; (dst) = v; return IS_SUCCESS; } while (0)

static int put_range(void *p, UINT cb, const INT r[3])
{
    NEED(12);
    memcpy(p, r, 12);
    return IS_SUCCESS;
}

static int single_bit_of(UINT v, UINT mask) { return v && !(v & (v - 1)) && (v & mask); }

static int in_list(UINT v, const UINT *l, UINT n) { for (UINT i = 0; i < n; i++) if (l[i] == v) return 1; return 0; }

static int dev_cmd(sim_cam *cam, int hCam, UINT cmd, void *p, UINT cb)
{
    (void)hCam;
    if (!cam) return SIM_PASS;          /* devId | 0x8000 calls: feat_config.c */
    struct dev_state *s = &st[cam->slot];
    const dev_desc *d = D(cam);
    int fw, fh;
    sim_full_size(cam, &fw, &fh);
    switch (cmd) {
    case 1: GETU(d->caps | (cam->m->level_trigger ? CAP_LEVEL_TRIGGER : 0)      /* level trigger: feat_trigger.c */
                 | (cam->m->pclk_ext_max ? CAP_EXT_PCLK : 0));                     /* extended pixel clock: feat_timing.c */
    /* linescan */
    case 2: CAP(CAP_LINESCAN_FAST | CAP_LINESCAN_NUMBER);
        SETU(s->linescan, v == 0 || single_bit_of(v, d->caps & (CAP_LINESCAN_FAST | CAP_LINESCAN_NUMBER)));
    case 3: CAP(CAP_LINESCAN_FAST | CAP_LINESCAN_NUMBER); GETU(s->linescan);
    case 4: CAP(CAP_LINESCAN_NUMBER); SETU(s->linescan_number, v < (UINT)fh);
    case 5: CAP(CAP_LINESCAN_NUMBER); GETU(s->linescan_number);
    /* shutter */
    case 6: CAP(SHUTTER_CAPS); SETU(s->shutter, single_bit_of(v, d->caps & SHUTTER_CAPS));
    case 7: CAP(SHUTTER_CAPS); GETU(s->shutter);
    /* XS/HS */
    case 8: CAP(CAP_XS_HS); SETU(s->xs_hs, v == 0 || v == CAP_XS_HS);
    case 9: CAP(CAP_XS_HS); GETU(s->xs_hs);
    case 10: CAP(CAP_XS_HS); GETU(0);
    /* log mode (LogMode: 0 factory, 1 off, 2 manual, 3 auto) */
    case 11: CAP(CAP_LOG); GETU(1);
    case 12: CAP(CAP_LOG); GETU(s->log_mode);
    case 13: CAP(CAP_LOG); SETU(s->log_mode, v <= 3);
    case 14: CAP(CAP_LOG); GETU(d->log_value[3]);
    case 15: CAP(CAP_LOG); return put_range(p, cb, d->log_value);
    case 16: CAP(CAP_LOG); GETU(s->log_value);
    case 17: CAP(CAP_LOG);
        SETU(s->log_value, (INT)v >= d->log_value[0] && (INT)v <= d->log_value[1] && ((INT)v - d->log_value[0]) % d->log_value[2] == 0);
    case 18: CAP(CAP_LOG); GETU(d->log_gain[3]);
    case 19: CAP(CAP_LOG); return put_range(p, cb, d->log_gain);
    case 20: CAP(CAP_LOG); GETU(s->log_gain);
    case 21: CAP(CAP_LOG);
        SETU(s->log_gain, (INT)v >= d->log_gain[0] && (INT)v <= d->log_gain[1] && ((INT)v - d->log_gain[0]) % d->log_gain[2] == 0);
    /* vertical AOI merge */
    case 22: CAP(CAP_VAOI_MERGE); GETU(0);
    case 23: CAP(CAP_VAOI_MERGE); GETU(s->merge_mode);
    case 24: CAP(CAP_VAOI_MERGE); SETU(s->merge_mode, v <= 6);
    case 25: CAP(CAP_VAOI_MERGE); GETU(0);
    case 26: { CAP(CAP_VAOI_MERGE); INT r[3] = { 0, fh - 1, 1 }; return put_range(p, cb, r); }
    case 27: CAP(CAP_VAOI_MERGE); GETU(s->merge_pos);
    case 28: CAP(CAP_VAOI_MERGE); SETU(s->merge_pos, v < (UINT)fh);
    case 55: CAP(CAP_VAOI_MERGE); GETU(d->merge_height_def);
    case 56: CAP(CAP_VAOI_MERGE); GETU(d->n_merge_heights);
    case 57: CAP(CAP_VAOI_MERGE); NEED(4 * d->n_merge_heights);
        memcpy(p, d->merge_heights, 4 * d->n_merge_heights); return IS_SUCCESS;
    case 58: CAP(CAP_VAOI_MERGE); GETU(s->merge_height);
    case 59: CAP(CAP_VAOI_MERGE); SETU(s->merge_height, in_list(v, d->merge_heights, d->n_merge_heights));
    case 60: CAP(CAP_VAOI_MERGE); GETU(0);
    case 61: { CAP(CAP_VAOI_MERGE); INT r[3] = { 0, fh - 1, 1 }; return put_range(p, cb, r); }
    case 62: CAP(CAP_VAOI_MERGE); GETU(s->merge_add_pos);
    case 63: CAP(CAP_VAOI_MERGE); SETU(s->merge_add_pos, v < (UINT)fh);
    case 85: CAP(CAP_VAOI_MERGE); GETU(d->merge_line_modes);
    /* FPN correction */
    case 29: CAP(CAP_FPN); GETU(0);
    case 30: CAP(CAP_FPN); GETU(s->fpn);
    case 31: CAP(CAP_FPN); SETU(s->fpn, v <= 1);
    case 104: CAP(CAP_FPN); GETU(d->fpn_calibrated ? CAP_FPN : 0);  /* mask of calibrated features */
    case 105: CAP(CAP_FPN); SETU(s->fpn_loading, v <= 1);
    case 106: CAP(CAP_FPN); GETU(s->fpn_loading);
    case 110: CAP(CAP_FPN); GETU(0);
    /* sensor source gain (INT) */
    case 32: CAP(CAP_SOURCE_GAIN); return put_range(p, cb, d->source_gain);
    case 33: CAP(CAP_SOURCE_GAIN); GETU(d->source_gain[3]);
    case 34: CAP(CAP_SOURCE_GAIN); GETU(s->source_gain);
    case 35: { CAP(CAP_SOURCE_GAIN); NEED(4); INT v; memcpy(&v, p, 4);
            if (v < d->source_gain[0] || v > d->source_gain[1]) return IS_INVALID_PARAMETER;
            s->source_gain = v; return IS_SUCCESS; }
    /* black reference */
    case 36: CAP(CAP_BLACK_REF); GETU(0);
    case 37: CAP(CAP_BLACK_REF); GETU(s->black_ref);
    case 38: CAP(CAP_BLACK_REF); SETU(s->black_ref, v == 0 || single_bit_of(v, d->black_ref_modes));
    case 81: CAP(CAP_BLACK_REF); GETU(d->black_ref_modes);
    /* sensor bit depth (0 = automatic) */
    case 41: CAP(CAP_BIT_DEPTH); GETU(d->bit_depths);
    case 42: CAP(CAP_BIT_DEPTH); GETU(d->bit_depth_def);
    case 43: CAP(CAP_BIT_DEPTH); GETU(s->bit_depth);
    case 44: CAP(CAP_BIT_DEPTH); SETU(s->bit_depth, v == 0 || single_bit_of(v, d->bit_depths));
    /* temperature */
    case 45: { CAP(CAP_TEMPERATURE); NEED(8); double t = sim_temperature(cam); memcpy(p, &t, 8); return IS_SUCCESS; }
    case 64: { CAP(CAP_TEMPERATURE); NEED(4); INT v = (INT)lround((sim_temperature(cam) - d->temp_nominal) * 16.0);
            memcpy(p, &v, 4); return IS_SUCCESS; }
    case 89: { CAP(CAP_TEMP_STATUS); double t = sim_temperature(cam);
            GETU(t >= d->temp_crit ? 2 : t >= d->temp_warn ? 1 : 0); }
    /* JPEG */
    case 46: CAP(CAP_JPEG); GETU(s->jpeg);
    case 47: CAP(CAP_JPEG); SETU(s->jpeg, (INT)v >= d->jpeg[0] && (INT)v <= d->jpeg[1]);
    case 48: CAP(CAP_JPEG); GETU(d->jpeg[3]);
    case 49: CAP(CAP_JPEG); return put_range(p, cb, d->jpeg);
    /* noise reduction */
    case 50: CAP(CAP_NOISE); GETU(s->noise);
    case 51: CAP(CAP_NOISE); SETU(s->noise, v <= 1);
    case 52: CAP(CAP_NOISE); GETU(0);
    /* timestamp configuration {INT mode; INT pin; INT edge} */
    case 53: CAP(CAP_TIMESTAMP); NEED(12); memcpy(p, s->ts, 12); return IS_SUCCESS;
    case 54: { CAP(CAP_TIMESTAMP); NEED(12); INT t[3]; memcpy(t, p, 12);
            if ((t[0] != -1 && t[0] != 1) || t[1] < 0 || t[1] > 3 || t[2] < 0 || t[2] > 1) return IS_INVALID_PARAMETER;
            memcpy(s->ts, t, 12); return IS_SUCCESS; }
    /* image effect */
    case 65: CAP(CAP_IMAGE_EFFECT); SETU(s->image_effect, v <= 4);
    case 66: CAP(CAP_IMAGE_EFFECT); GETU(s->image_effect);
    case 67: CAP(CAP_IMAGE_EFFECT); GETU(0);
    /* multi integration */
    case 71: { CAP(CAP_MULTI_INT); NEED(128); BYTE b[128]; memset(b, 0, sizeof b);
            memcpy(b, d->mi_scope, 88); memcpy(b + 88, d->mi_cycles, 8); memcpy(p, b, 128); return IS_SUCCESS; }
    case 72: { CAP(CAP_MULTI_INT); if (!p) return IS_NULL_POINTER;
            UINT n = cb / 16; if (n > d->mi_cycles[1]) n = d->mi_cycles[1];
            double z[2] = { 0, 0 };
            for (UINT i = 0; i < n; i++) memcpy((BYTE *)p + 16 * i, i < s->mi_n ? s->mi[i] : z, 16);
            return IS_SUCCESS; }
    case 73: { CAP(CAP_MULTI_INT); if (!p) return IS_NULL_POINTER;
            UINT n = cb / 16, used = 0; double c[8][2];
            for (UINT i = 0; i < n; i++) {
                double e[2]; memcpy(e, (BYTE *)p + 16 * i, 16);
                if (e[0] == 0.0 && e[1] == 0.0) break;
                if (used >= d->mi_cycles[1] || e[0] < d->mi_scope[0] || e[0] > d->mi_scope[1] ||
                    e[1] < d->mi_scope[3] || e[1] > d->mi_scope[4]) return IS_INVALID_PARAMETER;
                c[used][0] = e[0]; c[used][1] = e[1]; used++;
            }
            if (used && used < d->mi_cycles[0]) return IS_INVALID_PARAMETER;
            memcpy(s->mi, c, 16 * (size_t)used); s->mi_n = used; return IS_SUCCESS; }
    case 74: CAP(CAP_MULTI_INT); GETU(0);
    case 75: CAP(CAP_MULTI_INT); GETU(s->mi_mode);
    case 76: { CAP(CAP_MULTI_INT); NEED(4); INT v; memcpy(&v, p, 4);
            if (v < 0 || v > 3) return IS_INVALID_PARAMETER;
            s->mi_mode = v; return IS_SUCCESS; }
    /* wide dynamic range */
    case 78: CAP(CAP_WDR); SETU(s->wdr, v <= 1);
    case 79: CAP(CAP_WDR); GETU(s->wdr);
    case 80: CAP(CAP_WDR); GETU(0);
    /* repeated start condition on I2C */
    case 86: CAP(CAP_I2C_RSC); SETU(s->i2c_rsc, v <= 1);
    case 87: CAP(CAP_I2C_RSC); GETU(s->i2c_rsc);
    case 88: CAP(CAP_I2C_RSC); GETU(0);
    /* memory mode (through an open camera) */
    case 90: CAP(CAP_MEMORY); GETU(sim_device_memory_mode[cam->slot]);
    case 91: CAP(CAP_MEMORY); SETU(sim_device_memory_mode[cam->slot], v <= 1);
    case 92: CAP(CAP_MEMORY); GETU(0);
    /* external interface: supported types, configuration (22 bytes, packed) */
    case 97: CAP(CAP_EXT_IF); GETU(d->ext_if_types);
    case 98: { CAP(CAP_EXT_IF); NEED(22); BYTE b[22]; memset(b, 0, sizeof b);
            memcpy(b, &d->ext_if_def, 2); memcpy(p, b, 22); return IS_SUCCESS; }
    /* alternative trigger mode (every camera) */
    case 113: GETU(s->alt_trigger);
    case 114: SETU(s->alt_trigger, v <= 1);
    }
    return SIM_PASS;
}

/* is_SetGlobalShutter: 1 on, 0 off, 0x10 get (returns 1/0), 0x20 supported (returns 1/0). It is
 * the shutter mode of is_DeviceFeature 6/7 seen from the older interface. */
INT is_SetGlobalShutter(INT hCam, INT mode)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    int r;
    if (!cam) { SIM_UNLOCK(); return sim_err(NULL, IS_INVALID_CAMERA_HANDLE); }
    struct dev_state *s = &st[cam->slot];
    const dev_desc *d = D(cam);
    int global_ok = cam->m->global_shutter && (d->caps & CAP_GLOBAL);
    if (mode == 0x20) r = global_ok ? 1 : 0;
    else if (mode == 0x10) r = s->shutter == CAP_GLOBAL;
    else if (mode == 1) { if (global_ok) { s->shutter = CAP_GLOBAL; r = IS_SUCCESS; } else r = sim_err(cam, IS_NOT_SUPPORTED); }
    else if (mode == 0) {
        if (d->caps & CAP_ROLLING) { s->shutter = CAP_ROLLING; r = IS_SUCCESS; }
        else r = sim_err(cam, IS_NOT_SUPPORTED);
    }
    else r = sim_err(cam, IS_INVALID_PARAMETER);
    SIM_UNLOCK();
    return r;
}

/* parameter sets: the shutter mode */
static void get_shutter(sim_cam *cam, char *o, size_t n) { snprintf(o, n, "%u", st[cam->slot].shutter); }
static int set_shutter(sim_cam *cam, const char *t)
{
    UINT v = (UINT)strtoul(t, NULL, 10);
    int r = dev_cmd(cam, cam->handle, 6, &v, 4);
    return r == SIM_PASS ? IS_NOT_SUPPORTED : r;
}

static void __attribute__((constructor)) dev_init(void)
{
    sim_on_open(dev_open);
    sim_add_cmd("is_DeviceFeature", dev_cmd);
    sim_add_param("shutter_mode", get_shutter, set_shutter);
}
