// Stand-in for Unity's Standard Assets: the first-person controller and the blur image effect, as
// plain components with no members (nothing is moved or rendered here).
namespace UnityStandardAssets.Characters.FirstPerson
{
    public class FirstPersonController : UnityEngine.MonoBehaviour
    {
    }
}

namespace UnityStandardAssets.ImageEffects
{
    public class BlurOptimized : UnityEngine.MonoBehaviour
    {
    }
}
