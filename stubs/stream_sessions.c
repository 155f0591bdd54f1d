/*
 * Stand-in for the camera driver's streaming library (libueye_stream.so) of the simulated
 * camera: NOT the real driver, and no real streaming server.
 *
 * stream_sessions.c - is_Stream commands 0-6. It keeps the server
 * state (initialised, port), sessions (name, info, description, URL) and their video streams
 * (configuration, frames and bytes submitted), and answers each command from that
 * bookkeeping. Nothing is encoded or sent: no socket is opened and no traffic leaves the
 * machine. A session's URL is rtsp://127.0.0.1:<port given to INIT>/<session name>.
 * Submitted data is checked against the stream's configuration: an uncompressed source
 * (source codec None) must hand at least srcWidth * srcHeight * bytes-per-pixel bytes, an
 * MJPEG source a JPEG (starting with FF D8).
 * Builds standalone: gcc -shared -fPIC stream_sessions.c -lpthread
 */
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef int INT;
typedef unsigned int UINT;
typedef unsigned char BYTE;

/* src/Streaming/Defines/Status.cs */
enum {
    ST_SUCCESS = 0, ST_NOT_INITIALIZED = 1, ST_ALREADY_INITIALIZED = 2, ST_INVALID_PARAMETER = 3,
    ST_NAME_IN_USE = 4, ST_INVALID_ID = 5, ST_NO_MEMORY = 6, ST_ENCODER_ERROR = 7
};
enum { CMD_INIT, CMD_EXIT, CMD_ADD_SESSION, CMD_REMOVE_SESSION, CMD_ADD_STREAM, CMD_SUBMIT_DATA, CMD_GET_SESSION_INFO };
enum { CODEC_NONE = 0, CODEC_MJPEG = 8, CODEC_H264 = 28 };
enum { TYPE_VIDEO = 0 };

/* the caller's structs (src/Streaming/Stream.cs, 64-bit layout) */
typedef struct {
    INT cbSizeOfStruct; void *idSession;
    char strName[20], strInfo[20], strDescription[20], strURL[255];
} session_info;
typedef struct { INT cbSizeOfStruct; void *idSession, *idStream; UINT streamType; void *pStreamData; } stream_info;
typedef struct { INT cbSizeOfStruct; void *idSession, *idStream; void *pData; INT cbSizeOfData; } payload_data;
typedef struct {
    INT cbSizeOfStruct, srcWidth, srcHeight, dstWidth, dstHeight;
    UINT srcPixelformat, dstPixelformat, srcCodec, dstCodec;
    INT framerate; UINT bitrate;
} video_config;
_Static_assert(sizeof(session_info) == 336, "IS_SESSION_INFO");
_Static_assert(sizeof(stream_info) == 40, "IS_STREAM_INFO");
_Static_assert(sizeof(payload_data) == 40, "IS_STREAM_PAYLOAD_DATA");
_Static_assert(sizeof(video_config) == 44, "IS_STREAM_VIDEO_CONFIGURATION");

typedef struct stream {
    uintptr_t id;
    video_config cfg;              /* with dst size/format/codec resolved from the source */
    uint64_t frames, bytes;        /* submitted */
    struct stream *next;
} stream;

typedef struct session {
    uintptr_t id;
    char name[20], info[20], description[20], url[255];
    stream *streams;
    struct session *next;
} session;

static pthread_mutex_t st_lock = PTHREAD_MUTEX_INITIALIZER;
static int initialised;
static unsigned port;
static session *sessions;
static uintptr_t next_id = 1;      /* session and stream IDs: never 0, never reused */

static session *find_session(const void *id)
{
    for (session *s = sessions; s; s = s->next)
        if (s->id == (uintptr_t)id) return s;
    return NULL;
}

static void free_session(session *s)
{
    while (s->streams) { stream *t = s->streams; s->streams = t->next; free(t); }
    free(s);
}

/* bytes per pixel of an uncompressed source (src/Streaming/Defines/PixelFormat.cs), 0 = unknown */
static int pixel_bytes(UINT pf)
{
    switch (pf) { case 28: case 30: return 4; case 2: case 3: return 3; default: return 0; }
}

/* a fixed field from the caller: up to 19 characters and a 0 inside the field */
static int copy_field(char *dst, const char *src, size_t n)
{
    if (!memchr(src, 0, n)) return -1;
    memset(dst, 0, n);
    strcpy(dst, src);
    return 0;
}

static int add_session(session_info *in)
{
    session *s = calloc(1, sizeof *s);
    if (!s) return ST_NO_MEMORY;
    if (copy_field(s->name, in->strName, 20) || !s->name[0] || copy_field(s->info, in->strInfo, 20)
        || copy_field(s->description, in->strDescription, 20)) { free(s); return ST_INVALID_PARAMETER; }
    for (const char *c = s->name; *c; c++)   /* the name is the URL's path */
        if (*c <= ' ' || *c > '~' || *c == '/' || *c == '?' || *c == '#') { free(s); return ST_INVALID_PARAMETER; }
    for (session *o = sessions; o; o = o->next)
        if (!strcmp(o->name, s->name)) { free(s); return ST_NAME_IN_USE; }
    snprintf(s->url, sizeof s->url, "rtsp://127.0.0.1:%u/%s", port, s->name);
    s->id = next_id++;
    s->next = sessions;
    sessions = s;
    in->idSession = (void *)s->id;
    memcpy(in->strURL, s->url, sizeof s->url);
    return ST_SUCCESS;
}

