using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/*
    Building behaviour which revolves around
        1) Changing sprites when damaged
        2) Making buildings disappear after certain amount of damage received in game view
        3) Updating health bar slider to show building health
        4) If health of building = 0 switch to game over state
*/
public class BuildingBehaviour : MonoBehaviour
{
    //different building sprites when getting attacked
    [Header("Building transition sprites")]
    public Sprite Torn1;
    public Sprite Torn2;

    //particle system when getting attacked
    [Header("Particles when building gets attacked")]
    public Transform smokeParticles;

    private Sprite sprite;

    //health bar calculations
    [Header("Building healthbar settings")]
    public Slider healthBar;
    public int currentHealth;
    private int maxHealth;

    private SpriteRenderer sprRenderer;
    [Tooltip("Damage received")]
    public int damage = 1;

    private void Start()
    {
        //get max Health from the max Value slider component
        maxHealth = (int)healthBar.maxValue;

        //set current Health equals to max Health
        currentHealth = maxHealth;

        //get sprite renderer
        sprRenderer = GetComponent<SpriteRenderer>();
    }

    //function is exposed to other scripts to call this function
    public void TakeDamage(int damageCost)
    {
        //current health minus by damage received cost
        currentHealth -= damageCost;

        //change health bar value to decrease too
        healthBar.value = currentHealth;

        Instantiate(smokeParticles, transform.position, Quaternion.identity);

        //updated sprite if health fulfils the following requirements
        if (currentHealth <= (maxHealth / 3) * 2 && currentHealth > (maxHealth / 3))
        {
            sprRenderer.sprite = Torn1;
            AudioManager.instance.PlaySFX(AudioManager.SFXType.CrowdScream, 1);
        }
        else if (currentHealth <= (maxHealth / 3) && currentHealth > 0)
        {
            sprRenderer.sprite = Torn2;
            AudioManager.instance.PlaySFX(AudioManager.SFXType.CrowdScream, 1);
        }
        else if (currentHealth <= 0)
        {
            healthBar.gameObject.SetActive(false);
            LevelManager.Instance.currentState = GameState.GAMEOVER;

            // Game over analytics event
            Dictionary<string, object> eventData = new Dictionary<string, object>()
            {
                { "Enemies Defeated", MainMenuManager.enemyCount },
                { "Shields Created" , ShieldGenerator.shieldCreated},
                { "Barriers Created", BarrierGenerator.barriersCreated },
                { "Turrets Created", TurretGenerator.turretsCreated }
            };

            // Sends the "Game Over" custom event with the counters before the game-over UI starts.
            UnityEngine.Analytics.Analytics.CustomEvent("Game Over", eventData);
            UIManager.instance.GameOverSequence();
        }
    }

    /// <summary>
    /// Shakes for one second. The main camera needs an ObjectShake component.
    /// </summary>
    private IEnumerator CameraShake()
    {
        //get camera object and enable camera shake script
        Camera.main.GetComponent<ObjectShake>().Enable();

        //wait for 1seconds
        yield return new WaitForSeconds(1);

        //disable camera shake script
        Camera.main.GetComponent<ObjectShake>().Disable();
    }

    //if enemy collides with building then call these functions below
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Enemy")
        {
            Destroy(collision.gameObject);
            StartCoroutine("CameraShake");
            AudioManager.instance.PlaySFX(AudioManager.SFXType.BuildingCollapse, 1);
            TakeDamage(damage);
        }
    }

    //get percentage of health remaining output between 0 to 3 
    public int GetPercentage()
    {
        // Stars from 0 to 3, rounded up, so any health above zero earns at least one. 4 of 10
        // gives 1.2, which becomes 2.
        float percentage = (float)currentHealth / maxHealth * LevelManager.maxStars;
        return Mathf.CeilToInt(percentage);
    }
}
