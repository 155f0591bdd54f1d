/*
 * Stand-in for the camera driver: a simulated camera, NOT the real driver.
 *
 * feat_trigger.c - trigger mode, forced (simulated hardware) trigger, trigger delay, counter,
 * debounce, burst and prescalers (is_Trigger), level-controlled trigger (is_DeviceFeature 82-84)
 * and the trigger timeout (is_SetTimeout / is_GetTimeout).
 *
 * Behaviour: in a hardware trigger mode (any mode but Off and Software) a capture waits for a
 * trigger per frame (sim_set_trigger_gate); is_ForceTrigger is the simulated hardware edge. A
 * trigger is counted in the trigger counter and signals EXTTRIG; when a capture is armed it
 * releases one frame (a burst of frames in live capture), unless the frame prescaler drops it.
 * The trigger delay is waited between the edge and the exposure. A waiting Freeze/Capture
 * (IS_WAIT) in a hardware trigger mode gives up after the trigger timeout (ms; 0 = the default
 * 10000 ms) with IS_TIMED_OUT. Software mode triggers itself on Freeze/Capture.
 * Ranges and capabilities come from the camera table (sim_core.c).
 */
#include "sim.h"

#include <errno.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

enum { TRG_OFF = 0, TRG_SOFTWARE = 0x1008, TRG_CONTINUOUS = 0x1000 };
enum { IS_TRIGGER_NOT_ACTIVATED = 156 };
#define DEFAULT_WAIT_MS 10000

INT is_DeviceFeature(INT hCam, UINT cmd, void *p, UINT cb);

static struct trig_state {
    int mode;
    int delay;                 /* µs */
    int counter;               /* triggers received since open / reset */
    unsigned debounce_mode, debounce_delay;
    unsigned burst, frame_prescaler, line_prescaler;
    unsigned prescale_count;   /* triggers seen by the frame prescaler */
    unsigned level_mode;       /* level-controlled trigger input: 0 off, 1 on */
    unsigned timeout;          /* ms, 0 = default */
} st[SIM_MAX_CAMS];

static int hw_mode(int mode) { return mode != TRG_OFF && mode != TRG_SOFTWARE; }

static void trig_open(sim_cam *cam)
{
    struct trig_state *s = &st[cam->slot];
    memset(s, 0, sizeof *s);
    s->delay = cam->m->trig_delay_min;
    s->debounce_delay = (unsigned)cam->m->debounce_default;
    s->burst = s->frame_prescaler = s->line_prescaler = 1;
    cam->trigger_pending = 0;
}

/* capture thread, lock held: wait for a trigger in a hardware mode, then the trigger delay */
static int trig_gate(sim_cam *cam)
{
    struct trig_state *s = &st[cam->slot];
    if (!hw_mode(s->mode)) return 0;
    if (cam->trigger_pending && s->delay > 0) {
        struct timespec dl = sim_deadline(s->delay / 1000 + (s->delay % 1000 ? 1 : 0));
        while (cam->cap_run && sim_wait_until(&dl) != ETIMEDOUT) {}
    }
    return 1;
}

static long trig_wait_ms(sim_cam *cam)
{
    struct trig_state *s = &st[cam->slot];
    return hw_mode(s->mode) && s->timeout ? (long)s->timeout : DEFAULT_WAIT_MS;
}

/* a single frame takes one trigger: what a freeze left over is not kept for the next one */
static void trig_after_fill(sim_cam *cam, sim_buf *b, const sim_image *img)
{
    (void)b; (void)img;
    if (cam->cap_mode == SIM_CAP_FREEZE) cam->trigger_pending = 0;
}

static int mode_valid(const sim_model *m, int mode)
{
    if (mode == TRG_OFF) return 1;
    unsigned edge = (unsigned)mode & ~(unsigned)TRG_CONTINUOUS;
    if (mode < 0 || !edge || (edge & (edge - 1))) return 0;   /* exactly one edge/kind bit */
    return ((unsigned)mode & m->trigger_modes) == (unsigned)mode;
}

