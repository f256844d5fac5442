/*
 * Hides the walkthrough panel while side-bet results resolve and shows it again when they finish;
 * both calls act only while the walkthrough is enabled.
 */
using Game_Engine;
using UnityEngine;

public class SideBetsResultsWalkthroughController : WalkthroughStageController
{
    SideBetsResultsState _results;
    SideBetsResultsState Results
    {
        get
        {
            if(_results is null)
            {
                // Unlike the other lookups, this search skips inactive objects.
                _results = FindFirstObjectByType<GameStateFactory>().SideBetsResults() as SideBetsResultsState;
            }
            return _results;
        }
    }

    public void OnEnable()
    {
        Results.onResolveStart += OnResolveStart;
        Results.onResolveEnd += OnResolveEnd;
    }

    private void OnDisable()
    {
        if (Results != null)
        {
            Results.onResolveStart -= OnResolveStart;
            Results.onResolveEnd -= OnResolveEnd;
        }
    }

    private void OnResolveStart()
    {
        Context.Hide();
    }

    private void OnResolveEnd()
    {
        Context.Show();
    }
}
