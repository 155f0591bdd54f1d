/*
 * Stand-in for the camera driver: a simulated camera, NOT the real driver.
 *
 * feat_gige.c - device information without opening (is_DeviceInfo), the COM port of a
 * network camera, the host adapter's packet filter, starter-firmware upload durations, boot
 * boost, multicast and the network transfer settings (is_Transfer 0, 1000-3005).
 *
 * No network is used. The simulated Ethernet camera's address comes from its description
 * (sim_models[] in sim_core.c, on 127.0.0.x); the simulated host adapter it is connected to
 * takes host number 1 of the same /24 and the automatic-configuration range .2-.254 of it,
 * so every address the stand-in reports is on 127.0.0.x. Multicast addresses a caller sets are
 * only stored and read back.
 */
#include "feat_misc.h"

#include <arpa/inet.h>
#include <math.h>
#include <stdio.h>
#include <string.h>

#pragma GCC diagnostic ignored "-Wunused-parameter"

#define DEVINFO_CMD 0x02010001u            /* the only command of is_DeviceInfo */
#define DEVINFO_SIZE 640
#define ADAPTER_ID 1                       /* the one simulated host adapter */
#define COMPORT_BASE 100                   /* a network camera's COM port = base + its COM offset */
#define STARTER_FW_BYTES (512u * 1024u)    /* size of a starter-firmware image */
#define FLASH_BYTES_PER_S (64u * 1024u)    /* the camera programs its flash at this rate */
#define DRIVER_STARTER_FW_MIN 0x01000000u  /* starter-firmware versions this driver accepts: 1.0 ... */
#define DRIVER_STARTER_FW_MAX 0x03000000u  /* ... 3.0 */

/* ---- host adapter ---- */
static int packet_filter;                  /* Defines.PacketFilter of the adapter */

static const BYTE adapter_mac[6] = {0x02, 0x00, 0x00, 0x00, 0x00, 0x01};   /* locally administered */

/* the Ethernet camera's address (network order) from the description */
static int cam_ip(const sim_model *m, BYTE ip[4])
{
    memset(ip, 0, 4);
    return m->ip && inet_pton(AF_INET, m->ip, ip) == 1;
}

/* the adapter: host .1 of the camera's /24 */
static void adapter_ip(const BYTE cam[4], BYTE ip[4]) { memcpy(ip, cam, 3); ip[3] = 1; }

/* "V<major>.<minor>" -> major<<24 | minor<<16 */
static UINT packed_version(const char *v)
{
    unsigned ma = 0, mi = 0;
    if (v && (*v == 'V' || *v == 'v')) v++;
    if (!v || sscanf(v, "%u.%u", &ma, &mi) < 1) return 0;
    return (ma & 0x7f) << 24 | (mi & 0xff) << 16;
}

/* device ID | 0x8000 (or a camera ID) -> the camera, NULL if no such camera is present */
static sim_cam *cam_of_id(int id)
{
    int slot = sim_model_slot(id);
    return slot < 0 ? NULL : &sim_cams[slot];
}

/* ---- boot boost (process-wide list of camera IDs) ---- */
static int bb_enabled;
static BYTE bb_ids[255];
static UINT bb_count;

int sim_bootboost_active(int camera_id)
{
    if (!bb_enabled) return 0;
    for (UINT i = 0; i < bb_count; i++) if (bb_ids[i] == camera_id) return 1;
    return 0;
}

/* ================= device information ================= */

static void put16(BYTE *b, int off, unsigned v) { b[off] = v & 0xff; b[off + 1] = (v >> 8) & 0xff; }
static void put32(BYTE *b, int off, UINT v) { memcpy(b + off, &v, 4); }

