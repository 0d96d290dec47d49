/*
 * Routes window lifecycle events to the controller that matches the window's type. Each handler
 * finds that controller with FindFirstObjectByType on every call, so a matching controller must
 * exist in the scene when the event fires. Market receives only the create and destroy events and
 * ignores minimize and deactivation. Only Shooter is passed this component on create.
 */
using UnityEngine;

enum WindowTypes
{
    Platformer,
    Cars,
    Shooter,
    Market
}

public class WindowContentControl : MonoBehaviour
{
    [SerializeField] private WindowTypes type;

    /// <summary>
    /// Runs when WindowController first builds the window and again when WindowScript restores it.
    /// </summary>
    public void OnWindowCreateOrMaximaze()
    {
        if (type == WindowTypes.Market)
        {
            FindFirstObjectByType<MarketController>().OnWindowCreateOrMaximaze();
        }
        if (type == WindowTypes.Platformer)
        {
            FindFirstObjectByType<Platformer>().OnWindowCreateOrMaximaze();
        }
        if (type == WindowTypes.Cars)
        {
            FindFirstObjectByType<Cars>().OnWindowCreateOrMaximaze();
        }
        if (type == WindowTypes.Shooter)
        {
            FindFirstObjectByType<Shooter>().OnWindowCreateOrMaximaze(this);
        }
    }
    public void OnWindowDestroy()
    {
        if (type == WindowTypes.Market)
        {
            FindFirstObjectByType<MarketController>().OnWindowDestroy();
        }
        if (type == WindowTypes.Platformer)
        {
            FindFirstObjectByType<Platformer>().OnWindowDestroy();
        }
        if (type == WindowTypes.Cars)
        {
            FindFirstObjectByType<Cars>().OnWindowDestroy();
        }
        if (type == WindowTypes.Shooter)
        {
            FindFirstObjectByType<Shooter>().OnWindowDestroy();
        }
    }
    /// <summary>
    /// WindowScript calls this after it has already hidden the window.
    /// </summary>
    public void OnWindowMinimaze()
    {
        if (type == WindowTypes.Platformer)
        {
            FindFirstObjectByType<Platformer>().OnWindowMinimaze();
        }
        if (type == WindowTypes.Cars)
        {
            FindFirstObjectByType<Cars>().OnWindowMinimaze();
        }
        if (type == WindowTypes.Shooter)
        {
            FindFirstObjectByType<Shooter>().OnWindowMinimaze();
        }
    }
    /// <summary>
    /// When any window is brought forward, WindowController calls this on every open window, the
    /// raised one included, before that window gets its create-or-maximize call.
    /// </summary>
    public void OnWindowSetsUnactive()
    {
        if (type == WindowTypes.Platformer)
        {
            FindFirstObjectByType<Platformer>().OnWindowSetsUnactive();
        }
        if (type == WindowTypes.Cars)
        {
            FindFirstObjectByType<Cars>().OnWindowSetsUnactive();
        }
        if (type == WindowTypes.Shooter)
        {
            FindFirstObjectByType<Shooter>().OnWindowSetsUnactive();
        }
    }
}
