/*
 * Stand-in for the camera driver: a simulated camera, NOT the real driver.
 *
 * feat_sequencer.c - the camera-side sequencer (is_Sequencer 1-31): numbered sets (1..n) that
 * each hold a snapshot of the sequencer features (exposure, master gain, AOI x/y, flash
 * delay/duration) and paths (0..m-1) to a next set, a start set, the features taken part, and
 * load/save of the whole configuration as a plain text file. Sizes and capabilities come from
 * the camera table; a camera without sets answers "not supported" except for "supported" (0).
 *
 * Rules: sets, paths, the start set and the taking part of features are edited only while the
 * configuration mode is on; the sequencer mode cannot be switched on while it is (IS_INVALID_MODE).
 * SET_SAVE (10) stores the camera's current values in the selected set; FEATURE_VALUE_GET (25)
 * returns the selected feature's value in the selected set with its natural size (double for
 * exposure in ms, INT for gain and AOI offsets, IO_FLASH_PARAMS for flash), and refuses other
 * sizes. Everything is reset on open.
 * While the sequencer mode is on, each frame takes the values of the features taking part from
 * the current set (starting at the start set; a set never saved changes nothing) before it is
 * exposed, and the next frame goes on along path 0 of that set (unless its trigger source is Off).
 */
#include "sim.h"

#include <stdio.h>
#include <stdlib.h>
#include <string.h>

/* entry points of other stand-in files, used to take a snapshot of the current values */
INT is_Exposure(INT hCam, UINT cmd, void *p, UINT cb);
INT is_AOI(INT hCam, UINT cmd, void *p, UINT cb);
INT is_IO(INT hCam, UINT cmd, void *p, UINT cb);
INT is_SetHardwareGain(INT hCam, INT master, INT red, INT green, INT blue);

#define MAX_SETS 8
#define MAX_PATHS 2
enum { F_EXPOSURE = 1, F_GAIN = 2, F_AOI_X = 4, F_AOI_Y = 8, F_FLASH = 16 };

typedef struct { UINT index, next, source, activation; } seq_path;   /* IS_SEQUENCER_PATH, 16 bytes */
typedef struct { INT delay; UINT duration; } flash_params;

typedef struct {
    int saved;
    double exposure;
    INT gain, x, y;
    flash_params flash;
    seq_path path[MAX_PATHS];
} seq_set;

static struct seq_state {
    int mode, config, start, selected;
    int current;              /* set of the next frame while the sequencer runs */
    int64_t feature;          /* selected feature */
    unsigned enabled;         /* features taking part */
    seq_set set[MAX_SETS];
} st[SIM_MAX_CAMS];

static int n_sets(const sim_model *m) { return m->seq_sets < MAX_SETS ? m->seq_sets : MAX_SETS; }
static int n_paths(const sim_model *m) { return m->seq_paths < MAX_PATHS ? m->seq_paths : MAX_PATHS; }

static void seq_reset(sim_cam *cam)
{
    struct seq_state *s = &st[cam->slot];
    memset(s, 0, sizeof *s);
    s->start = s->selected = 1;
    s->feature = F_EXPOSURE;
    for (int i = 0; i < MAX_SETS; i++)
        for (int k = 0; k < MAX_PATHS; k++) s->set[i].path[k].index = (UINT)k;
}

static int get_int(void *p, UINT cb, INT *v) { if (!p) return IS_NULL_POINTER; if (cb < 4) return IS_INVALID_BUFFER_SIZE; memcpy(v, p, 4); return 0; }
static int put_int(void *p, UINT cb, INT v) { if (!p) return IS_NULL_POINTER; if (cb < 4) return IS_INVALID_BUFFER_SIZE; memcpy(p, &v, 4); return 0; }

static int path_ok(const sim_model *m, const seq_path *p)
{
    return p->index < (UINT)n_paths(m) && p->next <= (UINT)n_sets(m) &&
           (p->source & ~m->seq_trigger_sources) == 0 && p->activation == 0;
}

/* ---- configuration file (plain text) ---- */
static int save_config(sim_cam *cam, const char *path)
{
    struct seq_state *s = &st[cam->slot];
    FILE *f = fopen(path, "w");
    if (!f) return IS_FILE_WRITE_OPEN_ERROR;
    fprintf(f, "[Sequencer]\nstart %d\nfeatures %u\n", s->start, s->enabled);
    for (int i = 0; i < n_sets(cam->m); i++) {
        const seq_set *t = &s->set[i];
        if (t->saved)
            fprintf(f, "set %d %.17g %d %d %d %d %u\n", i + 1, t->exposure, t->gain, t->x, t->y, t->flash.delay, t->flash.duration);
        for (int k = 0; k < n_paths(cam->m); k++)
            fprintf(f, "path %d %u %u %u %u\n", i + 1, t->path[k].index, t->path[k].next, t->path[k].source, t->path[k].activation);
    }
    return fclose(f) ? IS_FILE_WRITE_OPEN_ERROR : IS_SUCCESS;
}

