/*
 * Declares load-completion callbacks: audio, particle and Spine handlers receive the asset key and
 * return a bool, while the actor handler returns nothing.
 */
using System;

using UnityEngine;
using UObject = UnityEngine.Object;

using IxneLix.Common.Load;
using IxneLix.UI;
using Object = UnityEngine.Object;
namespace IxneLix.Common.Resource
{
    public delegate bool AudioComplete(string key, AudioClip clip);

    public delegate bool ParticleComplete(string key, GameObject gObj);

    public delegate bool SpineComplete(string key, GameObject gObj);
    
    public delegate void ActorLoadComplete(GameObject gObj);
}
