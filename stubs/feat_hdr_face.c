/*
 * Stand-in for the camera driver: a simulated camera, NOT the real driver.
 *
 * feat_hdr_face.c - face detection and HDR knee points: is_FaceDetection 0-22,
 * is_EnableHdr, is_GetHdrMode, is_SetHdrKneepoints, is_GetHdrKneepoints, is_GetHdrKneepointInfo.
 *
 * Face detection: the simulated scene holds the faces listed in face_desc[] (sensor
 * coordinates; the camera description). While detection is enabled and not suspended, every
 * captured frame (after-fill hook) finds the faces that lie wholly inside the frame's AOI, whose
 * angle is within the search angle (when the search angle is enabled), at most "max faces" of
 * them; their positions are given relative to the frame and stamped with the frame's host time.
 * GET_NUMBER_FACES and GET_FACE_LIST report that list (layout: 32-byte header, 72-byte
 * elements).
 *
 * HDR: cameras whose description has knee points accept is_EnableHdr and up to `knees` knee
 * points (x strictly rising, x and y within the ranges). While HDR is on, a pixel stage maps
 * every grey value through the knee curve: the points (x%, y%) of full scale, joined linearly,
 * from (0, 0) to (100, 100).
 */
#include "sim.h"

#include <string.h>
#include <time.h>

/* ---- face detection ---- */
typedef struct { int x, y, w, h, angle, posture; } face;

typedef struct fdt_desc {
    int caps;                    /* FaceDetectionMode bits, 0 = not supported */
    int max_faces, max_ovl, ovl_width_def, ovl_width_max, angle_max;
    int n; face faces[4];        /* the faces in the scene */
} fdt_desc;

static const fdt_desc fdt_descs[SIM_MAX_CAMS] = {
    {   /* ID 1 */
        .caps = 1 | 2 | 16 | 32 | 64 | 128 | 256 | 512 | 1024 | 2048 | 4096 | 8192,
        .max_faces = 16, .max_ovl = 16, .ovl_width_def = 2, .ovl_width_max = 10, .angle_max = 90,
        .n = 3, .faces = { { 200, 160, 120, 150, 0, 0 }, { 640, 400, 96, 120, 30, 1 }, { 1000, 700, 140, 170, 60, 2 } },
    },
    {   /* ID 2: no face detection */
        .caps = 0,
    },
};

static struct fdt_state {
    int enabled, suspended, angle_enabled;
    UINT angle, max_ovl, ovl_width;
    int n; face found[16]; WORD stamp[7];
} fst[SIM_MAX_CAMS];

/* ---- HDR ---- */
typedef struct hdr_desc {
    int knees;                       /* supported knee points, 0 = no HDR */
    double xmin, xmax, ymin, ymax;   /* per cent of full scale */
    int ndef; double def[10][2];
} hdr_desc;

static const hdr_desc hdr_descs[SIM_MAX_CAMS] = {
    { .knees = 0 },
    { .knees = 10, .xmin = 0, .xmax = 100, .ymin = 0, .ymax = 100, .ndef = 2, .def = { { 50, 70 }, { 80, 90 } } },
};

static struct hdr_state { int enabled, n; double pts[10][2]; } hst[SIM_MAX_CAMS];

static void hf_open(sim_cam *cam)
{
    const fdt_desc *d = &fdt_descs[cam->slot];
    struct fdt_state *f = &fst[cam->slot];
    memset(f, 0, sizeof *f);
    f->max_ovl = (UINT)d->max_ovl;
    f->ovl_width = (UINT)d->ovl_width_def;
    f->angle = (UINT)d->angle_max;
    const hdr_desc *h = &hdr_descs[cam->slot];
    struct hdr_state *s = &hst[cam->slot];
    memset(s, 0, sizeof *s);
    s->n = h->ndef;
    memcpy(s->pts, h->def, sizeof s->pts);
}

static void fdt_after_fill(sim_cam *cam, sim_buf *b, const sim_image *img)
{
    const fdt_desc *d = &fdt_descs[cam->slot];
    struct fdt_state *f = &fst[cam->slot];
    if (!d->caps || !f->enabled || f->suspended) return;
    f->n = 0;
    for (int i = 0; i < d->n && f->n < d->max_faces; i++) {
        face c = d->faces[i];
        if (c.x < img->x0 || c.y < img->y0 || c.x + c.w > img->x0 + img->width || c.y + c.h > img->y0 + img->height)
            continue;
        if (f->angle_enabled && (UINT)(c.angle < 0 ? -c.angle : c.angle) > f->angle) continue;
        c.x -= img->x0;
        c.y -= img->y0;
        f->found[f->n++] = c;
    }
    struct tm tm;
    localtime_r(&b->info.wall.tv_sec, &tm);
    WORD t[7] = { (WORD)(tm.tm_year + 1900), (WORD)(tm.tm_mon + 1), (WORD)tm.tm_mday, (WORD)tm.tm_hour,
                  (WORD)tm.tm_min, (WORD)tm.tm_sec, (WORD)(b->info.wall.tv_nsec / 1000000) };
    memcpy(f->stamp, t, sizeof t);
}

