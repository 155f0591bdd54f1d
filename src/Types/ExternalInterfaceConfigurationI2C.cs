namespace uEye.Types
{	
	using System;
  using System.Runtime.InteropServices;

	using uEye.Defines;

	/// <summary>Describes the settings for the standard I²C communication via the flash line.</summary> 
	[StructLayout(LayoutKind.Sequential)]
	public struct ExternalInterfaceConfigurationI2C
  {
    /// <summary> From which slave device (= EEPROM) should be received /sent? </summary>
    public Byte slaveAddress;

    /// <summary> From where to read the data. </summary>
    public Int16 registerAddress;

    /// <summary> Waits between writes. </summary>
    public Byte ackPolling;

    /// <summary> Type size for writing in the EEPROM </summary>
    public ExternalInterfaceRegisterType registerType;

    /// <summary> The data to be sent in the event; this settings is not evaluated in the function. </summary>
    public ExternalInterfaceData dataSelection;

    /// <summary> Synchronization event that informs the PC about the end of the transmit or receive process. </summary>
    public ExternalInterfaceEvent sendEvent;
  }
}
