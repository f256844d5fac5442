/*
 * Shows one menu at a time in a tabbed window. Each DynamicMenu pairs a button with a menu object,
 * and clicking a button hides every menu, greys every button, then shows the clicked menu and
 * colours its button. Button listeners are added on enable and removed on disable. In the editor,
 * OnValidate lays the buttons out as a column or row centred on one side of the background, unless
 * customAlignment is set.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Hide and Show switch the menu object and recolour the button's image in one step.
/// </summary>
[Serializable]
public struct DynamicMenu
{
    public string name;
    public Button button;
    public GameObject menu;

    public void Hide(Color inactiveColor)
    {
        menu.SetActive(false);
        button.image.color = inactiveColor;
    }

    public void Show(Color activeColor)
    {
        menu.SetActive(true);
        button.image.color = activeColor;
    }
}
public class MenuDynamicWindow : MonoBehaviour
{
    [SerializeField] private Image windowBackground;

    [Header("Settings")]
    [SerializeField] private bool customAlignment;
    [SerializeField] private MenuAligmentType alligmentType;
    /// <summary>
    /// This is the gap between neighbouring buttons only; no gap is added after the last button.
    /// </summary>
    [SerializeField] private float menusButtonsSpace;

    [Header("Menu Buttons")]
    [SerializeField] private Color activeColor = Color.white;
    [SerializeField] private Color inactiveColor = Color.grey;

    [Header("Menus")]
    [SerializeField] private DynamicMenu[] menus;

    private void OnEnable()
    {
        SubsribeMenusButtons();
    }

    private void OnDisable()
    {
        UnsubsribeMenusButtons();
    }

    /// <summary>
    /// Runs in the editor whenever inspector values change, so the button layout follows edits to
    /// the background, the spacing or the alignment type.
    /// </summary>
    private void OnValidate()
    {
        if(!customAlignment)
        {
            AlignMenusButtons();
        }
    }

    // Alignment methods
    private void AlignMenusButtons()
    {
        switch (alligmentType)
        {
            case MenuAligmentType.top:
                AlignButtonsTop();
                break;
            case MenuAligmentType.bottom:
                AlignButtonsBottom();
                break;
            case MenuAligmentType.left:
                AlignButtonsLeft();
                break;
            case MenuAligmentType.right:
                AlignButtonsRight();
                break;
            // Any other alignment value leaves the button positions as they are.
            default:
                break;
        }
    }

    /// <summary>
    /// Places a column at x = background anchored x + its width, centred vertically on the
    /// background's anchored y. With heights 40 and 60, a space of 10 and y = 0, the total is 110
    /// and the start is -55. The first centre is at -35, the start moves to -5, and the second
    /// centre is at 25, so the column spans -55 to 55.
    /// </summary>
    private void AlignButtonsRight()
    {
        int arrayLength = menus.Length;
        float buttonsSpace = menusButtonsSpace;
        float height = windowBackground.rectTransform.anchoredPosition.y;
        float buttonHeight = 0;
        float width = windowBackground.rectTransform.anchoredPosition.x + windowBackground.rectTransform.rect.width;
        float[] currentButtonHeight = new float[arrayLength];

        for (int i = 0; i < arrayLength; i++)
        {
            currentButtonHeight[i] = menus[i].button.GetComponent<RectTransform>().rect.height;
            // Adding the space only between buttons makes the total the sum of the heights plus (n
            // - 1) times the space.
            buttonHeight += currentButtonHeight[i] + ((i < arrayLength - 1) ? buttonsSpace : 0);
        }

        float startingHeight = height - (buttonHeight / 2);
        for (int i = 0; i < arrayLength; i++)
        {
            menus[i].button.GetComponent<RectTransform>().anchoredPosition = new Vector2(width, startingHeight + (currentButtonHeight[i] / 2));
            startingHeight += currentButtonHeight[i] + buttonsSpace;
        }
    }
    /// <summary>
    /// Same column as the right side, but at x = background anchored x - its width.
    /// </summary>
    private void AlignButtonsLeft()
    {
        int arrayLength = menus.Length;
        float buttonsSpace = menusButtonsSpace;
        float height = windowBackground.rectTransform.anchoredPosition.y;
        float buttonHeight = 0;
        float width = windowBackground.rectTransform.anchoredPosition.x - windowBackground.rectTransform.rect.width;
        float[] currentButtonHeight = new float[arrayLength];

        for (int i = 0; i < arrayLength; i++)
        {
            currentButtonHeight[i] = menus[i].button.GetComponent<RectTransform>().rect.height;
            buttonHeight += currentButtonHeight[i] + ((i < arrayLength - 1) ? buttonsSpace : 0);
        }

        float startingHeight = height - (buttonHeight / 2);
        for (int i = 0; i < arrayLength; i++)
        {
            menus[i].button.GetComponent<RectTransform>().anchoredPosition = new Vector2(width, startingHeight + (currentButtonHeight[i] / 2));
            startingHeight += currentButtonHeight[i] + buttonsSpace;
        }
    }
    /// <summary>
    /// Lays the buttons out left to right in a row centred horizontally on the background's
    /// anchored x, with y = rect height - anchored y. The sizes and spacing use the same arithmetic
    /// as the column layouts.
    /// </summary>
    private void AlignButtonsBottom()
    {
        int arrayLength = menus.Length;
        float buttonsSpace = menusButtonsSpace;
        float width = windowBackground.rectTransform.anchoredPosition.x;
        float buttonWidht = 0;
        float height = windowBackground.rectTransform.rect.height - windowBackground.rectTransform.anchoredPosition.y;
        float[] currentButtonWidht = new float[arrayLength];

        for (int i = 0; i < arrayLength; i++)
        {
            currentButtonWidht[i] = menus[i].button.GetComponent<RectTransform>().rect.width;
            buttonWidht += currentButtonWidht[i] + ((i < arrayLength - 1) ? buttonsSpace : 0);
        }

        float startingWidht = width - (buttonWidht / 2);
        for (int i = 0; i < arrayLength; i++)
        {
            menus[i].button.GetComponent<RectTransform>().anchoredPosition = new Vector2(startingWidht + (currentButtonWidht[i] / 2), height);
            startingWidht += currentButtonWidht[i] + buttonsSpace;
        }
    }
    /// <summary>
    /// Row layout as for the bottom, with y = rect height + anchored y.
    /// </summary>
    private void AlignButtonsTop()
    {
        int arrayLength = menus.Length;
        float buttonsSpace = menusButtonsSpace;
        float width = windowBackground.rectTransform.anchoredPosition.x;
        float buttonWidht = 0;
        float height = windowBackground.rectTransform.rect.height + windowBackground.rectTransform.anchoredPosition.y;
        float[] currentButtonWidht = new float[arrayLength];

        for (int i = 0; i < arrayLength; i++)
        {
            currentButtonWidht[i] = menus[i].button.GetComponent<RectTransform>().rect.width;
            buttonWidht += currentButtonWidht[i] + ((i < arrayLength - 1) ? buttonsSpace : 0);
        }

        float startingWidht = width - (buttonWidht / 2);
        for (int i = 0; i < arrayLength; i++)
        {
            menus[i].button.GetComponent<RectTransform>().anchoredPosition = new Vector2(startingWidht + (currentButtonWidht[i] / 2), height);
            startingWidht += currentButtonWidht[i] + buttonsSpace;
        }
    }

    private void SubsribeMenusButtons()
    {
        for (int i = 0; i < menus.Length; i++)
        {
            // Each lambda captures its own copy of the struct, taken at enable time, so edits made
            // later to menus[i] take effect only after the next enable.
            var menu = menus[i];
            menu.button.onClick.AddListener(() => ChangeMenu(menu));
        }
    }
    private void UnsubsribeMenusButtons()
    {
        for (int i = 0; i < menus.Length; i++)
        {
            // Clears only listeners added from script; listeners set up in the inspector remain.
            menus[i].button.onClick.RemoveAllListeners();
        }
    }

    private void ChangeMenu(DynamicMenu menu)
    {
        // Hiding every menu first, including the clicked one, and then showing the clicked one
        // leaves it as the only menu visible.
        HideMenus();
        menu.Show(activeColor);
    }

    private void HideMenus()
    {
        for (int i = 0; i < menus.Length; i++)
        {
            menus[i].Hide(inactiveColor);
        }
    }
}
