/*
 * Holds the two text fields that a skill tooltip displays.
 */
using UnityEngine;
using UnityEngine.UI;

public class TooltipBehaviour : MonoBehaviour
{
    public Text skillName;
    public Text skillExplaination;
}
