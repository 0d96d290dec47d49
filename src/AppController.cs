/*
 * Keeps the installed apps as instances under one parent, laid out in a row. Install clones the
 * prefab held by a download button and stores the clone back on that button. Uninstall reads the
 * clone from that button, has WindowController delete its window if one is open, destroys the
 * clone and re-lays the row.
 */
using System.Collections.Generic;
using UnityEngine;

public class AppController : MonoBehaviour
{
    [SerializeField]
    private Transform appsParent;

    [SerializeField]
    private WindowController windowController;

    /// <summary>
    /// Install order of the live app instances; a position in this list decides the slot in the
    /// row.
    /// </summary>
    private List<Transform> apps = new List<Transform>();

    public void Install(DownloadButtonScript button)
    {
        Transform newApp = Instantiate(button.app, appsParent);
        button.createdApp = newApp;
        apps.Add(newApp);
        UpdateAppsPosition();
    }

    public void Uninstall(DownloadButtonScript button)
    {
        Transform appToRemove = button.createdApp;
        AppScript script = appToRemove.GetComponent<AppScript>();

        if (script.createdWindow != null)
        {
            // The window is removed from WindowController before it is destroyed.
            windowController.DeleteWindow(script.createdWindow);
            Destroy(script.createdWindow.gameObject);
        }

        apps.Remove(appToRemove);
        Destroy(appToRemove.gameObject);
        button.createdApp = null;

        UpdateAppsPosition();
    }

    private void UpdateAppsPosition()
    {
        for (int i = 0; i < apps.Count; i++)
        {
            // Slot i sits at x = 35 + 25·i, y = -10, so the third app (i = 2) lands at x = 85;
            // removing an app moves every later one left by 25.
            apps[i].gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(35 + i * 25, -10);
        }
    }
}
