/*
 * Stand-in for the camera driver: a simulated camera, NOT the real driver.
 *
 * sim.h - what every stand-in source shares: the simulated camera, its buffers, the lock,
 * event signalling, frame production and the extension points (hooks) that feature files
 * (stubs/feat_*.c) use to add behaviour without editing the core files (stubs/sim_*.c).
 *
 * How a feature file plugs in (see also the README section on stubs/):
 *  - per-camera state: keep `static struct my_state st[SIM_MAX_CAMS];` indexed by cam->slot;
 *    reset it in an open hook (sim_on_open), which also serves is_ResetToDefault.
 *  - entry point -> camera: `sim_cam *cam = sim_cam_get(hCam);` (NULL = not an open camera,
 *    answer IS_INVALID_CAMERA_HANDLE); devId|0x8000 without an open camera: sim_model_slot().
 *  - locking: wrap the body of an entry point in SIM_LOCK()/SIM_UNLOCK(); hooks are called
 *    with the lock held.
 *  - events: sim_signal(cam, IS_SET_EVENT_x) (cam may be NULL for process-wide IDs >= 128).
 *  - frames: sim_produce_frame(cam) = sim_image_size -> pixel stages (sim_add_stage, in
 *    order) -> pack into the target buffer (sim_set_target_picker) -> after-fill hooks
 *    (sim_add_after_fill) -> events END_OF_EXPOSURE (25) then FRAME (2).
 *  - register hooks from a constructor:  static void __attribute__((constructor)) init(void)
 *  - commands of shared entry points (is_AOI, is_Exposure, is_PixelClock, is_ImageFile,
 *    is_Transfer, is_DeviceFeature) that the core does not handle go to handlers added with
 *    sim_add_cmd("is_AOI", fn); a handler returns SIM_PASS for commands it does not know.
 *  - settings that a parameter set must save/restore: sim_add_param(name, get, set).
 */
#ifndef SIM_H
#define SIM_H

#include <pthread.h>
#include <stddef.h>
#include <stdint.h>
#include <time.h>

typedef int INT;
typedef unsigned int UINT;
typedef unsigned char BYTE;
typedef unsigned short WORD;
typedef unsigned short WCHAR16;   /* UTF-16 code unit; NOT wchar_t (4 bytes on Linux) */
typedef long long INT64;
typedef struct { BYTE b[6]; } MAC6;

/* ---- status codes (src/Defines/Status.cs) ---- */
enum {
    IS_NO_SUCCESS = -1, IS_SUCCESS = 0, IS_INVALID_CAMERA_HANDLE = 1, IS_CANT_OPEN_DEVICE = 3,
    IS_INVALID_BITS_PIXEL = 48, IS_INVALID_MEMORY_POINTER = 49, IS_FILE_WRITE_OPEN_ERROR = 50,
    IS_FILE_READ_OPEN_ERROR = 51, IS_FILE_READ_INVALID_BMP_ID = 52, IS_FILE_READ_INVALID_BMP_SIZE = 53,
    IS_FILE_READ_INVALID_BIT_COUNT = 54, IS_INVALID_MODE = 101, IS_NO_ACTIVE_IMG_MEM = 108,
    IS_ALL_DEVICES_BUSY = 120, IS_TIMED_OUT = 122, IS_NULL_POINTER = 123, IS_INVALID_PARAMETER = 125,
    IS_OUT_OF_MEMORY = 127, IS_CAPTURE_RUNNING = 140, IS_NOT_SUPPORTED = 155,
    IS_BAD_STRUCTURE_SIZE = 158, IS_INVALID_BUFFER_SIZE = 159, IS_INVALID_COLOR_FORMAT = 174
};

/* ---- event IDs (src/CameraEvent.cs) ---- */
enum {
    IS_SET_EVENT_FRAME = 2, IS_SET_EVENT_EXTTRIG = 3, IS_SET_EVENT_SEQ = 5,
    IS_SET_EVENT_CAPTURE_STATUS = 8, IS_SET_EVENT_END_OF_EXPOSURE = 25, IS_SET_EVENT_FRAME_SKIPPED = 26,
    IS_SET_EVENT_REMOVE = 128, IS_SET_EVENT_USER_DEFINED_BEGIN = 10000, IS_SET_EVENT_USER_DEFINED_END = 10200
};

#define SIM_MAX_CAMS 2          /* number of rows in the camera table (sim_core.c) */
#define SIM_PASS (-0x7fffffff)  /* returned by a command handler that does not handle a command */

