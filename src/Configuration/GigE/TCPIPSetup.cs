using System;
using uEye.Interface;

namespace uEye.Configuration.GigE
{

    public static class TCPIPSetup
    {
        public static unsafe uEye.Defines.Status Update()
        {
            // Command 22 takes no data, so a null pointer with size 0 is passed.
            return (uEye.Defines.Status)Interface.Configuration.Func(22, (void*)IntPtr.Zero, 0);
        }
    }
}
