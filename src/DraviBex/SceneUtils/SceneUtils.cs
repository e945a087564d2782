// The maker's namespace DraviBex.SceneUtils: Ability_IKLights names it in a using, and nothing in it is used.
namespace DraviBex.SceneUtils
{
}
