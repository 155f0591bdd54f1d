namespace uEye.Defines
{	
    /// <summary>External synchronization interface mode definition</summary>
	public enum XSMode
    {
        /// <summary>Enables omitting the vertical sync pulse, but horizontal sync pulses are used.</summary>
        Hs = 0x10,
 	}
}
