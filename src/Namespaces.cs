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

namespace Events
{
}

namespace GameInput
{
}

namespace Com.DraviBex
{
}

namespace PlayerMissionLogic
{
}

namespace ModernWarplanes.Server.DTO
{
}

namespace ModernWarplanes.Utilities
{
}

namespace DraviBex.ServerClientCommon
{
}

namespace DraviBex.UTils
{
}

namespace DraviBex.SceneUtils
{
}
