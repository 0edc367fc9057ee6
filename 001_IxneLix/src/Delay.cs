/*
 * Hides its object on Start and reactivates it after delayTime seconds through Invoke.
 */
using UnityEngine;
using UnityEngine.UI;

public class Delay : MonoBehaviour {
    public float delayTime = 1f;
	// Use this for initialization
	void Start () {
        gameObject.SetActive(false);
        Invoke("DelayFunc", delayTime);
    }
	
    void DelayFunc()
    {
        gameObject.SetActive(true);
    }
}
