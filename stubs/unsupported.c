/*
 * Stand-in for the camera driver: a simulated camera, NOT the real driver.
 *
 * unsupported.c - entry points whose jobs belong to later issues. Each answers
 * IS_NOT_SUPPORTED (155) so that no call ends in EntryPointNotFoundException. They are grouped
 * by the issue that implements them: a later change deletes its group here and implements the
 * entry points in its own file (stubs/feat_*.c, tools_*.c, stream_*.c).
 * This file is compiled into each of the three libraries with SIM_LIB_API, SIM_LIB_TOOLS or
 * SIM_LIB_STREAM defined (see the Makefile).
 */
#include "sim.h"

#pragma GCC diagnostic ignored "-Wunused-parameter"

#define NS { return IS_NOT_SUPPORTED; }

#ifdef SIM_LIB_API

/* ---- issue 4: memory sequences, image queue, geometry, formats, test images, buffer conversion ---- */

/* ---- issue 5: timing, gain, gamma, colour, image controls, LUT ---- */

/* ---- issue 6: auto features, focus, zoom, face detection, HDR, device features ---- */

/* ---- issue 7: trigger, I/O, I2C and memories, parameter sets, sequencer, identity and status, configuration, display (is_IpConfig and is_MemContent have no caller in src/) ---- */
INT is_SetExternalTrigger(INT s32Cam, INT s32Mode) NS
INT is_ForceTrigger(INT s32Cam) NS
INT is_SetTriggerDelay(INT s32Cam, INT s32Delay) NS
INT is_SetTriggerCounter(INT s32Cam, INT s32Mode) NS
INT is_TriggerDebounce(INT s32CamHandle, UINT u32Command, void* pParam, UINT u32SizeOfParam) NS
INT is_Trigger(INT s32CamHandle, UINT u32Command, void* pParam, UINT u32SizeOfParam) NS
INT is_SetTimeout(INT s32Cam, UINT s32Mode, UINT s32Timeout) NS
INT is_GetTimeout(INT s32Cam, UINT s32Mode, UINT* s32Timeout) NS
INT is_IO(INT s32CamHandle, UINT u32Command, void* pParam, UINT u32SizeOfParam) NS
INT is_WriteI2C(INT s32CamHandle, INT s32AddrDev, INT s32AddrReg, BYTE* pData, INT s32Count) NS
INT is_ReadI2C(INT s32CamHandle, INT s32AddrDev, INT s32AddrReg, BYTE* pData, INT s32Count) NS
INT is_PersistentMemory(INT s32CamHandle, UINT u32Command, void* pParam, UINT u32SizeOfParam) NS
INT is_ReadEEPROM(INT s32CamHandle, INT s32Addr, BYTE* pData, INT s32Count) NS
INT is_WriteEEPROM(INT s32CamHandle, INT s32Addr, BYTE* pData, INT s32Count) NS
INT is_ParameterSet(INT s32CamHandle, UINT u32Command, void* pParam, UINT u32SizeOfParam) NS
INT is_ResetToDefault(INT s32CamHandle) NS
INT is_Sequencer(INT s32CamHandle, UINT u32Command, void* pParam, UINT u32SizeOfParam) NS
INT is_IpConfig(INT s32Id, MAC6 mac, UINT u32Command, void* pParam, UINT u32Size) NS
INT is_MemContent(INT s32CamHandle, UINT u32Command, UINT u32MemContent, UINT u32Address, void* pParam, UINT u32SizeOfParam) NS

#endif /* SIM_LIB_API */