INT is_SetExternalTrigger(INT hCam, INT mode)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    int r = IS_SUCCESS;
    if (!cam) { SIM_UNLOCK(); return sim_err(NULL, IS_INVALID_CAMERA_HANDLE); }
    struct trig_state *s = &st[cam->slot];
    if (mode == 0x8000) r = s->mode;                                                   /* GET */
    else if (mode == 0x8001) r = hw_mode(s->mode) && cam->cap_active && !cam->trigger_pending; /* armed */
    else if (mode == 0x8004) r = (int)cam->m->trigger_modes;                          /* SUPPORTED */
    else if (!mode_valid(cam->m, mode)) r = sim_err(cam, IS_INVALID_PARAMETER);
    else {
        s->mode = mode;
        cam->trigger_pending = 0;
        sim_broadcast();
    }
    SIM_UNLOCK();
    return r;
}

INT is_ForceTrigger(INT hCam)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    if (!cam) { SIM_UNLOCK(); return sim_err(NULL, IS_INVALID_CAMERA_HANDLE); }
    struct trig_state *s = &st[cam->slot];
    if (s->mode == TRG_OFF) { SIM_UNLOCK(); return sim_err(cam, IS_TRIGGER_NOT_ACTIVATED); }
    s->counter++;
    sim_signal(cam, IS_SET_EVENT_EXTTRIG);
    if (hw_mode(s->mode) && cam->cap_active && s->prescale_count++ % s->frame_prescaler == 0) {
        cam->trigger_pending += cam->cap_mode == SIM_CAP_LIVE ? (int)s->burst : 1;
        sim_broadcast();
    }
    SIM_UNLOCK();
    return IS_SUCCESS;
}

/* value, or 0x8000 get, 0x8001 min, 0x8002 max, 0x8003 increment (µs) */
INT is_SetTriggerDelay(INT hCam, INT v)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    if (!cam) { SIM_UNLOCK(); return sim_err(NULL, IS_INVALID_CAMERA_HANDLE); }
    const sim_model *m = cam->m;
    int r = IS_SUCCESS;
    switch (v) {
    case 0x8000: r = st[cam->slot].delay; break;
    case 0x8001: r = m->trig_delay_min; break;
    case 0x8002: r = m->trig_delay_max; break;
    case 0x8003: r = m->trig_delay_inc; break;
    default:
        if (v < m->trig_delay_min || v > m->trig_delay_max || (v - m->trig_delay_min) % m->trig_delay_inc)
            r = sim_err(cam, IS_INVALID_PARAMETER);
        else st[cam->slot].delay = v;
    }
    SIM_UNLOCK();
    return r;
}

/* 0x8000 returns the counter, 1 resets it */
INT is_SetTriggerCounter(INT hCam, INT mode)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    int r = IS_SUCCESS;
    if (!cam) r = sim_err(NULL, IS_INVALID_CAMERA_HANDLE);
    else if (mode == 0x8000) r = st[cam->slot].counter;
    else if (mode == 1) st[cam->slot].counter = 0;
    else r = sim_err(cam, IS_INVALID_PARAMETER);
    SIM_UNLOCK();
    return r;
}

static int get_u32(void *p, UINT cb, UINT *v) { if (!p) return IS_NULL_POINTER; if (cb < 4) return IS_INVALID_BUFFER_SIZE; memcpy(v, p, 4); return 0; }
static int put_u32(void *p, UINT cb, UINT v) { if (!p) return IS_NULL_POINTER; if (cb < 4) return IS_INVALID_BUFFER_SIZE; memcpy(p, &v, 4); return 0; }

