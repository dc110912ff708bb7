/*
 * Destroys the bullet's own GameObject on its first 2D collision with anything.
 */
using UnityEngine;

public class BulletScript : MonoBehaviour
{
    private void OnCollisionEnter2D(Collision2D collision)
    {
        Destroy(gameObject);
    }
}
