using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Class that acts as the visual representation of the walkthrough system, responding to WalkthroughSteps, displaying text and arrows as needed
/// </summary>
public class WalkthroughPanel : MonoBehaviour
{
    [Header("References")]
    [SerializeField]
    Canvas parentCanvas;
    [SerializeField]
    LocalizedTextMeshPro title;
    [SerializeField]
    LocalizedTextMeshPro description;
    [SerializeField]
    GameObject _arrow;
    [SerializeField]
    GameObject buttons;
    public Button nextStepButton;

    [SerializeField]
    float maxDescriptionBottom, minDescriptionBottom;

    bool finishedArrow, finishedPanel;

    //dynamic components, could be removed to cache struct, RectTransform doesn't exist on it's own in prefabs
    private RectTransform _rectTransform;
    public RectTransform RectTransform
    {
        get
        {
            if (_rectTransform == null)
            {
                _rectTransform = (RectTransform)transform;
            }
            return _rectTransform;
        }
    }

    public GameObject ArrowObject { get => _arrow; }

    [Header("Settings")]
    [SerializeField]
    float arrowMoveSpeed = 500, panelMoveSpeed = 500, panelScaleSpeed = 2;

    Vector2 defaultCanvasSize = new Vector2(1920, 1080);

    const float CHECK_THRESHOLD = 0.01f;

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Applies a WalkthroughStep to the panel, with information about where to position the panel, arrow, and the text and buttons
    /// </summary>
    public void ApplyStep(WalkthroughStep step)
    {
        // Stops any running panel or arrow animation so two coroutines never pull the same
        // transform toward different targets.
        StopAllCoroutines();

        //apply texts
        title.EnglishText = step.title;
        description.EnglishText = step.description;

        //reset finsish states
        finishedArrow = finishedPanel = false;

        //find and apply position and size
        Vector2 panelPos = CalculateAdjustedPosition(step.targetObjectId, step.offsetFromTarget);
        // Position is resolved before the arrow is applied; when the arrow targets this panel it
        // recomputes the same panel position itself.
        Vector2 panelSize = step.panelSize;

        ApplyStepText(step);

        //apply arrow state
        if (step is WalkthroughStepWithArrow arrowStep)
        {
            ApplyArrow(arrowStep);
        }
        else
        {
            _arrow.SetActive(false);
            // No arrow means nothing to animate, so it is marked finished at once or
            // WaitAnimationEnd would never return.
            finishedArrow = true;
        }

        //set button active
        buttons.SetActive(step.includeButtons);
        // Buttons take space at the bottom, so the description's lower edge moves to keep text
        // clear of them.
        SetDescriptionBottom(step.includeButtons);

        if (GameObjectActive())
        {
            // game object is visible, so do animations
            StartCoroutine(PanelEffect(RectTransform, panelPos, panelSize));
        }
        else
        {
            // game object isn't active, so not affected by update function in coroutines
            transform.position = panelPos;
            // Coroutines cannot run on an inactive object, so the end state is applied instantly
            // instead, and marked finished for WaitAnimationEnd.
            RectTransform.sizeDelta = panelSize;
            finishedPanel = true;
        }
    }

    void SetDescriptionBottom(bool buttonActive)
    {
        Vector2 offset = description.TextComponent.rectTransform.offsetMin;
        offset.y = buttonActive ? maxDescriptionBottom : minDescriptionBottom;
        description.TextComponent.rectTransform.offsetMin = offset;
    }

    #region Functions for waiting animations and enumerator internal logic

    // wait function
    public IEnumerator WaitAnimationEnd() { while (!finishedPanel || !finishedArrow) yield return null; }

    void ApplyStepText(WalkthroughStep step)
    {
        //apply texts
        title.EnglishText = step.title;
        description.EnglishText = step.description;
    }

    void ApplyArrow(WalkthroughStepWithArrow step)
    {
        //adjust arrow active stats
        _arrow.SetActive(true);
        _arrow.GetComponent<Image>().sprite = step.arrowSprite;

        RectTransform arrowRectTransform = _arrow.GetComponent<RectTransform>();

        //find arrow position
        Vector2 arrowPos;
        // When the arrow points at this panel, it uses the panel's target position rather than its
        // current, still-moving one.
        if (GetComponent<WalkthroughElement>().UniqueId == step.arrowTargetObjectId)
        {
            Vector2 panelPos = CalculateAdjustedPosition(step.targetObjectId, step.offsetFromTarget);
            arrowPos = CalculateAdjustedPosition(panelPos, step.arrowOffsetFromTarget);
        }
        else arrowPos = CalculateAdjustedPosition(step.arrowTargetObjectId, step.arrowOffsetFromTarget);

        //find arrow rotation
        Quaternion arrowRot = Quaternion.Euler(0, 0, step.arrowZRotation);

        if (GameObjectActive())
        {
            // if animation can run
            //do arrow animation
            StartCoroutine(ArrowEffect(arrowRectTransform, arrowPos, arrowRot));
        }
        else
        {
            //no animation
            arrowRectTransform.position = arrowPos;
            arrowRectTransform.localRotation = arrowRot;
            finishedArrow = true;
        }
    }

