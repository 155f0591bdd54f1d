/*
 * Stand-in for the camera driver: a simulated camera, NOT the real driver.
 *
 * feat_paramset.c - parameter sets (is_ParameterSet 1-7) and is_ResetToDefault.
 *
 * A parameter set is plain text: a first line "[Parameters]", then one "name=value" line for
 * every setting in the registry (sim_add_param; every feature file registers what it models),
 * in registry order. Loading applies the values found through each setting's own set function,
 * in registry order; names the file does not have are left as they are, names the registry does
 * not know are ignored. The camera's own store ("EEPROM", is_ParameterSet 1/3/7) keeps the same
 * text per simulated camera for the life of the process; the camera table says how many sets a
 * camera stores (0 = none).
 * File names: LOAD_FILE gets UTF-32LE with a 4-byte NUL, SAVE_FILE gets UTF-16LE.
 */
#include "sim.h"

#include <stdio.h>
#include <stdlib.h>
#include <string.h>

enum { IS_PARAMETER_SET_NOT_PRESENT = 179 };
#define HEADER "[Parameters]"
#define PATH_MAX_BYTES 4096

static char *stored[SIM_MAX_CAMS];     /* the camera's stored set, NULL = none */

/* one setting as text (malloc'd); the buffer grows until the value fits */
static char *param_value(sim_cam *cam, const sim_param *p)
{
    for (size_t n = 1024; n <= (1u << 24); n *= 4) {
        char *v = malloc(n);
        if (!v) return NULL;
        v[0] = 0;
        p->get(cam, v, n);
        if (strlen(v) < n - 1) return v;
        free(v);
    }
    return NULL;
}

/* the whole set as text (malloc'd) */
static char *params_text(sim_cam *cam)
{
    size_t cap = 4096, len = 0;
    char *out = malloc(cap);
    if (!out) return NULL;
    len = (size_t)snprintf(out, cap, "%s\n", HEADER);
    for (int i = 0; i < sim_param_count(); i++) {
        const sim_param *p = sim_param_at(i);
        char *val = param_value(cam, p);
        if (!val) { free(out); return NULL; }
        size_t need = strlen(p->name) + strlen(val) + 3;
        if (len + need > cap) {
            char *o = realloc(out, cap = 2 * (len + need));
            if (!o) { free(out); free(val); return NULL; }
            out = o;
        }
        len += (size_t)snprintf(out + len, cap - len, "%s=%s\n", p->name, val);
        free(val);
    }
    return out;
}

/* apply a set; returns the first failure (all settings are still tried) */
static int params_apply(sim_cam *cam, const char *text)
{
    size_t hl = strlen(HEADER);
    if (strncmp(text, HEADER, hl) != 0 || (text[hl] != '\n' && text[hl] != '\r')) return IS_INVALID_PARAMETER;
    int first = IS_SUCCESS;
    for (int i = 0; i < sim_param_count(); i++) {
        const sim_param *p = sim_param_at(i);
        size_t nl = strlen(p->name);
        for (const char *l = text; l && *l; l = strchr(l, '\n'), l = l ? l + 1 : NULL) {
            if (strncmp(l, p->name, nl) != 0 || l[nl] != '=') continue;
            const char *v = l + nl + 1, *e = strchr(v, '\n');
            size_t n = e ? (size_t)(e - v) : strlen(v);
            if (n && v[n - 1] == '\r') n--;
            char *val = malloc(n + 1);
            if (!val) { if (!first) first = IS_OUT_OF_MEMORY; break; }
            memcpy(val, v, n);
            val[n] = 0;
            int r = p->set(cam, val);
            free(val);
            if (r && !first) first = r;
            break;
        }
    }
    return first;
}

