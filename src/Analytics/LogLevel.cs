/*
 * How much logging the analytics code should output.
 */
namespace Analytics {
public enum LogLevel {
	None,
	CriticalOnly,
	Debug,
	All
}
}
