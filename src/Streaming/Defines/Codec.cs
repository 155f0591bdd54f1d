namespace uEye.Streaming.Defines
{
	/// <summary>
	/// List of the supported codec types.<para/> 
  /// <see cref="H264"/> requires uEye friendly network 721.<para/>
	/// </summary>
	public enum Codec
	{
		/// <summary>
		/// Will take type of last configured source.
		/// </summary>
		None = 0,
		/// <summary>
		/// H264
		/// </summary>
		H264 = 28,
		/// <summary>
		/// MJpeg
		/// </summary>
		MJPEG = 8,
	}
}
