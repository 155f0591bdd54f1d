/*
 * Stand-in for the camera driver: a simulated camera, NOT the real driver.
 *
 * feat_sequence.c - ring-buffer sequences and the image queue, capture buffering
 * configuration, the histogram of a buffer and the colour depth.
 *
 * Capture with a non-empty sequence fills its buffers in insertion order, starting after the
 * buffer filled last and skipping buffers that are locked or wait in the image queue; when no
 * buffer is free the frame is skipped (events FRAME_SKIPPED and CAPTURE_STATUS). Filling the last
 * buffer of the sequence signals SEQ. While the image queue is on, every filled sequence buffer is
 * queued; a wait hands out the oldest one and leaves it locked until is_UnlockSeqBuf. The queue
 * holds at most "queue buffer count" (capture configuration) images; frames beyond are skipped.
 */
#include "feat_memory.h"

#include <errno.h>
#include <string.h>

#define SEQ_MAX 256

/* capture configuration of each simulated camera (rows as in sim_models[]) */
static const struct { UINT int_count_def, int_count_max, queue_count_def; } cfg_models[SIM_MAX_CAMS] = {
    {3, 32, 16},    /* ID 1, USB */
    {8, 64, 32},    /* ID 2, Ethernet */
};

static struct seq_state {
    sim_buf *seq[SEQ_MAX];
    int n;
    int next;                   /* index of the buffer to try first for the next frame */
    int last;                   /* index of the buffer filled last, -1 = none */
    int queue_on;
    sim_buf *q[SEQ_MAX];        /* filled buffers waiting for a wait, oldest first */
    int qn;
    unsigned cancel_gen;        /* CANCEL_WAIT / EXIT wake waiters by changing this */
    UINT queue_count, int_size, int_count;
} st[SIM_MAX_CAMS];

static int seq_index(const struct seq_state *s, const sim_buf *b)
{
    for (int i = 0; i < s->n; i++) if (s->seq[i] == b) return i;
    return -1;
}

static int queued(const struct seq_state *s, const sim_buf *b)
{
    for (int i = 0; i < s->qn; i++) if (s->q[i] == b) return 1;
    return 0;
}

/* bytes of one frame at the current image size and colour mode */
static UINT frame_bytes(sim_cam *cam)
{
    int w, h;
    sim_image_size(cam, &w, &h);
    return (UINT)w * (UINT)h * (UINT)sim_bytes_pp(sim_mode_bpp(cam->color_mode));
}

static UINT full_frame_bytes(sim_cam *cam)
{
    return (UINT)cam->m->width * (UINT)cam->m->height * (UINT)sim_bytes_pp(sim_mode_bpp(cam->m->default_color_mode));
}

/* ---- hooks ---- */
static void seq_reset(sim_cam *cam)
{
    struct seq_state *s = &st[cam->slot];
    memset(s->seq, 0, sizeof s->seq);
    s->n = s->next = s->qn = s->queue_on = 0;
    s->last = -1;
    s->cancel_gen++;
    sim_broadcast();
}

static void cfg_reset(sim_cam *cam)
{
    struct seq_state *s = &st[cam->slot];
    s->queue_count = cfg_models[cam->slot].queue_count_def;
    s->int_count = cfg_models[cam->slot].int_count_def;
    s->int_size = full_frame_bytes(cam);
    if (!cam->bufs) seq_reset(cam);   /* a fresh open; a reset to defaults keeps the sequence */
}

static void on_free(sim_cam *cam, sim_buf *b)
{
    struct seq_state *s = &st[cam->slot];
    int i = seq_index(s, b);
    if (i >= 0) {
        memmove(&s->seq[i], &s->seq[i + 1], (size_t)(s->n - i - 1) * sizeof s->seq[0]);
        s->n--;
        if (s->last == i) s->last = -1; else if (s->last > i) s->last--;
        if (s->next > i) s->next--;
        if (s->n == 0 || s->next >= s->n) s->next = 0;
    }
    for (int k = 0; k < s->qn; k++)
        if (s->q[k] == b) { memmove(&s->q[k], &s->q[k + 1], (size_t)(s->qn - k - 1) * sizeof s->q[0]); s->qn--; k--; }
}

/* the buffer the next frame goes to (no side effects: capture start also asks) */
static sim_buf *pick(sim_cam *cam)
{
    sim_buf *dev = feat_devmem_target(cam);
    if (dev) return dev;
    struct seq_state *s = &st[cam->slot];
    if (s->n == 0) return sim_default_target(cam);
    if (s->queue_on && (UINT)s->qn >= s->queue_count) return NULL;
    for (int k = 0; k < s->n; k++) {
        sim_buf *b = s->seq[(s->next + k) % s->n];
        if (!b->locked && !queued(s, b)) return b;
    }
    return NULL;
}

