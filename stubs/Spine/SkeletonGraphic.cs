// Stand-in for Spine's Spine.Unity.SkeletonGraphic: the UI graphic that shows a Spine skeleton, with its material; nothing is animated.
using UnityEngine.UI;

namespace Spine.Unity
{
    /// <summary>
    /// Has no members here, unlike Spine's SkeletonGraphic, which exposes skeletonDataAsset and
    /// AnimationState.
    /// </summary>
    public class SkeletonGraphic : Graphic
    {
    }
}
