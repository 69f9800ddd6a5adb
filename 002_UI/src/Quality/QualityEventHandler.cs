namespace Quality {
	/// <summary>
	/// Raised after the current quality level has been applied; read QualityManager.CurrentLevel.
	/// </summary>
	public delegate void QualityEventHandler();
}
