/*
 * Stand-in for the camera driver: a simulated camera, NOT the real driver.
 *
 * feat_info.c - camera status, error report mode, capture status, bus speed, used bandwidth
 * and auto exit. is_GetError, is_SetCameraID and is_GetCameraInfo are in
 * sim_core.c; device information, COM port and the network settings are in feat_gige.c.
 *
 * The error report mode is one process-wide setting (the real driver would show a message
 * box for every error when it is on; the stand-in only keeps the mode). Camera status values,
 * capture-status counters and the auto-exit flag are kept per camera from opening to closing;
 * is_ResetToDefault does not touch them.
 */
#include "feat_misc.h"

#include <string.h>

#pragma GCC diagnostic ignored "-Wunused-parameter"

#define IS_GET_STATUS 0x8000                /* is_CameraStatus / is_SetErrorReport / is_EnableAutoExit: read */

/* Defines.CameraStatus */
enum {
    CS_EXT_TRIGGER_EVENT_CNT = 0, CS_FIFO_OVR_CNT = 1, CS_SEQUENCE_CNT = 2, CS_SEQUENCE_SIZE = 4,
    CS_EXT_VREF_MODE = 18, CS_WAIT_TIMEOUT = 19, CS_TRIGGER_MISSED = 20, CS_LAST_CAPTURE_ERROR = 21,
    CS_PARAMETER_SET_1 = 22, CS_PARAMETER_SET_2 = 23, CS_STANDBY = 24, CS_STANDBY_SUPPORTED = 25,
    CS_QUEUED_IMAGE_EVENT_CNT = 26, CS_PARAMETER_EXT = 27, CS_COUNT = 28
};

/* how each status value may be written: counters only back to 0, flags 0/1, values >= 0 */
enum { W_NONE, W_RESET, W_FLAG, W_VALUE };
static const int cs_write[CS_COUNT] = {
    [CS_EXT_TRIGGER_EVENT_CNT] = W_RESET, [CS_FIFO_OVR_CNT] = W_RESET, [CS_SEQUENCE_CNT] = W_RESET,
    [CS_SEQUENCE_SIZE] = W_NONE, [CS_EXT_VREF_MODE] = W_FLAG, [CS_WAIT_TIMEOUT] = W_VALUE,
    [CS_TRIGGER_MISSED] = W_RESET, [CS_LAST_CAPTURE_ERROR] = W_RESET, [CS_PARAMETER_SET_1] = W_FLAG,
    [CS_PARAMETER_SET_2] = W_FLAG, [CS_STANDBY] = W_FLAG, [CS_STANDBY_SUPPORTED] = W_NONE,
    [CS_QUEUED_IMAGE_EVENT_CNT] = W_RESET, [CS_PARAMETER_EXT] = W_VALUE,
};
static const int cs_known[CS_COUNT] = {
    [0] = 1, [1] = 1, [2] = 1, [4] = 1, [18] = 1, [19] = 1, [20] = 1, [21] = 1, [22] = 1, [23] = 1,
    [24] = 1, [25] = 1, [26] = 1, [27] = 1,
};

static struct info_state {
    int closed;                         /* set at close: the next open hook starts afresh */
    int status[CS_COUNT];
    int auto_exit;
} st[SIM_MAX_CAMS];

static int err_report;                  /* IS_ENABLE_ERR_REP 1 / IS_DISABLE_ERR_REP 0 */

/* runs after open and on is_ResetToDefault: only a fresh open clears the state */
static void on_open(sim_cam *cam)
{
    struct info_state *s = &st[cam->slot];
    if (!s->closed) return;
    memset(s, 0, sizeof *s);
    s->status[CS_STANDBY_SUPPORTED] = 1;
}

static void on_close(sim_cam *cam) { st[cam->slot].closed = 1; }

static void __attribute__((constructor)) init(void)
{
    for (int i = 0; i < SIM_MAX_CAMS; i++) st[i].closed = 1;
    sim_on_open(on_open);
    sim_on_close(on_close);
}

/* (h, 1/0) sets the mode, (h, 0x8000) returns it; h is 0 or an open camera */
INT is_SetErrorReport(INT hCam, INT mode)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    int r;
    if (hCam != 0 && !cam) r = sim_err(NULL, IS_INVALID_CAMERA_HANDLE);
    else if (mode == IS_GET_STATUS) r = err_report;
    else if (mode != 0 && mode != 1) r = sim_err(cam, IS_INVALID_ERR_REP_MODE);
    else { err_report = mode; r = IS_SUCCESS; }
    SIM_UNLOCK();
    return r;
}