/* knee curve on the 8-bit scale */
static float knee(const struct hdr_state *s, float v)
{
    double px = 0, py = 0, x = v / 255.0 * 100.0;
    for (int i = 0; i <= s->n; i++) {
        double qx = i < s->n ? s->pts[i][0] : 100, qy = i < s->n ? s->pts[i][1] : 100;
        if (x <= qx) {
            double y = qx > px ? py + (x - px) * (qy - py) / (qx - px) : qy;
            return (float)(y / 100.0 * 255.0);
        }
        px = qx; py = qy;
    }
    return v;
}

static void hdr_stage(sim_cam *cam, sim_image *img)
{
    struct hdr_state *s = &hst[cam->slot];
    if (!hdr_descs[cam->slot].knees || !s->enabled) return;
    size_t n = (size_t)img->width * img->height;
    for (size_t i = 0; i < n; i++) {
        img->r[i] = knee(s, img->r[i] < 0 ? 0 : img->r[i] > 255 ? 255 : img->r[i]);
        img->g[i] = knee(s, img->g[i] < 0 ? 0 : img->g[i] > 255 ? 255 : img->g[i]);
        img->b[i] = knee(s, img->b[i] < 0 ? 0 : img->b[i] > 255 ? 255 : img->b[i]);
    }
}

static void __attribute__((constructor)) hf_init(void)
{
    sim_on_open(hf_open);
    sim_add_after_fill(fdt_after_fill);
    sim_add_stage(150, hdr_stage);
}

/* ---- is_FaceDetection ---- */
static int put_u(void *p, UINT cb, UINT v)
{
    if (!p) return IS_NULL_POINTER;
    if (cb < 4) return IS_INVALID_PARAMETER;
    memcpy(p, &v, 4);
    return IS_SUCCESS;
}

static int get_u(const void *p, UINT cb, UINT *v)
{
    if (!p) return IS_NULL_POINTER;
    if (cb < 4) return IS_INVALID_PARAMETER;
    memcpy(v, p, 4);
    return IS_SUCCESS;
}

static int fdt_cmd(sim_cam *cam, UINT cmd, void *p, UINT cb)
{
    const fdt_desc *d = &fdt_descs[cam->slot];
    struct fdt_state *f = &fst[cam->slot];
    UINT v;
    int r;
    if (cmd == 0) return put_u(p, cb, (UINT)d->caps);
    if (!d->caps) return IS_NOT_SUPPORTED;
    switch (cmd) {
    case 1: f->enabled = 0; f->n = 0; return IS_SUCCESS;
    case 2: if (!f->enabled) f->n = 0;
        f->enabled = 1; return IS_SUCCESS;
    case 3: if ((r = get_u(p, cb, &v))) return r;
        if (v > (UINT)d->angle_max) return IS_INVALID_PARAMETER;
        f->angle = v; return IS_SUCCESS;
    case 4: return put_u(p, cb, f->angle);
    case 5: f->angle_enabled = 1; return IS_SUCCESS;
    case 6: f->angle_enabled = 0; return IS_SUCCESS;
    case 7: return put_u(p, cb, (UINT)f->angle_enabled);
    case 10: {
        if (!p) return IS_NULL_POINTER;
        if (cb < 32) return IS_INVALID_BUFFER_SIZE;
        UINT esize, cap;
        memcpy(&esize, p, 4);
        memcpy(&cap, (BYTE *)p + 8, 4);
        if (esize != 72) return IS_BAD_STRUCTURE_SIZE;
        if ((unsigned long long)cb < 32ull + 72ull * cap) return IS_INVALID_BUFFER_SIZE;
        UINT n = (UINT)f->n < cap ? (UINT)f->n : cap;
        memcpy((BYTE *)p + 4, &n, 4);
        for (UINT i = 0; i < n; i++) {
            BYTE *e = (BYTE *)p + 32 + 72 * i;
            memset(e, 0, 72);
            memcpy(e, &f->found[i], 24);
            memcpy(e + 24, f->stamp, 14);
        }
        return IS_SUCCESS;
    }
    case 11: return put_u(p, cb, (UINT)f->n);
    case 12: f->suspended = 1; return IS_SUCCESS;
    case 13: f->suspended = 0; return IS_SUCCESS;
    case 14: return put_u(p, cb, (UINT)d->max_faces);
    case 15: if ((r = get_u(p, cb, &v))) return r;
        if (v > (UINT)d->max_ovl) return IS_INVALID_PARAMETER;
        f->max_ovl = v; return IS_SUCCESS;
    case 16: return put_u(p, cb, f->max_ovl);
    case 17: if ((r = get_u(p, cb, &v))) return r;
        if (v < 1 || v > (UINT)d->ovl_width_max) return IS_INVALID_PARAMETER;
        f->ovl_width = v; return IS_SUCCESS;
    case 18: return put_u(p, cb, f->ovl_width);
    case 19: return put_u(p, cb, (UINT)f->enabled);
    case 20: return put_u(p, cb, (UINT)f->suspended);
    case 21: case 22: {
        int w, h;
        sim_image_size(cam, &w, &h);
        return put_u(p, cb, (UINT)(cmd == 21 ? w : h));
    }
    }
    return IS_INVALID_PARAMETER;
}

