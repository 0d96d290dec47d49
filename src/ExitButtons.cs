/*
 * Switches to the exit, sleep or main OS scene by name; each name must be in the build's scene
 * list.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class ExitButtons : MonoBehaviour
{
    public void ShutDown()
    {
        SceneManager.LoadScene("Exiting");
    }

    public void Sleep()
    {
        SceneManager.LoadScene("Sleeping");
    }

    public void WakeUp()
    {
        SceneManager.LoadScene("OS");
    }
}
