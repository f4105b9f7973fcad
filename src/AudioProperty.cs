/// <summary>
/// The voice of a character: gender and language pick the set of voice lines.
/// </summary>
public struct AudioProperty
{
	public static readonly AudioProperty M_En = new AudioProperty { gender = Gender.Male, language = Language.English };

	public Gender gender;
	public Language language;

	/// <summary>
	/// From a role's gender (0 female) and language (0 Chinese) numbers.
	/// </summary>
	public static AudioProperty From(int gender, int language)
	{
		return new AudioProperty { gender = (Gender)gender, language = (Language)language };
	}
}

public enum Gender
{
	Female = 0,
	Male = 1,
}

public enum Language
{
	Chinese = 0,
	English = 1,
}