INT is_TriggerDebounce(INT hCam, UINT cmd, void *p, UINT cb)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    if (!cam) { SIM_UNLOCK(); return sim_err(NULL, IS_INVALID_CAMERA_HANDLE); }
    const sim_model *m = cam->m;
    struct trig_state *s = &st[cam->slot];
    int r;
    UINT v = 0;
    if (!m->debounce_modes && cmd != 2) r = IS_NOT_SUPPORTED;
    else switch (cmd) {
    case 0:   /* SET_MODE: none or one supported mode */
        if (!(r = get_u32(p, cb, &v))) {
            if (v && ((v & (v - 1)) || (v & ~m->debounce_modes))) r = IS_INVALID_PARAMETER;
            else s->debounce_mode = v;
        }
        break;
    case 1:   /* SET_DELAY_TIME */
        if (!(r = get_u32(p, cb, &v))) {
            if ((int)v < m->debounce_min || (int)v > m->debounce_max || (v - m->debounce_min) % m->debounce_inc)
                r = IS_INVALID_PARAMETER;
            else s->debounce_delay = v;
        }
        break;
    case 2: r = put_u32(p, cb, m->debounce_modes); break;
    case 3: r = put_u32(p, cb, s->debounce_mode); break;
    case 4: r = put_u32(p, cb, s->debounce_delay); break;
    case 5: r = put_u32(p, cb, (UINT)m->debounce_min); break;
    case 6: r = put_u32(p, cb, (UINT)m->debounce_max); break;
    case 7: r = put_u32(p, cb, (UINT)m->debounce_inc); break;
    case 8: r = put_u32(p, cb, 0); break;
    case 9: r = put_u32(p, cb, (UINT)m->debounce_default); break;
    default: r = IS_INVALID_PARAMETER;
    }
    SIM_UNLOCK();
    return r ? sim_err(cam, r) : r;
}

/* RANGE_OF_VALUES_U32, 20 bytes */
typedef struct { UINT min, max, inc, def, infinite; } range_u32;

/* burst size 1-4, frame prescaler 5-8, line prescaler 9-12: supported, range, get, set */
INT is_Trigger(INT hCam, UINT cmd, void *p, UINT cb)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    if (!cam) { SIM_UNLOCK(); return sim_err(NULL, IS_INVALID_CAMERA_HANDLE); }
    struct trig_state *s = &st[cam->slot];
    int r = IS_SUCCESS;
    if (cmd < 1 || cmd > 12) { SIM_UNLOCK(); return sim_err(cam, IS_INVALID_PARAMETER); }
    int which = (int)(cmd - 1) / 4, op = (int)(cmd - 1) % 4;
    int max = which == 0 ? cam->m->burst_max : which == 1 ? cam->m->frame_prescaler_max : cam->m->line_prescaler_max;
    unsigned *val = which == 0 ? &s->burst : which == 1 ? &s->frame_prescaler : &s->line_prescaler;
    UINT v;
    if (op == 0) r = put_u32(p, cb, max > 0);
    else if (max <= 0) r = IS_NOT_SUPPORTED;
    else if (op == 1) {
        if (!p) r = IS_NULL_POINTER;
        else if (cb < sizeof(range_u32)) r = IS_INVALID_BUFFER_SIZE;
        else { range_u32 rv = {1, (UINT)max, 1, 1, 0}; memcpy(p, &rv, sizeof rv); }
    } else if (op == 2) r = put_u32(p, cb, *val);
    else if (!(r = get_u32(p, cb, &v))) {
        if (v < 1 || v > (UINT)max) r = IS_INVALID_PARAMETER;
        else { *val = v; if (which == 1) s->prescale_count = 0; }
    }
    SIM_UNLOCK();
    return r ? sim_err(cam, r) : r;
}

/* is_DeviceFeature: 82 set / 83 get / 84 default of the level-controlled trigger input (its
 * capability bit comes from the same description column, feat_device.c) */
static int df_level(sim_cam *cam, int hCam, UINT cmd, void *p, UINT cb)
{
    (void)hCam;
    if (!cam || cmd < 82 || cmd > 84) return SIM_PASS;
    if (!cam->m->level_trigger) return IS_NOT_SUPPORTED;
    UINT v;
    int r;
    if (cmd == 82) {
        if (!(r = get_u32(p, cb, &v))) {
            if (v > 1) r = IS_INVALID_PARAMETER;
            else st[cam->slot].level_mode = v;
        }
        return r;
    }
    return put_u32(p, cb, cmd == 83 ? st[cam->slot].level_mode : 0);
}

