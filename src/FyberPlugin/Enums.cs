/*
 * User profile attributes: gender, connection type, orientation, marital status, education and
 * ethnicity. Members take default numbering from zero, so reordering them changes their numbers.
 */
namespace FyberPlugin
{
	public enum UserGender
	{
		male,
		female,
		other
	}

	public enum UserConnection 
	{
		wifi,
		three_g
	}
	
	public enum UserSexualOrientation 
	{
		straight,
		bisexual,
		gay,
		unknown
	}
	
	public enum UserMaritalStatus 
	{
		single,
		relationship,
		married,
		divorced,
		engaged
	}
	
	public enum UserEducation 
	{
		other,
		none,
		high_school,
		in_college,
		some_college,
		associates,
		bachelors,
		masters,
		doctorate
	}

	public enum UserEthnicity
	{
		asian,
		black,
		hispanic,
		indian,
		middle_eastern,
		native_american,
		pacific_islander,
		white,
		other
	}

}
