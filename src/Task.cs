/*
 * Acts as the taskbar entry tied to one window. A left click minimizes the window if it is shown
 * and restores it otherwise. A right click while the pointer is over the entry closes the window
 * and removes the entry. SetWindow must run first, since both actions use the cached WindowScript.
 */
using UnityEngine;

public class Task : MonoBehaviour
{
    [System.NonSerialized] public Transform window;

    private WindowScript windowScript;
    private bool mouseEntered = false;

    private void Update()
    {
        if (mouseEntered && Input.GetKeyDown(KeyCode.Mouse1))
        {
            windowScript.OnExit();
            Destroy(gameObject);
        }
    }

    public void OnClick()
    {
        if (window.gameObject.activeSelf)
        {
            windowScript.OnMinimaze();
            return;
        }

        windowScript.SetWindowActive();
    }

    /// <summary>
    /// Flips on every enter and on every exit, so it stays correct only while those events
    /// alternate.
    /// </summary>
    public void MouseEnterOrExit() => mouseEntered = !mouseEntered;

    public void SetWindow(Transform window)
    {
        this.window = window;
        windowScript = window.gameObject.GetComponent<WindowScript>();
    }
}
