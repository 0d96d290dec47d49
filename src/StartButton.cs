/*
 * Replaces the current scene with the scene named OS.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartButton : MonoBehaviour
{
    public void StartOS()
    {
        SceneManager.LoadScene("OS");
    }
}
