/*
 * Shared command that stores floatValue under key through PlayerPrefsModule and always returns
 * null to its caller.
 */
using DraviBex.SharedLogic.Modules;
using DraviBex.SharedLogicBase;

namespace S
{
    public class PlayerPrefsModule_SetFloat : ISharedCommand
    {
        public string key;
        public float floatValue;

        public object Execute(ISharedLogic logic)
        {
            logic.GetModule<PlayerPrefsModule>().SetFloat(key, floatValue);
            return null;
        }
    }
}
