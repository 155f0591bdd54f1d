/*
 * Stand-in for the camera driver's AVI tools library (libuEye_tools_64.so) of the simulated
 * camera: NOT the real driver.
 *
 * tools_avi.c - the 14 isavi_* entry points. A
 * recorder (ID 1, 2, ...) writes a real AVI file: RIFF 'AVI ', one video stream, every frame
 * handed to isavi_AddFrame compressed to a JPEG ('MJPG') through libjpeg at the quality set,
 * an 'idx1' index, and the header's frame counts written when the file is closed
 * (isavi_CloseAVI, or isavi_ExitAVI on an open file).
 *
 * Frame layout (isavi_SetImageSize): colour mode, width, height, posX, posY, line offset.
 * A source line is width * bytes-per-pixel + line offset bytes long; the frame starts at line
 * posY, column posX of the buffer handed to isavi_AddFrame.
 * Counters: compressed frames (written), lost frames (added while recording but not written:
 * the file would pass the 2 GB limit of a RIFF file, or a write failed), file size in MB
 * (1 MB = 1048576 bytes). isavi_ResetFrameCounters resets the counters, not the file.
 * File names are converted with the API library's sim_utf16_to_utf8 (linked, see Makefile).
 */
#include <pthread.h>
#include <setjmp.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

#include <jpeglib.h>

#include "sim.h"

/* status codes (src/Defines/Status.cs): success is 0, the AVI codes start at 300 */
enum {
    AVI_OK = 0, AVI_ERR_NEW_FAILED = 302, AVI_ERR_PARAMETER = 304, AVI_ERR_INVALID_ID = 306,
    AVI_ERR_INVALID_VALUE = 314, AVI_ERR_GENERIC = 323, AVI_ERR_NOT_SUPPORTED = 324,
    AVI_ERR_FILE_NOT_OPEN = 325
};

#define HEADER_SIZE 224            /* RIFF + hdrl (avih, strl (strh, strf)) + 'movi' list header */
#define MOVI_POS 220               /* offset of the 'movi' fourcc: index offsets count from it */
#define RIFF_LIMIT 0x7fffffffu     /* a RIFF file stays under 2 GB */

typedef struct { uint32_t offset, size; } avi_index;

typedef struct avi {
    int id, hcam;
    int mode, width, height, posx, posy, line_offset, bypp, grey;   /* from SetImageSize */
    int quality;                   /* 1..100 */
    double fps;
    FILE *f;
    int started;
    uint32_t file_size;            /* bytes written so far (header + chunks, + index once closed) */
    avi_index *index;              /* one entry per frame in the file */
    uint32_t n_index, cap_index, max_chunk;
    UINT frames, lost;             /* counters (reset by isavi_ResetFrameCounters) */
    float closed_size;             /* MB of the last file closed, for GetAVISize after Close */
    struct avi *next;
} avi;

static avi *avis;                  /* every recorder from InitAVI until ExitAVI */
static int next_id = 1;
static pthread_mutex_t avi_lock = PTHREAD_MUTEX_INITIALIZER;

/* caller holds avi_lock */
static avi *find(int id)
{
    for (avi *a = avis; a; a = a->next)
        if (a->id == id) return a;
    return NULL;
}

/* bytes per pixel and grey flag of a colour mode (src/Defines/ColorMode.cs); 0 = not recordable */
static int mode_layout(int mode, int *grey)
{
    *grey = 0;
    switch (mode & ~0x4000) {
    case 6: case 11: *grey = 1; return 1;                 /* Mono8, SensorRaw8 */
    case 34: case 26: case 28: *grey = 1; return 2;       /* Mono10/12/16 (16-bit words) */
    case 1: case 129: return 3;                           /* BGR8, RGB8 packed */
    case 0: case 128: case 24: case 152: return 4;        /* BGRA8, RGBA8, BGRY8, RGBY8 packed */
    default: return 0;
    }
}

