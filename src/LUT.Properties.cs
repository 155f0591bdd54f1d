using uEye.Defines;

namespace uEye
{
    partial class LUT : IBaseSubCamera
    {
        /// <summary>
        /// Represents the status of the LUT
        /// </summary>
        public bool Enabled
        {
            get 
            {
                // Reads the cached flag, not the camera state.
                return m_bIsLutEnabled;
            }
            set
            {
                // The status returned by SetEnable is discarded, so a failed set raises no error
                // here.
                SetEnable(value);
            }
        }
    }
}
