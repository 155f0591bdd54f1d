namespace uEye.Streaming.Defines
{
	/// <summary>
	/// List of the supported stream types.<para/> 
	/// </summary>
	public enum Types
	{
		/// <summary>
		/// specify a stream as video stream
		/// </summary>
		Video = 0,
		/// <summary>
		/// specify a stream as audio stream
		/// </summary>
		Audio = 1
	}
}
