/*
 * Stand-in for the camera driver: a simulated camera, NOT the real driver.
 *
 * feat_display.c - the window-side calls: display mode and position, rendering an
 * image memory into a window, the DirectRenderer and window messages. No renderer and no
 * window system is rebuilt here: the stand-in checks the arguments, keeps every setting so
 * that the gets read it back, counts what it was asked to render or show, and draws nothing;
 * no window message is ever posted. Window handles are only stored.
 *
 * Display modes: DIB 1 and OpenGL 8 are accepted (with the Mono 0x800 / Bayer 0x1000 flags for
 * OpenGL); Direct3D 4 is a Windows interface and is not supported on this host.
 */
#include "feat_misc.h"

#include <string.h>

#pragma GCC diagnostic ignored "-Wunused-parameter"

enum { DM_DIB = 1, DM_DIRECT3D = 4, DM_OPENGL = 8, DM_MONO = 0x800, DM_BAYER = 0x1000, DM_GET = 0x8000 };

/* Defines.DisplayRenderMode bits */
#define RENDER_MODES (1 | 2 | 4 | 16 | 32 | 64 | 128 | 256 | 512 | 1024 | 2048 | 4096 | 8192)

static struct display_state {
    int mode;
    int x, y;
    unsigned long renders;              /* is_RenderBitmap calls that rendered */
    int last_rendered;                  /* memory ID */
    /* DirectRenderer */
    int hwnd;
    int scaling, image_scaling;
    int vsync;                          /* 0 auto, 1 off, 2 user sync */
    UINT user_sync;
    int steal_format;
    unsigned long steals, updates;
    /* window messages: the window handle per message (0 = off) */
    int msg_hwnd[19];
} st[SIM_MAX_CAMS];

static int device_msg_hwnd[3];          /* handle 0: 0x1000 removed, 0x1001 removal, 0x1002 new device */

static void on_open(sim_cam *cam)
{
    struct display_state *s = &st[cam->slot];
    memset(s, 0, sizeof *s);
    s->mode = DM_DIB;
    s->steal_format = cam->color_mode;
}

static void __attribute__((constructor)) init(void) { sim_on_open(on_open); }

static int mode_supported(int mode)
{
    int base = mode & ~(DM_MONO | DM_BAYER);
    if (base == DM_DIB) return mode == DM_DIB;
    return base == DM_OPENGL;
}

INT is_SetDisplayMode(INT hCam, INT mode)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    int r = IS_SUCCESS;
    if (!cam) r = sim_err(NULL, IS_INVALID_CAMERA_HANDLE);
    else if (mode == DM_GET) r = st[cam->slot].mode;
    else if ((mode & ~(DM_MONO | DM_BAYER)) == DM_DIRECT3D) r = sim_err(cam, IS_NOT_SUPPORTED);
    else if (!mode_supported(mode)) r = sim_err(cam, IS_INVALID_MODE);
    else st[cam->slot].mode = mode;
    SIM_UNLOCK();
    return r;
}

INT is_SetDisplayPos(INT hCam, INT x, INT y)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    int r = IS_SUCCESS;
    if (!cam) r = sim_err(NULL, IS_INVALID_CAMERA_HANDLE);
    else { st[cam->slot].x = x; st[cam->slot].y = y; }
    SIM_UNLOCK();
    return r;
}

/* renders image memory memId into window hWnd: checks the memory and the mode, counts */
INT is_RenderBitmap(INT hCam, INT memId, INT hWnd, INT mode)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    int r = IS_SUCCESS;
    if (!cam) r = sim_err(NULL, IS_INVALID_CAMERA_HANDLE);
    else if (memId <= 0 || !sim_buf_find(cam, NULL, memId)) r = sim_err(cam, IS_INVALID_MEMORY_POINTER);
    else if (mode == 0 || (mode & ~RENDER_MODES)) r = sim_err(cam, IS_INVALID_MODE);
    else { st[cam->slot].renders++; st[cam->slot].last_rendered = memId; }
    SIM_UNLOCK();
    return r;
}

/* ================= DirectRenderer ================= */

static int dr_cmd(sim_cam *cam, UINT cmd, void *p, UINT cb)
{
    struct display_state *s = &st[cam->slot];
    int v;
    switch (cmd) {
    case 11: s->scaling = 1; return IS_SUCCESS;
    case 12: s->scaling = 0; return IS_SUCCESS;
    case 25: s->image_scaling = 1; return IS_SUCCESS;
    case 17: s->vsync = 1; return IS_SUCCESS;
    case 18: s->vsync = 0; return IS_SUCCESS;
    case 1002: s->updates++; return IS_SUCCESS;   /* show the current buffer: nothing is drawn */
    }
    if (!p || cb < 4) return IS_INVALID_PARAMETER;
    memcpy(&v, p, 4);
    switch (cmd) {
    case 10: s->hwnd = v; return IS_SUCCESS;      /* a pointer-sized handle: its low 4 bytes */
    case 19: {
        int w, h;
        sim_image_size(cam, &w, &h);
        if ((UINT)v >= (UINT)h) return IS_INVALID_PARAMETER;
        s->user_sync = (UINT)v;
        s->vsync = 2;
        return IS_SUCCESS;
    }
    case 20: {                                    /* UINT[2] {min, max}: a line of the image */
        if (cb < 8) return IS_INVALID_PARAMETER;
        int w, h;
        sim_image_size(cam, &w, &h);
        UINT range[2] = {0, (UINT)(h - 1)};
        memcpy(p, range, 8);
        return IS_SUCCESS;
    }
    case 22:                                      /* copy the next displayed frame: counted only */
        s->steals++;
        return IS_SUCCESS;
    case 23:
        if (!sim_mode_bpp(v)) return IS_INVALID_COLOR_FORMAT;
        s->steal_format = v;
        return IS_SUCCESS;
    case 24: memcpy(p, &s->steal_format, 4); return IS_SUCCESS;
    case 30: return mode_supported(v) && v != DM_DIB ? IS_SUCCESS : IS_NOT_SUPPORTED;
    }
    return IS_INVALID_PARAMETER;
}

INT is_DirectRenderer(INT hCam, UINT cmd, void *p, UINT cb)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    int r = cam ? dr_cmd(cam, cmd, p, cb) : IS_INVALID_CAMERA_HANDLE;
    SIM_UNLOCK();
    return sim_err(cam, r);
}

/* ================= window messages ================= */

/* Defines.Message values that a camera can send: 0-4, 9, 10, 12-18 */
static int camera_msg(int which) { return (which >= 0 && which <= 4) || which == 9 || which == 10 || (which >= 12 && which <= 18); }

INT is_EnableMessage(INT hCam, INT which, INT hWnd)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    int r = IS_SUCCESS;
    if (which >= 0x1000 && which <= 0x1002) device_msg_hwnd[which - 0x1000] = hWnd;   /* driver-wide */
    else if (!cam) r = IS_INVALID_CAMERA_HANDLE;
    else if (!camera_msg(which)) r = IS_INVALID_PARAMETER;
    else st[cam->slot].msg_hwnd[which] = hWnd;
    SIM_UNLOCK();
    return sim_err(cam, r);
}
