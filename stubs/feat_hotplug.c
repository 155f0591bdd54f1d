/*
 * Stand-in for the camera driver: a simulated camera, NOT the real driver.
 *
 * feat_hotplug.c - plugging a simulated camera in and out. There is no cable to pull, so the
 * stand-in exports sim_hotplug() for a test to call in its place: the camera leaves or joins
 * the camera list, and the driver-wide device events are signalled (removal 129 / new device
 * 130, with the USB 133/134 or Ethernet 137/138 variant of its board type); an open camera that
 * is pulled out also gets its own "camera removed" event (128), and "reconnected" (9) when it is
 * plugged in again.
 */
#include "sim.h"

enum { EV_RECONNECTED = 9, EV_REMOVAL = 129, EV_NEW = 130, EV_REMOVAL_USB = 133, EV_NEW_USB = 134, EV_REMOVAL_ETH = 137, EV_NEW_ETH = 138 };

/* device_id: the camera's device ID; plugged: 1 in, 0 out. Returns 0, or 125 for an unknown
 * device or a camera that is already in that state. */
int sim_hotplug(int device_id, int plugged)
{
    int r = IS_INVALID_PARAMETER;
    SIM_LOCK();
    for (int i = 0; i < SIM_MAX_CAMS; i++) {
        sim_cam *cam = &sim_cams[i];
        if (cam->m->device_id != device_id || cam->present == !!plugged) continue;
        cam->present = !!plugged;
        int eth = (cam->m->board_type & 0x80) != 0;
        sim_signal(NULL, plugged ? EV_NEW : EV_REMOVAL);
        sim_signal(NULL, plugged ? (eth ? EV_NEW_ETH : EV_NEW_USB) : (eth ? EV_REMOVAL_ETH : EV_REMOVAL_USB));
        if (cam->open) sim_signal(cam, plugged ? EV_RECONNECTED : IS_SET_EVENT_REMOVE);
        r = IS_SUCCESS;
    }
    SIM_UNLOCK();
    return r;
}
