/*
 * Runs one shooter enemy. It chases the player, loses health to bullets, and on death asks the
 * Shooter controller to score, play a sound and possibly drop a packet. It caches the controller
 * and player in Start and removes itself after 60 seconds even if never hit.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShooterBot : MonoBehaviour
{
    [SerializeField] private float maxHealth = 3;

    [SerializeField] private Image healthBar;
    [SerializeField] private GameObject triangleSprite;

    private float health; // max health = 3

    private GameObject player;
    private Shooter controller;
    private float angle;

    private void Start()
    {
        controller = FindFirstObjectByType<Shooter>();

        player = controller.GetPlayer();
        health = maxHealth;

        Destroy(gameObject, 60);
    }

    private void Update()
    {

        // Subtracting 90 turns the atan2 angle, measured from +x, into a z rotation that points
        // the sprite's up axis at the player.
        angle = Mathf.Atan2(player.transform.position.y - transform.position.y, player.transform.position.x - transform.position.x) * Mathf.Rad2Deg - 90;
        triangleSprite.transform.rotation = Quaternion.Euler(0, 0, angle);

        // Moves 3 units per second along the rotated sprite's up direction, that is, toward the
        // player.
        transform.Translate(3 * Time.deltaTime * triangleSprite.transform.up);
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("ShooterBullet") || collision.gameObject.CompareTag("ShooterSuperBullet"))
        {
            bool wasAlive = health > 0;
            // A plain bullet takes 1 and a super bullet takes 3, so with maxHealth 3, one super
            // bullet or three plain ones kill.
            health -= collision.gameObject.CompareTag("ShooterBullet") ? 1 : 3;
            Destroy(collision.gameObject);

            healthBar.fillAmount = health / maxHealth;

            // Destroy takes effect after the step, so a second hit in it finds the bot already dead.
            if (health <= 0 && wasAlive)
            {
                // The first roll drops on one try in two. Integer Random.Range(0, 1) can only
                // return 0, so the second test comes down to the player having no patrons.
                if (Random.Range(0, 2) == 0 || (Random.Range(0, 1) == 0 && !controller.HasPlayerPatrons()))
                {
                    controller.DropPacket(gameObject);
                }

                controller.points++;
                controller.aud.PlayOneShot(controller.enemyDeath);

                Destroy(gameObject);
            }
        }
        if (collision.gameObject.CompareTag("ShooterPlayer"))
        {
            controller.TakeDamage();
        }
    }
}
