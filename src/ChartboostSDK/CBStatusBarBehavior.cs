namespace ChartboostSDK {
/// <summary>
/// Chartboost status bar behavior.
/// </summary>
public enum CBStatusBarBehavior
{
	
	/// <summary>
	/// Ignore the status bar. Ads will always be shown fullscreen.
	/// </summary>
	Ignore,
	
	/// <summary>
	/// Respect the status bar if the device has hardware buttons. Otherwise ignore.
	/// </summary>
	RespectButtons,
	
	/// <summary>
	/// Respect the status bar. Ads will be displayed below it.
	/// </summary>
	Respect
}
}
