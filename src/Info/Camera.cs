/*
 * Lists connected cameras, reads per-device information from the native camera library, and
 * re-raises device arrival and removal notifications as static .NET events. The static constructor
 * registers six event kinds on an EventThreadHandler, starts it, and routes its OnEvent through
 * eventHandler, which picks the matching public event. GetCameraList first asks GetNumberOfDevices
 * for a count, sizes a byte buffer from it, and decodes fixed 112-byte records with the
 * little-endian helpers GetLongFromByte, SaveLongInByte and GetStringFromByte. The two
 * GetDeviceInfo overloads send the same command and 640-byte buffer, then decode different amounts
 * of it at fixed offsets. Every native call goes through the nested ApiWrapper, which picks the
 * 32-bit or 64-bit library by the process pointer size.
 */
using System;
using System.Runtime.InteropServices;
using uEye.Defines;
using static uEye.Interface.Types;
using uEye.Interface;
using uEye.Types;



namespace uEye.Info
{
    static public class Camera
    {
        #region Eventhandler

        /// <summary>
        /// Created once by the static constructor and kept for the life of the process; its OnEvent
        /// notifications are what eventHandler turns into the public device events below.
        /// </summary>
        private static EventThreadHandler _EventHandler;
        #region Events

        /// <summary>
        /// A new device was connected and detected by the running program.
        /// </summary>
        public static event EventHandler EventNewDevice;
        /// <summary>
        /// A device was removed and is no longer available to the running program.
        /// </summary>
        public static event EventHandler EventDeviceRemoved;
        /// <summary>
        /// A new USB device was connected and detected by the running program.
        /// </summary>
        public static event EventHandler EventNewDeviceUSB;
        /// <summary>
        /// A USB device was removed and is no longer available to the running program.
        /// </summary>
        public static event EventHandler EventDeviceRemovedUSB;
        /// <summary>
        /// A new GigE device was connected and detected by the running program.
        /// </summary>
        public static event EventHandler EventNewDeviceETH;
        /// <summary>
        /// A GigE device was removed and is no longer available to the running program.
        /// </summary>
        public static event EventHandler EventDeviceRemovedETH;

        #endregion
        #region Constructor

        /// <summary>
        /// Static constructor. Starts the monitoring of uEye cameras.
        /// </summary>
        static Camera()
        {
            // A static constructor runs once, before the first access to any static member of
            // Camera, so even a plain call to GetCameraList or GetNumberOfDevices first starts
            // this event monitoring.
            _EventHandler = new EventThreadHandler();
            // Six kinds are registered: removal and arrival, each in a general, a USB and a GigE
            // form; each one has exactly one matching case in eventHandler.
            _EventHandler.AddEvent(CameraEvent.EventDeviceRemoval);
            _EventHandler.AddEvent(CameraEvent.EventDeviceNew);
            _EventHandler.AddEvent(CameraEvent.EventDeviceRemovalUSB);
            _EventHandler.AddEvent(CameraEvent.EventDeviceNewUSB);
            _EventHandler.AddEvent(CameraEvent.EventDeviceRemovalETH);
            _EventHandler.AddEvent(CameraEvent.EventDeviceNewETH);
            // All six events are added before Start, so the handler starts with the full set
            // already registered.
            _EventHandler.Start();
            // From here on, each notification reaches eventHandler with a WhichEventArgs whose
            // Which value identifies the event kind.
            _EventHandler.OnEvent += new WhichEventHandler(eventHandler);
        }

        #endregion

        /// <summary>
        /// Transfers the event to a higher level.
        /// </summary>
        /// <param name="sender">Object who throw up the event.</param>
        /// <param name="e">Event argument.</param>
        private static void eventHandler(object sender, WhichEventArgs e)
        {
            // Which is cast back to CameraEvent; a value outside the six cases matches no case and
            // raises nothing.
            switch ((CameraEvent)e.Which)
            {
                case CameraEvent.EventDeviceRemoval:
                    // Each event is checked for subscribers first, because invoking a delegate
                    // with no subscribers throws NullReferenceException. The sender is a boxed
                    // integer 0 and the arguments are EventArgs.Empty, so subscribers learn only
                    // which kind of change happened, not which device caused it.
                    if (EventDeviceRemoved != null) EventDeviceRemoved(0, EventArgs.Empty);
                    break;
                case CameraEvent.EventDeviceNew:
                    if (EventNewDevice != null) EventNewDevice(0, EventArgs.Empty);
                    break;
                case CameraEvent.EventDeviceRemovalUSB:
                    if (EventDeviceRemovedUSB != null) EventDeviceRemovedUSB(0, EventArgs.Empty);
                    break;
                case CameraEvent.EventDeviceNewUSB:
                    if (EventNewDeviceUSB != null) EventNewDeviceUSB(0, EventArgs.Empty);
                    break;
                case CameraEvent.EventDeviceRemovalETH:
                    if (EventDeviceRemovedETH != null) EventDeviceRemovedETH(0, EventArgs.Empty);
                    break;
                case CameraEvent.EventDeviceNewETH:
                    if (EventNewDeviceETH != null) EventNewDeviceETH(0, EventArgs.Empty);
                    break;
            }
        }
        #endregion


