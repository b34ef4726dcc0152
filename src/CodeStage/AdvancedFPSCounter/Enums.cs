namespace CodeStage.AdvancedFPSCounter
{
	/// <summary>
	/// Availible operation modes
	/// </summary>
	public enum OperationMode : byte
	{
		/// <summary>
		/// Doesn't measure FPS at all.
		/// </summary>
		Disabled,
		/// <summary>
		/// Aggressively executes all calculations on the separate thread and renders only final results.
		/// </summary>
		Background,
		/// <summary>
		/// Mixed mode, heavy calculations executed on the special coroutine and all results prepared for rendering on the separate thread.
		/// </summary>
		Normal
	}

	/// <summary>
	/// Availible FPS levels
	/// </summary>
	public enum FPSLevel : byte
	{
		/// <summary>
		/// Green level, which represents a good FPS value.
		/// </summary>
		Normal,
		/// <summary>
		/// Yellow text, warns about FPS drops.
		/// </summary>
		Warning,
		/// <summary>
		/// Red level for bad FPS values.
		/// </summary>
		Critical
	}
}
