/*
 * Stand-in for the camera driver: a simulated camera, NOT the real driver.
 *
 * sim_imagefile.c - is_ImageFile: save and load BMP files (8-bit grey with a palette,
 * 24- and 32-bit colour). Other file types go to handlers registered for "is_ImageFile"
 * (they get the same IMAGE_FILE_PARAMS); without one they answer IS_NOT_SUPPORTED. A LOAD
 * (always sent with type 0) is offered to those handlers first (feat_imagefile_formats.c).
 * File names are UTF-16LE, read up to the first 0 unit.
 */
#include "sim.h"

#include <stdio.h>
#include <stdlib.h>
#include <string.h>

enum { CMD_LOAD = 1, CMD_SAVE = 2, TYPE_BMP = 0 };

_Static_assert(sizeof(image_file_params) == 64, "IMAGE_FILE_PARAMS layout");

static void le16(BYTE *p, unsigned v) { p[0] = (BYTE)v; p[1] = (BYTE)(v >> 8); }
static void le32(BYTE *p, uint32_t v) { memcpy(p, &v, 4); }
static uint32_t rd32(const BYTE *p) { uint32_t v; memcpy(&v, p, 4); return v; }
static unsigned rd16(const BYTE *p) { return p[0] | p[1] << 8; }

/* RGB-ordered 24/32-bit colour modes are stored swapped: BMP keeps B, G, R */
static int mode_is_rgb_order(int mode)
{
    mode &= ~0x4000;
    return mode == 129 || mode == 128 || mode == 152;
}

static int save_bmp(sim_cam *cam, sim_buf *b, const char *name)
{
    int bits = b->bpp;
    if (bits != 8 && bits != 24 && bits != 32) return IS_NOT_SUPPORTED;
    int bypp = bits / 8, swap = mode_is_rgb_order(cam->color_mode);
    uint32_t row = ((uint32_t)b->width * bypp + 3) & ~3u, pal = bits == 8 ? 1024 : 0;
    uint32_t off = 54 + pal, size = off + row * b->height;
    BYTE h[54];
    memset(h, 0, sizeof h);
    h[0] = 'B'; h[1] = 'M';
    le32(h + 2, size); le32(h + 10, off); le32(h + 14, 40);
    le32(h + 18, (uint32_t)b->width); le32(h + 22, (uint32_t)b->height);
    le16(h + 26, 1); le16(h + 28, (unsigned)bits); le32(h + 34, row * b->height);
    le32(h + 38, 2835); le32(h + 42, 2835);
    if (bits == 8) { le32(h + 46, 256); le32(h + 50, 256); }
    FILE *f = fopen(name, "wb");
    if (!f) return IS_FILE_WRITE_OPEN_ERROR;
    int ok = fwrite(h, 1, 54, f) == 54;
    for (int i = 0; i < (int)pal / 4 && ok; i++) {
        BYTE e[4] = {(BYTE)i, (BYTE)i, (BYTE)i, 0};
        ok = fwrite(e, 1, 4, f) == 4;
    }
    BYTE *line = calloc(row, 1);
    for (int y = b->height - 1; y >= 0 && ok && line; y--) {
        const BYTE *src = b->mem + (size_t)y * b->pitch;
        memcpy(line, src, (size_t)b->width * bypp);
        if (swap)
            for (int x = 0; x < b->width; x++) { BYTE t = line[x * bypp]; line[x * bypp] = line[x * bypp + 2]; line[x * bypp + 2] = t; }
        ok = fwrite(line, 1, row, f) == row;
    }
    ok = line && ok;
    free(line);
    if (fclose(f) != 0) ok = 0;
    return ok ? IS_SUCCESS : IS_FILE_WRITE_OPEN_ERROR;
}

