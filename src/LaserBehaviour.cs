using UnityEngine;

/// <summary>
/// Boss laser. The boss sets speed and direction after spawning it, and destroys it when its time is up.
/// </summary>
public class LaserBehaviour : MonoBehaviour
{
    [Tooltip("The speed of the laser")]
    public float speed;
    [Tooltip("Direction the laser travels")]
    public Vector3 direction;

    // Update is called once per frame
    void Update()
    {
        transform.position += direction * speed * Time.deltaTime;
    }
}
