/*
 * Keeps each market app's purchase and install state across openings of the market window. Start
 * builds one App per prefab. Opening the window pushes that state into the scene's MarketButtons,
 * and closing it reads the state back. List position i in every button list must belong to app i.
 * OnWindowDestroy uses the buttons found by an earlier open.
 */
using System.Collections.Generic;
using UnityEngine;

public class App
{
    public Transform appPrefab;
    public Transform createdApp = null;
    public bool appPurchased = false;

    public App(Transform appPrefab)
    {
        this.appPrefab = appPrefab;
    }
}

public class MarketController : MonoBehaviour
{
    [SerializeField] private List<Transform> appPrefabs;
    private List<App> apps;

    private bool windowCreated = false;
    private MarketButtons buttons;

    void Start()
    {
        apps = new List<App>();

        foreach (Transform prefab in appPrefabs)
        {
            apps.Add(new App(prefab));
        }
    }

    public void OnWindowCreateOrMaximaze()
    {
        // The flag makes a repeat call, such as a restore after minimize, leave the buttons alone
        // until OnWindowDestroy clears it.
        if (!windowCreated)
        {
            windowCreated = true;

            buttons = FindFirstObjectByType<MarketButtons>();
            for (int i = 0; i < apps.Count; i++)
            {
                buttons.buyButtons[i].gameObject.SetActive(!apps[i].appPurchased);
                buttons.downloadButtons[i].gameObject.SetActive(apps[i].createdApp == null);
                buttons.deleteButtons[i].gameObject.SetActive(apps[i].createdApp != null);
                buttons.downloadButtons[i].createdApp = apps[i].createdApp;
                buttons.deleteButtons[i].createdApp = apps[i].createdApp;
            }
        }
    }

    public void OnWindowDestroy()
    {
        windowCreated = false;

        for (int i = 0; i < apps.Count; i++)
        {
            // A hidden buy button is read back as the app having been bought.
            apps[i].appPurchased = !buttons.buyButtons[i].gameObject.activeSelf;
            apps[i].createdApp = buttons.downloadButtons[i].createdApp;
        }
    }
}
