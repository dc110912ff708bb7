/*
 * Defines a projectile variant that reacts differently to a Defender. It destroys a Defender whose
 * name contains the paddle prefab's name. It then becomes kinematic and keeps moving at the
 * velocity it had at contact, driven by a per-frame coroutine. Contact with a Boss or a turret
 * bullet ends in Death, and a second coroutine started in Start destroys it once it is outside the
 * viewport.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShadowBallBehaviour : ProjectileBehaviour
{
    Rigidbody2D rigidbody2d;
    Vector2 kinematicVelocity = Vector2.zero;
    // Start is called before the first frame update
    void Start()
    {
        rigidbody2d = gameObject.GetComponent<Rigidbody2D>();
        StartCoroutine("OutOfBoundsCheck");
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Defender")
        {
            // Matches by name because Unity names instantiated copies after their prefab with a
            // "(Clone)" suffix.
            if(collision.gameObject.name.Contains(LevelManager.Instance.paddlePrefab.name))
            {
                Destroy(collision.gameObject);
            }

            AudioManager.instance.PlaySFX(AudioManager.SFXType.ShadowBallBounce,1);


            // Movement replays this captured velocity, so speed and direction stay fixed at their
            // values at contact.
            kinematicVelocity = rigidbody2d.velocity;
            rigidbody2d.bodyType = RigidbodyType2D.Kinematic;
            rigidbody2d.useFullKinematicContacts = true;
            gameObject.layer = 10;
            // Each further Defender contact starts another Movement loop, and each running loop
            // adds its own step every frame.
            StartCoroutine("Movement");

        }
        if (collision.gameObject.tag == "Boss")
        {
            Death();
        }
        if(collision.gameObject.tag == "TurretBullet")
        {
            Destroy(collision.gameObject);
            Death();

        }
    }
    IEnumerator Movement()
    {
        while (true)
        {
            // With kinematicVelocity (4,0) and deltaTime 0.02, the body moves 0.08 units right per
            // frame.
            rigidbody2d.MovePosition((Vector2)transform.position + kinematicVelocity * Time.deltaTime);
            yield return null;
        }
    }
    IEnumerator OutOfBoundsCheck()
    {
        while (true)
        {
            Vector3 viewPortPosition = Camera.main.WorldToViewportPoint(transform.position);
            // Abs keeps the allowed range at [-1, 1] on each axis, so x = 1.2 is destroyed while x
            // = -0.5 is kept.
            if (Mathf.Abs(viewPortPosition.x) > 1 || Mathf.Abs(viewPortPosition.y) > 1)
            {
                Destroy(gameObject);
            }
            yield return null;
        }
    }


}
