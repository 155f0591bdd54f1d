/*
 * Stand-in for the camera driver: a simulated camera, NOT the real driver.
 *
 * sim_events.c - is_Event. IDs >= 128 (device notifications 128..255 and the user
 * range 10000..10199) live in one process-wide table whatever the handle; IDs < 128 belong
 * to the camera of the handle. Events are latched: a SET before a WAIT is kept; auto-reset
 * events are cleared by the WAIT that reports them.
 */
#include "sim.h"

#include <errno.h>
#include <string.h>

enum { CMD_INIT = 1, CMD_EXIT = 2, CMD_ENABLE = 3, CMD_DISABLE = 4, CMD_SET = 5, CMD_RESET = 6, CMD_WAIT = 7 };

static sim_event g_device[128];   /* IDs 128..255 */
static sim_event g_user[IS_SET_EVENT_USER_DEFINED_END - IS_SET_EVENT_USER_DEFINED_BEGIN];

static sim_event *slot_of(sim_cam *cam, UINT id)
{
    if (id >= IS_SET_EVENT_USER_DEFINED_BEGIN && id < IS_SET_EVENT_USER_DEFINED_END)
        return &g_user[id - IS_SET_EVENT_USER_DEFINED_BEGIN];
    if (id >= 128 && id < 256) return &g_device[id - 128];
    if (id < 128 && cam) return &cam->ev[id];
    return NULL;
}

void sim_signal(sim_cam *cam, unsigned id)
{
    SIM_LOCK();
    sim_event *e = slot_of(cam, id);
    if (e && e->inited && e->enabled) {
        e->signaled = 1;
        sim_broadcast();
    }
    SIM_UNLOCK();
}

void sim_events_reset(sim_cam *cam)
{
    memset(cam->ev, 0, sizeof cam->ev);
}

/* WAIT_EVENTS, 32 bytes */
struct wait_events {
    INT *pEvents; UINT nCount; INT bWaitAll; UINT nTimeoutMilliseconds; UINT nSignaled; UINT nSetCount;
};

static int wait_events(int hCam, struct wait_events *we)
{
    struct timespec dl;
    int infinite = we->nTimeoutMilliseconds == 0xFFFFFFFFu;
    if (!infinite) dl = sim_deadline(we->nTimeoutMilliseconds);
    for (;;) {
        sim_cam *cam = sim_cam_get(hCam);
        for (UINT i = 0; i < we->nCount; i++) {
            sim_event *e = slot_of(cam, (UINT)we->pEvents[i]);
            if (e && e->inited && e->enabled && e->signaled) {
                if (!e->manual) e->signaled = 0;
                we->nSignaled = (UINT)we->pEvents[i];
                we->nSetCount = 1;
                return IS_SUCCESS;
            }
        }
        if (sim_wait_until(infinite ? NULL : &dl) == ETIMEDOUT) return IS_TIMED_OUT;
    }
}

INT is_Event(INT hCam, UINT cmd, void *p, UINT cb)
{
    if (!p || cb < 4) return sim_err(sim_cam_get(hCam), IS_INVALID_PARAMETER);
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    int r = IS_SUCCESS;
    if (cmd == CMD_WAIT) {
        if (cb < sizeof(struct wait_events) || !((struct wait_events *)p)->pEvents) r = IS_INVALID_PARAMETER;
        else r = wait_events(hCam, p);
        SIM_UNLOCK();
        return r;
    }
    UINT id = *(UINT *)p;   /* INIT_EVENT and the UINT forms both start with the ID */
    sim_event *e = slot_of(cam, id);
    if (!e) r = IS_INVALID_PARAMETER;
    else switch (cmd) {
    case CMD_INIT:
        e->inited = 1;
        e->enabled = 0;
        e->manual = cb >= 12 ? ((INT *)p)[1] != 0 : 0;
        e->signaled = cb >= 12 ? ((INT *)p)[2] != 0 : 0;
        break;
    case CMD_EXIT:
        if (!e->inited) r = IS_INVALID_PARAMETER;
        memset(e, 0, sizeof *e);
        break;
    case CMD_ENABLE:
        if (!e->inited) r = IS_INVALID_PARAMETER; else e->enabled = 1;
        break;
    case CMD_DISABLE:
        if (!e->inited) r = IS_INVALID_PARAMETER; else e->enabled = 0;
        break;
    case CMD_SET:
        if (!e->inited) r = IS_INVALID_PARAMETER; else e->signaled = 1;
        break;
    case CMD_RESET:
        if (!e->inited) r = IS_INVALID_PARAMETER; else e->signaled = 0;
        break;
    default:
        r = IS_INVALID_PARAMETER;
    }
    sim_broadcast();
    SIM_UNLOCK();
    return r ? sim_err(cam, r) : r;
}
