/*
 * Stand-in for the camera driver: a simulated camera, NOT the real driver.
 *
 * sim_memory.c - image memory: allocate, register caller memory, free, set/get
 * active, last filled, inquire (pitch = width * bytes per pixel, no padding), lock/unlock,
 * copy. Buffers are kept per camera and found by pointer and/or ID; the pointers handed
 * out are the ones returned later.
 */
#include "sim.h"

#include <stdlib.h>
#include <string.h>

#define MAX_FREE_HOOKS 16
static void (*free_hooks[MAX_FREE_HOOKS])(sim_cam *, sim_buf *);
static int n_free_hooks;

void sim_on_buf_free(void (*fn)(sim_cam *, sim_buf *))
{
    if (n_free_hooks < MAX_FREE_HOOKS) free_hooks[n_free_hooks++] = fn;
}

sim_buf *(*sim_seq_lookup)(sim_cam *cam, int num);

sim_buf *sim_buf_find(sim_cam *cam, const void *mem, int id)
{
    for (sim_buf *b = cam->bufs; b; b = b->next)
        if ((!mem || b->mem == mem) && (id <= 0 || b->id == id) && (mem || id > 0)) return b;
    return NULL;
}

static int bpp_valid(int bpp)
{
    switch (bpp) {
    case 8: case 10: case 12: case 15: case 16: case 24: case 32: case 48: case 64: return 1;
    default: return 0;
    }
}

sim_buf *sim_buf_new(sim_cam *cam, int w, int h, int bpp, BYTE *user_mem)
{
    sim_buf *b = calloc(1, sizeof *b);
    if (!b) return NULL;
    b->width = w;
    b->height = h;
    b->bpp = bpp;
    b->pitch = w * sim_bytes_pp(bpp);
    b->user_owned = user_mem != NULL;
    b->mem = user_mem ? user_mem : calloc((size_t)b->pitch * h, 1);
    if (!b->mem) { free(b); return NULL; }
    b->id = cam->next_mem_id++;
    clock_gettime(CLOCK_REALTIME, &b->info.wall);
    b->next = cam->bufs;
    cam->bufs = b;
    return b;
}

void sim_buf_free(sim_cam *cam, sim_buf *b)
{
    for (int i = 0; i < n_free_hooks; i++) free_hooks[i](cam, b);
    for (sim_buf **pp = &cam->bufs; *pp; pp = &(*pp)->next)
        if (*pp == b) { *pp = b->next; break; }
    if (cam->active == b) cam->active = NULL;
    if (cam->last == b) cam->last = NULL;
    if (!b->user_owned) free(b->mem);
    free(b);
}

static int alloc_common(INT hCam, INT w, INT h, INT bpp, BYTE *user, BYTE **ppMem, INT *pId)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    int r = IS_SUCCESS;
    if (!cam) r = IS_INVALID_CAMERA_HANDLE;
    else if (!pId || (!user && !ppMem)) r = IS_NULL_POINTER;
    else if (w <= 0 || h <= 0) r = IS_INVALID_PARAMETER;
    else if (!bpp_valid(bpp)) r = IS_INVALID_BITS_PIXEL;
    else {
        sim_buf *b = sim_buf_new(cam, w, h, bpp, user);
        if (!b) r = IS_OUT_OF_MEMORY;
        else { if (ppMem) *ppMem = b->mem; *pId = b->id; }
    }
    SIM_UNLOCK();
    return r ? sim_err(cam, r) : r;
}

INT is_AllocImageMem(INT hCam, INT w, INT h, INT bpp, BYTE **ppMem, INT *pId)
{
    return alloc_common(hCam, w, h, bpp, NULL, ppMem, pId);
}

/* the 5th argument is the caller's buffer itself */
INT is_SetAllocatedImageMem(INT hCam, INT w, INT h, INT bpp, BYTE *pMem, INT *pId)
{
    if (!pMem) return sim_err(sim_cam_get(hCam), IS_NULL_POINTER);
    return alloc_common(hCam, w, h, bpp, pMem, NULL, pId);
}

/* find an open camera's buffer by pointer and ID, or record the error */
static sim_buf *lookup(INT hCam, const BYTE *mem, int id, sim_cam **pcam, int *r)
{
    *pcam = sim_cam_get(hCam);
    *r = IS_SUCCESS;
    if (!*pcam) { *r = IS_INVALID_CAMERA_HANDLE; return NULL; }
    sim_buf *b = mem || id > 0 ? sim_buf_find(*pcam, mem, id) : NULL;
    if (!b) *r = IS_INVALID_MEMORY_POINTER;
    return b;
}

