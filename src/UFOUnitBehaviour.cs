/*
 * Moves a small UFO down the screen while swinging it left and right on a cosine wave centred on
 * the camera. Start picks the wave's phase from the unit's spawn position, and Update advances it
 * each frame. On any collision it explodes and removes itself from LevelManager's enemy list.
 */
using System.Collections.Generic;
using UnityEngine;

public class UFOUnitBehaviour : MonoBehaviour
{
    [Tooltip("How long it takes to perform one cosine wave")]
    public float period;

    [Tooltip("The explosion prefab")]
    public Transform explosion;

    private float timer;
    private Rigidbody2D rigidbody2d;

    [Header("Movement Behaviour")]
    [Tooltip("How far from the edge of the screen for either sides")]
    [SerializeField] private float ScreenXDistance = 5f;
    [Tooltip("How fast it moves downwards")]
    public float dropSpeed = 1f;

    // Start is called before the first frame update
    void Start()
    {
        rigidbody2d = GetComponent<Rigidbody2D>();
        // Maps viewport x from 0..1 to -1..1, so the screen centre gives 0.
        float viewportX = (Camera.main.WorldToViewportPoint(transform.position).x - 0.5f) * 2;
        if (Mathf.Abs(viewportX) <= 1)
        {
            // Acos inverts the cosine used in Update: at centre, acos(0) is π/2, so timer starts
            // at a quarter period and the swing begins at x = 0.
            timer = Mathf.Acos(viewportX) / (2 * Mathf.PI) * period;
        }
        else
        {
            timer = 0;
        }
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
        // Keeps timer within one period.
        while (timer >= period) 
        { 
            timer -= period;
        }
        // Swing amplitude: half the view width, inset by ScreenXDistance on each side.
        var OffsetPos = Camera.main.aspect * Camera.main.orthographicSize - ScreenXDistance;

        var xpos = Mathf.Cos(timer / period * 2 * Mathf.PI) * OffsetPos + Camera.main.transform.position.x;
        
        rigidbody2d.MovePosition(new Vector2(xpos, this.transform.position.y - dropSpeed * Time.deltaTime));
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        Instantiate(explosion, transform.position, Quaternion.identity);
        AudioManager.instance.PlaySFX(AudioManager.SFXType.ShieldImpact, 1);
        // Removed before Destroy so GetRandomEnemy cannot return it.
        LevelManager.Instance.enemies.Remove(this.gameObject);
        Destroy(gameObject);
    }
}
