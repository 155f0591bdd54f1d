using System;
using uEye.Interface;

namespace uEye.Configuration.GigE
{

    public static class TCPIPSetup
    {
        public static unsafe uEye.Defines.Status Update()
        {
            // The update command takes no data, so a null pointer with size 0 is passed.
            return Interface.Configuration.Func((uint)Interface.Configuration.Command.IS_CONFIG_CMD_UPDATE_TCPIP_SETUP, (void*)IntPtr.Zero, 0);
        }
    }
}
