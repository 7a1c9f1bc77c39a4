/*
 * Gives each sensor kind an integer code, with None as 0.
 */
namespace Commands6G
{
	public enum eSensor
	{
		None = 0,
		T = 1,
		PR = 2,
		INC = 3,
		SV = 4,
		HRP = 5,
	}
}
