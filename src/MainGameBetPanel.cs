/*
 * Fires the Enter or Exit animator trigger and waits one second, so a caller can yield on it
 * before its next step.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MainGameBetPanel : MonoBehaviour
{
    [Header("Animator")]
    public Animator animator;

    public IEnumerator EnterAnimation()
    {
        animator.SetTrigger("Enter");
        
        yield return new WaitForSeconds(1.0f);
    }

    public IEnumerator ExitAnimation()
    {
        animator.SetTrigger("Exit");
        yield return new WaitForSeconds(1.0f);
    }
}
