/*
 * Passes playOnStart to the animator on Awake; PlayEnter fires its Start trigger.
 */
using UnityEngine;

public class SceneTransition : MonoBehaviour
{
    [SerializeField] private Animator animator;
    [SerializeField] private bool playOnStart;

    public void PlayEnter() => animator.SetTrigger("Start");
    private void Awake() => animator.SetBool("PlayStart", playOnStart);
}
