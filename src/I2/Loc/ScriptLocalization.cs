/*
 * Forwards a term and its right-to-left options to LocalizationManager for translation.
 */
namespace I2.Loc
{
	public static class ScriptLocalization
	{
		public static string Get(string Term, bool FixForRTL = false, int maxLineLengthForRTL = 0) { return LocalizationManager.GetTermTranslation(Term, FixForRTL, maxLineLengthForRTL); }
	}
}