        /// <summary>
        /// Returns a structure with multiple camera information.
        /// </summary>
        /// <returns></returns>
        static public Status GetCameraList(out CameraInformation[] CameraList)
        {
            // The list is built in two native calls: one for the camera count, then one that fills
            // a buffer sized from that count.
            Status statRet = Status.Success;
            long lSize = 0;
            Int32 s32nNumCams = 0;

            // If the count cannot be read, CameraList is set to null and that status is returned
            // without calling the list function.
            statRet = GetNumberOfDevices(out s32nNumCams);
            if (statRet != Status.Success)
            {
                CameraList = null;
                return statRet;
            }

            lSize = s32nNumCams;
            // The array gets one slot per counted camera before the list call; with zero cameras
            // the method returns an empty array and Success, not null.
            CameraList = new CameraInformation[s32nNumCams];

            if(lSize != 0)
            {
                // Layout is a 4-byte count header followed by one 112-byte record per camera; for
                // 3 cameras the buffer is 4 + 3 * 112 = 340 bytes.
                byte[] byTmpBytes = new byte[4 + lSize * 112];
                // The requested count goes into the header as little-endian bytes, so the native
                // side knows how many records the buffer can hold.
                SaveLongInByte(byTmpBytes, 0, lSize);
                // The byte array is passed to native code, which writes the records into the same
                // array; its integer result is cast to Status.
                statRet = (Status)Info.Camera.ApiWrapper.GetCameraList(byTmpBytes);

                if (statRet == Status.Success)
                {
                    // The header is read back after the call because the native side writes there
                    // the number of records it filled, and the loop decodes only that many.
                    lSize = GetLongFromByte(byTmpBytes, 0);

                    for (int i = 0; i < lSize; i++)
                    {
                        // Records start after the 4-byte header; for i = 1 the record offset is
                        // 112, so its CameraID is read from bytes 116 to 119.
                        int recordOffset = i * 112;
                        // Within a record, CameraID occupies bytes 0-3, DeviceID 4-7 and SensorID
                        // 8-11; the extra 4 in each offset skips the header.
                        CameraList[i].CameraID = (int)GetLongFromByte(byTmpBytes, 4 + recordOffset);
                        CameraList[i].DeviceID = (int)GetLongFromByte(byTmpBytes, 8 + recordOffset);
                        CameraList[i].SensorID = (int)GetLongFromByte(byTmpBytes, 12 + recordOffset);

                        // InUse is true only when the 32-bit value is exactly 1; zero and any
                        // other value give false.
                        CameraList[i].InUse = (GetLongFromByte(byTmpBytes, 16 + recordOffset) == 1) ? true : false;
                        // The serial number is the 16 bytes at record bytes 16-31, decoded one
                        // byte per char; trailing nulls are passed to Helper.TrimNullTerminator.
                        CameraList[i].SerialNumber = Helper.TrimNullTerminator(GetStringFromByte(byTmpBytes, 20 + recordOffset, 16));
                        // Status comes from record bytes 48-51 and is stored as the raw number,
                        // with no conversion to an enum.
                        CameraList[i].Status = GetLongFromByte(byTmpBytes, 52 + recordOffset);
                        // Model is the 32 bytes at record bytes 60-91; record bytes 32-47, 52-59
                        // and 92-111 are not read.
                        CameraList[i].Model = Helper.TrimNullTerminator(GetStringFromByte(byTmpBytes, 64 + recordOffset, 32));
                    }
                }
            }

            // On a failed list call the array is still returned, with its slots left at their
            // default values.
            return statRet;
        }

        /// <summary>
        /// Returns a long integer from the pByte-array, which begings at s32Startbyte.
        /// </summary>
        /// <param name="pByte"></param>
        /// <param name="s32Start"></param>
        /// <returns></returns>
        static private long GetLongFromByte(byte[] pByte, int s32Start)
        {
            // Assembles a 32-bit little-endian value, lowest byte first; bytes 01 02 00 00 give
            // 0x0201 = 513.
            ulong ua = pByte[s32Start];
            long b = pByte[s32Start + 1] << 8;
            long c = pByte[s32Start + 2] << 16;
            long d = pByte[s32Start + 3] << 24;
            return (long)ua + b + c + d;
        }

        /// <summary>
        /// Save s64 number linear in the bytearray, which begins at position s32Start
        /// </summary>
        /// <param name="pByte"></param>
        /// <param name="s32Start"></param>
        /// <param name="s64Number"></param>
        static private void SaveLongInByte(byte[] pByte, int s32Start, long s64Number)
        {
            // Writes the low 32 bits of the value as four little-endian bytes and drops any higher
            // bits; 258 becomes 02 01 00 00.
            pByte[s32Start + 0] = (byte)(s64Number & 0x00000000000000FF);
            pByte[s32Start + 1] = (byte)((s64Number & (0x000000000000FF00)) >> 8);
            pByte[s32Start + 2] = (byte)((s64Number & (0x0000000000FF0000)) >> 16);
            pByte[s32Start + 3] = (byte)((s64Number & (0x00000000FF000000)) >> 24);
        }

        /// <summary>
        /// Returns a string from the pByte- bytearray, which begings at s32Startbyte.
        /// </summary>
        /// <param name="pByte"></param>
        /// <param name="s32Start"></param>
        /// <param name="s32Length"></param>
        /// <returns></returns>
        static private string GetStringFromByte(byte[] pByte, int s32Start, int s32Length)
        {
            // The result always has exactly s32Length chars; it does not stop at a null byte,
            // which is why callers trim the serial number and model afterwards.
            int i = 0;
            char[] Char = new char[s32Length];
            for (i = 0; i < s32Length; i++)
            {
                // Convert.ToChar turns each byte into the char with the same code, 0 to 255, so
                // casting the char back to byte gives the original byte again; the MAC address
                // decoding relies on this.
                Char[i] = global::System.Convert.ToChar(pByte[s32Start + i]);
            }

            return new string(Char);
        }

