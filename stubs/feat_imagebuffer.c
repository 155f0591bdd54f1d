/*
 * Stand-in for the camera driver: a simulated camera, NOT the real driver.
 *
 * feat_imagebuffer.c - the image memory inside the simulated camera: is_Transfer image
 * destination 5000-5002 and is_ImageBuffer 1-4.
 *
 * While the image destination is the camera (1; 2 = host), frames do not reach the host's
 * buffers: each one is kept in the camera. Every capture start (freeze, or one live run) opens an
 * iteration (IDs 1, 2, ...), whose images are numbered 1..n. The camera keeps images up to its
 * memory size; frames beyond are lost. TRANSFER_IMAGE copies a kept image into the active buffer
 * (which becomes the last filled one, with the frame's image info) and signals FRAME;
 * RELEASE_ITERATIONS frees the iterations up to the one given.
 */
#include "feat_memory.h"

#include <stdlib.h>
#include <string.h>

/* camera memory of each simulated camera (rows as in sim_models[]); 0 = none */
static const size_t devmem_bytes[SIM_MAX_CAMS] = {0, 16u << 20};

enum { DEST_CAMERA = 1, DEST_HOST = 2 };

typedef struct kept_image {
    BYTE *data;
    int width, height, bpp, pitch;
    sim_frame_info info;
} kept_image;

typedef struct iteration {
    UINT id;
    kept_image *img;
    int n, cap;
} iteration;

static struct devmem {
    UINT dest;
    iteration *it;
    int n_it, cap_it;
    UINT next_id;
    size_t used;
    struct timespec run_t0;     /* start of the capture run of the newest iteration */
    sim_buf scratch;            /* where a frame is packed before it is kept */
    sim_buf *saved_last;        /* the host's last filled buffer, kept over a camera frame */
} st[SIM_MAX_CAMS];

static void release_upto(struct devmem *d, UINT id)
{
    int k = 0;
    for (int i = 0; i < d->n_it; i++) {
        if (d->it[i].id <= id) {
            for (int j = 0; j < d->it[i].n; j++) {
                d->used -= (size_t)d->it[i].img[j].pitch * d->it[i].img[j].height;
                free(d->it[i].img[j].data);
            }
            free(d->it[i].img);
        } else d->it[k++] = d->it[i];
    }
    d->n_it = k;
}

static void dev_close(sim_cam *cam)
{
    struct devmem *d = &st[cam->slot];
    release_upto(d, 0xFFFFFFFFu);
    free(d->it);
    free(d->scratch.mem);
    memset(d, 0, sizeof *d);
    d->dest = DEST_HOST;
}

static void dev_open(sim_cam *cam)
{
    st[cam->slot].dest = DEST_HOST;
}

sim_buf *feat_devmem_target(sim_cam *cam)
{
    struct devmem *d = &st[cam->slot];
    if (d->dest != DEST_CAMERA) return NULL;
    int w, h, bpp = sim_mode_bpp(cam->color_mode);
    sim_image_size(cam, &w, &h);
    sim_buf *s = &d->scratch;
    if (!s->mem || s->width != w || s->height != h || s->bpp != bpp) {
        BYTE *m = realloc(s->mem, (size_t)w * h * sim_bytes_pp(bpp));
        if (!m) return NULL;
        s->mem = m;
        s->width = w;
        s->height = h;
        s->bpp = bpp;
        s->pitch = w * sim_bytes_pp(bpp);
    }
    d->saved_last = cam->last;
    return s;
}

static void keep_frame(sim_cam *cam, sim_buf *b, const sim_image *img)
{
    (void)img;
    struct devmem *d = &st[cam->slot];
    if (b != &d->scratch) return;
    cam->last = d->saved_last;     /* the frame did not reach the host */
    size_t bytes = (size_t)b->pitch * b->height;
    if (d->used + bytes > devmem_bytes[cam->slot]) return;   /* camera memory full: frame lost */
    iteration *it = d->n_it ? &d->it[d->n_it - 1] : NULL;
    if (!it || d->run_t0.tv_sec != cam->fps_t0.tv_sec || d->run_t0.tv_nsec != cam->fps_t0.tv_nsec) {
        if (d->n_it == d->cap_it) {
            iteration *n = realloc(d->it, (size_t)(d->cap_it * 2 + 4) * sizeof *n);
            if (!n) return;
            d->it = n;
            d->cap_it = d->cap_it * 2 + 4;
        }
        it = &d->it[d->n_it++];
        memset(it, 0, sizeof *it);
        it->id = ++d->next_id;
        d->run_t0 = cam->fps_t0;
    }
    if (it->n == it->cap) {
        kept_image *n = realloc(it->img, (size_t)(it->cap * 2 + 8) * sizeof *n);
        if (!n) return;
        it->img = n;
        it->cap = it->cap * 2 + 8;
    }
    kept_image *k = &it->img[it->n];
    k->data = malloc(bytes);
    if (!k->data) return;
    memcpy(k->data, b->mem, bytes);
    k->width = b->width;
    k->height = b->height;
    k->bpp = b->bpp;
    k->pitch = b->pitch;
    k->info = b->info;
    it->n++;
    d->used += bytes;
}