static void put16(BYTE *p, unsigned v) { p[0] = (BYTE)v; p[1] = (BYTE)(v >> 8); }
static void put32(BYTE *p, uint32_t v) { p[0] = (BYTE)v; p[1] = (BYTE)(v >> 8); p[2] = (BYTE)(v >> 16); p[3] = (BYTE)(v >> 24); }
static void four(BYTE *p, const char *cc) { memcpy(p, cc, 4); }

/* the header as it stands: frame counts and sizes from the index written so far */
static void build_header(const avi *a, BYTE *h)
{
    uint32_t n = a->n_index, movi_bytes = 4;
    for (uint32_t i = 0; i < n; i++) movi_bytes += 8 + ((a->index[i].size + 1) & ~1u);
    uint32_t riff = a->file_size - 8;
    double fps = a->fps > 0 ? a->fps : 25.0;
    memset(h, 0, HEADER_SIZE);
    four(h, "RIFF"); put32(h + 4, riff); four(h + 8, "AVI ");
    four(h + 12, "LIST"); put32(h + 16, 4 + 64 + 12 + 64 + 48); four(h + 20, "hdrl");
    /* MainAVIHeader */
    four(h + 24, "avih"); put32(h + 28, 56);
    put32(h + 32, (uint32_t)(1000000.0 / fps + 0.5));           /* microseconds per frame */
    put32(h + 36, (uint32_t)(a->max_chunk * fps + 0.5));        /* max bytes per second */
    put32(h + 44, 0x10);                                        /* AVIF_HASINDEX */
    put32(h + 48, n);                                           /* total frames */
    put32(h + 56, 1);                                           /* streams */
    put32(h + 60, a->max_chunk);
    put32(h + 64, (uint32_t)a->width); put32(h + 68, (uint32_t)a->height);
    /* stream list: header and format */
    four(h + 88, "LIST"); put32(h + 92, 4 + 64 + 48); four(h + 96, "strl");
    four(h + 100, "strh"); put32(h + 104, 56);
    four(h + 108, "vids"); four(h + 112, "MJPG");
    put32(h + 128, 1000); put32(h + 132, (uint32_t)(fps * 1000.0 + 0.5));   /* scale, rate */
    put32(h + 140, n);                                          /* length in frames */
    put32(h + 144, a->max_chunk);
    put32(h + 148, (uint32_t)a->quality * 100);
    put16(h + 160, (unsigned)a->width); put16(h + 162, (unsigned)a->height);
    four(h + 164, "strf"); put32(h + 168, 40);                  /* BITMAPINFOHEADER */
    put32(h + 172, 40); put32(h + 176, (uint32_t)a->width); put32(h + 180, (uint32_t)a->height);
    put16(h + 184, 1); put16(h + 186, a->grey ? 8 : 24); four(h + 188, "MJPG");
    put32(h + 192, (uint32_t)a->width * a->height * (a->grey ? 1 : 3));
    four(h + 212, "LIST"); put32(h + 216, movi_bytes); four(h + MOVI_POS, "movi");
}

/* index, final header, close; caller holds avi_lock */
static int finish_file(avi *a)
{
    int ok = 1;
    BYTE h[HEADER_SIZE], e[16];
    put32(e, 0);
    ok = fseek(a->f, 0, SEEK_END) == 0;
    BYTE ih[8];
    four(ih, "idx1"); put32(ih + 4, a->n_index * 16);
    ok = ok && fwrite(ih, 1, 8, a->f) == 8;
    for (uint32_t i = 0; i < a->n_index && ok; i++) {
        four(e, "00dc"); put32(e + 4, 0x10); put32(e + 8, a->index[i].offset); put32(e + 12, a->index[i].size);
        ok = fwrite(e, 1, 16, a->f) == 16;
    }
    if (ok) a->file_size += 8 + a->n_index * 16;
    build_header(a, h);
    ok = ok && fseek(a->f, 0, SEEK_SET) == 0 && fwrite(h, 1, HEADER_SIZE, a->f) == HEADER_SIZE;
    if (fclose(a->f) != 0) ok = 0;
    a->f = NULL;
    a->started = 0;
    a->closed_size = (float)(a->file_size / 1048576.0);
    free(a->index);
    a->index = NULL;
    a->n_index = a->cap_index = 0;
    return ok ? AVI_OK : AVI_ERR_GENERIC;
}