        /// <summary>
        /// Returns device information for USB and GigE uEye devices.
        /// </summary>
        /// <param name="Info">Returns the device information</param>
        /// <param name="s32DeviceID">Device ID of the device. It has to be in the range of [s32DevID] = 1 … n.</param>
        /// <returns></returns>
        static unsafe public Status GetDeviceInfo(int s32DeviceID, out uEye.Types.DeviceInformation Info)
        {
            // The same command value and 640-byte buffer size are used by the GigE overload below;
            // this overload decodes only a few fields of that buffer.
            Status ret = Status.Success;
            UInt32 command = 0x02010001;
            UInt32 size = 640;
            byte[] byPtr = new byte[size];


            // Info is created before the native call so the out parameter is set even when the
            // call fails; on failure its heartbeat and control parts stay at their defaults.
            Info = new uEye.Types.DeviceInformation();

            // fixed pins the managed array so the garbage collector cannot move it while native
            // code writes through pMem; the pointer is only valid inside this block.
            fixed (byte* pMem = &byPtr[0])
            {
                // Both overloads set the 0x00008000 bit on the device ID before passing it as the
                // handle argument.
                ret = (Status)Camera.ApiWrapper.GetDeviceInfo(s32DeviceID | 0x00008000, command, pMem, size);
            }

            if (ret == Status.Success)
            {
                uEye.Types.DeviceInfoHeartbeat heartbeat = new uEye.Types.DeviceInfoHeartbeat();
                uEye.Types.DeviceInfoControl control = new uEye.Types.DeviceInfoControl();


                // The 32-bit value at offset 24 is split into four bytes, most significant first;
                // 0x04010203 becomes Version 4.1.2.3.
                var version = global::System.Convert.ToUInt32(BitConverter.ToInt32(byPtr, 24));
                heartbeat.RuntimeFirmwareVersion = new Version(
                    (int)(version & 0xff000000) >> 24,
                    (int)(version & 0x00ff0000) >> 16,
                    (int)(version & 0x0000ff00) >> 8,
                    (int)(version & 0x000000ff));

                // Offsets 36, 38 and 46 match the heartbeat layout that the GigE overload walks
                // field by field: temperature, link speed, then COM port offset after the 6-byte
                // MAC at 40-45.
                heartbeat.Temperature = BitConverter.ToInt16(byPtr, 36);

                heartbeat.LinkSpeed_Mb = BitConverter.ToInt16(byPtr, 38);

                heartbeat.ComportOffset = BitConverter.ToInt16(byPtr, 46);

                // The device ID is read from offset 248, the start of the control block in that
                // same layout.
                control.DeviceID = BitConverter.ToInt32(byPtr, 248);

                Info.DeviceInfoHeartbeat = heartbeat;
                Info.DeviceInfoControl = control;
            }
            return ret;
        }

