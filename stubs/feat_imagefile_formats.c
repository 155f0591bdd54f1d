/*
 * Stand-in for the camera driver: a simulated camera, NOT the real driver.
 *
 * feat_imagefile_formats.c - is_ImageFile for JPEG, PNG, TIFF and RAW; BMP stays in
 * sim_imagefile.c. Encoding and decoding go through libjpeg, libpng and libtiff. RAW is the
 * buffer's bytes as they are (height * pitch), without a header.
 * SAVE: the buffer given by pointer and ID, else the active buffer. Its depth and the current
 * colour mode decide the picture: 8 bits -> grey; 10/12/16 bits of a mono or raw mode -> 16-bit
 * grey (JPEG: scaled to 8 bits); 24 bits -> RGB; 32 bits (BGRA/RGBA/BGRY/RGBY) -> RGB, the
 * fourth byte dropped. Quality (JPEG only): 0 = 75, 1..100.
 * LOAD: the caller always sends type 0, so the file's first bytes tell the format (a file
 * that is none of these but ends in ".raw" is RAW; anything else goes on to the BMP loader).
 * Without an ID pointer the active buffer is filled (the picture must fit and have its depth);
 * with one a new buffer of the picture's size is allocated and returned with its ID.
 */
#include "sim.h"

#include <setjmp.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

#include <jpeglib.h>
#include <png.h>
#include <tiffio.h>

enum { CMD_LOAD = 1, CMD_SAVE = 2, T_JPG = 1, T_PNG = 2, T_RAW = 4, T_TIF = 8 };

/* a picture as files hold it: rows of grey (8 or 16 bits, host order) or RGB (8 bits) */
typedef struct { int w, h, ch, bits; BYTE *px; } pic;

static size_t pic_row(const pic *p) { return (size_t)p->w * p->ch * (p->bits / 8); }

static int rgb_order(int mode) { mode &= ~0x4000; return mode == 129 || mode == 128 || mode == 152; }
static int is_mono_deep(int mode)   /* Mono10/12/16, SensorRaw10/12/16 */
{
    switch (mode & ~0x4000) { case 34: case 26: case 28: case 33: case 27: case 29: return 1; default: return 0; }
}
static int is_rgb32(int mode) { mode &= ~0x4000; return mode == 0 || mode == 128 || mode == 24 || mode == 152; }

/* ---------- buffer <-> picture ---------- */

/* the picture of a buffer; to8: grey scaled to 8 bits (for JPEG) */
static int buf_to_pic(const sim_cam *cam, const sim_buf *b, int to8, pic *p)
{
    int mode = cam->color_mode, swap = !rgb_order(mode), depth = 8;
    p->w = b->width; p->h = b->height;
    if (b->bpp == 8) { p->ch = 1; p->bits = 8; }
    else if (b->bpp >= 10 && b->bpp <= 16 && is_mono_deep(mode)) {
        p->ch = 1; p->bits = to8 ? 8 : 16; depth = sim_mode_bpp(mode);
    } else if (b->bpp == 24 || (b->bpp == 32 && (is_rgb32(mode) || sim_mode_bpp(mode) != 32))) { p->ch = 3; p->bits = 8; }
    else return IS_INVALID_COLOR_FORMAT;
    p->px = malloc(pic_row(p) * p->h);
    if (!p->px) return IS_OUT_OF_MEMORY;
    int bypp = sim_bytes_pp(b->bpp);
    for (int y = 0; y < p->h; y++) {
        const BYTE *s = b->mem + (size_t)y * b->pitch;
        BYTE *d = p->px + pic_row(p) * y;
        if (p->ch == 1 && b->bpp == 8) memcpy(d, s, (size_t)p->w);
        else if (p->ch == 1 && p->bits == 16) memcpy(d, s, (size_t)p->w * 2);
        else if (p->ch == 1)
            for (int x = 0; x < p->w; x++) d[x] = (BYTE)((s[2 * x] | s[2 * x + 1] << 8) >> (depth - 8));
        else
            for (int x = 0; x < p->w; x++, s += bypp, d += 3) {
                d[0] = swap ? s[2] : s[0]; d[1] = s[1]; d[2] = swap ? s[0] : s[2];
            }
    }
    return IS_SUCCESS;
}

/* the depth a new buffer gets for a picture under the current colour mode */
static int pic_bpp(const sim_cam *cam, const pic *p)
{
    if (p->ch == 1) return p->bits == 8 ? 8 : is_mono_deep(cam->color_mode) ? sim_mode_bpp(cam->color_mode) : 16;
    return is_rgb32(cam->color_mode) ? 32 : 24;
}