typedef struct { BYTE *buf; unsigned long len; } jpeg_out;

/* libjpeg's default error handler ends the process: jump back instead */
typedef struct { struct jpeg_error_mgr mgr; jmp_buf jb; } jpeg_err;
static void jpeg_fail(j_common_ptr c) { longjmp(((jpeg_err *)c->err)->jb, 1); }

/* one frame of the caller's buffer -> JPEG bytes (malloc'd) */
static int encode_frame(const avi *a, const BYTE *src, jpeg_out *out)
{
    struct jpeg_compress_struct c;
    jpeg_err err;
    size_t pitch = (size_t)a->width * a->bypp + (size_t)a->line_offset;
    const BYTE *base = src + (size_t)a->posy * pitch + (size_t)a->posx * a->bypp;
    int comps = a->grey ? 1 : 3, bgr = !(a->mode & 0x80);   /* RGB-ordered modes have bit 0x80 */
    const int m = a->mode, shift = m == 34 ? 2 : m == 26 ? 4 : m == 28 ? 8 : 0;   /* Mono10/12/16 -> 8 bits */
    BYTE *row = malloc((size_t)a->width * comps);
    if (!row) return AVI_ERR_NEW_FAILED;
    out->buf = NULL; out->len = 0;
    c.err = jpeg_std_error(&err.mgr);
    err.mgr.error_exit = jpeg_fail;
    if (setjmp(err.jb)) { jpeg_destroy_compress(&c); free(row); return AVI_ERR_GENERIC; }
    jpeg_create_compress(&c);
    jpeg_mem_dest(&c, &out->buf, &out->len);
    c.image_width = (JDIMENSION)a->width;
    c.image_height = (JDIMENSION)a->height;
    c.input_components = comps;
    c.in_color_space = a->grey ? JCS_GRAYSCALE : JCS_RGB;
    jpeg_set_defaults(&c);
    jpeg_set_quality(&c, a->quality, TRUE);
    jpeg_start_compress(&c, TRUE);
    for (int y = 0; y < a->height; y++) {
        const BYTE *s = base + (size_t)y * pitch;
        for (int x = 0; x < a->width; x++, s += a->bypp) {
            if (a->grey) row[x] = a->bypp == 2 ? (BYTE)((s[0] | s[1] << 8) >> shift) : s[0];
            else {
                BYTE *d = row + (size_t)x * 3;
                d[0] = bgr ? s[2] : s[0]; d[1] = s[1]; d[2] = bgr ? s[0] : s[2];
            }
        }
        JSAMPROW r = row;
        jpeg_write_scanlines(&c, &r, 1);
    }
    jpeg_finish_compress(&c);
    jpeg_destroy_compress(&c);
    free(row);
    return AVI_OK;
}

/* ================= entry points ================= */

INT isavi_InitAVI(INT *pnAviID, INT hCam)
{
    if (!pnAviID) return AVI_ERR_PARAMETER;
    if (hCam <= 0) return AVI_ERR_PARAMETER;
    pthread_mutex_lock(&avi_lock);
    avi *a = calloc(1, sizeof *a);
    if (!a) { pthread_mutex_unlock(&avi_lock); return AVI_ERR_NEW_FAILED; }
    a->id = next_id++;
    if (next_id <= 0) next_id = 1;
    a->hcam = hCam;
    a->quality = 75;
    a->fps = 25.0;
    a->next = avis;
    avis = a;
    *pnAviID = a->id;
    pthread_mutex_unlock(&avi_lock);
    return AVI_OK;
}

INT isavi_ExitAVI(INT id)
{
    pthread_mutex_lock(&avi_lock);
    int r = AVI_ERR_INVALID_ID;
    for (avi **pp = &avis; *pp; pp = &(*pp)->next) {
        if ((*pp)->id != id) continue;
        avi *a = *pp;
        r = a->f ? finish_file(a) : AVI_OK;
        *pp = a->next;
        free(a);
        break;
    }
    pthread_mutex_unlock(&avi_lock);
    return r;
}