static void fill_device_info(sim_cam *cam, BYTE *b)
{
    const sim_model *m = cam->m;
    memset(b, 0, DEVINFO_SIZE);
    /* heartbeat */
    strncpy((char *)b, m->serial, 11);
    b[12] = (BYTE)m->board_type;
    b[13] = (BYTE)cam->camera_id;
    put16(b, 14, (unsigned)m->sensor_id);
    put16(b, 16, (unsigned)m->image_mem_mb);
    put32(b, 24, packed_version(m->version));
    put16(b, 36, (unsigned)lround(sim_temperature(cam)));        /* whole degrees */
    put16(b, 38, (unsigned)sim_link_mbps(m));
    /* device control */
    put32(b, 248, (UINT)m->device_id);
    UINT control = 0x1 /* available */ | 0x2 /* accessible */ | 0x20 /* compatible */ | 0x80 /* setup ok */ | 0x08000000 /* initialized */;
    if (cam->open) control |= 0x4000 /* opened */;
    BYTE ip[4];
    if (sim_is_eth(m) && cam_ip(m, ip)) {
        BYTE aip[4], mask[4] = {255, 255, 255, 0}, begin[4], end[4];
        adapter_ip(ip, aip);
        memcpy(begin, ip, 3); begin[3] = 2;
        memcpy(end, ip, 3); end[3] = 254;
        put32(b, 20, packed_version(m->version));                 /* starter firmware */
        put32(b, 28, 0x1 /* ready */ | (cam->open ? 0x400 /* paired */ : 0x100 /* unpaired */));
        memcpy(b + 40, m->mac, 6);
        put16(b, 46, (unsigned)m->device_id);                      /* COM port offset */
        memcpy(b + 48, ip, 4); memcpy(b + 52, mask, 4);           /* persistent */
        memcpy(b + 60, ip, 4); memcpy(b + 64, mask, 4);           /* current */
        if (cam->open) { memcpy(b + 72, adapter_mac, 6); memcpy(b + 80, aip, 4); }
        memcpy(b + 84, begin, 4); memcpy(b + 88, end, 4);
        if (cam->open) control |= 0x1000 /* paired */;
        if (sim_bootboost_active(cam->camera_id)) control |= 0x01000000 /* boot boost enabled */;
        /* adapter */
        UINT known = 0, paired = 0;
        for (int i = 0; i < SIM_MAX_CAMS; i++)
            if (sim_cams[i].present && sim_is_eth(sim_cams[i].m)) { known++; paired += sim_cams[i].open ? 1 : 0; }
        put32(b, 400, ADAPTER_ID);
        memcpy(b + 408, aip, 4); memcpy(b + 412, mask, 4);
        memcpy(b + 420, adapter_mac, 6);
        memcpy(b + 432, begin, 4); memcpy(b + 436, end, 4);
        b[444] = 1;                                                /* auto-config range valid */
        put32(b, 448, known);
        put32(b, 452, paired);
        put16(b, 456, (unsigned)packet_filter);
        put32(b, 560, DRIVER_STARTER_FW_MIN);
        put32(b, 564, DRIVER_STARTER_FW_MAX);
    }
    put32(b, 252, control);
}

/* is_DeviceInfo(devId | 0x8000, 0x02010001, BYTE[640], 640): no open camera needed */
INT is_DeviceInfo(INT hCam, UINT cmd, void *p, UINT cb)
{
    SIM_LOCK();
    sim_cam *cam = (hCam & 0x8000) ? cam_of_id(hCam) : sim_cam_get(hCam);
    sim_cam *open = sim_cam_get(hCam);
    int r = IS_SUCCESS;
    if (!cam) r = (hCam & 0x8000) ? IS_INVALID_DEVICE_ID : IS_INVALID_CAMERA_HANDLE;
    else if (cmd != DEVINFO_CMD) r = IS_INVALID_PARAMETER;
    else if (!p) r = IS_NULL_POINTER;
    else if (cb < DEVINFO_SIZE) r = IS_INVALID_BUFFER_SIZE;
    else fill_device_info(cam, p);
    SIM_UNLOCK();
    return sim_err(open, r);
}

/* the COM port of a network camera: base + the COM offset of its device information */
INT is_GetComportNumber(INT hCam, UINT *num)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    int r = IS_SUCCESS;
    if (!cam) r = sim_err(NULL, IS_INVALID_CAMERA_HANDLE);
    else if (!num) r = sim_err(cam, IS_NULL_POINTER);
    else if (!sim_is_eth(cam->m)) r = sim_err(cam, IS_NOT_SUPPORTED);
    else *num = (UINT)(COMPORT_BASE + cam->m->device_id);
    SIM_UNLOCK();
    return r;
}

/* ================= adapter settings ================= */

/* first argument: the adapter ID (device information @400) */
INT is_SetPacketFilter(INT adapterId, UINT filter)
{
    SIM_LOCK();
    int r = IS_SUCCESS;
    if (adapterId != ADAPTER_ID) r = IS_INVALID_PARAMETER;
    else if (filter > 2) r = IS_INVALID_PARAMETER;
    else packet_filter = (int)filter;
    SIM_UNLOCK();
    return sim_err(NULL, r);
}

/* seconds a starter-firmware upload takes: send the image over the link, then program it.
 * Modes: 1 = camera of the SE family, 2 = CP family (first argument a camera ID),
 * 4 = any network camera (first argument device ID | 0x8000). */