/* a picture into a buffer (active: it must fit and have the picture's depth; NULL: allocate) */
static int pic_to_buf(sim_cam *cam, const pic *p, sim_buf **pdst)
{
    sim_buf *b = *pdst;
    if (b) {
        int ok = p->ch == 1 ? (p->bits == 8 ? b->bpp == 8 : b->bpp >= 10 && b->bpp <= 16) : (b->bpp == 24 || b->bpp == 32);
        if (!ok) return IS_FILE_READ_INVALID_BIT_COUNT;
        if (b->width < p->w || b->height < p->h) return IS_FILE_READ_INVALID_BMP_SIZE;
    } else if (!(b = sim_buf_new(cam, p->w, p->h, pic_bpp(cam, p), NULL))) return IS_OUT_OF_MEMORY;
    int mode = cam->color_mode, swap = !rgb_order(mode), bypp = sim_bytes_pp(b->bpp);
    int luma = (mode & ~0x4000) == 24 || (mode & ~0x4000) == 152;   /* BGRY/RGBY: 4th byte = grey */
    for (int y = 0; y < p->h; y++) {
        const BYTE *s = p->px + pic_row(p) * y;
        BYTE *d = b->mem + (size_t)y * b->pitch;
        if (p->ch == 1) memcpy(d, s, pic_row(p));
        else
            for (int x = 0; x < p->w; x++, s += 3, d += bypp) {
                d[0] = swap ? s[2] : s[0]; d[1] = s[1]; d[2] = swap ? s[0] : s[2];
                if (bypp == 4) d[3] = luma ? (BYTE)((s[0] * 77 + s[1] * 150 + s[2] * 29 + 128) >> 8) : 0;
            }
    }
    clock_gettime(CLOCK_REALTIME, &b->info.wall);
    *pdst = b;
    return IS_SUCCESS;
}

/* ---------- JPEG ---------- */

typedef struct { struct jpeg_error_mgr mgr; jmp_buf jb; } jpeg_err;
static void jpeg_fail(j_common_ptr c) { longjmp(((jpeg_err *)c->err)->jb, 1); }

static int save_jpeg(const pic *p, FILE *f, int quality)
{
    struct jpeg_compress_struct c;
    jpeg_err e;
    c.err = jpeg_std_error(&e.mgr);
    e.mgr.error_exit = jpeg_fail;
    if (setjmp(e.jb)) { jpeg_destroy_compress(&c); return IS_FILE_WRITE_OPEN_ERROR; }
    jpeg_create_compress(&c);
    jpeg_stdio_dest(&c, f);
    c.image_width = (JDIMENSION)p->w; c.image_height = (JDIMENSION)p->h;
    c.input_components = p->ch;
    c.in_color_space = p->ch == 1 ? JCS_GRAYSCALE : JCS_RGB;
    jpeg_set_defaults(&c);
    jpeg_set_quality(&c, quality, TRUE);
    jpeg_start_compress(&c, TRUE);
    for (int y = 0; y < p->h; y++) {
        JSAMPROW r = p->px + pic_row(p) * y;
        jpeg_write_scanlines(&c, &r, 1);
    }
    jpeg_finish_compress(&c);
    jpeg_destroy_compress(&c);
    return IS_SUCCESS;
}

static int load_jpeg(FILE *f, pic *p)
{
    struct jpeg_decompress_struct c;
    jpeg_err e;
    c.err = jpeg_std_error(&e.mgr);
    e.mgr.error_exit = jpeg_fail;
    if (setjmp(e.jb)) { jpeg_destroy_decompress(&c); return IS_FILE_READ_INVALID_BMP_ID; }
    jpeg_create_decompress(&c);
    jpeg_stdio_src(&c, f);
    jpeg_read_header(&c, TRUE);
    c.out_color_space = c.jpeg_color_space == JCS_GRAYSCALE ? JCS_GRAYSCALE : JCS_RGB;
    jpeg_start_decompress(&c);
    p->w = (int)c.output_width; p->h = (int)c.output_height; p->ch = c.output_components; p->bits = 8;
    p->px = malloc(pic_row(p) * p->h);
    if (!p->px) longjmp(e.jb, 1);
    while (c.output_scanline < c.output_height) {
        JSAMPROW r = p->px + pic_row(p) * c.output_scanline;
        jpeg_read_scanlines(&c, &r, 1);
    }
    jpeg_finish_decompress(&c);
    jpeg_destroy_decompress(&c);
    return IS_SUCCESS;
}

