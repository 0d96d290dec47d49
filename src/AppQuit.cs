/*
 * Asks the application to quit once more than five seconds of frame time have passed.
 */
using UnityEngine;

public class AppQuit : MonoBehaviour
{
    private float timer;

    private void Update()
    {
        timer += Time.deltaTime;

        if (timer > 5)
        {
            Application.Quit();
        }
    }
}
