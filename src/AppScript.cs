/*
 * App icon that asks the scene's WindowController to open a window for it when clicked;
 * AppController.Uninstall reads createdWindow.
 */
using UnityEngine;

public class AppScript : MonoBehaviour
{
    public Transform window;
    public Transform createdWindow;
    private WindowController windowController;

    private void Start()
    {
        windowController = FindFirstObjectByType<WindowController>();
    }

    public void OnClick()
    {
        windowController.CreateWindow(gameObject);
    }
}