        /// <summary>
        /// Returns device information for GigE uEye devices.
        /// </summary>
        /// <param name="EthInfo">Returns the device information</param>
        /// <param name="s32DeviceID">Device ID of the device. It has to be in the range of [s32DevID] = 1 … n.</param>
        /// <returns></returns>
        static unsafe public Status GetDeviceInfo(int s32DeviceID, out uEye.Types.ETH.DeviceInformation EthInfo)
        {
            // Decodes four blocks of the 640-byte buffer: device heartbeat from offset 0, device
            // control from 248, adapter from 400 and driver from 560.
            Status ret = Status.Success;
            UInt32 command = 0x02010001;
            UInt32 size = 640;
            byte[] byPtr = new byte[size];
            int index = 0;
            // EthInfo is created before the call, so the out parameter is non-null even when the
            // native call fails.
            EthInfo = new uEye.Types.ETH.DeviceInformation();

            // info_tmp holds the raw fields in native form; they are all decoded first and then
            // converted into the public ETH types at the end.
            ETH_DEVICE_INFO info_tmp = new ETH_DEVICE_INFO();

            fixed (byte* pMem = &byPtr[0])
            {
                ret = (Status)Info.Camera.ApiWrapper.GetDeviceInfo(s32DeviceID | 0x00008000, command, pMem, size);
            }

            if (ret == Status.Success)
            {

                // The heartbeat block is walked with a running index that advances by each field's
                // width; skipped reserved bytes must still advance the index, or every later field
                // would be read from the wrong place.
                index = 0;
                info_tmp.InfoDevHeartbeat.strAbySerialNumber = Info.Camera.GetStringFromByte(byPtr, index, 12);
                index += 12;

                info_tmp.InfoDevHeartbeat.byDeviceType = byPtr[index]; index += 1;
                info_tmp.InfoDevHeartbeat.byCameraID = byPtr[index]; index += 1;
                // 16-bit fields are little-endian with the high byte at index + 1; bytes 34 12
                // give 0x1234. Sensor ID sits at bytes 14-15 and image memory size at 16-17.
                info_tmp.InfoDevHeartbeat.u16SensorID = (ushort)((byPtr[index + 1] << 8) + byPtr[index]); index += 2;
                info_tmp.InfoDevHeartbeat.u16SizeImgMem_MB = (ushort)((byPtr[index + 1] << 8) + byPtr[index]); index += 2;
                // Bytes 18-19 are skipped, so the starter firmware version begins at offset 20.
                index += 2; // reserved

                // 32-bit fields are assembled from four bytes, lowest first: starter firmware at
                // 20-23, runtime firmware at 24-27, status at 28-31.
                info_tmp.InfoDevHeartbeat.u32VerStarterFirmware = (uint)((byPtr[index + 3] << 24) + (byPtr[index + 2] << 16) + (byPtr[index + 1] << 8) + byPtr[index]); index += 4;
                info_tmp.InfoDevHeartbeat.u32VerRuntimeFirmware = (uint)((byPtr[index + 3] << 24) + (byPtr[index + 2] << 16) + (byPtr[index + 1] << 8) + byPtr[index]); index += 4;
                info_tmp.InfoDevHeartbeat.u32Status = (uint)((byPtr[index + 3] << 24) + (byPtr[index + 2] << 16) + (byPtr[index + 1] << 8) + byPtr[index]); index += 4;
                // Bytes 32-35 are skipped, which puts temperature at 36 and link speed at 38, the
                // same offsets the other overload reads.
                index += 4; // reserved

                info_tmp.InfoDevHeartbeat.u16Temperature = (ushort)((byPtr[index + 1] << 8) + byPtr[index]); index += 2;
                info_tmp.InfoDevHeartbeat.u16LinkSpeed_Mb = (ushort)((byPtr[index + 1] << 8) + byPtr[index]); index += 2;

                // The device MAC is kept as a 6-char string with one byte per char; the bytes are
                // later cast back from these chars.
                info_tmp.InfoDevHeartbeat.MacDevice.abyOctet = Info.Camera.GetStringFromByte(byPtr, index, 6); index += 6;

                info_tmp.InfoDevHeartbeat.u16ComportOffset = (ushort)((byPtr[index + 1] << 8) + byPtr[index]); index += 2;

                // Persistent IP address at 48-51 and subnet mask at 52-55; the reserved 56-59 are
                // skipped before the current configuration.
                info_tmp.InfoDevHeartbeat.IpcfgPersistentIpCfg.IpAddress.u16Addr = (uint)((byPtr[index + 3] << 24) + (byPtr[index + 2] << 16) + (byPtr[index + 1] << 8) + byPtr[index]); index += 4;
                info_tmp.InfoDevHeartbeat.IpcfgPersistentIpCfg.IpSubnetmask.u16Addr = (uint)((byPtr[index + 3] << 24) + (byPtr[index + 2] << 16) + (byPtr[index + 1] << 8) + byPtr[index]); index += 4;
                index += 4; // reserved

                // Current IP address at 60-63 and subnet mask at 64-67, followed by 4 reserved
                // bytes.
                info_tmp.InfoDevHeartbeat.IpcfgCurrentIpCfg.IpAddress.u16Addr = (uint)((byPtr[index + 3] << 24) + (byPtr[index + 2] << 16) + (byPtr[index + 1] << 8) + byPtr[index]); index += 4;
                info_tmp.InfoDevHeartbeat.IpcfgCurrentIpCfg.IpSubnetmask.u16Addr = (uint)((byPtr[index + 3] << 24) + (byPtr[index + 2] << 16) + (byPtr[index + 1] << 8) + byPtr[index]); index += 4;
                index += 4; // reserved

                // Paired host MAC at 72-77, then 2 reserved bytes, so the paired host IP starts at
                // 80 and the auto-configuration range at 84 and 88.
                info_tmp.InfoDevHeartbeat.MacPairedHost.abyOctet = Info.Camera.GetStringFromByte(byPtr, index, 6); index += 6;
                index += 2; //reserved
                info_tmp.InfoDevHeartbeat.IpPairedHostIp.u16Addr = (uint)((byPtr[index + 3] << 24) + (byPtr[index + 2] << 16) + (byPtr[index + 1] << 8) + byPtr[index]); index += 4;
                info_tmp.InfoDevHeartbeat.IpAutoCfgIpRangeBegin.u16Addr = (uint)((byPtr[index + 3] << 24) + (byPtr[index + 2] << 16) + (byPtr[index + 1] << 8) + byPtr[index]); index += 4;
                info_tmp.InfoDevHeartbeat.IpAutoCfgIpRangeEnd.u16Addr = (uint)((byPtr[index + 3] << 24) + (byPtr[index + 2] << 16) + (byPtr[index + 1] << 8) + byPtr[index]); index += 4;

                // User space is the 8 bytes at 92-99; unlike the serial number, it is not trimmed
                // later, so any null chars stay in the string.
                info_tmp.InfoDevHeartbeat.strAbyUserSpace = Info.Camera.GetStringFromByte(byPtr, index, 8);

                // Bytes         Name                 Description
                // ------------- -------------------- -
                // 0248-0251     s32DeviceID          see below
                // 0252-0255     u32ControlStatus     see below
                // ------------- End of structure
                index = 248;
                // The control block is read by jumping straight to offset 248; bytes 100-247 are
                // not read.
                info_tmp.InfoDevControl.s32DeviceID = ((byPtr[index + 3] << 24) + (byPtr[index + 2] << 16) + (byPtr[index + 1] << 8) + byPtr[index]); index += 4;
                info_tmp.InfoDevControl.u32ControlStatus = (uint)((byPtr[index + 3] << 24) + (byPtr[index + 2] << 16) + (byPtr[index + 1] << 8) + byPtr[index]);

                // Bytes         Name                 Description
                // ------------- -------------------- -
                // 0400-0403     u32AdapterID         see below
                // 0404-0407     reserved
                // 0408-0411     Ethcfg.Ipcfg.IpAddress
                // 0412-0415     Ethcfg.Ipcfg.IpSubnetmask
                // 0416-0419     reserved
                // 0420-0425     Ethcfg.Mac.abyOctet[6]
                // 0426-0427     reserved
                // 0428-0431     bIsEnabledDHCP
                // 0432-0435     AutoCfgIp.IpAutoCfgIpRangeBegin
                // 0436-0439     AutoCfgIp.IpAutoCfgIpRangeEnd
                // 0440-0443     reserved
                // 0444-0447     bIsValidAutoCfgIpRange
                // 0448-0451     u32CntDevicesKnown
                // 0452-0455     u32CntDevicesPaired
                // 0456-0457     u16PacketFilter
                index = 400;
                // The adapter block begins at the fixed offset 400, and the index steps below
                // follow the byte table above, including its reserved gaps.
                info_tmp.InfoAdapter.u32AdapterID = (uint)((byPtr[index + 3] << 24) + (byPtr[index + 2] << 16) + (byPtr[index + 1] << 8) + byPtr[index]); index += 4;
                index += 4;

                info_tmp.InfoAdapter.Ethcfg.Ipcfg.IpAddress.u16Addr = (uint)((byPtr[index + 3] << 24) + (byPtr[index + 2] << 16) + (byPtr[index + 1] << 8) + byPtr[index]); index += 4;
                info_tmp.InfoAdapter.Ethcfg.Ipcfg.IpSubnetmask.u16Addr = (uint)((byPtr[index + 3] << 24) + (byPtr[index + 2] << 16) + (byPtr[index + 1] << 8) + byPtr[index]); index += 4;
                index += 4;

                info_tmp.InfoAdapter.Ethcfg.Mac.abyOctet = Info.Camera.GetStringFromByte(byPtr, index, 6); index += 6;
                index += 2;
                // Only the first byte of the 4-byte DHCP flag is tested, so any non-zero value
                // there gives true; the index then steps over the whole 4-byte field.
                info_tmp.InfoAdapter.bIsEnabledDHCP = global::System.Convert.ToBoolean(byPtr[index]); index += 4;
                info_tmp.InfoAdapter.AutoCfgIp.IpAutoCfgIpRangeBegin.u16Addr = (uint)((byPtr[index + 3] << 24) + (byPtr[index + 2] << 16) + (byPtr[index + 1] << 8) + byPtr[index]); index += 4;
                info_tmp.InfoAdapter.AutoCfgIp.IpAutoCfgIpRangeEnd.u16Addr = (uint)((byPtr[index + 3] << 24) + (byPtr[index + 2] << 16) + (byPtr[index + 1] << 8) + byPtr[index]); index += 4;
                index += 4;

                // The valid-range flag is read the same way: the first byte of its 4-byte field,
                // where non-zero means true.
                info_tmp.InfoAdapter.bIsValidAutoCfgIpRange = global::System.Convert.ToBoolean(byPtr[index]); index += 4;
                info_tmp.InfoAdapter.u32CntDevicesKnown = (uint)((byPtr[index + 3] << 24) + (byPtr[index + 2] << 16) + (byPtr[index + 1] << 8) + byPtr[index]); index += 4;
                info_tmp.InfoAdapter.u32CntDevicesPaired = (uint)((byPtr[index + 3] << 24) + (byPtr[index + 2] << 16) + (byPtr[index + 1] << 8) + byPtr[index]); index += 4;
                // The 16-bit packet filter at 456-457 is the last adapter field read.
                info_tmp.InfoAdapter.u16PacketFilter = (ushort)((byPtr[index + 1] << 8) + byPtr[index]);

                // Bytes         Name                       Description
                // ------------- -------------------------- -
                // 0560-0563     u32MinVerStarterFirmware   see uEye manual
                // 0564-0567     u32MaxVerStarterFirmware   see uEye manual
                // ------------- End of structure
                index = 560;
                // Driver block at 560; the minimum and maximum starter firmware versions stay raw
                // 32-bit numbers.
                info_tmp.InfoDriver.u32MinVerStarterFirmware = (uint)((byPtr[index + 3] << 24) + (byPtr[index + 2] << 16) + (byPtr[index + 1] << 8) + byPtr[index]); index += 4;
                info_tmp.InfoDriver.u32MaxVerStarterFirmware = (uint)((byPtr[index + 3] << 24) + (byPtr[index + 2] << 16) + (byPtr[index + 1] << 8) + byPtr[index]);

                uEye.Types.ETH.AutoConfigIPSetup new_AutoCfgIpSetup = new uEye.Types.ETH.AutoConfigIPSetup();
                // IPAddress(long) takes the first octet from the lowest byte of the value, so the
                // byte at the lowest buffer offset becomes the first octet; bytes C0 A8 00 01 give
                // 0x0100A8C0, shown as 192.168.0.1.
                new_AutoCfgIpSetup.AddressRangeBegin = new global::System.Net.IPAddress((long)info_tmp.InfoAdapter.AutoCfgIp.IpAutoCfgIpRangeBegin.u16Addr);
                new_AutoCfgIpSetup.AddressRangeEnd = new global::System.Net.IPAddress((long)info_tmp.InfoAdapter.AutoCfgIp.IpAutoCfgIpRangeEnd.u16Addr);

                uEye.Types.ETH.AdapterInformation new_AdapterInformation = new uEye.Types.ETH.AdapterInformation();
                new_AdapterInformation.AutoConfigIPSetup = new_AutoCfgIpSetup;
                new_AdapterInformation.EnabledDHCP = info_tmp.InfoAdapter.bIsEnabledDHCP;
                new_AdapterInformation.ValidAutoConfigIpRange = info_tmp.InfoAdapter.bIsValidAutoCfgIpRange;

                uEye.Types.ETH.IpConfiguration new_IpConfiguration = new uEye.Types.ETH.IpConfiguration();
                new_IpConfiguration.Address = new global::System.Net.IPAddress((long)info_tmp.InfoAdapter.Ethcfg.Ipcfg.IpAddress.u16Addr);
                new_IpConfiguration.Subnetmask = new global::System.Net.IPAddress((long)info_tmp.InfoAdapter.Ethcfg.Ipcfg.IpSubnetmask.u16Addr);

                // Each MAC char is cast back to the byte it was decoded from, in buffer order,
                // first to sixth.
                new_AdapterInformation.EthernetConfiguration = new uEye.Types.ETH.EthernetConfiguration()
                {
                    IpConfiguration = new_IpConfiguration,
                    MacAddress = new uEye.Types.ETH.MacAddr(
                        (byte)info_tmp.InfoAdapter.Ethcfg.Mac.abyOctet[0],
                        (byte)info_tmp.InfoAdapter.Ethcfg.Mac.abyOctet[1],
                        (byte)info_tmp.InfoAdapter.Ethcfg.Mac.abyOctet[2],
                        (byte)info_tmp.InfoAdapter.Ethcfg.Mac.abyOctet[3],
                        (byte)info_tmp.InfoAdapter.Ethcfg.Mac.abyOctet[4],
                        (byte)info_tmp.InfoAdapter.Ethcfg.Mac.abyOctet[5])
                };

                // The adapter ID and both device counts are copied unchanged from their raw 32-bit
                // values.
                new_AdapterInformation.AdapterID = info_tmp.InfoAdapter.u32AdapterID;
                new_AdapterInformation.CntDevicesKnown = info_tmp.InfoAdapter.u32CntDevicesKnown;
                new_AdapterInformation.CntDevicesPaired = info_tmp.InfoAdapter.u32CntDevicesPaired;
                // The cast to PacketFilter keeps the raw 16-bit value, even if that value matches
                // no named member of the enum.
                new_AdapterInformation.PacketFilter = (uEye.Defines.PacketFilter)info_tmp.InfoAdapter.u16PacketFilter;

                EthInfo.AdapterInformation = new_AdapterInformation;


                uEye.Types.ETH.DeviceInfoControl new_DeviceInfoCtrl = new uEye.Types.ETH.DeviceInfoControl();
                // The control status is cast the same way, so values outside EthControlStatus's
                // named members are kept as numbers.
                new_DeviceInfoCtrl.ControlStatus = (uEye.Defines.EthControlStatus)info_tmp.InfoDevControl.u32ControlStatus;
                new_DeviceInfoCtrl.DeviceID = info_tmp.InfoDevControl.s32DeviceID;
                EthInfo.DeviceInfoControl = new_DeviceInfoCtrl;

                uEye.Types.ETH.DeviceHeartbeat new_DevHeartbeat = new uEye.Types.ETH.DeviceHeartbeat();
                // The device type byte is cast directly to CameraType.
                new_DevHeartbeat.deviceType = (CameraType)info_tmp.InfoDevHeartbeat.byDeviceType;
                new_DevHeartbeat.IpRangeBegin = new global::System.Net.IPAddress((long)info_tmp.InfoDevHeartbeat.IpAutoCfgIpRangeBegin.u16Addr);
                new_DevHeartbeat.IpRangeEnd = new global::System.Net.IPAddress((long)info_tmp.InfoDevHeartbeat.IpAutoCfgIpRangeEnd.u16Addr);

                // A new IpConfiguration is created for the device's current configuration, so the
                // instance already assigned to the adapter information is left unchanged.
                new_IpConfiguration = new uEye.Types.ETH.IpConfiguration();
                new_IpConfiguration.Address = new global::System.Net.IPAddress((long)info_tmp.InfoDevHeartbeat.IpcfgCurrentIpCfg.IpAddress.u16Addr);
                new_IpConfiguration.Subnetmask = new global::System.Net.IPAddress((long)info_tmp.InfoDevHeartbeat.IpcfgCurrentIpCfg.IpSubnetmask.u16Addr);
                new_DevHeartbeat.CurrentIpConfiguration = new_IpConfiguration;

                // Another new instance holds the persistent configuration, keeping it apart from
                // the current one assigned just above.
                new_IpConfiguration = new uEye.Types.ETH.IpConfiguration();
                new_IpConfiguration.Address = new global::System.Net.IPAddress((long)info_tmp.InfoDevHeartbeat.IpcfgPersistentIpCfg.IpAddress.u16Addr);
                new_IpConfiguration.Subnetmask = new global::System.Net.IPAddress((long)info_tmp.InfoDevHeartbeat.IpcfgPersistentIpCfg.IpSubnetmask.u16Addr);
                new_DevHeartbeat.PersistentIpConfiguration = new_IpConfiguration;

                new_DevHeartbeat.IpPairedHost = new global::System.Net.IPAddress((long)info_tmp.InfoDevHeartbeat.IpPairedHostIp.u16Addr);

                new_DevHeartbeat.MacPairedHost = new uEye.Types.ETH.MacAddr();
                // The six paired-host MAC bytes are assigned one by one, in the same order they
                // appeared in the buffer.
                new_DevHeartbeat.MacPairedHost.FirstByte = (byte)info_tmp.InfoDevHeartbeat.MacPairedHost.abyOctet[0];
                new_DevHeartbeat.MacPairedHost.SecondByte = (byte)info_tmp.InfoDevHeartbeat.MacPairedHost.abyOctet[1];
                new_DevHeartbeat.MacPairedHost.ThirdByte = (byte)info_tmp.InfoDevHeartbeat.MacPairedHost.abyOctet[2];
                new_DevHeartbeat.MacPairedHost.FourthByte = (byte)info_tmp.InfoDevHeartbeat.MacPairedHost.abyOctet[3];
                new_DevHeartbeat.MacPairedHost.FifthByte = (byte)info_tmp.InfoDevHeartbeat.MacPairedHost.abyOctet[4];
                new_DevHeartbeat.MacPairedHost.SixthByte = (byte)info_tmp.InfoDevHeartbeat.MacPairedHost.abyOctet[5];

                new_DevHeartbeat.MacDevice = new uEye.Types.ETH.MacAddr();
                new_DevHeartbeat.MacDevice.FirstByte = (byte)info_tmp.InfoDevHeartbeat.MacDevice.abyOctet[0];
                new_DevHeartbeat.MacDevice.SecondByte = (byte)info_tmp.InfoDevHeartbeat.MacDevice.abyOctet[1];
                new_DevHeartbeat.MacDevice.ThirdByte = (byte)info_tmp.InfoDevHeartbeat.MacDevice.abyOctet[2];
                new_DevHeartbeat.MacDevice.FourthByte = (byte)info_tmp.InfoDevHeartbeat.MacDevice.abyOctet[3];
                new_DevHeartbeat.MacDevice.FifthByte = (byte)info_tmp.InfoDevHeartbeat.MacDevice.abyOctet[4];
                new_DevHeartbeat.MacDevice.SixthByte = (byte)info_tmp.InfoDevHeartbeat.MacDevice.abyOctet[5];

                // Only the serial number goes through TrimNullTerminator; the user space value is
                // stored with all 8 chars.
                new_DevHeartbeat.SerialNumber = Helper.TrimNullTerminator(info_tmp.InfoDevHeartbeat.strAbySerialNumber);
                new_DevHeartbeat.UserSpaceEEPROM = info_tmp.InfoDevHeartbeat.strAbyUserSpace;
                new_DevHeartbeat.CameraID = info_tmp.InfoDevHeartbeat.byCameraID;
                new_DevHeartbeat.SensorID = info_tmp.InfoDevHeartbeat.u16SensorID;
                new_DevHeartbeat.SizeImgMemMB = info_tmp.InfoDevHeartbeat.u16SizeImgMem_MB;
                new_DevHeartbeat.ComportOffset = info_tmp.InfoDevHeartbeat.u16ComportOffset;
                new_DevHeartbeat.LinkSpeedMB = info_tmp.InfoDevHeartbeat.u16LinkSpeed_Mb;
                // The raw 32-bit status from bytes 28-31 is cast to EthDeviceStatus without
                // checking it against the enum's named members.
                new_DevHeartbeat.Status = (EthDeviceStatus)info_tmp.InfoDevHeartbeat.u32Status;

                new_DevHeartbeat.Temperature = info_tmp.InfoDevHeartbeat.u16Temperature;
                // Both firmware versions are kept as raw 32-bit numbers here, unlike the other
                // overload, which turns the runtime version into a Version.
                new_DevHeartbeat.VersionRuntimeFirmware = info_tmp.InfoDevHeartbeat.u32VerRuntimeFirmware;
                new_DevHeartbeat.VersionStarterFirmware = info_tmp.InfoDevHeartbeat.u32VerStarterFirmware;

                EthInfo.DeviceHeartbeat = new_DevHeartbeat;

                uEye.Types.ETH.DriverInformation new_DriverInfo = new uEye.Types.ETH.DriverInformation();
                new_DriverInfo.MaxVerStarterFirmware = info_tmp.InfoDriver.u32MaxVerStarterFirmware;
                new_DriverInfo.MinVerStarterFirmware = info_tmp.InfoDriver.u32MinVerStarterFirmware;

                EthInfo.DriverInformation = new_DriverInfo;

            }
            // On failure, EthInfo is returned with its sub-objects never assigned.
            return ret;
        }

