/*
 * Queues a sequence of Spine animations on track 0 each time the object is enabled, after clearing
 * all tracks. A null or empty list leaves nothing playing.
 */
using UnityEngine;
using Spine.Unity;

public class UISpinePlayList : MonoBehaviour {

    public SkeletonGraphic Skeleton;
    public string[] AnimationNames;
    public bool LastLoop;

    void OnEnable()
    {
        Skeleton.AnimationState.ClearTracks();
        if (AnimationNames != null && AnimationNames.Length > 0)
        {
            // Only the last entry may loop: with names A, B and C, A and B play once back to back
            // and C takes LastLoop.
            bool loop = (AnimationNames.Length == 1) ? LastLoop : false;

            Skeleton.AnimationState.SetAnimation(0, AnimationNames[0], loop);
            for (int i = 1; i < AnimationNames.Length - 1; i++)
            {
                Skeleton.AnimationState.AddAnimation(0, AnimationNames[i], false, 0.0f);
            }

            if (AnimationNames.Length > 1)
            {
                Skeleton.AnimationState.AddAnimation(0, AnimationNames[AnimationNames.Length - 1], LastLoop, 0.0f);
            }
        }

    }
}
