/*
 * Stand-in for the camera driver: a simulated camera, NOT the real driver.
 *
 * feat_io.c - digital I/O (is_IO 1-35): GPIO pins (configuration, direction, level), the LED,
 * the flash output and the PWM output, kept per camera and reset on open.
 *
 * A pin has one configuration at a time (Defines.IO.GPIOConfiguration bit, from the pin
 * capabilities in the camera table); the legacy direction mask is the set of pins configured as
 * Output. Only output pins keep a level written to them; an input pin reads low (nothing is
 * connected to the simulated camera). The "global" flash parameters are computed from the
 * current exposure: delay 0, duration = exposure time in µs (clipped to the flash range).
 */
#include "sim.h"

#include <math.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

enum { CFG_INPUT = 0x01, CFG_OUTPUT = 0x02, CFG_FLASH = 0x04, CFG_PWM = 0x08 };
#define MAX_PINS 6

typedef struct { INT delay; UINT duration; } flash_params;   /* IO_FLASH_PARAMS, 8 bytes */
typedef struct { double freq, duty; } pwm_params;             /* IO_PWM_PARAMS, 16 bytes */
typedef struct { UINT gpio, caps, configuration, state, reserved[12]; } gpio_config; /* 64 bytes */
_Static_assert(sizeof(gpio_config) == 64, "IO_GPIO_CONFIGURATION layout");

static struct io_state {
    UINT config[MAX_PINS];     /* per pin: one GPIOConfiguration bit */
    UINT level;                /* output levels, bit per pin */
    UINT led;
    UINT flash_mode;
    flash_params flash, gpio_flash;
    UINT auto_freerun;
    UINT pwm_mode;
    pwm_params pwm;
} st[SIM_MAX_CAMS];

static void io_open(sim_cam *cam)
{
    struct io_state *s = &st[cam->slot];
    const sim_model *m = cam->m;
    memset(s, 0, sizeof *s);
    for (int i = 0; i < MAX_PINS; i++) s->config[i] = (m->gpios >> i & 1) ? CFG_INPUT : 0;
    s->flash.delay = s->gpio_flash.delay = m->flash_delay_min > 0 ? m->flash_delay_min : 0;
    s->flash.duration = s->gpio_flash.duration = (UINT)m->flash_dur_min;
    s->pwm.freq = m->pwm_freq_min;
    s->pwm.duty = 0.5;
}

static int pin_index(const sim_model *m, UINT bit)
{
    if (!bit || (bit & (bit - 1)) || !(bit & m->gpios)) return -1;
    int i = 0;
    while (!(bit >> i & 1)) i++;
    return i;
}

static UINT pins_with(const sim_model *m, UINT cfg) { return (m->gpio_caps & cfg) ? m->gpios : 0; }

static UINT out_mask(const struct io_state *s)
{
    UINT v = 0;
    for (int i = 0; i < MAX_PINS; i++) if (s->config[i] == CFG_OUTPUT) v |= 1u << i;
    return v;
}

static int get_u32(void *p, UINT cb, UINT *v) { if (!p) return IS_NULL_POINTER; if (cb < 4) return IS_INVALID_BUFFER_SIZE; memcpy(v, p, 4); return 0; }
static int put_u32(void *p, UINT cb, UINT v) { if (!p) return IS_NULL_POINTER; if (cb < 4) return IS_INVALID_BUFFER_SIZE; memcpy(p, &v, 4); return 0; }

static int flash_ok(const sim_model *m, const flash_params *f)
{
    return f->delay >= m->flash_delay_min && f->delay <= m->flash_delay_max &&
           (int)f->duration >= m->flash_dur_min && (int)f->duration <= m->flash_dur_max;
}

static int pwm_ok(const sim_model *m, const pwm_params *w)
{
    double k = (w->freq - m->pwm_freq_min) / m->pwm_freq_inc;
    return w->freq >= m->pwm_freq_min && w->freq <= m->pwm_freq_max && fabs(k - round(k)) < 1e-6 &&
           w->duty >= 0.0 && w->duty <= 1.0;
}