INT is_GetDuration(INT id, UINT mode, INT *time)
{
    SIM_LOCK();
    sim_cam *cam = cam_of_id(id);
    int r = IS_SUCCESS;
    if (!cam) r = IS_INVALID_DEVICE_ID;
    else if (!time) r = IS_NULL_POINTER;
    else if (mode != 1 && mode != 2 && mode != 4) r = IS_INVALID_PARAMETER;
    else {
        int bt = cam->m->board_type;
        int fits = mode == 4 ? sim_is_eth(cam->m)
                 : mode == 1 ? (bt == 129 || bt == 139)            /* Eth_SE, Eth_SE_R4 */
                 : (bt == 132 || bt == 140);                       /* Eth_CP, Eth_CP_R2 */
        if (!fits) r = IS_INVALID_CAMERA_TYPE;
        else {
            double s = STARTER_FW_BYTES * 8.0 / (sim_link_mbps(cam->m) * 1e6) + (double)STARTER_FW_BYTES / FLASH_BYTES_PER_S;
            *time = (INT)(s + 0.999);
        }
    }
    SIM_UNLOCK();
    return sim_err(NULL, r);
}

/* ================= boot boost (handle 0) ================= */

enum {
    BB_ENABLE = 0x00010001, BB_DISABLE = 0x00010011, BB_ENABLE_AND_WAIT = 0x00010101,
    BB_DISABLE_AND_WAIT = 0x00010111, BB_WAIT = 0x00010100, BB_GET_ENABLED = 0x20010021,
    BB_ADD_ID = 0x10100001, BB_REMOVE_ID = 0x10100011, BB_SET_IDLIST = 0x10100005,
    BB_GET_IDLIST_SIZE = 0x20100022, BB_GET_IDLIST = 0x30100021, BB_CLEAR_IDLIST = 0x00100015
};
#define BB_DEFAULT_WAIT_MS 10000

/* every listed camera is present: a boosted camera is up as soon as it is plugged in */
static int bb_all_up(void)
{
    for (UINT i = 0; i < bb_count; i++) if (sim_model_slot(bb_ids[i]) < 0) return 0;
    return 1;
}

static int bb_wait(const void *p, UINT cb)
{
    UINT ms = BB_DEFAULT_WAIT_MS;
    if (p && cb >= 4) memcpy(&ms, p, 4);
    if (!bb_enabled) return IS_SUCCESS;
    struct timespec dl = sim_deadline((long)ms);
    while (!bb_all_up())
        if (sim_wait_until(&dl) != 0 && !bb_all_up()) return IS_TIMED_OUT;
    return IS_SUCCESS;
}

static int bb_valid_id(UINT id) { return id >= 1 && id <= 254; }

INT is_BootBoost(INT hCam, UINT cmd, void *p, UINT cb)
{
    SIM_LOCK();
    int r = IS_SUCCESS;
    BYTE *b = p;
    if (hCam != 0) r = IS_INVALID_CAMERA_HANDLE;
    else switch (cmd) {
    case BB_ENABLE: bb_enabled = 1; break;
    case BB_DISABLE: bb_enabled = 0; break;
    case BB_ENABLE_AND_WAIT: bb_enabled = 1; r = bb_wait(p, cb); break;
    case BB_DISABLE_AND_WAIT: bb_enabled = 0; break;
    case BB_WAIT: r = bb_wait(p, cb); break;
    case BB_GET_ENABLED:
        if (!p || cb < 4) r = IS_INVALID_PARAMETER; else { INT v = bb_enabled; memcpy(p, &v, 4); }
        break;
    case BB_ADD_ID:
    case BB_REMOVE_ID: {
        if (!p || cb < 1 || !bb_valid_id(b[0])) { r = IS_INVALID_PARAMETER; break; }
        UINT i = 0;
        while (i < bb_count && bb_ids[i] != b[0]) i++;
        if (cmd == BB_ADD_ID) { if (i == bb_count) bb_ids[bb_count++] = b[0]; }
        else if (i == bb_count) r = IS_INVALID_PARAMETER;
        else { memmove(bb_ids + i, bb_ids + i + 1, bb_count - i - 1); bb_count--; }
        break;
    }
    case BB_SET_IDLIST: {
        UINT n;
        if (!p || cb < 4) { r = IS_INVALID_PARAMETER; break; }
        memcpy(&n, p, 4);
        if (n > sizeof bb_ids || cb < 4 + n) { r = IS_INVALID_BUFFER_SIZE; break; }
        for (UINT i = 0; i < n; i++) if (!bb_valid_id(b[4 + i])) r = IS_INVALID_PARAMETER;
        if (r) break;
        bb_count = 0;
        for (UINT i = 0; i < n; i++) {          /* duplicates are kept once */
            UINT j = 0;
            while (j < bb_count && bb_ids[j] != b[4 + i]) j++;
            if (j == bb_count) bb_ids[bb_count++] = b[4 + i];
        }
        break;
    }
    case BB_GET_IDLIST_SIZE:
        if (!p || cb < 4) r = IS_INVALID_PARAMETER; else memcpy(p, &bb_count, 4);
        break;
    case BB_GET_IDLIST: {                       /* UINT capacity in / count out, then one byte per ID */
        UINT cap;
        if (!p || cb < 4) { r = IS_INVALID_PARAMETER; break; }
        memcpy(&cap, p, 4);
        if (cap > cb - 4) cap = cb - 4;
        if (cap < bb_count) { r = IS_INVALID_BUFFER_SIZE; break; }
        memcpy(p, &bb_count, 4);
        memcpy(b + 4, bb_ids, bb_count);
        break;
    }
    case BB_CLEAR_IDLIST: bb_count = 0; break;
    default: r = IS_INVALID_PARAMETER;
    }
    SIM_UNLOCK();
    return sim_err(NULL, r);
}

