using System;

namespace uEye
{
    /// <summary>
    /// Automatic IMAGE rendering by the camera.
    /// </summary>
    /// <remarks>
    /// Camera events must be enabled.
    /// </remarks>
    public class DisplayAutoRender : IBaseSubCamera
    {
        /// <summary>
        /// Automatic render is enabled.
        /// </summary>
        internal Boolean m_bAutoRender = false;

        /// <summary>
        /// Render window handle.
        /// </summary>
        internal IntPtr m_RenderWindow = IntPtr.Zero;

        /// <summary>
        /// Render mode.
        /// </summary>
        internal Defines.DisplayRenderMode m_RenderMode = Defines.DisplayRenderMode.FitToWindow;

        /// <summary>
        /// Initializes a new instance of the <see cref="DisplayAutoRender"/> class.
        /// </summary>
        /// <param name="camParent">Parent camera.</param>
        public DisplayAutoRender(Camera camParent) : base(camParent) { }

        /// <summary>
        /// Avoid accessing the empty constructor from inside the classes.
        /// </summary>
        internal DisplayAutoRender() { }

        /// <summary>
        /// Enables or disables the automatic rendering.
        /// </summary>
        /// <param name="enable">Enables or disables the automatic rendering.</param>
        /// <returns>Returns any error code.</returns>
        public Defines.Status SetEnable(Boolean enable)
        {
            // Subscribe only on a real off-to-on change, so repeated SetEnable(true) calls never
            // add the handler twice and each frame is rendered once.
            if (enable == true && m_bAutoRender == false)
            {
                // Rendering runs on the camera's frame event, so nothing is drawn unless the
                // camera raises that event.
                m_CamParent.EventFrame += new EventHandler(onRenderFrame);
            }
            else if (enable == false && m_bAutoRender == true)
            {
                // A new delegate for the same instance and method compares equal, so this removes
                // the handler added above.
                m_CamParent.EventFrame -= new EventHandler(onRenderFrame);
            }
            // The flag is stored even when unchanged; it is the only record of whether the handler
            // is attached.
            m_bAutoRender = enable;
            return Defines.Status.Success;
        }

        /// <summary>
        /// Returns the status of automatic rendering.
        /// </summary>
        /// <param name="enable">Returns the current state.</param>
        /// <returns>Returns any error code.</returns>
        public Defines.Status GetEnable(out Boolean enable)
        {
            enable = m_bAutoRender;
            return Defines.Status.Success;
        }

        /// <summary>
        /// Sets the window, where the rendering should take place.
        /// </summary>
        /// <param name="handle">Window handle.</param>
        /// <returns>Returns any error code.</returns>
        public Defines.Status SetWindow(IntPtr handle)
        {
            // The handle is only stored; nothing here checks that it is a valid window, and
            // IntPtr.Zero is accepted.
            m_RenderWindow = handle;
            return Defines.Status.Success;
        }

        /// <summary>
        /// Returns the set target window for automatic rendering.
        /// </summary>
        /// <param name="handle">Returns the set window handle.</param>
        /// <returns>Returns any error code.</returns>
        public Defines.Status GetWindow(out IntPtr handle)
        {
            handle = m_RenderWindow;
            return Defines.Status.Success;
        }

        /// <summary>
        /// Sets the mode, in which the images are rendered (if desired, is adapted to the window size or vice versa). ((see also
        /// @ref page_displaymodes_render "Display modes")).
        /// </summary>
        /// <param name="mode">New render mode.</param>
        /// <returns>Returns any error code.</returns>
        public Defines.Status SetMode(Defines.DisplayRenderMode mode)
        {
            // Only stored; the mode is not passed to the driver here.
            m_RenderMode = mode;
            return Defines.Status.Success;
        }

        /// <summary>
        /// Returns the current automatic rendering mode.
        /// </summary>
        /// <param name="mode">Returns the current render mode.</param>
        /// <returns>Returns any error code.</returns>
        public Defines.Status GetMode(out Defines.DisplayRenderMode mode)
        {
            mode = m_RenderMode;
            return Defines.Status.Success;
        }

        /// <summary>
        /// Returns the default rendering mode.
        /// </summary>
        /// <param name="mode">Returns the default render mode.</param>
        /// <returns>Returns any error code.</returns>
        public Defines.Status GetModeDefault(out Defines.DisplayRenderMode mode)
        {
            // Matches the field's initial value, so a fresh instance reports the default mode.
            mode = Defines.DisplayRenderMode.FitToWindow;
            return Defines.Status.Success;
        }

        /// <summary>
        /// Called by the automatic renderer when an image needs to be rendered.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Event arguments.</param>
        private void onRenderFrame(object sender, EventArgs e)
        {
            // Rendering (at least in the device driver) need DIB mode.

            Defines.DisplayMode currentMode;
            // If the mode cannot be read, the frame is skipped silently.
            if (m_CamParent.Display.Mode.Get(out currentMode) == Defines.Status.Success)
            {
                // Frames are drawn only in DIB mode; in any other mode this handler does nothing.
                if (currentMode == Defines.DisplayMode.DiB)
                {
                    Int32 lastMemoryId;
                    // A memory id of 0 means no image memory is available yet, so there is nothing
                    // to draw.
                    if ((m_CamParent.Memory.GetLast(out lastMemoryId) == Defines.Status.Success) && (lastMemoryId != 0))
                    {
                        // Locking keeps the driver from writing the next frame into this memory
                        // while it is drawn.
                        if (m_CamParent.Memory.Lock(lastMemoryId) == Defines.Status.Success)
                        {
                            m_CamParent.Display.Render();
                            // Unlock only after a successful lock, so every lock has exactly one
                            // matching unlock.
                            m_CamParent.Memory.Unlock(lastMemoryId);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether dis display auto render is enabled.
        /// </summary>
        /// <value>
        ///   <c>true</c> if enabled; otherwise, <c>false</c>.
        /// </value>
        public Boolean Enabled
        {
            get
            {
                // The status is ignored; GetEnable always succeeds here.
                GetEnable(out Boolean enable);
                return enable;
            }
            set
            {
                // The status of SetEnable is discarded; it always returns Success.
                SetEnable(value);
            }
        }
    }
}
