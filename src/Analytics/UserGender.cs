/*
 * Gender values available for an analytics user profile.
 */
namespace Analytics {
public enum UserGender {
	None,
	Male,
	Female
}
}