/* UTF-32LE up to a 0 code point -> UTF-8 */
static int utf32_to_utf8(const BYTE *s, char *out, size_t n)
{
    size_t o = 0;
    for (size_t i = 0; i < PATH_MAX_BYTES; i++) {
        uint32_t c;
        memcpy(&c, s + 4 * i, 4);
        if (!c) break;
        if (c > 0x10FFFF) return -1;
        if (sim_put_utf8(c, out, &o, n) != 0) return -1;
    }
    if (!o) return -1;
    out[o] = 0;
    return 0;
}

static int save_file(sim_cam *cam, const WCHAR16 *name)
{
    char path[PATH_MAX_BYTES];
    if (!name || sim_utf16_to_utf8(name, PATH_MAX_BYTES / 4, path, sizeof path)) return IS_INVALID_PARAMETER;
    char *text = params_text(cam);
    if (!text) return IS_OUT_OF_MEMORY;
    FILE *f = fopen(path, "w");
    int r = IS_SUCCESS;
    if (!f) r = IS_FILE_WRITE_OPEN_ERROR;
    else {
        if (fputs(text, f) < 0) r = IS_FILE_WRITE_OPEN_ERROR;
        if (fclose(f)) r = IS_FILE_WRITE_OPEN_ERROR;
    }
    free(text);
    return r;
}

static int load_file(sim_cam *cam, const BYTE *name)
{
    char path[PATH_MAX_BYTES];
    if (!name || utf32_to_utf8(name, path, sizeof path)) return IS_INVALID_PARAMETER;
    FILE *f = fopen(path, "r");
    if (!f) return IS_FILE_READ_OPEN_ERROR;
    size_t cap = 4096, len = 0, n;
    char *text = malloc(cap + 1);
    while (text && (n = fread(text + len, 1, cap - len, f)) > 0) {
        len += n;
        if (len == cap) { char *t = realloc(text, (cap *= 2) + 1); if (!t) { free(text); text = NULL; } else text = t; }
    }
    fclose(f);
    if (!text) return IS_OUT_OF_MEMORY;
    text[len] = 0;
    int r = params_apply(cam, text);
    free(text);
    return r;
}

INT is_ParameterSet(INT hCam, UINT cmd, void *p, UINT cb)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    if (!cam) { SIM_UNLOCK(); return sim_err(NULL, IS_INVALID_CAMERA_HANDLE); }
    int r = IS_SUCCESS, slot = cam->slot, sets = cam->m->param_sets;
    switch (cmd) {
    case 1:   /* LOAD_EEPROM */
        if (!sets) r = IS_NOT_SUPPORTED;
        else if (!stored[slot]) r = IS_PARAMETER_SET_NOT_PRESENT;
        else r = params_apply(cam, stored[slot]);
        break;
    case 2: r = load_file(cam, p); break;
    case 3: { /* SAVE_EEPROM */
        if (!sets) { r = IS_NOT_SUPPORTED; break; }
        char *text = params_text(cam);
        if (!text) { r = IS_OUT_OF_MEMORY; break; }
        free(stored[slot]);
        stored[slot] = text;
        break;
    }
    case 4: r = save_file(cam, p); break;
    case 5: case 6:   /* number of sets the camera stores / whether it stores any */
        if (!p) r = IS_NULL_POINTER;
        else if (cb < 4) r = IS_INVALID_BUFFER_SIZE;
        else { UINT v = cmd == 5 ? (UINT)sets : sets > 0; memcpy(p, &v, 4); }
        break;
    case 7:   /* ERASE_HW_PARAMETERSET */
        if (!sets) r = IS_NOT_SUPPORTED;
        else { free(stored[slot]); stored[slot] = NULL; }
        break;
    default: r = IS_INVALID_PARAMETER;
    }
    SIM_UNLOCK();
    return r ? sim_err(cam, r) : r;
}

INT is_ResetToDefault(INT hCam)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    if (!cam) { SIM_UNLOCK(); return sim_err(NULL, IS_INVALID_CAMERA_HANDLE); }
    sim_reset_defaults(cam);
    SIM_UNLOCK();
    return IS_SUCCESS;
}