/* ================= multicast ================= */

/* IS_PMC_READONLYDEVICEDESCRIPTOR, 16 bytes */
typedef struct { BYTE ip_camera[4], ip_multicast[4]; INT camera_id; UINT error_mode; } pmc_desc;
#define PMC_MAX 16

static struct {
    int initialized;
    UINT system_enable;
    pmc_desc dev[PMC_MAX], stored[PMC_MAX];
    int n, n_stored;
} pmc;

static struct { UINT enabled; BYTE addr[4]; } amc[SIM_MAX_CAMS];    /* per camera */

static int multicast_device(int devId, UINT cmd, void *p, UINT cb)
{
    sim_cam *cam = cam_of_id(devId);
    if (!(devId & 0x8000) || !cam) return IS_INVALID_DEVICE_ID;
    if (!p || cb < 4) return IS_INVALID_PARAMETER;
    UINT supported = sim_is_eth(cam->m) ? 0x1 /* device */ | 0x2 /* firmware */ : 0;
    if (cmd == 0x1014) { memcpy(p, &supported, 4); return IS_SUCCESS; }
    if (!supported) return IS_NOT_SUPPORTED;
    switch (cmd) {
    case 0x1010: memcpy(amc[cam->slot].addr, p, 4); return IS_SUCCESS;
    case 0x1011: memcpy(p, amc[cam->slot].addr, 4); return IS_SUCCESS;
    case 0x1012: {
        UINT v;
        memcpy(&v, p, 4);
        if (v > 1) return IS_INVALID_PARAMETER;
        amc[cam->slot].enabled = v;
        return IS_SUCCESS;
    }
    case 0x1013: memcpy(p, &amc[cam->slot].enabled, 4); return IS_SUCCESS;
    }
    return IS_INVALID_PARAMETER;
}

static int multicast_passive(UINT cmd, void *p, UINT cb)
{
    if (cmd == 0x2001) { pmc.initialized = 1; return IS_SUCCESS; }
    if (!pmc.initialized) return IS_NO_SUCCESS;
    switch (cmd) {
    case 0x2002: pmc.initialized = 0; pmc.n = 0; return IS_SUCCESS;
    case 0x2003:
    case 0x2004: {
        if (!p || cb < sizeof(pmc_desc)) return IS_INVALID_PARAMETER;
        pmc_desc d;
        memcpy(&d, p, sizeof d);
        int i = 0;
        while (i < pmc.n && memcmp(pmc.dev[i].ip_camera, d.ip_camera, 4) != 0) i++;
        if (cmd == 0x2004) {
            if (i == pmc.n) return IS_INVALID_PARAMETER;
            memmove(pmc.dev + i, pmc.dev + i + 1, (size_t)(pmc.n - i - 1) * sizeof d);
            pmc.n--;
            return IS_SUCCESS;
        }
        if (d.error_mode < 1 || d.error_mode > 4 || !memcmp(d.ip_camera, "\0\0\0\0", 4)) return IS_INVALID_PARAMETER;
        if (i == pmc.n && pmc.n == PMC_MAX) return IS_OUT_OF_MEMORY;
        pmc.dev[i] = d;                      /* a known camera address is replaced */
        if (i == pmc.n) pmc.n++;
        return IS_SUCCESS;
    }
    case 0x2005: memcpy(pmc.stored, pmc.dev, sizeof pmc.dev); pmc.n_stored = pmc.n; return IS_SUCCESS;
    case 0x2006: memcpy(pmc.dev, pmc.stored, sizeof pmc.dev); pmc.n = pmc.n_stored; return IS_SUCCESS;
    case 0x2007: {
        UINT v;
        if (!p || cb < 4) return IS_INVALID_PARAMETER;
        memcpy(&v, p, 4);
        if (v > 1) return IS_INVALID_PARAMETER;
        pmc.system_enable = v;
        return IS_SUCCESS;
    }
    case 0x2008: if (!p || cb < 4) return IS_INVALID_PARAMETER; memcpy(p, &pmc.system_enable, 4); return IS_SUCCESS;
    case 0x2009: pmc.n = 0; return IS_SUCCESS;
    }
    return IS_INVALID_PARAMETER;
}

