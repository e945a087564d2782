// The maker's namespace PlayerMissionLogic: Ability_IKLights names it in a using, and nothing in it is used.
namespace PlayerMissionLogic
{
}