static int io_cmd(sim_cam *cam, UINT cmd, void *p, UINT cb)
{
    const sim_model *m = cam->m;
    struct io_state *s = &st[cam->slot];
    UINT v;
    int r = 0;
    switch (cmd) {
    case 1: return put_u32(p, cb, m->gpios);                                   /* supported */
    case 2: return put_u32(p, cb, pins_with(m, CFG_INPUT));                    /* inputs */
    case 3: return put_u32(p, cb, pins_with(m, CFG_OUTPUT));                   /* outputs */
    case 4: return put_u32(p, cb, out_mask(s));                                /* direction */
    case 5:                                                                    /* set direction */
        if ((r = get_u32(p, cb, &v))) return r;
        if (v & ~pins_with(m, CFG_OUTPUT)) return IS_INVALID_PARAMETER;
        for (int i = 0; i < MAX_PINS; i++) {
            if (!(m->gpios >> i & 1)) continue;
            if (v >> i & 1) s->config[i] = CFG_OUTPUT;
            else if (s->config[i] == CFG_OUTPUT) { s->config[i] = CFG_INPUT; s->level &= ~(1u << i); }
        }
        return 0;
    case 6: return put_u32(p, cb, s->level & out_mask(s));                     /* state */
    case 7:                                                                    /* set state */
        if ((r = get_u32(p, cb, &v))) return r;
        if (v & ~m->gpios) return IS_INVALID_PARAMETER;
        s->level = v & out_mask(s);
        return 0;
    case 8: return put_u32(p, cb, s->led);
    case 9:
        if ((r = get_u32(p, cb, &v))) return r;
        if (v > 6) return IS_INVALID_PARAMETER;
        s->led = v;
        return 0;
    case 10:                                                                   /* toggle */
        if (s->led <= 1) s->led ^= 1;
        else if (s->led == 2 || s->led == 3) s->led ^= 1;
        else return IS_INVALID_MODE;                                           /* blinking */
        return 0;
    case 11: case 14: case 15: case 16: case 17: case 31: {                   /* flash params out */
        if (!p) return IS_NULL_POINTER;
        if (cb < sizeof(flash_params)) return IS_INVALID_BUFFER_SIZE;
        flash_params f;
        if (cmd == 11) {
            double us = cam->exposure * 1000.0;
            if (us > m->flash_dur_max) us = m->flash_dur_max;
            if (us < m->flash_dur_min) us = m->flash_dur_min;
            f = (flash_params){m->flash_delay_min > 0 ? m->flash_delay_min : 0, (UINT)lround(us)};
        } else if (cmd == 14 || cmd == 31) f = (flash_params){m->flash_delay_min, (UINT)m->flash_dur_min};
        else if (cmd == 15) f = (flash_params){m->flash_delay_max, (UINT)m->flash_dur_max};
        else if (cmd == 16) f = (flash_params){1, 1};
        else f = s->flash;
        memcpy(p, &f, sizeof f);
        return 0;
    }
    case 12: {                                                                 /* apply global */
        flash_params f;
        r = io_cmd(cam, 11, &f, sizeof f);
        if (!r) s->flash = f;
        return r;
    }
    case 18: case 32: {                                                        /* set params */
        if (!p) return IS_NULL_POINTER;
        if (cb < sizeof(flash_params)) return IS_INVALID_BUFFER_SIZE;
        flash_params f;
        memcpy(&f, p, sizeof f);
        if (!flash_ok(m, &f)) return IS_INVALID_PARAMETER;
        if (cmd == 18) s->flash = f; else s->gpio_flash = f;
        return 0;
    }
    case 13: return put_u32(p, cb, pins_with(m, CFG_FLASH));
    case 19: return put_u32(p, cb, s->flash_mode);
    case 20:
        if ((r = get_u32(p, cb, &v))) return r;
        if (v > 6) return IS_INVALID_PARAMETER;
        s->flash_mode = v;
        return 0;
    case 33: return put_u32(p, cb, 0);
    case 34: return put_u32(p, cb, s->auto_freerun);
    case 35:
        if ((r = get_u32(p, cb, &v))) return r;
        if (v > 1) return IS_INVALID_PARAMETER;
        s->auto_freerun = v;
        return 0;
    case 21: return put_u32(p, cb, pins_with(m, CFG_PWM));
    case 22: case 23: case 24: case 25: {                                      /* PWM params out */
        if (!p) return IS_NULL_POINTER;
        if (cb < sizeof(pwm_params)) return IS_INVALID_BUFFER_SIZE;
        pwm_params w = cmd == 22 ? (pwm_params){m->pwm_freq_min, 0.0}
                     : cmd == 23 ? (pwm_params){m->pwm_freq_max, 1.0}
                     : cmd == 24 ? (pwm_params){m->pwm_freq_inc, 0.01} : s->pwm;
        memcpy(p, &w, sizeof w);
        return 0;
    }
    case 26: {
        if (!p) return IS_NULL_POINTER;
        if (cb < sizeof(pwm_params)) return IS_INVALID_BUFFER_SIZE;
        pwm_params w;
        memcpy(&w, p, sizeof w);
        if (!pwm_ok(m, &w)) return IS_INVALID_PARAMETER;
        s->pwm = w;
        return 0;
    }
    case 27: return put_u32(p, cb, s->pwm_mode);
    case 28:                                                                   /* flash (0x8000) or one PWM pin */
        if ((r = get_u32(p, cb, &v))) return r;
        if (v != 0 && v != 0x8000 && (pin_index(m, v) < 0 || !(m->gpio_caps & CFG_PWM))) return IS_INVALID_PARAMETER;
        s->pwm_mode = v;
        return 0;
    case 29: case 30: {                                                        /* pin configuration */
        if (!p) return IS_NULL_POINTER;
        if (cb < sizeof(gpio_config)) return IS_INVALID_BUFFER_SIZE;
        gpio_config g;
        memcpy(&g, p, sizeof g);
        int i = pin_index(m, g.gpio);
        if (i < 0) return IS_INVALID_PARAMETER;
        if (cmd == 30) {
            UINT c = g.configuration;
            if (!c || (c & (c - 1)) || !(c & m->gpio_caps)) return IS_INVALID_PARAMETER;
            s->config[i] = c;
            s->level = c == CFG_OUTPUT ? (g.state ? s->level | g.gpio : s->level & ~g.gpio) : s->level & ~g.gpio;
            return 0;
        }
        g.caps = m->gpio_caps;
        g.configuration = s->config[i];
        g.state = s->config[i] == CFG_OUTPUT ? (s->level >> i & 1) : 0;
        memcpy(p, &g, sizeof g);
        return 0;
    }
    default: return IS_INVALID_PARAMETER;
    }
}