/* mode 0 = IS_TRIGGER_TIMEOUT, in ms (0 = default) */
INT is_SetTimeout(INT hCam, UINT mode, UINT timeout)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    int r = IS_SUCCESS;
    if (!cam) r = sim_err(NULL, IS_INVALID_CAMERA_HANDLE);
    else if (mode != 0) r = sim_err(cam, IS_INVALID_PARAMETER);
    else st[cam->slot].timeout = timeout;
    SIM_UNLOCK();
    return r;
}

INT is_GetTimeout(INT hCam, UINT mode, UINT *timeout)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    int r = IS_SUCCESS;
    if (!cam) r = sim_err(NULL, IS_INVALID_CAMERA_HANDLE);
    else if (mode != 0) r = sim_err(cam, IS_INVALID_PARAMETER);
    else if (!timeout) r = sim_err(cam, IS_NULL_POINTER);
    else *timeout = st[cam->slot].timeout;
    SIM_UNLOCK();
    return r;
}

/* ---- parameter-set registry ---- */
static void get_mode(sim_cam *c, char *o, size_t n) { snprintf(o, n, "%d", st[c->slot].mode); }
static int set_mode(sim_cam *c, const char *t) { int r = is_SetExternalTrigger(c->handle, atoi(t)); return r; }
static void get_delay(sim_cam *c, char *o, size_t n) { snprintf(o, n, "%d", st[c->slot].delay); }
static int set_delay(sim_cam *c, const char *t) { return is_SetTriggerDelay(c->handle, atoi(t)); }
static void get_timeout(sim_cam *c, char *o, size_t n) { snprintf(o, n, "%u", st[c->slot].timeout); }
static int set_timeout(sim_cam *c, const char *t) { return is_SetTimeout(c->handle, 0, (UINT)strtoul(t, NULL, 10)); }
static void get_debounce(sim_cam *c, char *o, size_t n) { snprintf(o, n, "%u %u", st[c->slot].debounce_mode, st[c->slot].debounce_delay); }
static int set_debounce(sim_cam *c, const char *t)
{
    UINT mode, delay;
    if (sscanf(t, "%u %u", &mode, &delay) != 2) return IS_INVALID_PARAMETER;
    if (!c->m->debounce_modes) return IS_SUCCESS;
    int r = is_TriggerDebounce(c->handle, 0, &mode, 4);
    return r ? r : is_TriggerDebounce(c->handle, 1, &delay, 4);
}
static void get_counts(sim_cam *c, char *o, size_t n)
{
    snprintf(o, n, "%u %u %u %u", st[c->slot].burst, st[c->slot].frame_prescaler, st[c->slot].line_prescaler, st[c->slot].level_mode);
}
static int set_counts(sim_cam *c, const char *t)
{
    UINT v[4];
    if (sscanf(t, "%u %u %u %u", &v[0], &v[1], &v[2], &v[3]) != 4) return IS_INVALID_PARAMETER;
    int max[3] = {c->m->burst_max, c->m->frame_prescaler_max, c->m->line_prescaler_max};
    for (int i = 0; i < 3; i++) {
        if (max[i] <= 0) continue;
        int r = is_Trigger(c->handle, 4 + 4 * (UINT)i, &v[i], 4);
        if (r) return r;
    }
    return c->m->level_trigger ? is_DeviceFeature(c->handle, 82, &v[3], 4) : IS_SUCCESS;
}

static void __attribute__((constructor)) trigger_init(void)
{
    sim_add_cmd("is_DeviceFeature", df_level);
    sim_on_open(trig_open);
    sim_set_trigger_gate(trig_gate);
    sim_wait_timeout_ms = trig_wait_ms;
    sim_add_after_fill(trig_after_fill);
    sim_add_param("trigger_mode", get_mode, set_mode);
    sim_add_param("trigger_delay", get_delay, set_delay);
    sim_add_param("trigger_timeout", get_timeout, set_timeout);
    sim_add_param("trigger_debounce", get_debounce, set_debounce);
    sim_add_param("trigger_burst_prescalers_level", get_counts, set_counts);
}
