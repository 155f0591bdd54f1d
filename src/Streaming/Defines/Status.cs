namespace uEye.Streaming.Defines
{
	/// <summary>
	/// List of the iasipc states and errors.<para/>
	/// </summary>
	public enum Status 
	{
		/// <summary>
		/// State is not initialized.
		/// </summary>
		NO_SUCCESS = -1,
		/// <summary>
		/// Succeeded
		/// </summary>
		SUCCESS = 0,
		/// <summary>
		/// State is not initialized.
		/// </summary>
		NOT_INITIALIZED = 1,
		/// <summary>
		/// An initialize command is invalid because is already initialized.
		/// </summary>
		ALREADY_INITIALIZED = 2,
		/// <summary>
		/// Invalid parameter used.
		/// </summary>
		INVALID_PARAMETER = 3,
		/// <summary>
		/// session/stream name is already used.
		/// </summary>
		NAME_IN_USE = 4,
		/// <summary>
		/// id is not valid.
		/// </summary>
		INVALID_ID = 5,
		/// <summary>
		/// IAS ran out of memory.
		/// </summary>
		NO_MEMORY = 6,
		/// <summary>
		/// Error by the encoder occurs.
		/// </summary>
		ENCODER_ERROR = 7,
	}
}