/* ---- the camera description: one row per simulated camera (table in sim_core.c) ---- */
typedef struct sim_model {
    int camera_id, device_id;          /* default camera ID (user-settable) and device ID */
    const char *serial;                /* <= 11 chars; same in camera list and CAMINFO */
    const char *model;                 /* model name (camera list) */
    const char *version, *date;        /* CAMINFO strVersion, strDate "dd.mm.yyyy" */
    int board_type;                    /* CAMINFO byType (Defines.BoardType; 0x40 bit = USB, 0x80 = Ethernet) */
    const char *ip;                    /* Ethernet cameras: address on the loopback range, else NULL */
    BYTE mac[6];
    int sensor_id;                     /* Defines.Sensor value */
    const char *sensor_name;
    int color;                         /* 0 mono, 1 Bayer colour */
    int width, height;                 /* full sensor size */
    int pixel_size;                    /* µm * 100 */
    int bayer_upper_left;              /* 0 red, 1 green, 2 blue */
    int global_shutter;
    int default_color_mode;
    int aoi_min_w, aoi_min_h, aoi_inc_w, aoi_inc_h, aoi_pos_inc_x, aoi_pos_inc_y;
    unsigned exposure_caps;            /* is_Exposure GET_CAPS bits: 1 exposure, 2 fine, 4 long, 8 dual */
    double exp_min, exp_max, exp_inc, exp_default;     /* ms; the max is also limited by 1/fps */
    double fps_min, fps_max, fps_default;              /* fps_max at pclk_max; the rate scales with the clock */
    double frame_time_inc;                             /* s */
    int pclk_min, pclk_max, pclk_inc, pclk_default;    /* MHz; the list is min..max step inc */
    int pclk_ext_min, pclk_ext_max;                    /* MHz; extended range, same step (is_DeviceFeature 68-70); 0 = none */
    double gain_max_factor;            /* master gain 100 -> this factor (0 -> 1.0) */
    int has_rgb_gain;                  /* colour cameras: red/green/blue gains 0..100 -> 1.0..2.0 */
    int gain_default[4];               /* master, red, green, blue (0..100) */
    int image_mem_mb;                  /* camera-side image memory (MB); 0 = none (memory mode, device info) */
    unsigned pd_profiles;              /* USB power-delivery profiles (Defines.PowerDeliveryProfile bits); 0 = none */
    /* trigger, I/O, memories, sequencer (feat_trigger.c, feat_io.c, feat_memories.c, feat_sequencer.c) */
    unsigned trigger_modes;            /* supported Defines.TriggerMode bits (0x1000 = continuous, 8 = software) */
    int trig_delay_min, trig_delay_max, trig_delay_inc;          /* µs; below 0x8000, where the GET codes start */
    unsigned debounce_modes;           /* TriggerDebounceMode bits, 0 = none */
    int debounce_min, debounce_max, debounce_inc, debounce_default; /* µs */
    int burst_max, frame_prescaler_max, line_prescaler_max;      /* 0 = not supported */
    int level_trigger;                 /* level-controlled trigger input */
    unsigned gpios, gpio_caps;         /* GPIO pins (bit per pin); GPIOConfiguration bits every pin offers */
    int flash_delay_min, flash_delay_max, flash_dur_min, flash_dur_max; /* µs, step 1 */
    double pwm_freq_min, pwm_freq_max, pwm_freq_inc;             /* Hz; duty cycle 0..1 step 0.01 */
    int user_mem_size;                 /* extended persistent user memory (bytes); the legacy one is the 64-byte EEPROM */
    int param_sets;                    /* parameter sets the camera stores (0 = none) */
    int seq_sets, seq_paths;           /* sequencer sets and paths per set (0 = no sequencer) */
    unsigned seq_features, seq_trigger_sources; /* Defines.SequencerFeature / SequencerTriggerSource bits */
} sim_model;

/* ---- image buffers ---- */
typedef struct sim_frame_info {
    uint64_t frame_no;                 /* 1..n, 0 = never received a frame */
    uint64_t timestamp;                /* device time in 0.1 µs */
    struct timespec wall;              /* host time of the frame (or of the allocation) */
    int width, height;
} sim_frame_info;

