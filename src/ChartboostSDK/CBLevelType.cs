namespace ChartboostSDK {
	/// <summary>
	/// Level type passed to <a href='BindingsDocumentation_dup.html#SendAchievementNotification'>SendAchievementNotification()</a>.
	/// Also used to determine if a banner should be shown.
	/// Depends on your <a href="http://answers.chartboost.com/post/4921275471/introducing-advanced-targeting-sequential-levels-and">App Configuration</a> settings on the web portal.
	/// </summary>
public enum CBLevelType {
	
	/// <summary>
	/// The highest level reached: Level 1, Level 2, ..., Level n
	/// </summary>
	HIGHEST_LEVEL_REACHED = 1,
	
	/// <summary>
	/// The current level in an area composed of areas: Area 1.1, Area 1.2, etc.
	/// </summary>
	CURRENT_AREA = 2,
	
	/// <summary>
	/// The character level reached.
	/// </summary>
	CHARACTER_LEVEL = 3,
	
	/// <summary>
	/// Some other type of level.
	/// </summary>
	OTHER_SEQUENTIAL = 4,
	
	/// <summary>
	/// Another (non-sequential) achievement: Battle Royale, First Kill, Most Headshots, etc/
	/// </summary>
	OTHER_NONSEQUENTIAL = 5
}
}
