/*
 * Holds the walkthrough steps: ReParseSteps rebuilds them from listText, replacing the whole list,
 * and a context-menu check prints the name of each step whose description lacks closing
 * punctuation.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Component that holds the List of WalkthroughSteps
/// </summary>
public class WalkthroughStepsHolder : MonoBehaviour
{
    /// <summary>
    /// SerializeReference lets the list keep each step's subclass, such as arrow or skip steps.
    /// </summary>
    [SerializeReference]
    public List<WalkthroughStep> steps;
    public Sprite[] arrowSprites;

    [TextArea]
    public string listText;

    public void ReParseSteps()
    {
        steps = new WalkthroughParser(arrowSprites).Parse(listText);
    }

    // used as formatting error checker
    [ContextMenu("Check Punctuation Marks")]
    void CheckPunctuationMarks()
    {
        System.Func<string, bool> EndsWithMark = str =>
        {
            string s = str.TrimEnd();
            return s.EndsWith(".") || s.EndsWith("?") || s.EndsWith("!");
        };

        foreach (WalkthroughStep step in steps)
        {
            if (!EndsWithMark(step.description)) print(step.name);
        }
    }
}
