/*
 * Keeps the dealer animator and image in line with the saved dealer setting. It refreshes on
 * enable and on each toggle change until the object is destroyed.
 */
using DealerToogleButton = Externals.DealerToogleButton;
using UnityEngine;
using UnityEngine.UI;

public class DealerEnableDisableSwitcher : MonoBehaviour
{
    public Image img;
    public Sprite defoultSprite;
    public Animator anim;
    
    void Start()
    {
        DealerToogleButton.ToogleDealer.OnChange += Changed;
    }

    void OnEnable()
    {
        Refresh();

    }
    void OnDestroy()
    {
        DealerToogleButton.ToogleDealer.OnChange -= Changed;
    }

    void Changed(bool enabled_status)
    {
        Refresh();
    }

    public void Refresh()
    {
        // Reads the saved preference, not the event's value. When the dealer is off, the animator
        // stops and the image returns to the default sprite.
        var enabled_status = GamePrefs.GetDealerActive();
        if (anim)
        {
            anim.enabled = enabled_status;
        }
        if (!enabled_status)
        {
            if (img)
            {
                img.sprite = defoultSprite;
            }
        }

    }
}
