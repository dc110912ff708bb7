using UnityEngine;

/// <summary>
/// Runs the sun/moon and sky animators at one shared speed so they stay in step. Both objects need
/// an Animator, where 1 is normal speed.
/// </summary>
public class BackgroundManager : MonoBehaviour
{
    [Header("Speed Settings")]
    [Tooltip("How fast you want the sun/moon to move")]
    public float moveSpeed;

    //private references
    [Header("Reference Objects")]
    //Sun and moon reference stuff
    public GameObject sunMoon;
    private Animator sunMoon_animator;

    //sky background reference
    public GameObject skyBG;
    private Animator skyBG_animator;

    // Start is called before the first frame update
    void Start()
    {
        //get skyboxanimator
        sunMoon_animator = sunMoon.GetComponent<Animator>();
        skyBG_animator = skyBG.GetComponent<Animator>();

        //set speed of the sun and moon animation
        sunMoon_animator.speed = moveSpeed;

        //set speed of the sky bg
        skyBG_animator.speed = moveSpeed;
    }
}
