/*
 * An effect object carried on a pooled spine animation (UICollectGoalAnimation). It keeps the place it had
 * when the spine was made; OnRecycle, called as the spine goes back to its pool, puts it back there, hidden.
 */
using UnityEngine;

public class SpineAnimationParticle : MonoBehaviour
{
    private Vector3 _startPosition;
    private Vector3 _startScale;

    private void Awake()
    {
        _startPosition = transform.localPosition;
        _startScale = transform.localScale;
    }

    public void OnRecycle()
    {
        transform.localPosition = _startPosition;
        transform.localScale = _startScale;
        gameObject.SetActive(false);
    }
}
