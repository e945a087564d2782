// The game's own namespaces that files name in a using directive before any of their classes are present here.
namespace CaltaTix.Legion.Shared
{
}

namespace _3DArmory
{
}

namespace SharedLogic
{
}

namespace DraviBex.SaveSystem.MaintenanceLib
{
}
