/*
 * Bundles the inputs for converting an image from one memory to another: source and destination
 * memory IDs, the destination pixel format and converter, and gamma, edge enhancement, color
 * correction and U/V saturation settings. It is a mutable struct whose properties store values as
 * given without range checks, so a default instance has both memory IDs at 0 and every enum at its
 * zero value.
 */
namespace uEye.Types
{
    public struct ConversionParameter
    {
        /// <summary>
        /// Memory IDs are plain ints; nothing here verifies that they name an allocated memory or
        /// that source and destination differ.
        /// </summary>
        public int SrcMemID
        {
            set
            {
                m_s32SourceMemID = value;
            }
            get
            {
                return m_s32SourceMemID;
            }
        }

        public int DstMemID
        {
            set
            {
                m_s32DestMemID = value;
            }
            get
            {
                return m_s32DestMemID;
            }
        }

        public uEye.Defines.ColorMode DstPixelFormat
        {
            set
            {
                m_DestPixelFormat = value;
            }
            get
            {
                return m_DestPixelFormat;
            }
        }

        public uEye.Defines.ColorConvertMode DstPixelConverter
        {
            set
            {
                m_DestPixelConverter = value;
            }
            get
            {
                return m_DestPixelConverter;
            }
        }

        /// <summary>
        /// Gamma and edge enhancement are kept as raw ints with no scaling or clamping.
        /// </summary>
        public int DstGamma
        {
            set
            {
                m_s32DestGamma = value;
            }
            get
            {
                return m_s32DestGamma;
            }
        }

        public int DstEdgeEnhancement
        {
            set
            {
                m_s32DestEdgeEnhancement = value;
            }
            get
            {
                return m_s32DestEdgeEnhancement;
            }
        }

        public uEye.Defines.ColorCorrectionMode DstColorCorrectionMode
        {
            set
            {
                m_DestColorCorrectionMode = value;
            }
            get
            {
                return m_DestColorCorrectionMode;
            }
        }

        /// <summary>
        /// U and V saturation are independent fields; setting one leaves the other unchanged.
        /// </summary>
        public int DstSaturationU
        {
            set
            {
                m_s32DestSaturationU = value;
            }
            get
            {
                return m_s32DestSaturationU;
            }
        }

        public int DstSaturationV
        {
            set
            {
                m_s32DestSaturationV = value;
            }
            get
            {
                return m_s32DestSaturationV;
            }
        }

        private int m_s32SourceMemID;
        private int m_s32DestMemID;
        private uEye.Defines.ColorMode m_DestPixelFormat;
        private uEye.Defines.ColorConvertMode m_DestPixelConverter;
        private int m_s32DestGamma;
        private int m_s32DestEdgeEnhancement;
        private uEye.Defines.ColorCorrectionMode m_DestColorCorrectionMode;
        private int m_s32DestSaturationU;
        private int m_s32DestSaturationV;
    }
}