/* ---------- PNG ---------- */

static int save_png(const pic *p, FILE *f)
{
    png_structp png = png_create_write_struct(PNG_LIBPNG_VER_STRING, NULL, NULL, NULL);
    png_infop info = png ? png_create_info_struct(png) : NULL;
    if (!info || setjmp(png_jmpbuf(png))) { png_destroy_write_struct(&png, &info); return IS_FILE_WRITE_OPEN_ERROR; }
    png_init_io(png, f);
    png_set_IHDR(png, info, (png_uint_32)p->w, (png_uint_32)p->h, p->bits, p->ch == 1 ? PNG_COLOR_TYPE_GRAY : PNG_COLOR_TYPE_RGB,
                 PNG_INTERLACE_NONE, PNG_COMPRESSION_TYPE_DEFAULT, PNG_FILTER_TYPE_DEFAULT);
    png_write_info(png, info);
    if (p->bits == 16) png_set_swap(png);      /* host (little-endian) words -> PNG's big-endian */
    for (int y = 0; y < p->h; y++) png_write_row(png, p->px + pic_row(p) * y);
    png_write_end(png, NULL);
    png_destroy_write_struct(&png, &info);
    return IS_SUCCESS;
}

static int load_png(FILE *f, pic *p)
{
    png_structp png = png_create_read_struct(PNG_LIBPNG_VER_STRING, NULL, NULL, NULL);
    png_infop info = png ? png_create_info_struct(png) : NULL;
    p->px = NULL;
    if (!info || setjmp(png_jmpbuf(png))) {
        png_destroy_read_struct(&png, &info, NULL);
        free(p->px); p->px = NULL;
        return IS_FILE_READ_INVALID_BMP_ID;
    }
    png_init_io(png, f);
    png_read_info(png, info);
    int type = png_get_color_type(png, info), bits = png_get_bit_depth(png, info);
    png_set_expand(png);                       /* palette -> RGB, grey < 8 bits -> 8 bits */
    png_set_strip_alpha(png);
    if (type & PNG_COLOR_MASK_COLOR) png_set_strip_16(png);
    if (bits == 16) png_set_swap(png);
    png_read_update_info(png, info);
    p->w = (int)png_get_image_width(png, info); p->h = (int)png_get_image_height(png, info);
    p->ch = png_get_channels(png, info); p->bits = png_get_bit_depth(png, info);
    if (p->ch != 1 && p->ch != 3) png_error(png, "channels");
    p->px = malloc(pic_row(p) * p->h);
    if (!p->px) png_error(png, "memory");
    png_bytep *rows = malloc(sizeof(png_bytep) * p->h);
    if (!rows) png_error(png, "memory");
    for (int y = 0; y < p->h; y++) rows[y] = p->px + pic_row(p) * y;
    png_read_image(png, rows);
    free(rows);
    png_read_end(png, NULL);
    png_destroy_read_struct(&png, &info, NULL);
    return IS_SUCCESS;
}

/* ---------- TIFF ---------- */

static int save_tiff(const pic *p, const char *name)
{
    TIFF *t = TIFFOpen(name, "w");
    if (!t) return IS_FILE_WRITE_OPEN_ERROR;
    TIFFSetField(t, TIFFTAG_IMAGEWIDTH, (uint32_t)p->w);
    TIFFSetField(t, TIFFTAG_IMAGELENGTH, (uint32_t)p->h);
    TIFFSetField(t, TIFFTAG_SAMPLESPERPIXEL, (uint16_t)p->ch);
    TIFFSetField(t, TIFFTAG_BITSPERSAMPLE, (uint16_t)p->bits);
    TIFFSetField(t, TIFFTAG_PHOTOMETRIC, p->ch == 1 ? PHOTOMETRIC_MINISBLACK : PHOTOMETRIC_RGB);
    TIFFSetField(t, TIFFTAG_PLANARCONFIG, PLANARCONFIG_CONTIG);
    TIFFSetField(t, TIFFTAG_COMPRESSION, COMPRESSION_LZW);
    TIFFSetField(t, TIFFTAG_ROWSPERSTRIP, TIFFDefaultStripSize(t, 0));
    int ok = 1;
    for (int y = 0; y < p->h && ok; y++) ok = TIFFWriteScanline(t, p->px + pic_row(p) * y, (uint32_t)y, 0) >= 0;
    TIFFClose(t);
    return ok ? IS_SUCCESS : IS_FILE_WRITE_OPEN_ERROR;
}