typedef struct sim_buf {
    int id;
    BYTE *mem;
    int width, height, bpp, pitch;     /* pitch = width * ceil(bpp / 8), no padding */
    int user_owned;                    /* from is_SetAllocatedImageMem: never freed by us */
    int locked;                        /* is_LockSeqBuf / is_UnlockSeqBuf */
    sim_frame_info info;
    struct sim_buf *next;
} sim_buf;

/* ---- events ---- */
typedef struct sim_event { int inited, enabled, signaled, manual; } sim_event;

/* ---- one simulated camera ---- */
enum { SIM_CAP_NONE = 0, SIM_CAP_FREEZE = 1, SIM_CAP_LIVE = 2 };

typedef struct sim_cam {
    int slot;                          /* index in the table, 0..SIM_MAX_CAMS-1 */
    const sim_model *m;
    int present;                       /* plugged in (hot-plug is simulated by feat_hotplug.c) */
    int open, handle;
    int camera_id;
    int last_error;
    /* core settings (defaults from the table; saved/restored through the param registry) */
    int color_mode;
    int aoi_x, aoi_y, aoi_w, aoi_h;
    int aoi_abs_x, aoi_abs_y;          /* the last SET_AOI carried IS_AOI_IMAGE_POS_ABSOLUTE on x / y */
    double exposure;                   /* ms */
    double fps;
    int pixel_clock;
    int long_exposure, pclk_extended;  /* switched by feat_timing.c: the long exposure / extended pixel-clock range */
    int gain[4];                       /* master, red, green, blue */
    /* image memory */
    sim_buf *bufs;
    int next_mem_id;
    sim_buf *active, *last;
    /* capture */
    int cap_mode, cap_run, cap_active, cap_thread_valid;
    pthread_t cap_thread;
    int trigger_pending;               /* frames waiting for a trigger: see sim_trigger_fire */
    uint64_t frame_no;
    struct timespec fps_t0; uint64_t fps_n0; double fps_measured;
    /* events of this camera (IDs < 128) */
    sim_event ev[128];
} sim_cam;

extern sim_cam sim_cams[SIM_MAX_CAMS];
extern const sim_model sim_models[SIM_MAX_CAMS];

/* ---- lock: one recursive lock for all stand-in state; waits use sim_cond ---- */
extern pthread_mutex_t sim_mutex;
extern pthread_cond_t sim_cond;       /* broadcast on every event/frame/state change */
#define SIM_LOCK()   pthread_mutex_lock(&sim_mutex)
#define SIM_UNLOCK() pthread_mutex_unlock(&sim_mutex)
void sim_broadcast(void);
/* wait on sim_cond up to ms milliseconds (ms < 0: forever); returns 0, or ETIMEDOUT */
int sim_wait_until(const struct timespec *deadline);
struct timespec sim_deadline(long ms);

/* ---- cameras ---- */
sim_cam *sim_cam_get(int hCam);                  /* open camera of a handle, else NULL */
int sim_model_slot(int id);                       /* camera ID, or device ID | 0x8000 -> slot, -1 */
extern UINT sim_device_memory_mode[SIM_MAX_CAMS];     /* camera memory mode: a device setting (feat_config.c) */
int sim_err(sim_cam *cam, int code);              /* record last error of cam, return code */
const char *sim_error_text(int code);
void sim_reset_defaults(sim_cam *cam);            /* core defaults, then every open hook */

/* ---- geometry ---- */
void sim_full_size(sim_cam *cam, int *w, int *h); /* sensor size after size hooks (binning...) */
void sim_image_size(sim_cam *cam, int *w, int *h);/* frame size: the AOI after image-size hooks */
void sim_add_full_size_hook(void (*fn)(sim_cam *cam, int *w, int *h));
void sim_add_image_size_hook(void (*fn)(sim_cam *cam, int *w, int *h));

/* ---- colour modes ---- */
int sim_mode_bpp(int mode);                       /* bits per pixel of a colour mode, 0 = unknown */
int sim_mode_supported(const sim_cam *cam, int mode);
int sim_bytes_pp(int bpp);                        /* ceil(bpp/8) */
double sim_max_fps(sim_cam *cam);                 /* at the current pixel clock */
void sim_clamp_timing(sim_cam *cam);              /* pixel clock, frame rate and exposure back into their ranges */
void sim_long_exposure_range(const sim_model *m, double r[3]); /* min, max, increment (ms) */
double sim_temperature(sim_cam *cam);             /* °C (feat_device.c) */