INT is_IO(INT hCam, UINT cmd, void *p, UINT cb)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    if (!cam) { SIM_UNLOCK(); return sim_err(NULL, IS_INVALID_CAMERA_HANDLE); }
    int r = io_cmd(cam, cmd, p, cb);
    SIM_UNLOCK();
    return r ? sim_err(cam, r) : r;
}

/* ---- parameter-set registry ---- */
static void get_gpio(sim_cam *c, char *o, size_t n)
{
    const struct io_state *s = &st[c->slot];
    int k = snprintf(o, n, "%u", s->level);
    for (int i = 0; i < MAX_PINS && k > 0 && (size_t)k < n; i++) k += snprintf(o + k, n - k, " %u", s->config[i]);
}
static int set_gpio(sim_cam *c, const char *t)
{
    struct io_state *s = &st[c->slot];
    char *e;
    UINT level = (UINT)strtoul(t, &e, 10), cfg[MAX_PINS];
    for (int i = 0; i < MAX_PINS; i++) {
        cfg[i] = (UINT)strtoul(e, &e, 10);
        if ((c->m->gpios >> i & 1) ? (!cfg[i] || (cfg[i] & (cfg[i] - 1)) || !(cfg[i] & c->m->gpio_caps)) : cfg[i] != 0)
            return IS_INVALID_PARAMETER;
    }
    memcpy(s->config, cfg, sizeof cfg);
    s->level = level & out_mask(s);
    return IS_SUCCESS;
}
static void get_led(sim_cam *c, char *o, size_t n) { snprintf(o, n, "%u", st[c->slot].led); }
static int set_led(sim_cam *c, const char *t) { UINT v = (UINT)strtoul(t, NULL, 10); return is_IO(c->handle, 9, &v, 4); }
static void get_flash(sim_cam *c, char *o, size_t n)
{
    const struct io_state *s = &st[c->slot];
    snprintf(o, n, "%u %d %u %d %u %u", s->flash_mode, s->flash.delay, s->flash.duration, s->gpio_flash.delay,
             s->gpio_flash.duration, s->auto_freerun);
}
static int set_flash(sim_cam *c, const char *t)
{
    UINT mode, fr;
    flash_params f, g;
    if (sscanf(t, "%u %d %u %d %u %u", &mode, &f.delay, &f.duration, &g.delay, &g.duration, &fr) != 6) return IS_INVALID_PARAMETER;
    int r = is_IO(c->handle, 20, &mode, 4);
    if (!r) r = is_IO(c->handle, 18, &f, sizeof f);
    if (!r) r = is_IO(c->handle, 32, &g, sizeof g);
    if (!r) r = is_IO(c->handle, 35, &fr, 4);
    return r;
}
static void get_pwm(sim_cam *c, char *o, size_t n) { snprintf(o, n, "%u %.17g %.17g", st[c->slot].pwm_mode, st[c->slot].pwm.freq, st[c->slot].pwm.duty); }
static int set_pwm(sim_cam *c, const char *t)
{
    UINT mode;
    pwm_params w;
    if (sscanf(t, "%u %lf %lf", &mode, &w.freq, &w.duty) != 3) return IS_INVALID_PARAMETER;
    int r = is_IO(c->handle, 28, &mode, 4);
    return r ? r : is_IO(c->handle, 26, &w, sizeof w);
}

static void __attribute__((constructor)) io_init(void)
{
    sim_on_open(io_open);
    sim_add_param("gpio", get_gpio, set_gpio);
    sim_add_param("led", get_led, set_led);
    sim_add_param("flash", get_flash, set_flash);
    sim_add_param("pwm", get_pwm, set_pwm);
}
