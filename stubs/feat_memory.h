/*
 * Stand-in for the camera driver: a simulated camera, NOT the real driver.
 *
 * feat_memory.h - what the memory feature files (feat_sequence.c,
 * feat_imagebuffer.c) share: the one target picker of the core is installed by
 * feat_sequence.c and first asks the camera-side image memory for a target.
 */
#ifndef FEAT_MEMORY_H
#define FEAT_MEMORY_H

#include "sim.h"

/* camera-side image memory: the internal buffer a frame goes to while the image destination is
 * the camera (NULL otherwise); defined in feat_imagebuffer.c */
sim_buf *feat_devmem_target(sim_cam *cam);

/* extra status codes (src/Defines/Status.cs) */
enum {
    IS_SEQUENCE_LIST_EMPTY = 112, IS_CANT_ADD_TO_SEQUENCE = 113, IS_IMAGE_NOT_PRESENT = 145,
    IS_OPERATION_ABORTED = 157, IS_SEQ_BUFFER_IS_LOCKED = 208
};

#endif
