/*
 * Holds a scene object's id, task number and fired flag, and activates its GameObject when it is
 * fired, shown or given a new task.
 */
using UnityEngine;

namespace IxneLix.SceneResLoad
{
    public abstract class ActorBase : MonoBehaviour
    {

        //status for inscene object, if you want to show actor on scene
        public int id = -1;
        public int taskId;
        public bool isFire = false;

        public abstract void OnCreate(int triggerId);

        public virtual void OnFire()
        {
            // The flag is set before activation, so it is true even when the object was already
            // active.
            isFire = true;
            if (!this.gameObject.activeSelf)
                this.gameObject.SetActive (true);
        }

        public bool IsFire()
        {
            return isFire;
        }

        public void ResetTaskId(int taskId)
        {
            // The task is assigned first, so any OnFire override already sees the new taskId.
            this.taskId = taskId;
            /* Direct add call OnFire, cause for OnFire have been called nomally. */
            OnFire();
        }

        public virtual void ShowActor()
        {
            // Unlike OnFire, this leaves isFire unchanged.
            if (!gameObject.activeSelf)
                this.gameObject.SetActive(true);
        }

        protected virtual void OnClick()
        {
        }
    }
}
