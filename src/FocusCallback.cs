/*
 * Bridges the native auto focus callback to a .NET event. The first subscriber makes Set register
 * a function pointer taken from a delegate kept in a field, and removing the last subscriber makes
 * Clear send the same command with a zero pointer. Native calls arrive in Callback, which forwards
 * the focus and sharpness values to the current subscribers.
 */
namespace uEye
{
    /// <summary>
    /// Register/Unregister a callback function that is called when auto focus occurs.
    /// </summary>
    public class FocusCallback : uEye.IBaseSubCamera
    {
        /// <summary>
        /// Occurs when auto focus happend.
        /// </summary>
        public event FocusCallbackEventHandler FocusCallbackEvent
        {
            add
            {
                // Only the first subscriber registers natively. When Set does not return Success,
                // the handler is dropped without any error, so the next add tries to register
                // again.
                if (focusCallbackEvent == null)
                {
                    if (Set() == uEye.Defines.Status.Success)
                    {
                        focusCallbackEvent += value;
                    }
                }
                else
                {
                    focusCallbackEvent += value;
                }
            }
            remove
            {
                focusCallbackEvent -= value;
                // Once no subscribers remain, the native callback is cleared. This also happens
                // when removing a handler that was never added leaves the list empty.
                if (focusCallbackEvent == null)
                {
                    Clear();
                }
            }
        }

        /// <summary>
        /// Defines FocusCallbackEventHandler.
        /// </summary>
        public delegate void FocusCallbackEventHandler(uint u32FocusValue, int s32SharpnessValue);

        /// <summary>
        /// Defines EventHandler.
        /// </summary>
        [System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
        private delegate void EventHandler(uint u32FocusValue, int s32SharpnessValue, System.IntPtr pContext);
        /// <summary>
        /// Kept in a field for the object's lifetime so the garbage collector does not collect the
        /// delegate while native code still holds its function pointer.
        /// </summary>
        private EventHandler focus_event_handler;
        /// <summary>
        /// A template struct whose pointers stay zero; Set and Clear each copy it and fill in their
        /// own values.
        /// </summary>
        private uEye.Interface.Focus.Types.AUTOFOCUS_CALLBACK focus_callback;
        private FocusCallbackEventHandler focusCallbackEvent = null;

        /// <summary>
        ///  Initializes a new instance of the <see cref="FocusCallback"/> class.
        /// </summary>
        /// <param name="camParent">The cam parent.</param>
        public FocusCallback(Camera camParent)
            : base(camParent)
        {
            focus_callback = new uEye.Interface.Focus.Types.AUTOFOCUS_CALLBACK();
            focus_callback.pfFunc = System.IntPtr.Zero;
            focus_callback.pContext = System.IntPtr.Zero;
            // Created once per instance, so every registration hands the native side a pointer to
            // the same delegate.
            focus_event_handler = new EventHandler(Callback);
        }

        /// <summary>
        ///  Initializes a new instance of the <see cref="FocusCallback"/> class.
        /// </summary>
        internal FocusCallback()
            : base()
        {
            focus_callback = new uEye.Interface.Focus.Types.AUTOFOCUS_CALLBACK();
            focus_callback.pfFunc = System.IntPtr.Zero;
            focus_callback.pContext = System.IntPtr.Zero;
            focus_event_handler = new EventHandler(Callback);
        }

        private unsafe uEye.Defines.Status Set()
        {
            uEye.Interface.Focus.Types.AUTOFOCUS_CALLBACK sCallback = focus_callback;
            // The context stays zero because Callback ignores it.
            sCallback.pfFunc = System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(focus_event_handler);
            sCallback.pContext = System.IntPtr.Zero;

            uint nCommand = (uint)uEye.Interface.Focus.Command.FOC_CMD_SET_AUTOFOCUS_CALLBACK;
            uint nSizeOfParam = (uint)System.Runtime.InteropServices.Marshal.SizeOf(sCallback);
            return (uEye.Defines.Status)uEye.Interface.Focus.Func(m_CameraHandle, nCommand, &sCallback, nSizeOfParam);
        }

        private unsafe uEye.Defines.Status Clear()
        {
            uEye.Interface.Focus.Types.AUTOFOCUS_CALLBACK sCallback = focus_callback;
            sCallback.pfFunc = System.IntPtr.Zero;
            sCallback.pContext = System.IntPtr.Zero;

            uint nCommand = (uint)uEye.Interface.Focus.Command.FOC_CMD_SET_AUTOFOCUS_CALLBACK;
            uint nSizeOfParam = (uint)System.Runtime.InteropServices.Marshal.SizeOf(sCallback);
            return (uEye.Defines.Status)uEye.Interface.Focus.Func(m_CameraHandle, nCommand, &sCallback, nSizeOfParam);
        }

        private void Callback(uint focus_value, int sharpness_value, System.IntPtr context)
        {
            // Copying to a local keeps a concurrent remove between the null check and the call
            // from nulling the handler.
            FocusCallbackEventHandler handler = focusCallbackEvent;
            if (handler != null)
            {
                handler(focus_value, sharpness_value);
            }
        }
    }
}
