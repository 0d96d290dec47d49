/*
 * Moves one spawned car down the screen at the controller's botSpeed, so time warp slows it too.
 * Hitting the player, or the player losing, sends it flying sideways at an angle. A flying car is
 * removed after two seconds and never scores.
 */
using UnityEngine;

public class CarsBot : MonoBehaviour
{
    private bool isFlying;
    private float whileFlyingTimer;
    private float whileFlyingSpeedX;

    private Cars controller;

    private void Start()
    {
        controller = FindFirstObjectByType<Cars>();
    }

    private void Update()
    {
        if (isFlying)
        {
            whileFlyingTimer += Time.deltaTime;
        }
        else if (controller.IsPlayerLose())
        {
            // On a loss every car still driving flies off, which clears the road.
            Fly();
        }

        transform.Translate(whileFlyingSpeedX * Time.deltaTime, -controller.botSpeed * Time.deltaTime, 0);

        // Removed once past y = -16.5, after 2 seconds of flying, or when the game is paused; only
        // cars that pass y = -16.5 without flying score.
        if (transform.localPosition.y < -16.5 || whileFlyingTimer >= 2 || !controller.IsPlayerActive())
        {
            if (!isFlying && transform.localPosition.y < -16.5)
            {
                controller.points += 1;
                controller.aud.PlayOneShot(controller.point);
            }

            Destroy(gameObject);
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            controller.OnCarCollision();
            // The player takes damage before the car flies, so each car can hurt only once through
            // this path.
            Fly();
        }
    }

    /// <summary>
    /// Cars right of centre veer right and tilt +40 degrees; all others, including x = 0, veer left
    /// at -40. The downward movement continues meanwhile.
    /// </summary>
    private void Fly()
    {
        isFlying = true;

        if (transform.localPosition.x > 0)
        {
            whileFlyingSpeedX = 7;
            transform.rotation = Quaternion.Euler(0, 0, 40);
        }
        else
        {
            whileFlyingSpeedX = -7;
            transform.rotation = Quaternion.Euler(0, 0, -40);
        }
    }
}
