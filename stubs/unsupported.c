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
INT is_AddToSequence(INT s32Cam, BYTE* pMemBuffer, INT s32MemID) NS
INT is_ClearSequence(INT s32Cam) NS
INT is_GetActSeqBuf(INT s32Cam, INT* s32Num, BYTE** pMemCur, BYTE** pMemLast) NS
INT is_InitImageQueue(INT s32Cam, INT s32Mode) NS
INT is_ExitImageQueue(INT s32Cam) NS
INT is_WaitForNextImage(INT s32Cam, UINT u32Timeout, BYTE** ppMem, INT* s32MemID) NS
INT is_ImageQueue(INT s32Cam, UINT nCommand, void* pParam, UINT cbSizeOfParams) NS
INT is_CaptureConfiguration(INT s32Cam, UINT nCommand, void* pParam, UINT cbSizeOfParams) NS
INT is_ImageBuffer(INT s32CamHandle, UINT u32Command, void* pParam, UINT u32SizeOfParam) NS
INT is_GetImageHistogram(INT s32CamHandle, INT s32MemID, INT s32ColorMode, UINT* ps32HistoMem/*uint[]*/) NS
INT is_GetColorDepth(INT s32CamHandle, INT* s32Color, INT* s32ColorMode) NS
INT is_SetBinning(INT s32Cam, INT s32Mode) NS
INT is_SetSubSampling(INT s32Cam, INT s32Mode) NS
INT is_SetSensorScaler(INT s32CamHandle, UINT u32Mode, double f64Factor) NS
INT is_GetSensorScalerInfo(INT s32CamHandle, void* paramInfo, INT s32Size) NS
INT is_ImageFormat(INT s32CamHandle, UINT u32Command, void* pParam, UINT u32SizeOfParam) NS
INT is_SetSensorTestImage(INT s32Cam, INT s32Image, INT s32Param) NS
INT is_GetSupportedTestImages(INT s32Cam, INT* s32SupportedImage) NS
INT is_GetTestImageValueRange(INT s32Cam, INT s32TestImage, INT* s32Min, INT* s32Max) NS
INT is_Convert(INT s32CamHandle, UINT u32Command, void* pParam, UINT u32SizeOfParam) NS

/* ---- issue 5: timing, gain, gamma, colour, image controls, LUT ---- */
INT is_SetHWGainFactor(INT s32Cam, INT s32Mode, INT s32Factor) NS
INT is_SetGainBoost(INT s32Cam, INT s32Value) NS
INT is_Gamma(INT s32CamHandle, UINT u32Command, void* pParam, UINT u32SizeOfParam) NS
INT is_SetHardwareGamma(INT s32Cam, INT s32Mode) NS
INT is_SetGamma(INT s32Cam, INT s32Value) NS
INT is_SetColorConverter(INT s32CamHandle, INT s32ColorMode, INT s32ConvertMode) NS
INT is_GetColorConverter(INT s32CamHandle, INT s32ColorMode, INT* s32CurMode, INT* s32DefaultMode, INT* s32SupportedMode) NS
INT is_SetColorCorrection(INT s32CamHandle, INT s32Enable, double* f64Factor) NS
INT is_ColorTemperature(INT s32CamHandle, UINT u32Command, void* pParam, UINT u32SizeOfParam) NS
INT is_Saturation(INT s32CamHandle, UINT u32Command, void* pParam, UINT u32SizeOfParam) NS
INT is_SetSaturation(INT s32CamHandle, INT s32ChromU, INT s32ChromV) NS
INT is_Sharpness(INT s32CamHandle, UINT u32Command, void* pParam, UINT u32SizeOfParam) NS
INT is_EdgeEnhancement(INT s32CamHandle, UINT u32Command, void* pParam, UINT u32SizeOfParam) NS
INT is_Blacklevel(INT s32CamHandle, UINT u32Command, void* pParam, UINT u32SizeOfParam) NS
INT is_SetRopEffect(INT s32Cam, INT s32Effect, INT s32Param, INT s32Reserved) NS
INT is_HotPixel(INT s32CamHandle, UINT u32Command, void* pParam, UINT u32SizeOfParam) NS
INT is_ImageStabilization(INT s32CamHandle, UINT u32Command, void* pParam, UINT u32SizeOfParam) NS
INT is_ScenePreset(INT s32CamHandle, UINT u32Command, void* pParam, UINT u32SizeOfParam) NS
INT is_LUT(INT s32CamHandle, UINT u32Command, void* pParam, UINT u32SizeOfParam) NS
INT is_SetCameraLUT(INT s32CamHandle, UINT u32Mode, UINT u32Entries, double* f64Red, double* f64Green, double* f64Blue) NS
INT is_GetCameraLUT(INT s32CamHandle, UINT u32Mode, UINT u32Entries, double* f64Red, double* f64Green, double* f64Blue) NS
INT is_GetVsyncCount(INT s32CamHandle, INT64* s32Value1, INT64* s32Value2) NS
INT is_SetOptimalCameraTiming(INT s32CamHandle, INT s32Mode, INT s32Timeout, INT* s32MaxPixelClock, double* f64Framerate) NS

/* ---- issue 6: auto features, focus, zoom, face detection, HDR, device features ---- */
INT is_SetAutoParameter(INT s32CamHandle, INT s32Param, double* f64Value1, double* f64Value2) NS
INT is_GetAutoInfo(INT s32CamHandle, BYTE* pInfo/*byte[]*/) NS
INT is_AutoParameter(INT s32CamHandle, UINT u32Command, void* pParam, UINT u32SizeOfParam) NS
INT is_Focus(INT s32CamHandle, UINT u32Command, void* pParam, UINT u32SizeOfParam) NS
INT is_Zoom(INT s32CamHandle, UINT u32Command, void* pParam, UINT u32SizeOfParam) NS
INT is_Measure(INT s32CamHandle, UINT u32Command, void* pParam, UINT u32SizeOfParam) NS
INT is_FaceDetection(INT s32CamHandle, UINT u32Command, void* pParam, UINT u32SizeOfParam) NS
INT is_EnableHdr(INT s32Cam, INT s32Enable) NS
INT is_GetHdrMode(INT s32Cam, INT* m_hadc) NS
INT is_SetHdrKneepoints(INT s32Cam, BYTE* kneePoint/*byte[]*/, INT s32Size) NS
INT is_GetHdrKneepoints(INT s32Cam, BYTE* kneePoint/*byte[]*/, INT s32Size) NS
INT is_GetHdrKneepointInfo(INT s32Cam, BYTE* kneePoint/*byte[]*/, INT s32Size) NS
INT is_SetGlobalShutter(INT s32Cam, INT s32Mode) NS

/* ---- issue 7: trigger, I/O, I2C and memories, parameter sets, sequencer, identity and status, configuration, display (is_IpConfig and is_MemContent have no caller in src/) ---- */
INT is_IpConfig(INT s32Id, MAC6 mac, UINT u32Command, void* pParam, UINT u32Size) NS
INT is_MemContent(INT s32CamHandle, UINT u32Command, UINT u32MemContent, UINT u32Address, void* pParam, UINT u32SizeOfParam) NS

#endif /* SIM_LIB_API */
