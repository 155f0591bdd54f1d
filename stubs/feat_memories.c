/*
 * Stand-in for the camera driver: a simulated camera, NOT the real driver.
 *
 * feat_memories.c - the simulated camera's I2C bus (is_WriteI2C / is_ReadI2C: 256 registers per
 * 7-bit device address), its 64-byte user EEPROM (is_ReadEEPROM / is_WriteEEPROM, which is also
 * the "legacy" persistent memory, is_PersistentMemory 4-6) and its extended persistent user
 * memory (is_PersistentMemory 1-3, size from the camera table). These memories belong to the
 * simulated camera, not to an open handle: they keep their contents for the life of the process,
 * across close and open.
 */
#include "sim.h"

#include <string.h>

enum {
    IS_INVALID_EEPROM_READ_ADDRESS = 41, IS_INVALID_EEPROM_WRITE_ADDRESS = 42,
    IS_INVALID_EEPROM_READ_LENGTH = 43, IS_INVALID_EEPROM_WRITE_LENGTH = 44,
    IS_INVALID_I2C_DEVICE_ADDRESS = 176
};
#define EEPROM_SIZE 64
#define USER_MEM_MAX 4096
#define I2C_DEVS 128
#define I2C_REGS 256

static struct mem_state {
    BYTE eeprom[EEPROM_SIZE];
    BYTE user[USER_MEM_MAX];
    BYTE i2c[I2C_DEVS][I2C_REGS];
} st[SIM_MAX_CAMS];

static int i2c(INT hCam, INT dev, INT reg, BYTE *data, INT count, int write)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    int r = IS_SUCCESS;
    if (!cam) { SIM_UNLOCK(); return sim_err(NULL, IS_INVALID_CAMERA_HANDLE); }
    if (dev < 0 || dev >= I2C_DEVS) r = IS_INVALID_I2C_DEVICE_ADDRESS;
    else if (!data) r = IS_NULL_POINTER;
    else if (reg < 0 || count < 1 || reg + count > I2C_REGS) r = IS_INVALID_PARAMETER;
    else if (write) memcpy(&st[cam->slot].i2c[dev][reg], data, (size_t)count);
    else memcpy(data, &st[cam->slot].i2c[dev][reg], (size_t)count);
    SIM_UNLOCK();
    return r ? sim_err(cam, r) : r;
}

INT is_WriteI2C(INT hCam, INT dev, INT reg, BYTE *data, INT count) { return i2c(hCam, dev, reg, data, count, 1); }
INT is_ReadI2C(INT hCam, INT dev, INT reg, BYTE *data, INT count) { return i2c(hCam, dev, reg, data, count, 0); }

static int eeprom(INT hCam, INT addr, BYTE *data, INT count, int write)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    int r = IS_SUCCESS;
    if (!cam) { SIM_UNLOCK(); return sim_err(NULL, IS_INVALID_CAMERA_HANDLE); }
    if (addr < 0 || addr >= EEPROM_SIZE) r = write ? IS_INVALID_EEPROM_WRITE_ADDRESS : IS_INVALID_EEPROM_READ_ADDRESS;
    else if (count < 1 || addr + count > EEPROM_SIZE) r = write ? IS_INVALID_EEPROM_WRITE_LENGTH : IS_INVALID_EEPROM_READ_LENGTH;
    else if (!data) r = IS_NULL_POINTER;
    else if (write) memcpy(&st[cam->slot].eeprom[addr], data, (size_t)count);
    else memcpy(data, &st[cam->slot].eeprom[addr], (size_t)count);
    SIM_UNLOCK();
    return r ? sim_err(cam, r) : r;
}

INT is_WriteEEPROM(INT hCam, INT addr, BYTE *data, INT count) { return eeprom(hCam, addr, data, count, 1); }
INT is_ReadEEPROM(INT hCam, INT addr, BYTE *data, INT count) { return eeprom(hCam, addr, data, count, 0); }

/* IS_PERSISTENT_MEMORY, 24 bytes */
typedef struct { UINT offset, count; INT option; BYTE *mem; } pmem;
_Static_assert(sizeof(pmem) == 24, "IS_PERSISTENT_MEMORY layout");

/* 1/4 read, 2/5 write, 3/6 size (UINT); 1-3 the extended user memory, 4-6 the 64-byte one.
 * A read or write must fit in the memory. */
INT is_PersistentMemory(INT hCam, UINT cmd, void *p, UINT cb)
{
    SIM_LOCK();
    sim_cam *cam = sim_cam_get(hCam);
    if (!cam) { SIM_UNLOCK(); return sim_err(NULL, IS_INVALID_CAMERA_HANDLE); }
    int legacy = cmd >= 4, r = IS_SUCCESS;
    UINT size = legacy ? EEPROM_SIZE : cam->m->user_mem_size < USER_MEM_MAX ? (UINT)cam->m->user_mem_size : USER_MEM_MAX;
    BYTE *mem = legacy ? st[cam->slot].eeprom : st[cam->slot].user;
    pmem pm;
    if (cmd < 1 || cmd > 6) r = IS_INVALID_PARAMETER;
    else if (!size) r = IS_NOT_SUPPORTED;
    else if (!p) r = IS_NULL_POINTER;
    else if (cmd == 3 || cmd == 6) {
        if (cb < 4) r = IS_INVALID_BUFFER_SIZE; else memcpy(p, &size, 4);
    } else if (cb < sizeof pm) r = IS_INVALID_BUFFER_SIZE;
    else {
        memcpy(&pm, p, sizeof pm);
        int write = cmd == 2 || cmd == 5;
        if (pm.offset >= size || !pm.count || pm.count > size - pm.offset) r = IS_INVALID_PARAMETER;
        else if (!pm.mem) r = IS_NULL_POINTER;
        else if (write) memcpy(mem + pm.offset, pm.mem, pm.count);
        else memcpy(pm.mem, mem + pm.offset, pm.count);
    }
    SIM_UNLOCK();
    return r ? sim_err(cam, r) : r;
}
