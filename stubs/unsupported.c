/*
 * Stand-in for the camera driver: a simulated camera, NOT the real driver.
 *
 * unsupported.c - entry points that src/ declares and nothing calls. Each answers
 * IS_NOT_SUPPORTED (155), so that a call ends in no EntryPointNotFoundException.
 * This file is compiled into each of the three libraries with SIM_LIB_API, SIM_LIB_TOOLS or
 * SIM_LIB_STREAM defined (see the Makefile).
 */
#include "sim.h"

#pragma GCC diagnostic ignored "-Wunused-parameter"

#define NS { return IS_NOT_SUPPORTED; }

#ifdef SIM_LIB_API

/* ---- network configuration and image-memory content (no caller in src/) ---- */
INT is_IpConfig(INT s32Id, MAC6 mac, UINT u32Command, void* pParam, UINT u32Size) NS
INT is_MemContent(INT s32CamHandle, UINT u32Command, UINT u32MemContent, UINT u32Address, void* pParam, UINT u32SizeOfParam) NS

#endif /* SIM_LIB_API */