/* ---- buffers ---- */
sim_buf *sim_buf_find(sim_cam *cam, const void *mem, int id); /* mem NULL: by ID; id <= 0: by pointer */
sim_buf *sim_buf_new(sim_cam *cam, int w, int h, int bpp, BYTE *user_mem); /* registered, or NULL */
void sim_buf_free(sim_cam *cam, sim_buf *b);      /* runs buffer-free hooks, unregisters, frees */
void sim_on_buf_free(void (*fn)(sim_cam *cam, sim_buf *b));

/* ---- events ---- */
void sim_signal(sim_cam *cam, unsigned id);       /* sets the event if INITed and ENABLEd */
void sim_events_reset(sim_cam *cam);              /* camera closed: forget its events */

/* ---- frames ---- */
/* The working image of a frame: float planes on an 8-bit scale (0..255 is the 8-bit range;
 * packing scales to 10/12/16 bits and clips). For mono output r == g == b. */
typedef struct sim_image {
    int width, height;
    int x0, y0;                        /* sensor position of pixel (0,0): the AOI origin */
    int mono;                          /* the colour mode is grey (Mono*, or any mode of a mono sensor) */
    uint64_t frame_no;
    float *r, *g, *b;
} sim_image;

int sim_produce_frame(sim_cam *cam);              /* lock held; returns status */
/* pixel stages run in ascending order; core: 0 = pattern, 100 = exposure and gain */
void sim_add_stage(int order, void (*fn)(sim_cam *cam, sim_image *img));
/* the buffer a frame goes to; default: the active buffer unless locked. NULL = frame skipped */
void sim_set_target_picker(sim_buf *(*fn)(sim_cam *cam));
sim_buf *sim_default_target(sim_cam *cam);
void sim_add_after_fill(void (*fn)(sim_cam *cam, sim_buf *b, const sim_image *img));
/* trigger: when the gate returns non-zero, capture waits for sim_trigger_fire(cam) per frame */
void sim_set_trigger_gate(int (*fn)(sim_cam *cam));
void sim_trigger_fire(sim_cam *cam);
/* capture: stop and join the capture thread (call with the lock held once; it is released while joining) */
void sim_capture_stop(sim_cam *cam);
/* how long a waiting Freeze/Capture (wait = IS_WAIT) waits for its frame; default 10000 ms (feat_trigger.c: timeouts) */
extern long (*sim_wait_timeout_ms)(sim_cam *cam);
/* look up a sequence buffer by the caller's number when is_LockSeqBuf gets no pointer (feat_sequence.c) */
extern sim_buf *(*sim_seq_lookup)(sim_cam *cam, int num);

/* ---- open / close hooks (per-camera state of feature files) ---- */
void sim_on_open(void (*fn)(sim_cam *cam));       /* after open and on reset to defaults */
void sim_on_close(void (*fn)(sim_cam *cam));      /* before the camera is released */

/* ---- command handlers for shared entry points ---- */
typedef int (*sim_cmd_fn)(sim_cam *cam, int hCam, UINT cmd, void *p, UINT cb);
void sim_add_cmd(const char *entry, sim_cmd_fn fn);
int sim_dispatch(const char *entry, sim_cam *cam, int hCam, UINT cmd, void *p, UINT cb);

/* ---- settings registry (parameter sets save/load) ---- */
typedef struct sim_param {
    const char *name;
    void (*get)(sim_cam *cam, char *out, size_t n);     /* value as text */
    int (*set)(sim_cam *cam, const char *text);          /* parse and apply; status */
} sim_param;
void sim_add_param(const char *name, void (*get)(sim_cam *, char *, size_t), int (*set)(sim_cam *, const char *));
int sim_param_count(void);
const sim_param *sim_param_at(int i);

/* ---- is_ImageFile parameters (64 bytes); handlers for other file types get this struct ---- */
typedef struct image_file_params {
    WCHAR16 *pwchFileName; UINT nFileType; UINT nQuality; BYTE **ppcImageMem; UINT *pnImageID; BYTE reserved[32];
} image_file_params;

/* ---- strings ---- */
/* UTF-16LE up to the first 0 unit (at most max units) -> UTF-8 into out; returns 0 or -1 */
int sim_utf16_to_utf8(const WCHAR16 *s, size_t max, char *out, size_t n);
int sim_put_utf8(uint32_t c, char *out, size_t *o, size_t n);   /* append one code point, -1 if it does not fit */

#endif