static int add_stream(stream_info *in)
{
    session *s = find_session(in->idSession);
    const video_config *c = in->pStreamData;
    if (!s) return ST_INVALID_ID;
    if (in->streamType != TYPE_VIDEO || !c || c->cbSizeOfStruct != (INT)sizeof *c) return ST_INVALID_PARAMETER;
    if (c->srcWidth <= 0 || c->srcHeight <= 0 || c->dstWidth < 0 || c->dstHeight < 0 || c->framerate < 1)
        return ST_INVALID_PARAMETER;
    if (c->srcCodec != CODEC_NONE && c->srcCodec != CODEC_MJPEG && c->srcCodec != CODEC_H264) return ST_INVALID_PARAMETER;
    if (c->dstCodec != CODEC_NONE && c->dstCodec != CODEC_MJPEG && c->dstCodec != CODEC_H264) return ST_INVALID_PARAMETER;
    if (c->srcCodec == CODEC_NONE && !pixel_bytes(c->srcPixelformat)) return ST_INVALID_PARAMETER;
    if (c->dstPixelformat != 0 && c->dstPixelformat != (UINT)-1 && !pixel_bytes(c->dstPixelformat)) return ST_INVALID_PARAMETER;
    stream *t = calloc(1, sizeof *t);
    if (!t) return ST_NO_MEMORY;
    t->cfg = *c;
    if (!t->cfg.dstWidth) t->cfg.dstWidth = c->srcWidth;
    if (!t->cfg.dstHeight) t->cfg.dstHeight = c->srcHeight;
    if (t->cfg.dstPixelformat == 0 || t->cfg.dstPixelformat == (UINT)-1) t->cfg.dstPixelformat = c->srcPixelformat;
    if (t->cfg.dstCodec == CODEC_NONE) t->cfg.dstCodec = c->srcCodec;
    t->id = next_id++;
    t->next = s->streams;
    s->streams = t;
    in->idStream = (void *)t->id;
    return ST_SUCCESS;
}

static int submit(const payload_data *in)
{
    session *s = find_session(in->idSession);
    stream *t = NULL;
    for (stream *u = s ? s->streams : NULL; u; u = u->next)
        if (u->id == (uintptr_t)in->idStream) t = u;
    if (!t) return ST_INVALID_ID;
    if (!in->pData || in->cbSizeOfData <= 0) return ST_INVALID_PARAMETER;
    const BYTE *d = in->pData;
    if (t->cfg.srcCodec == CODEC_NONE
        && (int64_t)in->cbSizeOfData < (int64_t)t->cfg.srcWidth * t->cfg.srcHeight * pixel_bytes(t->cfg.srcPixelformat))
        return ST_INVALID_PARAMETER;
    if (t->cfg.srcCodec == CODEC_MJPEG && (in->cbSizeOfData < 2 || d[0] != 0xFF || d[1] != 0xD8))
        return ST_ENCODER_ERROR;
    t->frames++;
    t->bytes += (uint64_t)in->cbSizeOfData;
    return ST_SUCCESS;
}

INT is_Stream(INT cmd, void *p, INT cb)
{
    int r = ST_SUCCESS;
    pthread_mutex_lock(&st_lock);
    if (cmd != CMD_INIT && cmd >= CMD_EXIT && cmd <= CMD_GET_SESSION_INFO && !initialised) r = ST_NOT_INITIALIZED;
    else switch (cmd) {
    case CMD_INIT:
        if (!p || cb < 4) r = ST_INVALID_PARAMETER;
        else if (initialised) r = ST_ALREADY_INITIALIZED;
        else if (*(UINT *)p == 0 || *(UINT *)p > 65535) r = ST_INVALID_PARAMETER;
        else { port = *(UINT *)p; initialised = 1; }
        break;
    case CMD_EXIT:
        while (sessions) { session *s = sessions; sessions = s->next; free_session(s); }
        initialised = 0;
        break;
    case CMD_ADD_SESSION:
        if (!p || cb < (INT)sizeof(session_info) || ((session_info *)p)->cbSizeOfStruct != (INT)sizeof(session_info))
            r = ST_INVALID_PARAMETER;
        else r = add_session(p);
        break;
    case CMD_REMOVE_SESSION: {
        /* the session ID itself comes as the pointer */
        session **pp = &sessions;
        while (*pp && (*pp)->id != (uintptr_t)p) pp = &(*pp)->next;
        if (!*pp) r = ST_INVALID_ID;
        else { session *s = *pp; *pp = s->next; free_session(s); }
        break;
    }
    case CMD_ADD_STREAM:
        if (!p || cb < (INT)sizeof(stream_info) || ((stream_info *)p)->cbSizeOfStruct != (INT)sizeof(stream_info))
            r = ST_INVALID_PARAMETER;
        else r = add_stream(p);
        break;
    case CMD_SUBMIT_DATA:
        if (!p || cb < (INT)sizeof(payload_data) || ((payload_data *)p)->cbSizeOfStruct != (INT)sizeof(payload_data))
            r = ST_INVALID_PARAMETER;
        else r = submit(p);
        break;
    case CMD_GET_SESSION_INFO: {
        session_info *o = p;
        session *s = NULL;
        if (!o || cb < (INT)sizeof *o || o->cbSizeOfStruct != (INT)sizeof *o) r = ST_INVALID_PARAMETER;
        else if (!(s = find_session(o->idSession))) r = ST_INVALID_ID;
        else {
            memcpy(o->strName, s->name, 20);
            memcpy(o->strInfo, s->info, 20);
            memcpy(o->strDescription, s->description, 20);
            memcpy(o->strURL, s->url, sizeof o->strURL);
        }
        break;
    }
    default:
        r = ST_INVALID_PARAMETER;
    }
    pthread_mutex_unlock(&st_lock);
    return r;
}
