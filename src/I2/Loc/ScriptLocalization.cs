/*
 * Static shortcuts that resolve a term through LocalizationManager; the shorter overloads pass
 * false for right-to-left fixing and 0 for line length.
 */
namespace I2.Loc
{
	// Example: string term = ScriptLocalization.Get ("MyMenu/MyLabel");
	public static class ScriptLocalization
	{
		public static string Get( string Term )
		{
			return Get (Term, false, 0);
		}
		
		public static string Get( string Term, bool FixForRTL )
		{
			return Get (Term, FixForRTL, 0);
		}
		
		public static string Get( string Term, bool FixForRTL, int maxLineLengthForRTL )
		{
			return LocalizationManager.GetTermTranslation (Term, FixForRTL, maxLineLengthForRTL);
		}
	}
}
