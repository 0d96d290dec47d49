/*
 * One of a pair of store buttons, install and uninstall, each pointing at the other through
 * otherButton. OnClick hides this button and shows its partner. Install hands this button to
 * AppController, which stores the new app in its createdApp.
 */
using UnityEngine;

public class DownloadButtonScript : MonoBehaviour
{
    [SerializeField]
    private DownloadButtonScript otherButton;

    public Transform app;
    public Transform createdApp;

    private MarketController marketController;
    private AppController appController;

    private void Start()
    {
        appController = FindFirstObjectByType<AppController>();
        marketController = FindFirstObjectByType<MarketController>();
    }

    public void Install()
    {
        appController.Install(this);
    }

    public void Uninstall()
    {
        // The app was recorded on the install button, so the uninstall button passes its partner.
        appController.Uninstall(otherButton);
    }

    public void OnClick()
    {
        otherButton.gameObject.SetActive(true);
        gameObject.SetActive(false);
    }
}
