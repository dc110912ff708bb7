/*
 * Launches a projectile from its spawn point toward the object tagged "Buildings", with a random
 * spread of up to angleRange degrees either way, and registers it in LevelManager's enemy list.
 * Each frame it casts a ray along its direction, and when the ray meets a "Defender" the stored
 * direction is reflected off the hit normal. ShieldCollision later applies that reflected
 * direction. Contact with anything that is not a Defender ends in Death, which unregisters the
 * projectile, counts it and destroys it. Leaving the camera view by more than boundaryCheck
 * destroys it directly.
 */
using System.Collections.Generic;
using UnityEngine;

public class ProjectileBehaviour : MonoBehaviour

{
    /// <summary>
    /// Holds the first object found with the "Buildings" tag; there is no search for the nearest
    /// one.
    /// </summary>
    Transform target;
    public Transform explosion;
    public Transform smokeCrater;
    /// <summary>
    /// Travel direction, normalized in Awake; Update may replace it with a reflection that
    /// ShieldCollision then turns into velocity.
    /// </summary>
    Vector2 dir;
    public Rigidbody2D rb2d;

    public float speed = 5f;
    float angleRange = 10f;
    /// <summary>
    /// Margin in viewport units: with 0.5 the projectile survives while x and y stay within [-0.5,
    /// 1.5].
    /// </summary>
    public float boundaryCheck = 0.5f;
    RaycastHit2D hit;

    protected virtual void Awake()
    {
        rb2d = GetComponent<Rigidbody2D>();

        // An object tagged "Buildings" must exist when the projectile spawns, because .transform
        // is read straight from the search result.
        target = GameObject.FindGameObjectWithTag("Buildings").transform;
        dir = target.position - transform.position;
        dir = Rotate(dir, Random.Range(-angleRange, angleRange));
        // Normalizing keeps launch speed equal to speed whatever the distance to the target.
        dir.Normalize();
        rb2d.velocity = dir * speed;
        // Registered so LevelManager can hand the projectile out as a target.
        LevelManager.Instance.enemies.Add(gameObject);
    }

    private void Update()
    {
        // The ray is infinite, so the reflection happens as soon as a Defender lies anywhere
        // ahead, before contact.
        RaycastHit2D hit = Physics2D.Raycast(transform.position, dir, Mathf.Infinity);
        Debug.DrawRay(transform.position, dir, Color.green);
        if (hit && hit.collider.gameObject.tag == "Defender")
        {
            dir = Vector3.Reflect(dir, hit.normal);
            Debug.DrawRay(transform.position, dir, Color.green);
        }
        CheckPosition();
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag == "Defender")
        {
            ShieldCollision(other);
            gameObject.layer = 10;
            GetComponent<SpriteRenderer>().color = Color.red;
        }
        else
        {
            // Only Buildings leave a smoke crater; every other contact that is not a Defender
            // still calls Death.
            if (other.gameObject.tag == "Buildings")
            {
                Instantiate(smokeCrater, transform.position, Quaternion.identity);
            }
            Death();
        }
                AudioManager.instance.PlaySFX(AudioManager.SFXType.ShieldImpact,1);


    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "TurretBullet")
        {
            Death();
            Destroy(collision.gameObject);
        }

                AudioManager.instance.PlaySFX(AudioManager.SFXType.ShieldImpact,1);



    }

    /// <summary>
    /// The default bounce discards the physics response and sends the body along dir at full speed.
    /// </summary>
    protected virtual void ShieldCollision(Collision2D collision)
    {
        rb2d.velocity = dir * speed;
    }

    private void CheckPosition()
    {
        Vector3 viewPortPosition = Camera.main.WorldToViewportPoint(transform.position);

        if (viewPortPosition.y > (1f + boundaryCheck)
         || viewPortPosition.y < (0f - boundaryCheck)
         || viewPortPosition.x > (1f + boundaryCheck)
         || viewPortPosition.x < (0f - boundaryCheck))
        {
            // Unlike Death, this does not remove the object from LevelManager's enemies or
            // increase enemyCount.
            Destroy(gameObject);
        }

    }

    public void Death()
    {
        Instantiate(explosion, transform.position, Quaternion.identity);
        LevelManager.Instance.enemies.Remove(this.gameObject);
        MainMenuManager.enemyCount++;

        Instantiate(explosion, transform.position, Quaternion.identity);

        AudioManager.instance.PlaySFX(AudioManager.SFXType.ShieldImpact,1);
        Destroy(gameObject);
    }

    /// <summary>
    /// Rotates counterclockwise: (1,0) by 90 degrees gives cos 0 and sin 1, so x = 1·0 − 0·1 = 0
    /// and y = 0·0 + 1·1 = 1.
    /// </summary>
    private Vector2 Rotate(Vector2 theVector, float degree)
    {
        float radian = degree * Mathf.Deg2Rad;

        float sin = Mathf.Sin(radian);
        float cos = Mathf.Cos(radian);

        return new Vector2((theVector.x * cos) - (theVector.y * sin), (theVector.y * cos) + (theVector.x * sin));
    }
}