static void after_fill(sim_cam *cam, sim_buf *b, const sim_image *img)
{
    (void)img;
    struct seq_state *s = &st[cam->slot];
    int i = seq_index(s, b);
    if (i < 0) return;
    s->last = i;
    s->next = (i + 1) % s->n;
    if (s->queue_on && s->qn < SEQ_MAX) s->q[s->qn++] = b;
    if (i == s->n - 1) sim_signal(cam, IS_SET_EVENT_SEQ);
    sim_broadcast();
}

static sim_buf *lookup_num(sim_cam *cam, int num)
{
    struct seq_state *s = &st[cam->slot];
    return num >= 1 && num <= s->n ? s->seq[num - 1] : NULL;
}

static void __attribute__((constructor)) seq_init(void)
{
    sim_on_open(cfg_reset);
    sim_on_close(seq_reset);
    sim_on_buf_free(on_free);
    sim_set_target_picker(pick);
    sim_add_after_fill(after_fill);
    sim_seq_lookup = lookup_num;
}

/* ---- sequences ---- */
#define ENTER(h) SIM_LOCK(); sim_cam *cam = sim_cam_get(h); \
    if (!cam) { SIM_UNLOCK(); return sim_err(NULL, IS_INVALID_CAMERA_HANDLE); } \
    struct seq_state *s = &st[cam->slot]; int r = IS_SUCCESS; (void)s
#define LEAVE() SIM_UNLOCK(); return r ? sim_err(cam, r) : r

INT is_AddToSequence(INT hCam, BYTE *pMem, INT id)
{
    ENTER(hCam);
    sim_buf *b = pMem ? sim_buf_find(cam, pMem, id) : NULL;
    if (!b) r = IS_INVALID_MEMORY_POINTER;
    else if (seq_index(s, b) >= 0 || s->n >= SEQ_MAX) r = IS_CANT_ADD_TO_SEQUENCE;
    else s->seq[s->n++] = b;
    LEAVE();
}

INT is_ClearSequence(INT hCam)
{
    ENTER(hCam);
    if (cam->cap_mode == SIM_CAP_LIVE && cam->cap_active) r = IS_CAPTURE_RUNNING;
    else {
        int on = s->queue_on;
        seq_reset(cam);
        s->queue_on = on;
    }
    LEAVE();
}

/* any of the three out pointers may be NULL */
INT is_GetActSeqBuf(INT hCam, INT *pnNum, BYTE **ppcMem, BYTE **ppcMemLast)
{
    ENTER(hCam);
    if (s->n == 0) r = IS_SEQUENCE_LIST_EMPTY;
    else {
        int cur = s->next;
        for (int k = 0; k < s->n; k++) {
            sim_buf *b = s->seq[(s->next + k) % s->n];
            if (!b->locked && !queued(s, b)) { cur = (s->next + k) % s->n; break; }
        }
        if (pnNum) *pnNum = cur + 1;
        if (ppcMem) *ppcMem = s->seq[cur]->mem;
        if (ppcMemLast) *ppcMemLast = s->last >= 0 ? s->seq[s->last]->mem : NULL;
    }
    LEAVE();
}

/* ---- image queue ---- */
static int queue_init(sim_cam *cam, struct seq_state *s)
{
    if (s->n == 0) return IS_SEQUENCE_LIST_EMPTY;
    if (cam->cap_mode == SIM_CAP_LIVE && cam->cap_active) return IS_CAPTURE_RUNNING;
    s->queue_on = 1;
    s->qn = 0;
    return IS_SUCCESS;
}

static int queue_exit(struct seq_state *s)
{
    if (!s->queue_on) return IS_NO_SUCCESS;
    s->queue_on = 0;
    s->qn = 0;
    s->cancel_gen++;
    sim_broadcast();
    return IS_SUCCESS;
}

/* wait up to timeout ms for the oldest queued buffer; it stays locked until unlocked */
static int queue_wait(sim_cam *cam, struct seq_state *s, UINT timeout, BYTE **ppMem, INT *pId)
{
    if (!s->queue_on) return IS_INVALID_MODE;
    if (!ppMem || !pId) return IS_NULL_POINTER;
    struct timespec dl = sim_deadline((long)timeout);
    unsigned gen = s->cancel_gen;
    int handle = cam->handle;
    while (s->qn == 0) {
        if (sim_wait_until(&dl) == ETIMEDOUT && s->qn == 0) return IS_TIMED_OUT;
        if (!cam->open || cam->handle != handle) return IS_INVALID_CAMERA_HANDLE;
        if (s->cancel_gen != gen) return IS_OPERATION_ABORTED;
    }
    sim_buf *b = s->q[0];
    memmove(&s->q[0], &s->q[1], (size_t)(--s->qn) * sizeof s->q[0]);
    b->locked = 1;
    *ppMem = b->mem;
    *pId = b->id;
    sim_broadcast();
    return IS_SUCCESS;
}

