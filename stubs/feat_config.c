/*
 * Stand-in for the camera driver: a simulated camera, NOT the real driver.
 *
 * feat_config.c - driver-wide configuration (is_Configuration: CPU idle states, OpenMP,
 * initial parameter set, IPO, trusted pairing, image-memory compatibility mode, TCP/IP setup),
 * the camera-memory mode of a device that is not open (is_DeviceFeature 90/91/92/102 on
 * devId | 0x8000) and USB power delivery (is_PowerDelivery 1-4).
 *
 * The driver-wide settings only live in this process; nothing on the host is changed (the CPU
 * idle states are not really switched: while a camera is open, the states chosen with
 * "disable on open" read as disabled).
 */
#include "feat_misc.h"

#include <string.h>
#include <unistd.h>

#pragma GCC diagnostic ignored "-Wunused-parameter"

/* ================= is_Configuration ================= */

enum {
    CAP_CPU_IDLE = 1, CAP_OPEN_MP = 2, CAP_INITIAL_PARAMETERSET = 4, CAP_IPO = 8, CAP_TRUSTED_PAIRING = 16
};
#define IDLE_STATES_ALL 3                  /* AC 1 | DC 2 */

static struct {
    UINT idle_disable_on_open;
    UINT open_mp;
    UINT initial_parameterset;             /* 0 none, 1, 2 */
    UINT ipo;
    UINT trusted_pairing;
    UINT mem_compat;
    int tcpip_updates;
} cfg;

/* OpenMP is on by default when the host has more than one processor */
static UINT open_mp_default(void) { return sysconf(_SC_NPROCESSORS_ONLN) > 1 ? 1 : 0; }
#define TRUSTED_PAIRING_DEFAULT 0
#define MEM_COMPAT_DEFAULT 0

static void __attribute__((constructor)) init_cfg(void)
{
    cfg.open_mp = open_mp_default();
    cfg.trusted_pairing = TRUSTED_PAIRING_DEFAULT;
    cfg.mem_compat = MEM_COMPAT_DEFAULT;
}

static int any_camera_open(void)
{
    for (int i = 0; i < SIM_MAX_CAMS; i++) if (sim_cams[i].open) return 1;
    return 0;
}

static int set_flag(UINT *dst, const void *p, UINT max)
{
    UINT v;
    memcpy(&v, p, 4);
    if (v > max) return IS_INVALID_PARAMETER;
    *dst = v;
    return IS_SUCCESS;
}

INT is_Configuration(UINT cmd, void *p, UINT cb)
{
    SIM_LOCK();
    int r = IS_SUCCESS;
    UINT v;
    if (cmd != 22 && (!p || cb < 4)) r = IS_INVALID_PARAMETER;
    else switch (cmd) {
    case 1: v = CAP_CPU_IDLE | CAP_OPEN_MP | CAP_INITIAL_PARAMETERSET | CAP_IPO | CAP_TRUSTED_PAIRING; memcpy(p, &v, 4); break;
    case 2: v = IDLE_STATES_ALL & ~(any_camera_open() ? cfg.idle_disable_on_open : 0); memcpy(p, &v, 4); break;
    case 4: r = set_flag(&cfg.idle_disable_on_open, p, IDLE_STATES_ALL); break;
    case 5: memcpy(p, &cfg.idle_disable_on_open, 4); break;
    case 6: memcpy(p, &cfg.open_mp, 4); break;
    case 7: r = set_flag(&cfg.open_mp, p, 1); break;
    case 8: v = open_mp_default(); memcpy(p, &v, 4); break;
    case 9: r = set_flag(&cfg.initial_parameterset, p, 2); break;
    case 10: memcpy(p, &cfg.initial_parameterset, 4); break;
    case 13: memcpy(p, &cfg.ipo, 4); break;
    case 14: r = set_flag(&cfg.ipo, p, 1); break;
    case 15: r = set_flag(&cfg.trusted_pairing, p, 1); break;
    case 16: memcpy(p, &cfg.trusted_pairing, 4); break;
    case 17: v = TRUSTED_PAIRING_DEFAULT; memcpy(p, &v, 4); break;
    case 19: r = set_flag(&cfg.mem_compat, p, 1); break;
    case 20: memcpy(p, &cfg.mem_compat, 4); break;
    case 21: v = MEM_COMPAT_DEFAULT; memcpy(p, &v, 4); break;
    case 22: cfg.tcpip_updates++; break;   /* re-reads the (simulated) adapter setup: nothing changes */
    default: r = IS_INVALID_PARAMETER;
    }
    SIM_UNLOCK();
    return sim_err(NULL, r);
}

/* ================= memory mode of a device that is not open ================= */

/* a device setting: it stays while the process runs, whether the camera is opened or not;
 * an open camera reads and sets the same value (feat_device.c, commands 90/91) */
UINT sim_device_memory_mode[SIM_MAX_CAMS];
#define MEMORY_MODE_DEFAULT 0

static int memory_mode_cmd(sim_cam *cam, int hCam, UINT cmd, void *p, UINT cb)
{
    if (!(hCam & 0x8000) || (cmd != 90 && cmd != 91 && cmd != 92 && cmd != 102)) return SIM_PASS;
    int slot = sim_model_slot(hCam);
    if (slot < 0) return IS_INVALID_DEVICE_ID;
    if (!p || cb < 4) return IS_INVALID_PARAMETER;
    UINT supported = sim_models[slot].image_mem_mb > 0 ? 1 : 0, v;
    switch (cmd) {
    case 102: memcpy(p, &supported, 4); return IS_SUCCESS;
    case 90: memcpy(p, &sim_device_memory_mode[slot], 4); return IS_SUCCESS;
    case 92: v = MEMORY_MODE_DEFAULT; memcpy(p, &v, 4); return IS_SUCCESS;
    default:
        memcpy(&v, p, 4);
        if (v > 1) return IS_INVALID_PARAMETER;
        if (v && !supported) return IS_NOT_SUPPORTED;
        sim_device_memory_mode[slot] = v;
        return IS_SUCCESS;
    }
}

/* ================= USB power delivery ================= */

static UINT pd_profile[SIM_MAX_CAMS];

/* the camera starts on the lowest profile it supports */
static void pd_open(sim_cam *cam)
{
    UINT s = cam->m->pd_profiles;
    pd_profile[cam->slot] = s & (~s + 1);
}

INT is_PowerDelivery(INT hCam, UINT cmd, void *p, UINT cb)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    int r = IS_SUCCESS;
    UINT sup = cam ? cam->m->pd_profiles : 0, v;
    if (!cam) r = IS_INVALID_CAMERA_HANDLE;
    else if (!p) r = IS_NULL_POINTER;
    else if (cb < 4) r = IS_INVALID_PARAMETER;
    else if (!sup && cmd >= 2 && cmd <= 4) r = IS_NOT_SUPPORTED;
    else switch (cmd) {
    case 1: v = sup ? 1 : 0; memcpy(p, &v, 4); break;
    case 2: memcpy(p, &pd_profile[cam->slot], 4); break;
    case 3: memcpy(p, &sup, 4); break;
    case 4:
        memcpy(&v, p, 4);
        if (v == 0 || (v & (v - 1)) || !(v & sup)) r = IS_INVALID_PARAMETER;   /* one supported profile */
        else pd_profile[cam->slot] = v;
        break;
    default: r = IS_INVALID_PARAMETER;
    }
    SIM_UNLOCK();
    return sim_err(cam, r);
}

static void __attribute__((constructor)) init(void)
{
    sim_add_cmd("is_DeviceFeature", memory_mode_cmd);
    sim_on_open(pd_open);
}