static int load_config(sim_cam *cam, const char *path)
{
    const sim_model *m = cam->m;
    FILE *f = fopen(path, "r");
    if (!f) return IS_FILE_READ_OPEN_ERROR;
    struct seq_state n = st[cam->slot];
    char line[256];
    int r = IS_SUCCESS, ok = fgets(line, sizeof line, f) && !strncmp(line, "[Sequencer]", 11);
    for (int i = 0; i < n_sets(m); i++) n.set[i].saved = 0;
    while (ok && fgets(line, sizeof line, f)) {
        int id;
        seq_set t;
        seq_path p;
        if (sscanf(line, "start %d", &id) == 1) ok = id >= 1 && id <= n_sets(m), n.start = id;
        else if (sscanf(line, "features %u", &n.enabled) == 1) ok = (n.enabled & ~m->seq_features) == 0;
        else if (sscanf(line, "set %d %lf %d %d %d %d %u", &id, &t.exposure, &t.gain, &t.x, &t.y, &t.flash.delay, &t.flash.duration) == 7) {
            if ((ok = id >= 1 && id <= n_sets(m))) {
                seq_set *d = &n.set[id - 1];
                d->saved = 1; d->exposure = t.exposure; d->gain = t.gain; d->x = t.x; d->y = t.y; d->flash = t.flash;
            }
        } else if (sscanf(line, "path %d %u %u %u %u", &id, &p.index, &p.next, &p.source, &p.activation) == 5)
            ok = id >= 1 && id <= n_sets(m) && path_ok(m, &p) && (n.set[id - 1].path[p.index] = p, 1);
        else ok = line[0] == '\n';
    }
    fclose(f);
    if (!ok) r = IS_INVALID_PARAMETER;
    else st[cam->slot] = n;
    return r;
}

/* file name: UTF-16LE, cb = its length in bytes (a NUL inside ends it too) */
static int file_cmd(sim_cam *cam, UINT cmd, void *p, UINT cb)
{
    char path[4096];
    if (!p || cb < 2) return IS_INVALID_PARAMETER;
    if (sim_utf16_to_utf8(p, cb / 2, path, sizeof path)) return IS_INVALID_PARAMETER;
    return cmd == 7 ? load_config(cam, path) : save_config(cam, path);
}

