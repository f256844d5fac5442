/*
 * Contract for a screen that shows, hides and reports whether it is showing.
 */
using UnityEngine;


public interface IScreen
{ 
    bool showing { get; }
    void Show();
    void Hide();
}
