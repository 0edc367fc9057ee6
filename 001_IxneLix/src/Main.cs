/*
 * Start component of the client's first scene: starts the framework once the scene is up.
 */
using UnityEngine;

public class Main : MonoBehaviour
{
    void Start()
    {
        AppFacade.Instance.StartUp();
    }
}