static int load_tiff(const char *name, pic *p)
{
    TIFF *t = TIFFOpen(name, "r");
    if (!t) return IS_FILE_READ_INVALID_BMP_ID;
    uint32_t w = 0, h = 0;
    uint16_t spp = 1, bits = 1, photo = 0, planar = PLANARCONFIG_CONTIG;
    TIFFGetField(t, TIFFTAG_IMAGEWIDTH, &w);
    TIFFGetField(t, TIFFTAG_IMAGELENGTH, &h);
    TIFFGetFieldDefaulted(t, TIFFTAG_SAMPLESPERPIXEL, &spp);
    TIFFGetFieldDefaulted(t, TIFFTAG_BITSPERSAMPLE, &bits);
    TIFFGetFieldDefaulted(t, TIFFTAG_PLANARCONFIG, &planar);
    TIFFGetField(t, TIFFTAG_PHOTOMETRIC, &photo);
    int r = IS_SUCCESS;
    if (w == 0 || h == 0 || w > 65536 || h > 65536) { TIFFClose(t); return IS_FILE_READ_INVALID_BMP_SIZE; }
    p->w = (int)w; p->h = (int)h;
    int grey = photo == PHOTOMETRIC_MINISBLACK && spp == 1 && (bits == 8 || bits == 16);
    int rgb = photo == PHOTOMETRIC_RGB && (spp == 3 || spp == 4) && bits == 8 && planar == PLANARCONFIG_CONTIG;
    p->ch = grey ? 1 : 3; p->bits = grey ? bits : 8;
    p->px = malloc(pic_row(p) * p->h);
    if (!p->px) { TIFFClose(t); return IS_OUT_OF_MEMORY; }
    if (grey || rgb) {
        tmsize_t line = TIFFScanlineSize(t);
        BYTE *buf = _TIFFmalloc(line);
        for (uint32_t y = 0; y < h && !r; y++) {
            if (!buf || TIFFReadScanline(t, buf, y, 0) < 0) { r = IS_FILE_READ_INVALID_BMP_SIZE; break; }
            BYTE *d = p->px + pic_row(p) * y;
            if (grey) memcpy(d, buf, pic_row(p));
            else for (uint32_t x = 0; x < w; x++) memcpy(d + 3 * x, buf + spp * x, 3);
        }
        if (buf) _TIFFfree(buf);
    } else {
        /* any other kind: libtiff's RGBA reader (top-left origin) */
        uint32_t *rgba = _TIFFmalloc((tmsize_t)w * h * 4);
        if (!rgba || !TIFFReadRGBAImageOriented(t, w, h, rgba, ORIENTATION_TOPLEFT, 0)) r = IS_FILE_READ_INVALID_BMP_ID;
        for (size_t i = 0; !r && i < (size_t)w * h; i++) {
            p->px[3 * i] = (BYTE)TIFFGetR(rgba[i]); p->px[3 * i + 1] = (BYTE)TIFFGetG(rgba[i]); p->px[3 * i + 2] = (BYTE)TIFFGetB(rgba[i]);
        }
        if (rgba) _TIFFfree(rgba);
    }
    TIFFClose(t);
    if (r) { free(p->px); p->px = NULL; }
    return r;
}

/* ---------- RAW ---------- */

static int load_raw(sim_cam *cam, FILE *f, sim_buf **pdst)
{
    sim_buf *b = *pdst;
    long size = fseek(f, 0, SEEK_END) == 0 ? ftell(f) : -1;
    int w, h, bpp = sim_mode_bpp(cam->color_mode);
    if (!b) sim_image_size(cam, &w, &h);
    else { w = b->width; h = b->height; bpp = b->bpp; }
    /* a RAW file carries no size: it must hold exactly one image of the buffer (or of the
     * current image size and colour mode when a new buffer is allocated) */
    if (!bpp || size != (long)w * h * sim_bytes_pp(bpp)) return IS_FILE_READ_INVALID_BMP_SIZE;
    if (!b && !(b = sim_buf_new(cam, w, h, bpp, NULL))) return IS_OUT_OF_MEMORY;
    if (fseek(f, 0, SEEK_SET) != 0 || fread(b->mem, 1, (size_t)size, f) != (size_t)size) {
        if (!*pdst) sim_buf_free(cam, b);
        return IS_FILE_READ_INVALID_BMP_SIZE;
    }
    clock_gettime(CLOCK_REALTIME, &b->info.wall);
    *pdst = b;
    return IS_SUCCESS;
}

/* ---------- the handler ---------- */

