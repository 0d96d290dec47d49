/*
 * Handles close, minimize and restore for one window. It notifies the content controller when one
 * is assigned, and notifies WindowController on close and on restore.
 */
using UnityEngine;

public class WindowScript : MonoBehaviour
{
    private WindowController windowController;

    public WindowContentControl controller;

    private void Start()
    {
        windowController = FindFirstObjectByType<WindowController>();
    }

    public void OnExit()
    {
        if (controller != null)
        {
            controller.OnWindowDestroy();
        }

        // Deregisters before destruction so the window's taskbar entry is removed along with it.
        windowController.DeleteWindow(transform);
        Destroy(gameObject);
    }
    public void OnMinimaze()
    {
        gameObject.SetActive(false);

        if (controller != null)
        {
            controller.OnWindowMinimaze();
        }
    }
    public void SetWindowActive()
    {
        gameObject.SetActive(true);
        windowController.SetWindowsUnactive();
        // The last sibling is drawn above the other windows under the same canvas.
        transform.SetAsLastSibling();

        if (controller != null)
        {
            controller.OnWindowCreateOrMaximaze();
        }
    }
    
}
