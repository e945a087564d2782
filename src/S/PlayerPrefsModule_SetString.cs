/*
 * Shared command that stores stringValue under key through PlayerPrefsModule and always returns
 * null to its caller.
 */
using DraviBex.SharedLogic.Modules;
using DraviBex.SharedLogicBase;

namespace S
{
    public class PlayerPrefsModule_SetString : ISharedCommand
    {
        public string key;
        public string stringValue;

        public object Execute(ISharedLogic logic)
        {
            logic.GetModule<PlayerPrefsModule>().SetString(key, stringValue);
            return null;
        }
    }
}
