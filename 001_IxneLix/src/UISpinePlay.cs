/*
 * Restarts one named Spine animation on track 0 each time the object is enabled, clearing earlier
 * tracks first.
 */
using UnityEngine;
using Spine.Unity;

public class UISpinePlay : MonoBehaviour {

    public SkeletonGraphic Skeleton;
    public string AnimationName;
    public bool Loop;

    void OnEnable()
    {
        Skeleton.AnimationState.ClearTracks();
        Skeleton.AnimationState.SetAnimation(0, AnimationName, Loop);
    }
}
