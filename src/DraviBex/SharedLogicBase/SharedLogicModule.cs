using DraviBex.SharedLogic;

namespace DraviBex.SharedLogicBase
{
    /// <summary>
    /// One module of the shared logic. Its state lives in the player's profile, so a module holds only
    /// the profile, the logic it belongs to (to reach other modules) and the game's definitions.
    /// </summary>
    public abstract class SharedLogicModule
    {
        protected UserProfile Profile { get; private set; }

        protected ISharedLogic Logic { get; private set; }

        protected Definitions Definitions { get; private set; }

        internal void Attach(UserProfile profile, ISharedLogic logic, Definitions definitions)
        {
            Profile = profile;
            Logic = logic;
            Definitions = definitions;
        }
    }
}