INT is_InitImageQueue(INT hCam, INT mode)
{
    ENTER(hCam);
    r = mode != 0 ? IS_INVALID_PARAMETER : queue_init(cam, s);
    LEAVE();
}

INT is_ExitImageQueue(INT hCam)
{
    ENTER(hCam);
    r = queue_exit(s);
    LEAVE();
}

INT is_WaitForNextImage(INT hCam, UINT timeout, BYTE **ppMem, INT *pId)
{
    ENTER(hCam);
    r = queue_wait(cam, s, timeout, ppMem, pId);
    LEAVE();
}

/* ImageQueueWaitBuffer, 24 bytes */
struct wait_buffer { UINT timeout; BYTE **ppcMem; INT *pnMemId; };
_Static_assert(sizeof(struct wait_buffer) == 24, "ImageQueueWaitBuffer layout");

INT is_ImageQueue(INT hCam, UINT cmd, void *p, UINT cb)
{
    ENTER(hCam);
    switch (cmd) {
    case 0: r = queue_init(cam, s); break;                        /* INIT */
    case 1: r = queue_exit(s); break;                             /* EXIT */
    case 2: {                                                     /* WAIT */
        struct wait_buffer wb;
        if (!p) { r = IS_NULL_POINTER; break; }
        if (cb < sizeof wb) { r = IS_INVALID_BUFFER_SIZE; break; }
        memcpy(&wb, p, sizeof wb);
        r = queue_wait(cam, s, wb.timeout, wb.ppcMem, wb.pnMemId);
        break;
    }
    case 3:                                                       /* CANCEL_WAIT */
        if (!s->queue_on) r = IS_INVALID_MODE;
        else { s->cancel_gen++; sim_broadcast(); }
        break;
    case 4:                                                       /* GET_PENDING */
        if (!p) r = IS_NULL_POINTER;
        else if (cb < 4) r = IS_INVALID_BUFFER_SIZE;
        else if (!s->queue_on) r = IS_INVALID_MODE;
        else *(UINT *)p = (UINT)s->qn;
        break;
    case 5:                                                       /* FLUSH */
        if (!s->queue_on) r = IS_INVALID_MODE; else { s->qn = 0; sim_broadcast(); }
        break;
    case 6: {                                                     /* DISCARD_N_ITEMS */
        if (!p) { r = IS_NULL_POINTER; break; }
        if (cb < 4) { r = IS_INVALID_BUFFER_SIZE; break; }
        UINT n = *(UINT *)p;
        if (!s->queue_on) r = IS_INVALID_MODE;
        else if (n > (UINT)s->qn) r = IS_INVALID_PARAMETER;
        else { memmove(&s->q[0], &s->q[n], (size_t)(s->qn - (int)n) * sizeof s->q[0]); s->qn -= (int)n; sim_broadcast(); }
        break;
    }
    default: r = IS_INVALID_PARAMETER;
    }
    LEAVE();
}

/* ---- capture buffering configuration (UINT parameters) ---- */
INT is_CaptureConfiguration(INT hCam, UINT cmd, void *p, UINT cb)
{
    ENTER(hCam);
    const int running = cam->cap_mode == SIM_CAP_LIVE && cam->cap_active;
    UINT *v = p;
    if (!p) r = IS_NULL_POINTER;
    else if (cb < 4) r = IS_INVALID_BUFFER_SIZE;
    else switch (cmd) {
    case 1:                                                       /* SET_QUEUE_BUFFER_COUNT */
        if (running) r = IS_CAPTURE_RUNNING;
        else if (*v < 1 || *v > SEQ_MAX) r = IS_INVALID_PARAMETER;
        else s->queue_count = *v;
        break;
    case 2: *v = s->queue_count; break;
    case 3:                                                       /* SET_INTERNAL_BUFFER_SIZE: at least one frame */
        if (running) r = IS_CAPTURE_RUNNING;
        else if (*v < frame_bytes(cam)) r = IS_INVALID_PARAMETER;
        else s->int_size = *v;
        break;
    case 4: *v = s->int_size; break;
    case 5: *v = full_frame_bytes(cam); break;
    case 6:                                                       /* SET_INTERNAL_BUFFER_COUNT */
        if (running) r = IS_CAPTURE_RUNNING;
        else if (*v < 1 || *v > cfg_models[cam->slot].int_count_max) r = IS_INVALID_PARAMETER;
        else s->int_count = *v;
        break;
    case 7: *v = s->int_count; break;
    case 8: *v = cfg_models[cam->slot].int_count_def; break;
    default: r = IS_INVALID_PARAMETER;
    }
    LEAVE();
}