/* dst: the active buffer (must match size and depth), or NULL to allocate a new buffer */
static int load_bmp(sim_cam *cam, const char *name, sim_buf **pdst)
{
    FILE *f = fopen(name, "rb");
    if (!f) return IS_FILE_READ_OPEN_ERROR;
    BYTE h[54], pal[1024];
    int r = IS_SUCCESS;
    if (fread(h, 1, 54, f) != 54 || h[0] != 'B' || h[1] != 'M' || rd32(h + 14) < 40) r = IS_FILE_READ_INVALID_BMP_ID;
    int w = (int32_t)rd32(h + 18), ht = (int32_t)rd32(h + 22), bits = (int)rd16(h + 28);
    int top_down = ht < 0;
    if (top_down) ht = -ht;
    if (!r && (bits != 8 && bits != 24 && bits != 32)) r = IS_FILE_READ_INVALID_BIT_COUNT;
    if (!r && (rd32(h + 30) != 0 || w <= 0 || ht <= 0 || w > 65536 || ht > 65536)) r = IS_FILE_READ_INVALID_BMP_SIZE;
    if (!r && bits == 8) {
        uint32_t ncol = rd32(h + 46);
        if (ncol == 0 || ncol > 256) ncol = 256;
        memset(pal, 0, sizeof pal);
        if (fseek(f, 14 + (long)rd32(h + 14), SEEK_SET) != 0 || fread(pal, 4, ncol, f) != ncol) r = IS_FILE_READ_INVALID_BMP_SIZE;
    }
    sim_buf *b = *pdst;
    if (!r && b && (b->width < w || b->height < ht || b->bpp != bits)) r = IS_FILE_READ_INVALID_BMP_SIZE;
    if (!r && !b && !(b = sim_buf_new(cam, w, ht, bits, NULL))) r = IS_OUT_OF_MEMORY;
    int bypp = bits / 8, swap = mode_is_rgb_order(cam->color_mode);
    uint32_t row = ((uint32_t)w * bypp + 3) & ~3u;
    BYTE *line = r ? NULL : malloc(row);
    if (!r && (!line || fseek(f, (long)rd32(h + 10), SEEK_SET) != 0)) r = IS_FILE_READ_INVALID_BMP_SIZE;
    for (int i = 0; i < ht && !r; i++) {
        if (fread(line, 1, row, f) != row) { r = IS_FILE_READ_INVALID_BMP_SIZE; break; }
        BYTE *dst = b->mem + (size_t)(top_down ? i : ht - 1 - i) * b->pitch;
        for (int x = 0; x < w; x++) {
            const BYTE *s = line + (size_t)x * bypp;
            BYTE *d = dst + (size_t)x * bypp;
            if (bits == 8) { const BYTE *e = pal + 4 * s[0]; d[0] = (BYTE)((e[0] + e[1] + e[2] + 1) / 3); }
            else {
                memcpy(d, s, bypp);
                if (swap) { d[0] = s[2]; d[2] = s[0]; }
            }
        }
    }
    free(line);
    fclose(f);
    if (r && b && !*pdst) { sim_buf_free(cam, b); b = NULL; }
    if (!r) { clock_gettime(CLOCK_REALTIME, &b->info.wall); *pdst = b; }
    return r;
}

INT is_ImageFile(INT hCam, UINT cmd, void *p, UINT cb)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    image_file_params *fp = p;
    int r = IS_SUCCESS;
    char name[4096];
    if (!cam) { SIM_UNLOCK(); return sim_err(NULL, IS_INVALID_CAMERA_HANDLE); }
    if (!fp || cb < sizeof *fp) r = IS_INVALID_PARAMETER;
    else if (cmd != CMD_LOAD && cmd != CMD_SAVE) r = IS_INVALID_PARAMETER;
    else if (fp->nFileType != TYPE_BMP) r = sim_dispatch("is_ImageFile", cam, hCam, cmd, p, cb);
    /* LOAD always comes with type 0: handlers take the files they recognise, BMP stays here */
    else if (cmd == CMD_LOAD && (r = sim_dispatch("is_ImageFile", cam, hCam, cmd, p, cb)) != IS_NOT_SUPPORTED) {}
    else if (!fp->pwchFileName || sim_utf16_to_utf8(fp->pwchFileName, 2048, name, sizeof name) != 0)
        r = IS_INVALID_PARAMETER;
    else if (cmd == CMD_SAVE) {
        /* with an ID the caller passes the buffer; without one the active buffer is saved */
        sim_buf *b = fp->ppcImageMem ? sim_buf_find(cam, *fp->ppcImageMem, fp->pnImageID ? (int)*fp->pnImageID : 0)
                                     : cam->active;
        r = !b ? (fp->ppcImageMem ? IS_INVALID_MEMORY_POINTER : IS_NO_ACTIVE_IMG_MEM) : save_bmp(cam, b, name);
    } else {
        /* with an ID pointer a new buffer is allocated and returned; otherwise the active one is filled */
        sim_buf *b = fp->ppcImageMem ? NULL : cam->active;
        if (!fp->ppcImageMem && !b) r = IS_NO_ACTIVE_IMG_MEM;
        else if ((r = load_bmp(cam, name, &b)) == IS_SUCCESS && fp->ppcImageMem) {
            *fp->ppcImageMem = b->mem;
            if (fp->pnImageID) *fp->pnImageID = (UINT)b->id;
        }
    }
    SIM_UNLOCK();
    return sim_err(cam, r);
}
