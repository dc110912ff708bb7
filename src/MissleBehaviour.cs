/*
 * Missile projectile that faces its velocity and absorbs several hits. Trigger contacts with a
 * paddle, a Defender or a TurretBullet each cost one health, and paddles are also destroyed.
 * Surviving hits swap the sprite, nudge the missile forward, refit the collider and play an
 * explosion; the last hit calls Death.
 */
using UnityEngine;

public class MissleBehaviour : ProjectileBehaviour
{
    [Tooltip("How much health before it explodes")]
    public int currentHealth;
    [Tooltip("Which sprite to display depending on the health")]
    public Sprite[] spriteList;
    public float offset = 1.0f;

    protected override void Awake()
    {
        base.Awake();
        Vector3 direction = rb2d.velocity;
        direction.Normalize();
        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
        // Adding 90 aligns local down with travel: velocity (0,-1) gives angle -90 and rotation 0.
        transform.rotation = Quaternion.Euler(0.0f, 0.0f, angle + 90.0f);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Contains rather than equality so spawned prefab copies, whose names gain a suffix, still
        // match.
        if (collision.gameObject.name.Contains(LevelManager.Instance.paddlePrefab.name)) // check if the missle hits the paddle
        {
            ReduceHealth();
            Destroy(collision.gameObject);
        }
        else if (collision.gameObject.tag == "Defender" || collision.gameObject.tag == "TurretBullet")
        {
            ReduceHealth();
        }
    }

    private void ReduceHealth()
    {
        currentHealth--;
        // Health above zero indexes spriteList at health minus one, so 3 dropping to 2 shows
        // spriteList[1].
        if (currentHealth <= 0)
        {
            Death();
        }
        else
        {
            // update the missle sprite and the projectile position
            GetComponent<SpriteRenderer>().sprite = spriteList[currentHealth - 1];
            Vector3 direction = rb2d.velocity;
            direction.Normalize();
            transform.position = transform.position + direction;
            Vector2 spriteSize = GetComponent<SpriteRenderer>().sprite.bounds.size; // updating the box collider
            GetComponent<BoxCollider2D>().size = spriteSize;
            Vector2 collOffSet = GetComponent<BoxCollider2D>().offset;
            // This shift accumulates, adding one more unit on every surviving hit.
            collOffSet.y += 1;
            GetComponent<BoxCollider2D>().offset = collOffSet;
            GetComponentInChildren<ParticleSystem>().transform.position = transform.position - direction; // particle system updated

            Instantiate(explosion, transform.position, Quaternion.identity);
            AudioManager.instance.PlaySFX(AudioManager.SFXType.ShieldImpact, 1);
        }
    }
}