INT is_FaceDetection(INT hCam, UINT cmd, void *p, UINT cb)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    int r = cam ? sim_err(cam, fdt_cmd(cam, cmd, p, cb)) : sim_err(NULL, IS_INVALID_CAMERA_HANDLE);
    SIM_UNLOCK();
    return r;
}

/* ---- HDR ---- */
INT is_GetHdrMode(INT hCam, INT *mode)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    int r = IS_SUCCESS;
    if (!cam) r = sim_err(NULL, IS_INVALID_CAMERA_HANDLE);
    else if (!mode) r = sim_err(cam, IS_NULL_POINTER);
    else *mode = hdr_descs[cam->slot].knees ? 1 : 0;
    SIM_UNLOCK();
    return r;
}

INT is_EnableHdr(INT hCam, INT enable)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    int r = IS_SUCCESS;
    if (!cam) r = sim_err(NULL, IS_INVALID_CAMERA_HANDLE);
    else if (!hdr_descs[cam->slot].knees) r = sim_err(cam, IS_NOT_SUPPORTED);
    else if (enable != 0 && enable != 1) r = sim_err(cam, IS_INVALID_PARAMETER);
    else hst[cam->slot].enabled = enable;
    SIM_UNLOCK();
    return r;
}

/* {INT count; pad; then (double x, double y) x 10} = 168 bytes */
INT is_SetHdrKneepoints(INT hCam, BYTE *p, INT size)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    int r = IS_SUCCESS;
    if (!cam) { SIM_UNLOCK(); return sim_err(NULL, IS_INVALID_CAMERA_HANDLE); }
    const hdr_desc *h = &hdr_descs[cam->slot];
    INT n = 0;
    if (!h->knees) r = IS_NOT_SUPPORTED;
    else if (!p) r = IS_NULL_POINTER;
    else if (size < 8) r = IS_INVALID_PARAMETER;
    else {
        memcpy(&n, p, 4);
        if (n < 0 || n > h->knees || size < 8 + 16 * n) r = IS_INVALID_PARAMETER;
    }
    double pts[10][2];
    for (int i = 0; r == IS_SUCCESS && i < n; i++) {
        memcpy(pts[i], p + 8 + 16 * i, 16);
        if (pts[i][0] < h->xmin || pts[i][0] > h->xmax || pts[i][1] < h->ymin || pts[i][1] > h->ymax ||
            (i > 0 && pts[i][0] <= pts[i - 1][0]))
            r = IS_INVALID_PARAMETER;
    }
    if (r == IS_SUCCESS) { hst[cam->slot].n = n; memcpy(hst[cam->slot].pts, pts, 16 * (size_t)n); }
    r = sim_err(cam, r);
    SIM_UNLOCK();
    return r;
}

INT is_GetHdrKneepoints(INT hCam, BYTE *p, INT size)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    int r = IS_SUCCESS;
    if (!cam) { SIM_UNLOCK(); return sim_err(NULL, IS_INVALID_CAMERA_HANDLE); }
    struct hdr_state *s = &hst[cam->slot];
    if (!hdr_descs[cam->slot].knees) r = IS_NOT_SUPPORTED;
    else if (!p) r = IS_NULL_POINTER;
    else if (size < 8 + 16 * s->n) r = IS_INVALID_PARAMETER;
    else {
        memset(p, 0, 8 + 16 * (size_t)s->n);
        memcpy(p, &s->n, 4);
        memcpy(p + 8, s->pts, 16 * (size_t)s->n);
    }
    r = sim_err(cam, r);
    SIM_UNLOCK();
    return r;
}

/* {INT supported; INT used; double xmin, xmax, ymin, ymax; (double x, double y) x 10 defaults} = 200
 * bytes; the wrapper passes 240 */
INT is_GetHdrKneepointInfo(INT hCam, BYTE *p, INT size)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    int r = IS_SUCCESS;
    if (!cam) { SIM_UNLOCK(); return sim_err(NULL, IS_INVALID_CAMERA_HANDLE); }
    const hdr_desc *h = &hdr_descs[cam->slot];
    if (!h->knees) r = IS_NOT_SUPPORTED;
    else if (!p) r = IS_NULL_POINTER;
    else if (size < 200) r = IS_INVALID_PARAMETER;
    else {
        memset(p, 0, 200);
        memcpy(p, &h->knees, 4);
        memcpy(p + 4, &hst[cam->slot].n, 4);
        double rg[4] = { h->xmin, h->xmax, h->ymin, h->ymax };
        memcpy(p + 8, rg, 32);
        memcpy(p + 40, h->def, 16 * (size_t)h->ndef);
    }
    r = sim_err(cam, r);
    SIM_UNLOCK();
    return r;
}