/* 0x1010-0x1014 with devId | 0x8000 (no open camera); 0x2001-0x2009 with handle 0 */
INT is_Multicast(INT hCam, UINT cmd, void *p, UINT cb)
{
    SIM_LOCK();
    int r;
    if ((cmd & 0x3000) == 0x1000) r = multicast_device(hCam, cmd, p, cb);
    else if ((cmd & 0x3000) == 0x2000) r = hCam == 0 ? multicast_passive(cmd, p, cb) : IS_INVALID_CAMERA_HANDLE;
    else r = IS_INVALID_PARAMETER;
    SIM_UNLOCK();
    return sim_err(NULL, r);
}

/* ================= is_Transfer: image delay and packet interval (µs) ================= */

/* RANGE_OF_VALUES_U32, 20 bytes */
typedef struct { UINT min, max, inc, def, infinite; } range_u32;

static struct { UINT image_delay, packet_interval; } tr[SIM_MAX_CAMS];

/* image delay: 0 .. the longest frame time; packet interval: one 1500-byte packet at link speed .. 10 ms */
static range_u32 delay_range(const sim_cam *cam)
{
    range_u32 r = {0, (UINT)(1e6 / cam->m->fps_min), 1, 0, 0};
    return r;
}

static range_u32 interval_range(const sim_cam *cam)
{
    UINT min = (UINT)(1500 * 8 / sim_link_mbps(cam->m));
    range_u32 r = {min, 10000, 1, min, 0};
    return r;
}

static void transfer_open(sim_cam *cam)
{
    tr[cam->slot].image_delay = delay_range(cam).def;
    tr[cam->slot].packet_interval = interval_range(cam).def;
}

static int transfer_cmd(sim_cam *cam, int hCam, UINT cmd, void *p, UINT cb)
{
    if (cmd != 0 && !(cmd >= 1000 && cmd <= 3005)) return SIM_PASS;   /* 5000-5002: image destination */
    if (!cam) return IS_INVALID_CAMERA_HANDLE;
    if (!p) return IS_NULL_POINTER;
    int eth = sim_is_eth(cam->m);
    UINT v;
    switch (cmd) {
    case 0:
        if (cb < 4) return IS_INVALID_PARAMETER;
        v = eth ? 0x01 /* image delay */ | 0x20 /* packet interval */ : 0;
        memcpy(p, &v, 4);
        return IS_SUCCESS;
    case 1000: case 1005: case 2000: case 2005:
        if (cb < 4) return IS_INVALID_PARAMETER;
        break;
    case 3000: case 3005:
        if (cb < sizeof(range_u32)) return IS_INVALID_PARAMETER;
        break;
    default:
        return IS_INVALID_PARAMETER;
    }
    if (!eth) return IS_NOT_SUPPORTED;
    range_u32 rg = cmd % 1000 == 0 ? delay_range(cam) : interval_range(cam);
    UINT *val = cmd % 1000 == 0 ? &tr[cam->slot].image_delay : &tr[cam->slot].packet_interval;
    switch (cmd / 1000) {
    case 1:
        memcpy(&v, p, 4);
        if (v < rg.min || v > rg.max || (v - rg.min) % rg.inc) return IS_INVALID_PARAMETER;
        *val = v;
        return IS_SUCCESS;
    case 2: memcpy(p, val, 4); return IS_SUCCESS;
    default: memcpy(p, &rg, sizeof rg); return IS_SUCCESS;
    }
}

static void __attribute__((constructor)) init(void)
{
    sim_on_open(transfer_open);
    sim_add_cmd("is_Transfer", transfer_cmd);
}
