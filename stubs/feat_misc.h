/*
 * Stand-in for the camera driver: a simulated camera, NOT the real driver.
 *
 * feat_misc.h - what the identity/status, configuration, network and display stand-ins
 * (feat_info.c, feat_config.c, feat_gige.c, feat_display.c) share.
 */
#ifndef FEAT_MISC_H
#define FEAT_MISC_H

#include "sim.h"

/* status codes these files return besides those in sim.h (src/Defines/Status.cs) */
enum {
    IS_INVALID_ERR_REP_MODE = 47, IS_INVALID_DEVICE_ID = 118, IS_INVALID_CAMERA_TYPE = 180
};

#define SIM_BOARD_ETH 0x80                  /* Defines.BoardType: Ethernet cameras have this bit */

static inline int sim_is_eth(const sim_model *m) { return (m->board_type & SIM_BOARD_ETH) != 0; }

/* link speed in Mb/s from the board type: Ethernet 1000, USB 3 5000, USB 2 480 */
static inline int sim_link_mbps(const sim_model *m)
{
    if (sim_is_eth(m)) return 1000;
    return m->board_type >= 96 ? 5000 : 480;
}

/* feat_gige.c: is the camera ID on the boot-boost list while boot boost is enabled */
int sim_bootboost_active(int camera_id);

#endif
