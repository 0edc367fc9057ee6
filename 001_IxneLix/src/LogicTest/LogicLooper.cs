/*
 * Forwards Unity's Start, Update and OnDestroy to the LogicMain singleton, passing its own
 * GameObject so LogicMain can find or attach components on it.
 */
using UnityEngine;

namespace LogicTest
{
    public class LogicLooper : MonoBehaviour
    {
        private void Start()
        {
            SingletonBase<LogicMain>.GetInstance().Init(gameObject);
        }

        private void Update()
        {
            SingletonBase<LogicMain>.GetInstance().FrameUpdate(gameObject);
        }

        private void OnDestroy()
        {
            SingletonBase<LogicMain>.GetInstance().Release();
        }
    }
}
