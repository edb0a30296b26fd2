/// <summary>
/// Chartboost application type.
/// </summary>
public enum AppType
{

	/// <summary>
	/// The Google Play / iOS free app type.
	/// </summary>
	GooglePlay_iOsFree,

	/// <summary>
	/// The Amazon / iOS full app type.
	/// </summary>
	Amazon_iOsFull
}
