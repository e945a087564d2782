// Stand-in for the helpers of TDTK (Tower Defense Toolkit) that the game calls.
namespace TDTK
{
    public static class Utils
    {
        public static bool IsNullOrEmpty(string text)
        {
            return string.IsNullOrEmpty(text);
        }
    }
}