        /// <summary>
        /// Returns the number of plugged and accessible uEye cameras, which are registered in the driver.
        /// </summary>
        /// <param name="s32Value"></param>
        /// <returns></returns>
        unsafe public static Status GetNumberOfDevices(out Int32 s32Value)
        {
            Status ret = Status.Success;
            // The native result is cast to Status; s32Value holds whatever count the native call
            // wrote.
            ret = (Status)Info.Camera.ApiWrapper.GetNumberOfCameras(out s32Value);
            return ret;
        }

        #region ApiWrapper class

        /// <summary>
        /// Wrapper of all calls inside the dependent unmanaged dlls.
        /// </summary>
        private class ApiWrapper
        {
            /// <summary>
            /// Wrapper of the is_GetCameraList function for 64bit dlls.
            /// </summary>
            /// <remarks>
            /// Original native definition: 
            /// UINT is_GetCameraList      (BYTE* pBuffer)
            /// </remarks>
            [DllImport("ueye_api_64", EntryPoint = "is_GetCameraList", CallingConvention = CallingConvention.Cdecl)]
            private static extern Int32 GetCameraList_64(byte[] cameraList);

            /// <summary>
            /// Wrapper of the is_GetCameraList function for 32bit dlls.
            /// </summary>
            /// <remarks>
            /// Original native definition: 
            /// UINT is_GetCameraList      (BYTE* pBuffer)
            /// </remarks>
            [DllImport("ueye_api", EntryPoint = "is_GetCameraList", CallingConvention = CallingConvention.Cdecl)]
            private static extern Int32 GetCameraList_32(byte[] cameraList);

