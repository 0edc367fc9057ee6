/*
 * Base of the managers that AppFacade.StartUp adds as components of the "GameManager" object.
 */
using UnityEngine;

public class Manager : MonoBehaviour
{
}
