/*
 * Shared command that deletes key through PlayerPrefsModule. It always returns null, whether or
 * not the key existed.
 */
using DraviBex.SharedLogic.Modules;
using DraviBex.SharedLogicBase;

namespace S
{
    public class PlayerPrefsModule_DeleteKey : ISharedCommand
    {
        public string key;

        public object Execute(ISharedLogic logic)
        {
            logic.GetModule<PlayerPrefsModule>().DeleteKey(key);
            return null;
        }
    }
}