/* (h, info, 0x8000) returns the value of info; (h, info, value) writes it */
INT is_CameraStatus(INT hCam, INT info, INT value)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    int r = IS_SUCCESS;
    if (!cam) r = sim_err(NULL, IS_INVALID_CAMERA_HANDLE);
    else if (info < 0 || info >= CS_COUNT || !cs_known[info]) r = sim_err(cam, IS_INVALID_PARAMETER);
    else if (value == IS_GET_STATUS) r = st[cam->slot].status[info];
    else {
        int w = cs_write[info], ok;
        ok = w == W_RESET ? value == 0 : w == W_FLAG ? (value == 0 || value == 1) : w == W_VALUE ? value >= 0 : 0;
        if (info == CS_STANDBY && value && !st[cam->slot].status[CS_STANDBY_SUPPORTED]) r = sim_err(cam, IS_NOT_SUPPORTED);
        else if (!ok) r = sim_err(cam, IS_INVALID_PARAMETER);
        else st[cam->slot].status[info] = value;
    }
    SIM_UNLOCK();
    return r;
}

/* UEYE_CAPTURE_STATUS_INFO: INT total @0, 60 reserved, INT detail[256] @64 (1088 bytes) */
#define CAPTURE_STATUS_INFO_SIZE 1088

INT is_CaptureStatus(INT hCam, UINT cmd, void *p, UINT cb)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    int r = IS_SUCCESS;
    if (!cam) r = sim_err(NULL, IS_INVALID_CAMERA_HANDLE);
    else if (cmd == 1) {                /* RESET: the capture error counters start again */
        int *s = st[cam->slot].status;
        s[CS_FIFO_OVR_CNT] = s[CS_TRIGGER_MISSED] = s[CS_LAST_CAPTURE_ERROR] = 0;
    } else if (cmd == 2) {              /* GET */
        if (!p) r = sim_err(cam, IS_NULL_POINTER);
        else if (cb < CAPTURE_STATUS_INFO_SIZE) r = sim_err(cam, IS_INVALID_BUFFER_SIZE);
        else {
            const int *s = st[cam->slot].status;
            BYTE *b = p;
            INT total = s[CS_FIFO_OVR_CNT] + s[CS_TRIGGER_MISSED];
            memset(b, 0, CAPTURE_STATUS_INFO_SIZE);
            memcpy(b, &total, 4);
        }
    } else r = sim_err(cam, IS_INVALID_PARAMETER);
    SIM_UNLOCK();
    return r;
}

/* the camera's link speed in Mb/s (USB 2 480, USB 3 5000, Ethernet 1000) */
INT is_GetBusSpeed(INT hCam)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    int r = cam ? sim_link_mbps(cam->m) : sim_err(NULL, IS_INVALID_CAMERA_HANDLE);
    SIM_UNLOCK();
    return r;
}

/* Mb/s the camera sends while live capture runs: image size x bits per pixel x frame rate */
INT is_GetUsedBandwidth(INT hCam)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    int r;
    if (!cam) r = sim_err(NULL, IS_INVALID_CAMERA_HANDLE);
    else if (!(cam->cap_mode == SIM_CAP_LIVE && cam->cap_active)) r = 0;
    else {
        int w, h;
        sim_image_size(cam, &w, &h);
        r = (int)((double)w * h * sim_mode_bpp(cam->color_mode) * cam->fps / 1e6 + 0.5);
    }
    SIM_UNLOCK();
    return r;
}

/* (h, 1/0) sets, (h, 0x8000) returns 1/0 */
INT is_EnableAutoExit(INT hCam, INT value)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    int r;
    if (!cam) r = sim_err(NULL, IS_INVALID_CAMERA_HANDLE);
    else if (value == IS_GET_STATUS) r = st[cam->slot].auto_exit;
    else if (value != 0 && value != 1) r = sim_err(cam, IS_INVALID_PARAMETER);
    else { st[cam->slot].auto_exit = value; r = IS_SUCCESS; }
    SIM_UNLOCK();
    return r;
}
