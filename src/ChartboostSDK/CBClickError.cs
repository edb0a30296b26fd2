namespace ChartboostSDK {
/// <summary>
/// Click errors.
/// </summary>
public enum CBClickError
{
	
	/// <summary>
	/// URI was invalid.
	/// </summary>
	UriInvalid,
	
	/// <summary>
	/// URI was not recognized.
	/// </summary>
	UriUnrecognized,
	
	/// <summary>
	/// Age gate failure.
	/// </summary>
	AgeGateFailure,
	
	/// <summary>
	/// An internal error.
	/// </summary>
	Internal
}
}
