using System.Collections;
using UnityEngine;

/// <summary>
/// Places turrets. A placed turret fires at a random listed enemy every fireRate seconds until it is
/// removed.
/// </summary>
public class TurretGenerator : DefenderGenerator
{
    public static int turretsCreated;

    [Header("Turret Settings")]
    [Tooltip("Bullet prefab, tagged TurretBullet")]
    public GameObject bulletPrefab;
    [Tooltip("Seconds between shots")]
    public float fireRate = 1f;
    [Tooltip("The speed of the bullet")]
    public float bulletSpeed = 10f;

    protected override void Placed(GameObject defender)
    {
        turretsCreated++;
        StartCoroutine(Fire(defender));
    }

    IEnumerator Fire(GameObject turret)
    {
        while (turret != null)
        {
            // Destroyed enemies can stay listed, so such a pick is skipped.
            GameObject enemy = LevelManager.Instance.enemies.Count > 0 ? LevelManager.Instance.GetRandomEnemy() : null;
            if (enemy != null)
            {
                GameObject bullet = Instantiate(bulletPrefab, turret.transform.position, Quaternion.identity);
                bullet.GetComponent<Rigidbody2D>().velocity = ((Vector2)(enemy.transform.position - turret.transform.position)).normalized * bulletSpeed;
            }
            yield return new WaitForSeconds(fireRate);
        }
    }
}
