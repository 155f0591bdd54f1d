using System;

namespace uEye
{
    /// <summary>
    /// Base of the per-feature objects. The camera handle is copied once from the parent, so a
    /// later change to the parent's handle is not seen unless SetParent or SetHandle is called
    /// again.
    /// </summary>
    public abstract class IBaseSubCamera
    {
        /// Parent object and camera handle.
        internal Camera m_CamParent;
        internal Int32 m_CameraHandle;

        internal IBaseSubCamera() { }
        /// <summary>
        /// A null parent throws CameraException with NoSuccess instead of leaving an unusable
        /// object.
        /// </summary>
        internal IBaseSubCamera(Camera parent)
        {
            if (parent != null)
            {
                m_CamParent = parent;
                m_CamParent.GetHandle(out m_CameraHandle);
            }
            else
            {
                throw new CameraException(Defines.Status.NoSuccess, "");
            }
        }

        /// <summary>
        /// Get the handle to the camera the object connects to.
        /// </summary>
        /// <param name="s32Handle"></param>
        /// <returns></returns>
        internal Int32 GetHandle(out Int32 s32Handle)
        {
            s32Handle = m_CameraHandle;

            return (Int32)Defines.Status.Success;
        }

        /// <summary>
        /// Set the camera handle of connecting camera
        /// </summary>
        /// <param name="s32Handle"></param>
        /// <returns></returns>
        internal Int32 SetHandle(Int32 s32Handle)
        {
            m_CameraHandle = s32Handle;

            return (Int32)Defines.Status.Success;
        }

        /// <summary>
        /// Gets if a camera is attached to the object.
        /// </summary>
        public bool IsOpened
        {
            // Open means there is a parent and a non-zero handle. Objects built with the
            // parameterless constructor report false.
            get { return (m_CamParent != null && m_CameraHandle != 0); }
        }

        /// <summary>
        /// Set the parent camera for this object.
        /// </summary>
        /// <param name="parent"></param>
        internal void SetParent(Camera parent)
        {
            if (parent != null)
            {
                m_CamParent = parent;
                m_CamParent.GetHandle(out m_CameraHandle);
            }
            else
            {
                throw new CameraException(Defines.Status.NoSuccess, "");
            }
        }
    }
}