    /// <summary>
    /// activeInHierarchy is false when any parent is inactive, which is the case where
    /// StartCoroutine would fail.
    /// </summary>
    bool GameObjectActive()
    {
        // if game object can move, respond to update call
        return gameObject.activeSelf && gameObject.activeInHierarchy;
    }

    IEnumerator PanelEffect(RectTransform transform, Vector2 targetPosition, Vector2 targetSize)
    {
        // while not close enough
        while (Vector2.Distance(transform.position, targetPosition) > CHECK_THRESHOLD ||
            Vector2.Distance(transform.sizeDelta, targetSize) > CHECK_THRESHOLD)
        {
            //find change needed
            float delta = Time.deltaTime;
            // Dividing speed by remaining distance gives a constant-speed step: at 500 units/s,
            // 1/60 s and 100 units left, t is about 0.083. Past the target t exceeds 1 and Lerp
            // clamps it.
            float positionT = panelMoveSpeed * delta / Vector2.Distance(transform.position, targetPosition);
            float scaleT = panelScaleSpeed * delta / Vector2.Distance(transform.sizeDelta, targetSize);

            //apply time interpolated changes
            transform.position = Vector2.Lerp(transform.position, targetPosition, positionT);
            transform.sizeDelta = Vector2.Lerp(transform.sizeDelta, targetSize, scaleT);

            //return to caller
            yield return null;
        }

        //ensure target conditions are met exactly
        transform.position = targetPosition;
        transform.sizeDelta = targetSize;
        // Snapping to the exact target ends any float drift and signals WaitAnimationEnd.
        finishedPanel = true;
    }

    IEnumerator ArrowEffect(RectTransform transform, Vector2 targetPosition, Quaternion targetRotation)
    {
        // while not close enough
        while (Vector2.Distance(transform.position, targetPosition) > CHECK_THRESHOLD ||
            Quaternion.Angle(transform.localRotation, targetRotation) > CHECK_THRESHOLD)
        {
            //find change needed, only using one time variable, proper quaternion distance not required
            float delta = Time.deltaTime;
            float positionT = arrowMoveSpeed * delta / Vector2.Distance(transform.position, targetPosition);

            //apply time interpolated changes
            transform.position = Vector2.Lerp(transform.position, targetPosition, positionT);
            // Rotation reuses the position fraction, so it finishes together with the movement
            // rather than at its own speed.
            transform.localRotation = Quaternion.Lerp(transform.localRotation, targetRotation, positionT);

            //return to caller
            yield return null;
        }

        //ensure target conditions are met exactly
        transform.position = targetPosition;
        transform.localRotation = targetRotation;
        finishedArrow = true;
    }

    /// <summary>
    /// Calculates target location on screen from the target object and offset
    /// </summary>
    Vector2 CalculateAdjustedPosition(string targetId, Vector2 offset)
    {
        //find element
        WalkthroughElement target = FindObjectsByType<WalkthroughElement>(FindObjectsInactive.Include, FindObjectsSortMode.None).
            FirstOrDefault(e => e.UniqueId == targetId);

        // Throws if no element has this id, since FirstOrDefault then returns null.
        return CalculateAdjustedPosition(target.transform.position, offset);
    }

    Vector2 CalculateAdjustedPosition(Vector2 elementPosition, Vector2 offset)
    {
        RectTransform canvasRect = parentCanvas.GetComponent<RectTransform>();

        // convert world position to screen point, then to local canvas pos
        RectTransformUtility.ScreenPointToLocalPointInRectangle(
            canvasRect,
            RectTransformUtility.WorldToScreenPoint(null, elementPosition),
            null,
            out Vector2 localTargetPos
            );

        // find offset in canvas-space, based on canvas size
        Vector2 screenOffset = new Vector2(
            110 * offset.x * (canvasRect.rect.width / defaultCanvasSize.x),
            110 * offset.y * (canvasRect.rect.height / defaultCanvasSize.y)
            );

        // calculate the final position of the object by applying the offset
        Vector2 finalLocalPos = localTargetPos - screenOffset;

        // transform final local position to world space
        return canvasRect.TransformPoint(finalLocalPos);
    }
    #endregion
}
