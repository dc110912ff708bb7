using UnityEngine;

/// <summary>
/// Shakes the object it sits on around where it stood while enabled, and puts it back when disabled.
/// </summary>
public class ObjectShake : MonoBehaviour
{
    [Tooltip("How far the object moves from where it stood")]
    public float magnitude = 0.1f;

    private Vector3 originalPosition;
    private bool isShaking;

    //start shaking
    public void Enable()
    {
        // A second call while shaking keeps the first resting position.
        if (!isShaking)
        {
            originalPosition = transform.position;
            isShaking = true;
        }
    }

    //stop shaking and put the object back
    public void Disable()
    {
        if (isShaking)
        {
            isShaking = false;
            transform.position = originalPosition;
        }
    }

    void Update()
    {
        if (isShaking)
        {
            transform.position = originalPosition + new Vector3(Random.Range(-magnitude, magnitude), Random.Range(-magnitude, magnitude));
        }
    }
}