/* ---- histogram: 256 entries for grey and raw modes, else red, green, blue x 256 ---- */
static unsigned rd16(const BYTE *p) { return (unsigned)p[0] | (unsigned)p[1] << 8; }
static uint32_t rd32(const BYTE *p) { uint32_t v; memcpy(&v, p, 4); return v; }

INT is_GetImageHistogram(INT hCam, INT memId, INT mode, UINT *hist)
{
    ENTER(hCam);
    sim_buf *b = sim_buf_find(cam, NULL, memId);
    mode &= ~0x4000;
    if (!b) r = IS_INVALID_MEMORY_POINTER;
    else if (!hist) r = IS_NULL_POINTER;
    else if (!sim_mode_bpp(mode) || sim_mode_bpp(mode) != b->bpp || (mode >= 12 && mode <= 14) || mode == 23)
        r = IS_INVALID_COLOR_FORMAT;
    else {
        int grey = mode == 6 || mode == 11 || mode == 34 || mode == 33 || mode == 26 || mode == 27 || mode == 28 || mode == 29;
        memset(hist, 0, (grey ? 256 : 768) * sizeof *hist);
        int bypp = sim_bytes_pp(b->bpp);
        size_t plane = (size_t)b->width * b->height;
        for (int y = 0; y < b->height; y++)
            for (int x = 0; x < b->width; x++) {
                const BYTE *px = b->mem + (size_t)y * b->pitch + (size_t)x * bypp;
                unsigned c[3] = {0, 0, 0};
                switch (mode) {
                case 6: case 11: hist[px[0]]++; continue;
                case 34: case 33: hist[(rd16(px) >> 2) & 255]++; continue;
                case 26: case 27: hist[(rd16(px) >> 4) & 255]++; continue;
                case 28: case 29: hist[rd16(px) >> 8]++; continue;
                case 1: case 0: case 24: c[0] = px[2]; c[1] = px[1]; c[2] = px[0]; break;
                case 129: case 128: case 152: c[0] = px[0]; c[1] = px[1]; c[2] = px[2]; break;
                case 2: { unsigned v = rd16(px); c[0] = (v >> 11) << 3; c[1] = ((v >> 5) & 63) << 2; c[2] = (v & 31) << 3; break; }
                case 3: { unsigned v = rd16(px); c[0] = ((v >> 10) & 31) << 3; c[1] = ((v >> 5) & 31) << 3; c[2] = (v & 31) << 3; break; }
                case 25: { uint32_t v = rd32(px); c[0] = (v >> 22) & 255; c[1] = (v >> 12) & 255; c[2] = (v >> 2) & 255; break; }
                case 153: { uint32_t v = rd32(px); c[0] = (v >> 2) & 255; c[1] = (v >> 12) & 255; c[2] = (v >> 22) & 255; break; }
                case 35: case 30: case 31: { unsigned sh = mode == 35 ? 2 : 4; c[0] = (rd16(px + 4) >> sh) & 255; c[1] = (rd16(px + 2) >> sh) & 255; c[2] = (rd16(px) >> sh) & 255; break; }
                case 163: case 158: case 159: { unsigned sh = mode == 163 ? 2 : 4; c[0] = (rd16(px) >> sh) & 255; c[1] = (rd16(px + 2) >> sh) & 255; c[2] = (rd16(px + 4) >> sh) & 255; break; }
                case 8321: { size_t o = (size_t)y * b->width + x; c[0] = b->mem[o]; c[1] = b->mem[plane + o]; c[2] = b->mem[2 * plane + o]; break; }
                }
                hist[c[0]]++;
                hist[256 + c[1]]++;
                hist[512 + c[2]]++;
            }
    }
    LEAVE();
}

/* ---- colour depth: the bits per pixel and colour mode that suit the camera's sensor ---- */
INT is_GetColorDepth(INT hCam, INT *pDepth, INT *pMode)
{
    ENTER(hCam);
    if (!pDepth || !pMode) r = IS_NULL_POINTER;
    else {
        *pMode = cam->m->default_color_mode;
        *pDepth = sim_mode_bpp(*pMode);
    }
    LEAVE();
}
