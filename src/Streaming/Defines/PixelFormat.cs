namespace uEye.Streaming.Defines
{
	/// <summary>
	/// List of the supported pixel formats.<para/> 
	/// </summary>
	public enum PixelFormat
	{
		None = -1,
		RGBA = 28,
		BGRA = 30,
		RGB24 = 2,
		BGR24 = 3,
	}
}