            /// <summary>
            /// Wrapper of the is_GetNumberOfCameras function for 64bit dlls.
            /// </summary>
            /// <remarks>
            /// Original native definition: 	
            /// UINT is_GetNumberOfCameras (int* s32Count)
            /// </remarks>
            [DllImport("ueye_api_64", EntryPoint = "is_GetNumberOfCameras", CallingConvention = CallingConvention.Cdecl)]
            private static extern unsafe Int32 GetNumberOfCameras_64(Int32* s32Count);
            /// <summary>
            /// Wrapper of the is_GetNumberOfCameras function for 32bit dlls.
            /// </summary>
            /// <remarks>
            /// Original native definition: 	
            /// UINT is_GetNumberOfCameras (int* s32Count)
            /// </remarks>
            [DllImport("ueye_api", EntryPoint = "is_GetNumberOfCameras", CallingConvention = CallingConvention.Cdecl)]
            private static extern unsafe Int32 GetNumberOfCameras_32(Int32* s32Count);

            /// <summary>
            /// Wrapper of the is_DeviceInfo function for 64bit dlls.
            /// </summary>
            /// <param name="s32CamHandle"></param>
            /// <param name="u32Command"></param>
            /// <param name="pParam"></param>
            /// <param name="u32SizeOfParam"></param>
            /// <returns></returns>
            [DllImport("ueye_api_64", EntryPoint = "is_DeviceInfo", CallingConvention = CallingConvention.Cdecl)]
            private static extern unsafe Int32 GetDeviceInfo_64(Int32 s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam);
            /// <summary>
            /// Wrapper of the is_DeviceInfo function for 32bit dlls.
            /// </summary>
            /// <param name="s32CamHandle"></param>
            /// <param name="u32Command"></param>
            /// <param name="pParam"></param>
            /// <param name="u32SizeOfParam"></param>
            /// <returns></returns>
            [DllImport("ueye_api", EntryPoint = "is_DeviceInfo", CallingConvention = CallingConvention.Cdecl)]
            private static extern unsafe Int32 GetDeviceInfo_32(Int32 s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam);

