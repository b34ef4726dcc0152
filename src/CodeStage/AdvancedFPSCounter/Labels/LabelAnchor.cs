namespace CodeStage.AdvancedFPSCounter.Labels
{
	/// <summary>
	/// Represents possible label anchor positions.
	/// </summary>
	public enum LabelAnchor : byte
	{
		/// <summary>
		/// Byte-backed: four corners plus upper and lower center, numbered 0 to 5.
		/// </summary>
		UpperLeft,
		UpperRight,
		LowerLeft,
		LowerRight,
		UpperCenter,
		LowerCenter
	}
}
