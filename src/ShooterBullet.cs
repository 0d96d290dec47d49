/*
 * Moves its object 10 units per second along its own up axis and destroys it after 2 seconds.
 */
using UnityEngine;

public class ShooterBullet : MonoBehaviour
{
    private void Start()
    {
        Destroy(gameObject, 2);
    }

    private void Update()
    {
        
        transform.Translate(0, 10 * Time.deltaTime, 0);
    }
}
