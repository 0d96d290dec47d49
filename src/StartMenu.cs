/*
 * Toggles the menu object on each call, and the first call shows it.
 */
using UnityEngine;

public class StartMenu : MonoBehaviour
{
    private bool isOpen = false;

    public void OpenCloseMenu()
    {
        isOpen = !isOpen;
        gameObject.SetActive(isOpen);
    }
}
