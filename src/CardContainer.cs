/*
 * Per-slot holder linking the card the slot shows to its image, glow image and animator.
 */
using UnityEngine;
using UnityEngine.UI;
using static BaseCode.Card;

public class CardContainer : MonoBehaviour
{
    public BaseCode.Card represent;
    public Image image;
    public Image glowImage;
    public Animator animator;
}
