/*
 * Runs the boss on the boss level: it drops in from above the screen, then hovers side to side
 * near the top while firing one random attack at a time at the buildings. Start launches Entering,
 * which starts MoveLeftAndRight and the RandomAttack chain once the hover point is reached. Each
 * attack coroutine ends by queueing the next RandomAttack, and the laser and shadow ball pause
 * movement while charging. Collisions call DecreaseHealth, which updates the UI health bar,
 * refreshes the red flash, and on zero health calls Die to set the WIN state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UFOBossBehaviour : MonoBehaviour
{
    [Header("Health and damage settings")]
    [Tooltip("Health of the UFO")]
    public int health;
    /// <summary>
    /// Overwritten with the starting health in Start, so an inspector value here has no effect; it
    /// only feeds the half-health check in Update.
    /// </summary>
    public int originalHealth;
    public int damageTaken = 1;
    [Tooltip("Damage Flash Duration")]
    public float flashDuration;
    [Tooltip("Flashing Speed in seconds between blinks")]
    public float flashPause;

    [Space(5)]
    [Header("Movement Settings")]
    [Tooltip("Move speed")]
    public float moveSpeed;
    [Tooltip("Distance away from boundary before changing direction")]
    public float offsetX;
    [Tooltip("How far from the ceiling should the UFO stay at")]
    public float offsetY;
    [Tooltip("Distance below the mothership to spawn abilities")]
    public float spawnXOffset;

    [Space(5)]
    [Header("SpawnUnit Settings")]
    [Tooltip("Small UFO prefab")]
    public GameObject smallUFO;
    [Tooltip("How many baby UFO to spawn per wave")]
    public int spawnAmount;
    [Tooltip("How long it takes to spawn all of them")]
    public float spawnInterval;

    [Space(5)]
    [Header("Fire laser Settings")]
    [Tooltip("Laser Prefab")]
    public GameObject laserPrefab;
    [Tooltip("LaserCharging Prefab")]
    public GameObject laserChargingPrefab;
    [Tooltip("Delay Before Charging")]
    public float laserDelay;
    [Tooltip("The speed of the laser")]
    public float laserSpeed;
    [Tooltip("The duration of the laser")]
    public float laserDuration;

    [Space(5)]
    [Header("Fire Shadow Ball Settings")]
    [Tooltip("Shadow Ball Prefab")]
    public GameObject shadowPrefab;
    [Tooltip("LaserCharging Prefab")]
    public GameObject shadowChargingPrefab;
    [Tooltip("Delay Before firing")]
    public float shadowDelay;
    [Tooltip("The speed of the shadow ball")]
    public float shadowSpeed;

    [Header("Boss UI Settings")]
    [Tooltip("Boss Text Prefab")]
    public GameObject bossText;
    /// <summary>
    /// Keeps the half-health banner from spawning more than once.
    /// </summary>
    private bool bossTextSpawned;
    [Tooltip("Time before text gets destroyed")]
    public float bossTextTime = 2f;
    [Tooltip("Boss Particle Prefab")]
    public GameObject bossParticle;

    //private references
    public static UFOBossBehaviour instance;
    private Vector3 targetPosition;
    private bool isMoveRight;
    private Rigidbody2D rigidBody2d;
    private SpriteRenderer spriteRenderer;
    private Transform target;

    /// <summary>
    /// These strings are started by name, so each must match a coroutine method name exactly.
    /// </summary>
    private string[] Attacks;

    private float timer;
    private int counter;

    /// <summary>
    /// Time left in the current red flash; above zero means a Flashing coroutine is already
    /// running.
    /// </summary>
    private float flashTimer;
    private void Awake()
    {
        // Needs LevelManager.Awake to have run first, since it dereferences LevelManager.Instance.
        instance = this;
        // Registered so LevelManager can hand the boss out as a target.
        LevelManager.Instance.enemies.Add(gameObject);
    }

    // Start is called before the first frame update
    void Start()
    {
        originalHealth = health;
        // The buildings are the aim point for the laser and the shadow ball.
        target = GameObject.FindGameObjectWithTag("Buildings").transform;
        Attacks = new string[] { "SpawnUFOs", "FireLaser", "FireShadowBall" };
        rigidBody2d = GetComponent<Rigidbody2D>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        // Hover point: the top of the camera view lowered by offsetY, which Entering uses to
        // decide it has arrived.
        targetPosition = (Vector2)Camera.main.transform.position + Vector2.up * (Camera.main.orthographicSize - offsetY);

        Vector3 initialPosition = Camera.main.transform.position;
        initialPosition.z = 0;
        // Starts above the top edge, since the view's top sits at 1 × orthographicSize, so the
        // boss slides in from off screen.
        initialPosition.y += Camera.main.orthographicSize * 1.5f;
        transform.position = initialPosition;
        timer = 0;
        StartCoroutine("Entering");
    }

    private void Update()
    {
        // Integer division: with originalHealth 10 the banner appears once health drops to 4.
        if (health < originalHealth/2 && !bossTextSpawned)
        {
            GameObject text = Instantiate<GameObject>(bossText);
            // Passing false keeps the prefab's local layout instead of its world position.
            text.transform.SetParent(UIManager.instance.UICanvas.transform, false);
            Destroy(text, bossTextTime);
            bossTextSpawned = true;
        }
    }

    IEnumerator Entering()
    {
        while(true)
        {
            // Ramps from 0 to 1 over ten seconds; each frame the Lerp covers that fraction of the
            // remaining gap, so the descent speeds up as it closes.
            timer = Mathf.MoveTowards(timer, 1, 0.1f * Time.deltaTime);
            Vector2 nextPosition = Vector2.Lerp(transform.position, (Vector2)Camera.main.transform.position + (Camera.main.orthographicSize - offsetY) * Vector2.up, timer);
            rigidBody2d.MovePosition(nextPosition);
            // Arrival needs to be within 0.01 units of the stored hover point.
            if (Vector3.Distance(transform.position, targetPosition) < 0.01f)
            {
                StartCoroutine("MoveLeftAndRight");
                // The first attack comes 3 seconds after arrival, and later ones 5 seconds after
                // each attack ends.
                StartCoroutine("RandomAttack", 3f);
                break;
            }
            yield return null;
        }
    }

    IEnumerator MoveLeftAndRight()
    {
        while(true)
        {
            rigidBody2d.MovePosition((Vector2)transform.position + (isMoveRight ? Vector2.right : Vector2.left) * Time.deltaTime * moveSpeed);

            Vector3 currentPos = Camera.main.WorldToViewportPoint(transform.position);
            if ((isMoveRight && currentPos.x > ((1 - offsetX))) || (!isMoveRight && currentPos.x < (offsetX)))
            {
                isMoveRight = !isMoveRight;
            }
            yield return null;
        }
    }

    IEnumerator RandomAttack(float timeToWait = 5f)
    {
        yield return new WaitForSeconds(timeToWait);
        if(Attacks.Length > 0)
        {
            // Random.Range with ints excludes the upper bound, so each of the three attacks can be
            // picked.
            StartCoroutine(Attacks[Random.Range(0, Attacks.Length)]);
        }
    }

    IEnumerator SpawnUFOs()
    {
        counter = 0;
        while (counter < spawnAmount)
        {
            GameObject enemy =  Instantiate(smallUFO, transform.position + Vector3.down * spawnXOffset, Quaternion.identity);
            // Registered so LevelManager can hand the unit out, and UFOUnitBehaviour removes it
            // again on collision.
            LevelManager.Instance.enemies.Add(enemy);
            AudioManager.instance.PlaySFX(AudioManager.SFXType.UFOUnitSpawn, 1);
            if (spawnAmount > 0)
            {
                // Spreads the wave over spawnInterval: 5 units over 2 seconds are 0.4 seconds
                // apart.
                yield return new WaitForSeconds(spawnInterval / spawnAmount);
            }
            counter++;
        }
        StartCoroutine("RandomAttack", 5f);
    }

    IEnumerator FireLaser()
    {
        AudioManager.instance.PlaySFX(AudioManager.SFXType.LaserCharging, 1);
        //stop movement
        StopCoroutine("MoveLeftAndRight");
        //play charging animation
        GameObject chargingEffect = Instantiate(laserChargingPrefab, transform.position, Quaternion.identity);
        // Parenting keeps the charge effect on the boss and lets it be destroyed with the boss.
        chargingEffect.transform.SetParent(this.gameObject.transform);
        //wait a few seconds
        yield return new WaitForSeconds(laserDelay);
        Destroy(chargingEffect);
        //spawn laser
        GameObject new_laser = Instantiate(laserPrefab, transform.position + Vector3.down * spawnXOffset, Quaternion.identity);
        //get laser behaviour and set some values
        LaserBehaviour behaviour = new_laser.GetComponent<LaserBehaviour>();
        behaviour.speed = laserSpeed;
        // Aimed at the buildings' position at the moment of firing, not tracked afterwards.
        behaviour.direction = (target.transform.position - new_laser.transform.position).normalized;
        AudioManager.instance.PlaySFX(AudioManager.SFXType.LaserFire, 1);
        //wait for set amount of seconds and destroy laser
        yield return new WaitForSeconds(laserDuration);
        // The laser lives for laserDuration; only then does the next attack get queued and
        // movement resume.
        Destroy(new_laser);
        //start other coroutines
        StartCoroutine("RandomAttack", 5f);
        StartCoroutine("MoveLeftAndRight");

    }

    IEnumerator FireShadowBall()
    {
        AudioManager.instance.PlaySFX(AudioManager.SFXType.LaserCharging,1);
        // Stopping by name works because MoveLeftAndRight is always started by name too.
        StopCoroutine("MoveLeftAndRight");
        //play charging animation
        GameObject chargingEffect = Instantiate(shadowChargingPrefab, transform.position + Vector3.down * spawnXOffset, Quaternion.identity);
        chargingEffect.transform.SetParent(this.gameObject.transform);
        //wait for some seconds
        yield return new WaitForSeconds(shadowDelay);
        Destroy(chargingEffect);
        GameObject new_shadowBall = Instantiate(shadowPrefab, transform.position, Quaternion.identity);
        // Unlike the laser, the ball is not destroyed here, and the next attack is queued right
        // after firing.
        new_shadowBall.GetComponent<Rigidbody2D>().velocity = ((Vector2)(target.position - transform.position).normalized) * shadowSpeed;
        AudioManager.instance.PlaySFX(AudioManager.SFXType.LaserFire, 1);
        StartCoroutine("RandomAttack", 5f);
        StartCoroutine("MoveLeftAndRight");
    }

    IEnumerator Flashing()
    {
        while(flashTimer > 0)
        {
            // Toggles red and white each flashPause: a 1 second flash with 0.1 second pauses gives
            // about ten toggles before ending white.
            spriteRenderer.color = spriteRenderer.color == Color.red ? Color.white : Color.red;
            yield return new WaitForSeconds(flashPause);
            flashTimer -= flashPause;
        }
        spriteRenderer.color = Color.white;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Any collision not tagged Laser costs damageTaken.
        if (collision.transform.tag != "Laser" || collision.gameObject.tag == "Enemy")
        {
            DecreaseHealth(damageTaken);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "Enemy")
        {
            DecreaseHealth(damageTaken);
        }
    }

    void DecreaseHealth(int damage)
    {
        health -= damage;
        // Assumes the slider's max was set to the boss health elsewhere.
        UIManager.instance.bossHealthBar.value = health;
        if (health <= 0)
        {
            Instantiate(bossParticle, transform.position, Quaternion.identity);
            Die();
        }

        // A hit during a flash only restarts the countdown, so there is never a second Flashing
        // coroutine.
        if (flashTimer <= 0)
        {
            flashTimer = flashDuration;
            StartCoroutine("Flashing");
        }
        else
        {
            flashTimer = flashDuration;
        }
    }

    void Die()
    {
        // Removed first so GetRandomEnemy cannot return the destroyed boss.
        LevelManager.Instance.enemies.Remove(gameObject);
        Destroy(gameObject);
        Destroy(UIManager.instance.bossHealthBar.gameObject);
        LevelManager.Instance.currentState = GameState.WIN;
    }
}
