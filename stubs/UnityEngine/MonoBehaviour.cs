// Stand-in for Unity's MonoBehaviour: a script component. PlayerLoop calls its messages (Awake, OnEnable, Start,
// Update, LateUpdate, OnGUI, OnDisable, OnDestroy) by name; coroutines and Invoke run in the frame loop.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return PlayerLoop.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            IEnumerator routine = (IEnumerator)PlayerLoop.CallMethod(this, methodName, value);
            return PlayerLoop.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                routine.Stop();
            }
        }

        public void StopCoroutine(IEnumerator routine)
        {
            PlayerLoop.StopCoroutines(this, routine, null);
        }

        public void StopCoroutine(string methodName)
        {
            PlayerLoop.StopCoroutines(this, null, methodName);
        }

        public void StopAllCoroutines()
        {
            PlayerLoop.StopCoroutines(this, null, null);
        }

        public void Invoke(string methodName, float time)
        {
            PlayerLoop.AddInvoke(this, methodName, time, -1f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            PlayerLoop.AddInvoke(this, methodName, time, repeatRate);
        }

        public void CancelInvoke()
        {
            PlayerLoop.CancelInvokes(this, null);
        }

        public void CancelInvoke(string methodName)
        {
            PlayerLoop.CancelInvokes(this, methodName);
        }
    }
}
