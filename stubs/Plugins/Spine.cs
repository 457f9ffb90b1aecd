// Stand-in for the Spine runtime's Unity component (the skeleton animation of the lose panel); nothing
// is animated here.
namespace Spine
{
}

namespace Spine.Unity
{
    public class SkeletonAnimator : UnityEngine.MonoBehaviour
    {
    }
}