static int seq_cmd(sim_cam *cam, UINT cmd, void *p, UINT cb)
{
    const sim_model *m = cam->m;
    struct seq_state *s = &st[cam->slot];
    INT v;
    int r;
    if (cmd == 5) return put_int(p, cb, n_sets(m) > 0);
    if (!n_sets(m)) return IS_NOT_SUPPORTED;
    int editing = cmd == 10 || cmd == 11 || cmd == 15 || cmd == 22;
    if (editing && !s->config) return IS_INVALID_MODE;
    switch (cmd) {
    case 1: case 3:
        if ((r = get_int(p, cb, &v))) return r;
        if (v != 0 && v != 1) return IS_INVALID_PARAMETER;
        if (cmd == 1 && v && s->config) return IS_INVALID_MODE;
        if (cmd == 1) { if (v && !s->mode) s->current = s->start; s->mode = v; }
        else { s->config = v; if (v) s->mode = 0; }
        return 0;
    case 2: return put_int(p, cb, s->mode);
    case 4: return put_int(p, cb, s->config);
    case 6: seq_reset(cam); return 0;
    case 7: case 8: return file_cmd(cam, cmd, p, cb);
    case 10: {
        seq_set *t = &s->set[s->selected - 1];
        INT rc[4];
        double e;
        flash_params fp = {0, 0};
        if ((r = is_Exposure(cam->handle, 7, &e, 8))) return r;
        if ((r = is_AOI(cam->handle, 2, rc, sizeof rc))) return r;
        is_IO(cam->handle, 17, &fp, sizeof fp);
        t->exposure = e;
        t->gain = is_SetHardwareGain(cam->handle, 0x8000, -1, -1, -1);
        t->x = rc[0];
        t->y = rc[1];
        t->flash = fp;
        t->saved = 1;
        return 0;
    }
    case 11: case 13:
        if ((r = get_int(p, cb, &v))) return r;
        if (v < 1 || v > n_sets(m)) return IS_INVALID_PARAMETER;
        if (cmd == 11) s->start = v; else s->selected = v;
        return 0;
    case 12: return put_int(p, cb, s->start);
    case 14: return put_int(p, cb, s->selected);
    case 15: case 16: {
        seq_path q;
        if (!p) return IS_NULL_POINTER;
        if (cb < sizeof q) return IS_INVALID_BUFFER_SIZE;
        memcpy(&q, p, sizeof q);
        if (q.index >= (UINT)n_paths(m)) return IS_INVALID_PARAMETER;
        seq_path *d = &s->set[s->selected - 1].path[q.index];
        if (cmd == 16) { memcpy(p, d, sizeof *d); return 0; }
        if (!path_ok(m, &q)) return IS_INVALID_PARAMETER;
        *d = q;
        return 0;
    }
    case 17: return put_int(p, cb, n_sets(m));
    case 30: return put_int(p, cb, n_paths(m));
    case 31: return put_int(p, cb, (INT)m->seq_trigger_sources);
    case 20: case 21: case 24: {
        int64_t f;
        if (!p) return IS_NULL_POINTER;
        if (cb < 8) return IS_INVALID_BUFFER_SIZE;
        if (cmd == 21 || cmd == 24) { f = cmd == 21 ? s->feature : (int64_t)m->seq_features; memcpy(p, &f, 8); return 0; }
        memcpy(&f, p, 8);
        if (f <= 0 || (f & (f - 1)) || (f & ~(int64_t)m->seq_features)) return IS_INVALID_PARAMETER;
        s->feature = f;
        return 0;
    }
    case 22:
        if ((r = get_int(p, cb, &v))) return r;
        if (v != 0 && v != 1) return IS_INVALID_PARAMETER;
        s->enabled = v ? s->enabled | (unsigned)s->feature : s->enabled & ~(unsigned)s->feature;
        return 0;
    case 23: return put_int(p, cb, (s->enabled & (unsigned)s->feature) != 0);
    case 25: {
        const seq_set *t = &s->set[s->selected - 1];
        UINT size = s->feature == F_EXPOSURE || s->feature == F_FLASH ? 8 : 4;
        if (!p) return IS_NULL_POINTER;
        if (cb != size) return IS_INVALID_BUFFER_SIZE;
        switch (s->feature) {
        case F_EXPOSURE: memcpy(p, &t->exposure, 8); break;
        case F_GAIN: memcpy(p, &t->gain, 4); break;
        case F_AOI_X: memcpy(p, &t->x, 4); break;
        case F_AOI_Y: memcpy(p, &t->y, 4); break;
        default: memcpy(p, &t->flash, 8);
        }
        return 0;
    }
    default: return IS_INVALID_PARAMETER;
    }
}

INT is_Sequencer(INT hCam, UINT cmd, void *p, UINT cb)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    if (!cam) { SIM_UNLOCK(); return sim_err(NULL, IS_INVALID_CAMERA_HANDLE); }
    int r = seq_cmd(cam, cmd, p, cb);
    SIM_UNLOCK();
    return r ? sim_err(cam, r) : r;
}

/* pixel stage before the pattern (0) and exposure and gain (100): the set of this frame */
static void seq_stage(sim_cam *cam, sim_image *img)
{
    struct seq_state *s = &st[cam->slot];
    if (!s->mode || s->current < 1 || s->current > n_sets(cam->m)) return;
    const seq_set *t = &s->set[s->current - 1];
    if (t->saved) {
        if (s->enabled & F_EXPOSURE) is_Exposure(cam->handle, 12, (double[]){t->exposure}, 8);
        if (s->enabled & F_GAIN) is_SetHardwareGain(cam->handle, t->gain, -1, -1, -1);
        if (s->enabled & (F_AOI_X | F_AOI_Y)) {
            INT pt[2] = {s->enabled & F_AOI_X ? t->x : cam->aoi_x, s->enabled & F_AOI_Y ? t->y : cam->aoi_y};
            if (is_AOI(cam->handle, 32, pt, sizeof pt) == IS_SUCCESS) { img->x0 = cam->aoi_x; img->y0 = cam->aoi_y; }
        }
        if (s->enabled & F_FLASH) is_IO(cam->handle, 18, (void *)&t->flash, sizeof t->flash);
    }
    if (t->path[0].source && t->path[0].next) s->current = (int)t->path[0].next;
}

static void __attribute__((constructor)) sequencer_init(void)
{
    sim_on_open(seq_reset);
    sim_add_stage(-10, seq_stage);
}