            /// <summary>
            /// Wrappes the call to the unmanaged method. Decides prior to the call, whether the 32bit or 64bit dll is to be called.
            /// </summary>
            /// <param name="cameraList"></param>
            /// <returns></returns>
            public static Int32 GetCameraList(byte[] cameraList)
            {
                // IntPtr.Size is 8 in a 64-bit process. P/Invoke binds an import only when it is
                // first called, so only the library for the current bitness has to be loadable.
                if (IntPtr.Size == 8)
                {
                    // A byte array is passed as a pointer to its pinned data for the duration of
                    // the call, so native writes land directly in the caller's buffer.
                    return GetCameraList_64(cameraList);
                }
                else
                {
                    return GetCameraList_32(cameraList);
                }
            }

            /// <summary>
            /// Wrappes the call to the unmanaged method. Decides prior to the call, whether the 32bit or 64bit dll is to be called.
            /// </summary>
            /// <param name="s32Count"></param>
            /// <returns></returns>
            public static unsafe Int32 GetNumberOfCameras(out Int32 s32Count)
            {
                // The out parameter may refer to a location inside a heap object, so fixed pins it
                // while native code writes the count through the pointer.
                Int32 ret = 0;
                fixed (Int32* ptr = &s32Count)
                {
                    if (IntPtr.Size == 8)
                    {
                        ret = GetNumberOfCameras_64(ptr);
                    }
                    else
                    {
                        ret = GetNumberOfCameras_32(ptr);
                    }
                }
                return ret;
            }

            /// <summary>
            /// Wrappes the call to the unmanaged method. Decides prior to the call, whether the 32bit or 64bit dll is to be called.
            /// </summary>
            /// <param name="s32CamHandle"></param>
            /// <param name="u32Command"></param>
            /// <param name="pParam"></param>
            /// <param name="u32SizeOfParam"></param>
            /// <returns></returns>
            public static unsafe Int32 GetDeviceInfo(Int32 s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam)
            {
                // The pointer is passed through unchanged; the caller must keep the memory pinned
                // for the whole call, as both GetDeviceInfo overloads do with fixed.
                if (IntPtr.Size == 8)
                {
                    return GetDeviceInfo_64(s32CamHandle, u32Command, pParam, u32SizeOfParam);
                }
                else
                {
                    return GetDeviceInfo_32(s32CamHandle, u32Command, pParam, u32SizeOfParam);
                }
            }

            /// <summary>
            /// Types only to use inside the ApiWrapper container.
            /// </summary>
            public class Types
            {
            }
        }
        #endregion
    }
}
