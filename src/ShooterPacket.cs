/*
 * Defines the pickup kinds and the pickup object. When a collider tagged as the player enters its
 * trigger, the packet hands itself to the Shooter controller, which reads type and value, and then
 * destroys itself.
 */
using UnityEngine;

public enum Types
{
    Health,
    Patrons,
    SuperPatrons
}

enum PatronsTypes
{
    Simple,
    Super
}

public class ShooterPacket : MonoBehaviour
{
    internal Types type;
    internal float value;

    private Shooter controller;

    private void Start()
    {
        controller = FindFirstObjectByType<Shooter>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("ShooterPlayer")) {
            
            controller.OnTakePacket(this);

            Destroy(gameObject);
        }
    }
}