INT isavi_SetImageSize(INT id, INT mode, INT w, INT h, INT posX, INT posY, INT lineOffset)
{
    pthread_mutex_lock(&avi_lock);
    avi *a = find(id);
    int grey, bypp = mode_layout(mode, &grey), r = AVI_OK;
    if (!a) r = AVI_ERR_INVALID_ID;
    else if (a->started || a->n_index > 0) r = AVI_ERR_GENERIC;      /* the stream's size is fixed */
    else if (!bypp) r = AVI_ERR_NOT_SUPPORTED;
    else if (w <= 0 || h <= 0 || w > 65535 || h > 65535 || posX < 0 || posY < 0 || lineOffset < 0)
        r = AVI_ERR_INVALID_VALUE;
    else if ((int64_t)posX * bypp > lineOffset)
        r = AVI_ERR_INVALID_VALUE;    /* the frame must fit inside the source line */
    else {
        a->mode = mode & ~0x4000; a->width = w; a->height = h; a->posx = posX; a->posy = posY;
        a->line_offset = lineOffset; a->bypp = bypp; a->grey = grey;
    }
    pthread_mutex_unlock(&avi_lock);
    return r;
}

INT isavi_SetImageQuality(INT id, INT q)
{
    pthread_mutex_lock(&avi_lock);
    avi *a = find(id);
    int r = !a ? AVI_ERR_INVALID_ID : (q < 1 || q > 100) ? AVI_ERR_INVALID_VALUE : AVI_OK;
    if (!r) a->quality = q;
    pthread_mutex_unlock(&avi_lock);
    return r;
}

INT isavi_SetFrameRate(INT id, double fps)
{
    pthread_mutex_lock(&avi_lock);
    avi *a = find(id);
    int r = !a ? AVI_ERR_INVALID_ID : !(fps > 0.0 && fps <= 10000.0) ? AVI_ERR_INVALID_VALUE : AVI_OK;
    if (!r) a->fps = fps;
    pthread_mutex_unlock(&avi_lock);
    return r;
}

INT isavi_OpenAVIW(INT id, const WCHAR16 *name)
{
    char path[4096];
    int r = AVI_OK;
    /* UTF-16LE up to the terminating 0 -> UTF-8 */
    if (!name || sim_utf16_to_utf8(name, sizeof path, path, sizeof path) != 0) return AVI_ERR_PARAMETER;
    pthread_mutex_lock(&avi_lock);
    avi *a = find(id);
    if (!a) r = AVI_ERR_INVALID_ID;
    else if (a->f) r = AVI_ERR_GENERIC;                 /* one file at a time */
    else if (!a->bypp) r = AVI_ERR_INVALID_VALUE;       /* SetImageSize first */
    else if (!(a->f = fopen(path, "wb+"))) r = AVI_ERR_FILE_NOT_OPEN;
    else {
        BYTE h[HEADER_SIZE];
        a->file_size = HEADER_SIZE;
        a->max_chunk = 0;
        build_header(a, h);
        if (fwrite(h, 1, HEADER_SIZE, a->f) != HEADER_SIZE) {
            fclose(a->f); a->f = NULL; remove(path); r = AVI_ERR_GENERIC;
        }
    }
    pthread_mutex_unlock(&avi_lock);
    return r;
}

/* Start and Stop: only a recorder with an open file is started or stopped */
static INT set_started(INT id, int started)
{
    pthread_mutex_lock(&avi_lock);
    avi *a = find(id);
    int r = !a ? AVI_ERR_INVALID_ID : !a->f ? AVI_ERR_FILE_NOT_OPEN : AVI_OK;
    if (!r) a->started = started;
    pthread_mutex_unlock(&avi_lock);
    return r;
}

INT isavi_StartAVI(INT id) { return set_started(id, 1); }

