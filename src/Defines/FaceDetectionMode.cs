/*
 * Capability and info bits. Invalid is 0, Supported through SearchAoi take 1 to 4, and the Info
 * members run from 16 to 4096, skipping 8.
 */
using System;

namespace uEye.Defines
{
    [Flags]
    public enum FaceDetectionMode : int
    {
        Invalid = 0,
        Supported = 1,
        SearchAngle = 2,
        SearchAoi = 4,
        InfoPosX = 16, // 0x00000010
        InfoPosY = 32, // 0x00000020
        InfoWidth = 64, // 0x00000040
        InfoHeight = 128, // 0x00000080
        InfoAngle = 256, // 0x00000100
        InfoPosture = 512, // 0x00000200
        InfoFaceNumber = 1024, // 0x00000400
        InfoOverlay = 2048, // 0x00000800
        InfoNumberOverlay = 4096, // 0x00001000
        InfoOverlayLineWidth = 8192, // 0x00002000
    }
}
