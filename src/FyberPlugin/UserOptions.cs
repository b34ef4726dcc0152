namespace FyberPlugin {

	/// <summary>
	/// UserConnection is an enum type that lists the type of connection the user
	/// has with the internet. Different advertising networks may provide different ads
	/// according to the user's connection type.
	/// </summary>
	public enum UserConnection {
		/// <summary>
		/// ToString yields these lowercase names exactly, so renaming a member changes its text.
		/// </summary>
		wifi,
		three_g
	}

	/// <summary>
	/// UserEducation is an enum type that describes a user's education level.
	/// </summary>
	public enum UserEducation {
		/// <summary>
		/// other and none are distinct values with separate meanings.
		/// </summary>
		other, none, high_school, in_college, some_college,
		associates, bachelors, masters, doctorate
	}

	/// <summary>
	/// UserEthnicity is an enum type that describes a user's ethnicity.
	/// </summary>
	public enum UserEthnicity {
		asian, black, hispanic, indian, middle_eastern, native_american,
		pacific_islander, white, other
	}

	/// <summary>
	/// UserGender is an enum type that describes the user's gender.
	/// </summary>
	public enum UserGender {
		male,
		female,
		other
	}

	/// <summary>
	/// UserMaritalStatus is an enum type that describes the user's marital status.
	/// </summary>
	public enum UserMaritalStatus {
		single, relationship, married, divorced, engaged
	}

	/// <summary>
	/// UserSexualOrientation is an enum type that describes a user's sexual orientation.
	/// </summary>
	public enum UserSexualOrientation {
		/// <summary>
		/// Declaration order fixes the integer values; append new members rather than insert them.
		/// </summary>
		straight, bisexual, gay, unknown
	}

}