INT is_FreeImageMem(INT hCam, BYTE *pMem, INT id)
{
    SIM_LOCK();
    sim_cam *cam;
    int r;
    sim_buf *b = lookup(hCam, pMem, id, &cam, &r);
    if (b) sim_buf_free(cam, b);
    SIM_UNLOCK();
    return r ? sim_err(cam, r) : r;
}

INT is_SetImageMem(INT hCam, BYTE *pMem, INT id)
{
    SIM_LOCK();
    sim_cam *cam;
    int r;
    sim_buf *b = lookup(hCam, pMem, id, &cam, &r);
    if (b) cam->active = b;
    SIM_UNLOCK();
    return r ? sim_err(cam, r) : r;
}

INT is_GetActiveImageMem(INT hCam, BYTE **ppMem, INT *pId)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    int r = IS_SUCCESS;
    if (!cam) r = IS_INVALID_CAMERA_HANDLE;
    else {
        if (ppMem) *ppMem = cam->active ? cam->active->mem : NULL;
        if (pId) *pId = cam->active ? cam->active->id : 0;
        if (!cam->active) r = IS_NO_ACTIVE_IMG_MEM;
    }
    SIM_UNLOCK();
    return r ? sim_err(cam, r) : r;
}

/* the buffer that last received a complete image; before any frame, the active one */
INT is_GetImageMem(INT hCam, BYTE **ppMem)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    int r = IS_SUCCESS;
    if (!cam) r = IS_INVALID_CAMERA_HANDLE;
    else if (!ppMem) r = IS_NULL_POINTER;
    else {
        sim_buf *b = cam->last ? cam->last : cam->active;
        *ppMem = b ? b->mem : NULL;
        if (!b) r = IS_NO_ACTIVE_IMG_MEM;
    }
    SIM_UNLOCK();
    return r ? sim_err(cam, r) : r;
}

INT is_InquireImageMem(INT hCam, BYTE *pMem, INT id, INT *pX, INT *pY, INT *pBpp, INT *pPitch)
{
    SIM_LOCK();
    sim_cam *cam;
    int r;
    sim_buf *b = lookup(hCam, pMem, id, &cam, &r);
    if (b) {
        if (pX) *pX = b->width;
        if (pY) *pY = b->height;
        if (pBpp) *pBpp = b->bpp;
        if (pPitch) *pPitch = b->pitch;
    }
    SIM_UNLOCK();
    return r ? sim_err(cam, r) : r;
}

/* nNum is -1 or the caller's own sequence number: the pointer identifies the buffer */
static int set_lock(INT hCam, INT nNum, BYTE *pMem, int locked)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    int r = IS_SUCCESS;
    sim_buf *b = NULL;
    if (!cam) r = IS_INVALID_CAMERA_HANDLE;
    else {
        b = pMem ? sim_buf_find(cam, pMem, 0) : (sim_seq_lookup && nNum > 0 ? sim_seq_lookup(cam, nNum) : NULL);
        if (!b) r = IS_INVALID_MEMORY_POINTER;
        else { b->locked = locked; sim_broadcast(); }
    }
    SIM_UNLOCK();
    return r ? sim_err(cam, r) : r;
}

INT is_LockSeqBuf(INT hCam, INT nNum, BYTE *pMem) { return set_lock(hCam, nNum, pMem, 1); }
INT is_UnlockSeqBuf(INT hCam, INT nNum, BYTE *pMem) { return set_lock(hCam, nNum, pMem, 0); }

static int copy_lines(INT hCam, BYTE *src, INT id, INT lines, BYTE *dst)
{
    SIM_LOCK();
    sim_cam *cam;
    int r;
    sim_buf *b = lookup(hCam, src, id, &cam, &r);
    if (b) {
        if (!dst) r = IS_NULL_POINTER;
        else if (lines < 0) lines = b->height;
        else if (lines == 0 || lines > b->height) r = IS_INVALID_PARAMETER;
        if (!r) memcpy(dst, b->mem, (size_t)b->pitch * lines);
    }
    SIM_UNLOCK();
    return r ? sim_err(cam, r) : r;
}

INT is_CopyImageMem(INT hCam, BYTE *src, INT id, BYTE *dst) { return copy_lines(hCam, src, id, -1, dst); }
INT is_CopyImageMemLines(INT hCam, BYTE *src, INT id, INT lines, BYTE *dst) { return copy_lines(hCam, src, id, lines, dst); }
