// Stand-in for NavMeshComponents' NavMeshSourceTag: marks an object's mesh as a source for a navigation mesh
// built at run time. No navigation mesh is built here, so it is a plain marker component.
using UnityEngine;

public class NavMeshSourceTag : MonoBehaviour
{
}