static void __attribute__((constructor)) dev_init(void)
{
    for (int i = 0; i < SIM_MAX_CAMS; i++) st[i].dest = DEST_HOST;
    sim_on_open(dev_open);
    sim_on_close(dev_close);
    sim_add_after_fill(keep_frame);
}

static iteration *find_it(struct devmem *d, UINT id)
{
    for (int i = 0; i < d->n_it; i++) if (d->it[i].id == id) return &d->it[i];
    return NULL;
}

/* is_Transfer: image destination */
static int transfer_cmd(sim_cam *cam, int hCam, UINT cmd, void *p, UINT cb)
{
    (void)hCam;
    if (cmd < 5000 || cmd > 5002) return SIM_PASS;
    if (!cam) return IS_INVALID_CAMERA_HANDLE;
    if (!p) return IS_NULL_POINTER;
    if (cb < 4) return IS_INVALID_BUFFER_SIZE;
    struct devmem *d = &st[cam->slot];
    UINT *v = p;
    switch (cmd) {
    case 5000:
        if (*v != DEST_CAMERA && *v != DEST_HOST) return IS_INVALID_PARAMETER;
        if (*v == DEST_CAMERA && !devmem_bytes[cam->slot]) return IS_NOT_SUPPORTED;
        if (cam->cap_mode == SIM_CAP_LIVE && cam->cap_active) return IS_CAPTURE_RUNNING;
        d->dest = *v;
        return IS_SUCCESS;
    case 5001: *v = d->dest; return IS_SUCCESS;
    default: *v = devmem_bytes[cam->slot] ? 1u : 0u; return IS_SUCCESS;   /* bit 0: camera memory */
    }
}

static void __attribute__((constructor)) dev_cmd_init(void) { sim_add_cmd("is_Transfer", transfer_cmd); }

typedef struct { INT first, last; } id_range;
typedef struct { UINT iteration; id_range images; BYTE reserved[52]; } iteration_info;
typedef struct { UINT iteration; INT image; } imgbuf_item;
_Static_assert(sizeof(iteration_info) == 64, "IMGBUF_ITERATION_INFO layout");

INT is_ImageBuffer(INT hCam, UINT cmd, void *p, UINT cb)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    if (!cam) { SIM_UNLOCK(); return sim_err(NULL, IS_INVALID_CAMERA_HANDLE); }
    struct devmem *d = &st[cam->slot];
    int r = IS_SUCCESS;
    if (!devmem_bytes[cam->slot]) r = IS_NOT_SUPPORTED;
    else if (!p) r = IS_NULL_POINTER;
    else switch (cmd) {
    case 1: {                                                   /* GET_AVAILABLE_ITERATIONS */
        if (cb < sizeof(id_range)) { r = IS_INVALID_BUFFER_SIZE; break; }
        if (!d->n_it) { r = IS_IMAGE_NOT_PRESENT; break; }
        id_range rg = {(INT)d->it[0].id, (INT)d->it[d->n_it - 1].id};
        memcpy(p, &rg, sizeof rg);
        break;
    }
    case 2: {                                                   /* GET_ITERATION_INFO */
        if (cb < sizeof(iteration_info)) { r = IS_INVALID_BUFFER_SIZE; break; }
        iteration_info ii;
        memcpy(&ii, p, sizeof ii);
        iteration *it = find_it(d, ii.iteration);
        if (!it) { r = IS_INVALID_PARAMETER; break; }
        ii.images.first = 1;
        ii.images.last = it->n;
        memcpy(p, &ii, sizeof ii);
        break;
    }
    case 3: {                                                   /* TRANSFER_IMAGE into the active buffer */
        if (cb < sizeof(imgbuf_item)) { r = IS_INVALID_BUFFER_SIZE; break; }
        imgbuf_item item;
        memcpy(&item, p, sizeof item);
        iteration *it = find_it(d, item.iteration);
        sim_buf *b = cam->active;
        if (!it || item.image < 1 || item.image > it->n) { r = IS_INVALID_PARAMETER; break; }
        if (!b) { r = IS_NO_ACTIVE_IMG_MEM; break; }
        kept_image *k = &it->img[item.image - 1];
        if (b->bpp != k->bpp) { r = IS_INVALID_COLOR_FORMAT; break; }
        if (b->locked) { r = IS_SEQ_BUFFER_IS_LOCKED; break; }
        int rows = k->height < b->height ? k->height : b->height;
        int len = k->pitch < b->pitch ? k->pitch : b->pitch;
        for (int y = 0; y < rows; y++) memcpy(b->mem + (size_t)y * b->pitch, k->data + (size_t)y * k->pitch, (size_t)len);
        b->info = k->info;
        cam->last = b;
        sim_signal(cam, IS_SET_EVENT_FRAME);
        break;
    }
    case 4:                                                     /* RELEASE_ITERATIONS up to this one */
        if (cb < 4) { r = IS_INVALID_BUFFER_SIZE; break; }
        if (!find_it(d, *(UINT *)p)) { r = IS_INVALID_PARAMETER; break; }
        release_upto(d, *(UINT *)p);
        break;
    default: r = IS_INVALID_PARAMETER;
    }
    SIM_UNLOCK();
    return r ? sim_err(cam, r) : r;
}