static int ends_with_raw(const char *name)
{
    size_t n = strlen(name);
    return n >= 4 && strcasecmp(name + n - 4, ".raw") == 0;
}

static int save(sim_cam *cam, const image_file_params *fp, const char *name)
{
    sim_buf *b = fp->ppcImageMem ? sim_buf_find(cam, *fp->ppcImageMem, fp->pnImageID ? (int)*fp->pnImageID : 0)
                                 : cam->active;
    if (!b) return fp->ppcImageMem ? IS_INVALID_MEMORY_POINTER : IS_NO_ACTIVE_IMG_MEM;
    if (fp->nFileType == T_JPG && fp->nQuality > 100) return IS_INVALID_PARAMETER;
    pic p = {0};
    int r = fp->nFileType == T_RAW ? IS_SUCCESS : buf_to_pic(cam, b, fp->nFileType == T_JPG, &p);
    if (r) return r;
    if (fp->nFileType == T_TIF) r = save_tiff(&p, name);
    else {
        FILE *f = fopen(name, "wb");
        if (!f) r = IS_FILE_WRITE_OPEN_ERROR;
        else {
            if (fp->nFileType == T_RAW)
                r = fwrite(b->mem, 1, (size_t)b->pitch * b->height, f) == (size_t)b->pitch * b->height ? IS_SUCCESS : IS_FILE_WRITE_OPEN_ERROR;
            else if (fp->nFileType == T_JPG) r = save_jpeg(&p, f, fp->nQuality ? (int)fp->nQuality : 75);
            else r = save_png(&p, f);
            if (fclose(f) != 0 && !r) r = IS_FILE_WRITE_OPEN_ERROR;
        }
    }
    free(p.px);
    if (r) remove(name);
    return r;
}

static int load(sim_cam *cam, const image_file_params *fp, const char *name)
{
    sim_buf *b = fp->ppcImageMem ? NULL : cam->active;
    BYTE m[4] = {0};
    FILE *f = fopen(name, "rb");
    if (!f) return IS_FILE_READ_OPEN_ERROR;
    size_t n = fread(m, 1, 4, f);
    int kind = n >= 3 && m[0] == 0xFF && m[1] == 0xD8 && m[2] == 0xFF ? T_JPG
             : n == 4 && !memcmp(m, "\x89PNG", 4) ? T_PNG
             : n == 4 && (!memcmp(m, "II*\0", 4) || !memcmp(m, "MM\0*", 4)) ? T_TIF
             : (n < 2 || m[0] != 'B' || m[1] != 'M') && ends_with_raw(name) ? T_RAW : 0;
    if (!kind) { fclose(f); return SIM_PASS; }          /* BMP, or not a file of these formats */
    if (!fp->ppcImageMem && !b) { fclose(f); return IS_NO_ACTIVE_IMG_MEM; }
    pic p = {0};
    int r;
    rewind(f);
    if (kind == T_RAW) r = load_raw(cam, f, &b);
    else {
        r = kind == T_JPG ? load_jpeg(f, &p) : kind == T_PNG ? load_png(f, &p) : load_tiff(name, &p);
        if (!r) r = pic_to_buf(cam, &p, &b);
    }
    fclose(f);
    free(p.px);
    if (!r && fp->ppcImageMem) {
        *fp->ppcImageMem = b->mem;
        if (fp->pnImageID) *fp->pnImageID = (UINT)b->id;
    }
    return r;
}

static int imagefile_formats(sim_cam *cam, int hCam, UINT cmd, void *p, UINT cb)
{
    (void)hCam;
    const image_file_params *fp = p;
    char name[4096];
    if (!cam || !fp || cb < sizeof *fp) return SIM_PASS;
    if (cmd == CMD_SAVE && fp->nFileType != T_JPG && fp->nFileType != T_PNG && fp->nFileType != T_TIF && fp->nFileType != T_RAW)
        return SIM_PASS;
    if (!fp->pwchFileName || sim_utf16_to_utf8(fp->pwchFileName, 2048, name, sizeof name) != 0) return IS_INVALID_PARAMETER;
    return cmd == CMD_SAVE ? save(cam, fp, name) : cmd == CMD_LOAD ? load(cam, fp, name) : SIM_PASS;
}

static void __attribute__((constructor)) imagefile_formats_init(void)
{
    TIFFSetErrorHandler(NULL);       /* errors come back as status codes, not on stderr */
    TIFFSetWarningHandler(NULL);
    sim_add_cmd("is_ImageFile", imagefile_formats);
}