INT isavi_StopAVI(INT id) { return set_started(id, 0); }

INT isavi_CloseAVI(INT id)
{
    pthread_mutex_lock(&avi_lock);
    avi *a = find(id);
    int r = !a ? AVI_ERR_INVALID_ID : !a->f ? AVI_ERR_FILE_NOT_OPEN : finish_file(a);
    pthread_mutex_unlock(&avi_lock);
    return r;
}

INT isavi_AddFrame(INT id, BYTE *image)
{
    if (!image) return AVI_ERR_PARAMETER;
    pthread_mutex_lock(&avi_lock);
    avi *a = find(id);
    int r = !a ? AVI_ERR_INVALID_ID : !a->f ? AVI_ERR_FILE_NOT_OPEN : !a->started ? AVI_ERR_GENERIC : AVI_OK;
    jpeg_out j = {NULL, 0};
    if (!r) r = encode_frame(a, image, &j);
    if (!r) {
        uint32_t len = (uint32_t)j.len, padded = (len + 1) & ~1u;
        uint32_t need = 8 + padded + 16 * (a->n_index + 1) + 8;   /* chunk + its index entry */
        if (a->n_index == a->cap_index) {
            uint32_t cap = a->cap_index ? a->cap_index * 2 : 64;
            avi_index *n = realloc(a->index, cap * sizeof *n);
            if (n) { a->index = n; a->cap_index = cap; }
        }
        BYTE ch[8], pad = 0;
        four(ch, "00dc"); put32(ch + 4, len);
        if (a->n_index == a->cap_index || (uint64_t)a->file_size + need > RIFF_LIMIT
            || fseek(a->f, 0, SEEK_END) != 0 || fwrite(ch, 1, 8, a->f) != 8 || fwrite(j.buf, 1, len, a->f) != len
            || (padded != len && fwrite(&pad, 1, 1, a->f) != 1)) {
            a->lost++;
            r = AVI_ERR_GENERIC;
            /* drop a partly written chunk */
            if (fflush(a->f) != 0 || ftruncate(fileno(a->f), (off_t)a->file_size) != 0) clearerr(a->f);
        } else {
            a->index[a->n_index].offset = a->file_size - MOVI_POS;
            a->index[a->n_index++].size = len;
            a->file_size += 8 + padded;
            if (len > a->max_chunk) a->max_chunk = len;
            a->frames++;
            fflush(a->f);                  /* the size reported is the size on disk */
        }
    }
    free(j.buf);
    pthread_mutex_unlock(&avi_lock);
    return r;
}

INT isavi_GetAVISize(INT id, float *size)
{
    if (!size) return AVI_ERR_PARAMETER;
    pthread_mutex_lock(&avi_lock);
    avi *a = find(id);
    int r = a ? AVI_OK : AVI_ERR_INVALID_ID;
    if (a) *size = a->f ? (float)(a->file_size / 1048576.0) : a->closed_size;
    pthread_mutex_unlock(&avi_lock);
    return r;
}

INT isavi_GetnCompressedFrames(INT id, UINT *n)
{
    if (!n) return AVI_ERR_PARAMETER;
    pthread_mutex_lock(&avi_lock);
    avi *a = find(id);
    if (a) *n = a->frames;
    pthread_mutex_unlock(&avi_lock);
    return a ? AVI_OK : AVI_ERR_INVALID_ID;
}

INT isavi_GetnLostFrames(INT id, UINT *n)
{
    if (!n) return AVI_ERR_PARAMETER;
    pthread_mutex_lock(&avi_lock);
    avi *a = find(id);
    if (a) *n = a->lost;
    pthread_mutex_unlock(&avi_lock);
    return a ? AVI_OK : AVI_ERR_INVALID_ID;
}

INT isavi_ResetFrameCounters(INT id)
{
    pthread_mutex_lock(&avi_lock);
    avi *a = find(id);
    if (a) a->frames = a->lost = 0;
    pthread_mutex_unlock(&avi_lock);
    return a ? AVI_OK : AVI_ERR_INVALID_ID;
}
