/*
 * A Unity component that holds a settable unsigned chip identifier.
 */
using UnityEngine;

namespace MatchGame.MatchEditor
{
    internal class Chip : MonoBehaviour
    {
        public uint ChipId { get; set; }
    }
}
