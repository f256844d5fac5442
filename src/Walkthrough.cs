/*
 * Holds the ordered step list and the index of the shown step, and applies each step to one panel.
 * Stage controllers get it through the reference holder and move it by name, step or index. Each
 * move sets CurrentIndex, which records the index it replaced, then ApplyStep updates Current and
 * the panel. Show and Hide act only while walkthroughEnabled is set, unless forced.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Walkthrough : MonoBehaviour, IReferenceProvider
{
    public static bool displayStartStages = false;

    [HideInInspector]
    public bool walkthroughEnabled;

    [SerializeField] WalkthroughPanel panel;

    [SerializeField] WalkthroughStepsHolder stepsHolder;

    public List<WalkthroughStep> Steps => stepsHolder.steps;
    public WalkthroughStep Current { get; private set; }

    public Action onNextStepButtonClick;

    int _previousStepIndex;
    int _currentStepIndex;

    /// <summary>
    /// The setter stores the old index before replacing it, and PreviousStep reads that stored
    /// value.
    /// </summary>
    public int CurrentIndex
    {
        get { return _currentStepIndex; }
        private set
        {
            _previousStepIndex = _currentStepIndex;
            _currentStepIndex = value;
        }
    }

    private void OnEnable()
    {
        panel.nextStepButton.onClick.AddListener(OnNextStepButtonClick);
        ResolutionChangeDetector.ResolutionChanged += OnResolutionChanged;
    }

    private void OnDisable()
    {
        panel.nextStepButton.onClick.RemoveListener(OnNextStepButtonClick);
        ResolutionChangeDetector.ResolutionChanged -= OnResolutionChanged;
    }

    private void Start()
    {
        stepsHolder.ReParseSteps();
        // Step 0 is shown at start only when steps exist and the static displayStartStages is set.
        // Otherwise nothing appears until a controller moves the tour.
        if (Steps != null && Steps.Count > 0 && displayStartStages)
        {
            ApplyStep(CurrentIndex);
        }
    }

    public void OnResolutionChanged()
    {
        WalkthroughStep currentStep = Steps[CurrentIndex];
        Current = currentStep;
        panel.ApplyStep(currentStep);
    }

    public void Enable()
    {
        // When turning on from disabled, Current is applied again so the panel shows the latest
        // step.
        if (!walkthroughEnabled && Current!=null)
        {
            panel.ApplyStep(Current);
        }

        walkthroughEnabled = true;
        panel.Show();
    }

    public void Disable()
    {
        walkthroughEnabled = false;
        panel.Hide();
    }

    public void Show(bool force = false)
    {
        if (walkthroughEnabled || force)
        {
            panel.Show();
        }
    }

    public void Hide(bool force = false)
    {
        if (walkthroughEnabled || force)
        {
            panel.Hide();
        }
    }

    void OnNextStepButtonClick()
    {
        // Listeners run before the advance, so they still see the step on which the button was
        // pressed.
        onNextStepButtonClick?.Invoke();
        NextStep();
    }

    public void ApplyStep(int stepIndex)
    {
        WalkthroughStep step = Steps[stepIndex];
        Current = step;
        panel.ApplyStep(step);
    }

    public void NextStep()
    {
        var skip = Current as WalkthroughSkipStep;
        var skipWithArrow = Current as WalkthroughSkipStepWithArrow;
        // Both casts are needed because WalkthroughSkipStepWithArrow does not derive from
        // WalkthroughSkipStep. FindIndex throws if stepAfterSkip names no step.
        if (skip != null || skipWithArrow != null)
        {
            string stepToFind = skip != null ? skip.stepAfterSkip : skipWithArrow.stepAfterSkip;
            CurrentIndex = FindIndex(stepToFind);
            ApplyStep(CurrentIndex);
        }
        else if (CurrentIndex < Steps.Count - 1)
        {
            // Reached only below the last index, so on the last step NextStep does nothing.
            CurrentIndex++;
            ApplyStep(CurrentIndex);
        }
    }

    public void NextStepSpecific(WalkthroughStep step)
    {
        int index = GetIndex(step);
        CurrentIndex = index;
        ApplyStep(index);
    }

    public void NextStepSpecific(int stepIndex)
    {
        // Out-of-range indices such as -1 or Steps.Count leave CurrentIndex unchanged.
        if (stepIndex < Steps.Count && stepIndex >= 0)
        {
            CurrentIndex = stepIndex;
            ApplyStep(CurrentIndex);
        }

    }

    public int GetIndex(WalkthroughStep step)
    {
        // Matching ignores spaces and case, so "Flop Stage" matches "flopstage". The first match
        // wins.
        string stepToFind = step.name.Replace(" ", "").ToLower();
        for (int i = 0; i < Steps.Count; i++)
        {
            WalkthroughStep currentStep = Steps[i];
            string currentStepName = currentStep.name.Replace(" ", "").ToLower();
            if (stepToFind == currentStepName)
            {
                return i;
            }
        }

        throw new Exception("Walk through step isn't in main steps list. Please add!");
    }

    /// <summary>
    /// Goes back only to the index recorded by the last move. At 2, a jump to 5 followed by
    /// PreviousStep gives 2, and a second PreviousStep stays at 2.
    /// </summary>
    public void PreviousStep()
    {
        UpdateToPreviousStep();
        ApplyStep(CurrentIndex);
    }

    void UpdateToPreviousStep()
    {
        _currentStepIndex = _previousStepIndex;
    }

    public WalkthroughStep FindStep(string name)
    {
        string nameToFind = name.Replace(" ", "").ToLower();
        foreach (var step in Steps)
        {
            string currentName = step.name.Replace(" ", "").ToLower();
            if (currentName == nameToFind)
            {
                return step;
            }
        }
        throw new Exception("No steps in list are named: " + name + ".");
    }

    public int FindIndex(string name)
    {
        string nameToFind = name.Replace(" ", "").ToLower();
        for (int i = 0; i < Steps.Count; i++)
        {
            var step = Steps[i];
            string currentName = step.name.Replace(" ", "").ToLower();
            if (currentName == nameToFind)
            {
                return i;
            }
        }
        throw new Exception("No steps in list are named: " + name + ".");
    }

    public bool IsBehind(WalkthroughStep step)
    {
        return CurrentIndex > GetIndex(step);
    }

    public IEnumerator WaitForPanelFinish()
    {
        yield return panel.WaitAnimationEnd();
    }

    public bool IsCurrent(WalkthroughStep step)
    {
        // Compares names exactly, unlike FindStep, so case and spaces matter here.
        if (Current == null) return false;

        return step.name == Current.name;
    }

    public void HidePanel()
    {
        // Deactivates the panel's GameObject and ignores walkthroughEnabled, unlike Hide.
        panel.gameObject.SetActive(false);
    }

    public void ButtonsSetActive(bool active)
    {
        panel.nextStepButton.gameObject.SetActive(active);
    }

    public void RegisterReference(IReferenceHolder holder)
    {
        holder.RegisterReference(this);
    }

    public void UnregisterReference() { }
}
