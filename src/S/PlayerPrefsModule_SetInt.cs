/*
 * Shared command that stores intValue under key through PlayerPrefsModule and always returns null
 * to its caller.
 */
using DraviBex.SharedLogic.Modules;
using DraviBex.SharedLogicBase;

namespace S
{
    public class PlayerPrefsModule_SetInt : ISharedCommand
    {
        public string key;
        public int intValue;

        public object Execute(ISharedLogic logic)
        {
            logic.GetModule<PlayerPrefsModule>().SetInt(key, intValue);
            return null;
        }
    }
}
