/*
 * Drives a side-scrolling platformer inside an app window from FixedUpdate. Horizontal movement
 * uses translation, jumps set the vertical velocity, and the camera eases after the player.
 * PlatformerPlayer writes canJump and currentRestartPosition and calls Restart when its triggers
 * fire, so restartPositions also serves as the list of levels. The OnWindow methods start and stop
 * input, and the rigidbody sleeps while the window is inactive.
 */
using System.Collections.Generic;
using UnityEngine;

public class Platformer : MonoBehaviour
{
    [SerializeField]
    private GameObject player;

    [SerializeField]
    private GameObject cam;

    [SerializeField]
    private Collider2D isOnGroundTrigger;

    [SerializeField]
    private Collider2D tileMapCollider;

    [SerializeField]
    private Animator playerAnimator;

    /// <summary>
    /// Spawn point of each level in order; currentRestartPosition is the index into it.
    /// </summary>
    public List<Transform> restartPositions;

    [System.NonSerialized]
    public int currentRestartPosition;

    [System.NonSerialized]
    public bool canJump;

    private bool canUseInput;
    private bool playerFacingRight = true;

    private Rigidbody2D playerRB;

    private float axisX;

    [SerializeField]
    private float speed;

    [SerializeField]
    private float jumpForce;

    [SerializeField]
    internal AudioClip jump;

    [SerializeField]
    internal AudioClip death;

    [SerializeField]
    internal AudioClip nextLevel;

    internal AudioSource aud;

    private float canPlaySoundTimer;

    private void Start()
    {
        playerRB = player.GetComponent<Rigidbody2D>();
        player.SetActive(false);
        aud = player.GetComponent<AudioSource>();
    }

    private void FixedUpdate()
    {
        if (canUseInput && player.activeSelf)
        {
            if (canPlaySoundTimer > 0)
            {
                canPlaySoundTimer -= Time.deltaTime;
            }

            playerAnimator.SetBool("Jumped", false);

            // Each step closes a fifth of the remaining gap, so a 10-unit gap shrinks to 8, then
            // 6.4. The z value is then pinned to -10 so the camera stays in front.
            cam.transform.position += (player.transform.position - cam.transform.position) / 5;
            cam.transform.position = new Vector3(cam.transform.position.x, cam.transform.position.y, -10);

            axisX = Input.GetAxis("Horizontal");

            playerRB.transform.Translate(axisX * speed * Time.deltaTime, 0, 0);

            playerAnimator.SetBool("IsRunning", !(axisX == 0));

            // Skipped when canJump is already true, so a true value set by an orb trigger lasts
            // until the jump check below.
            if (!canJump)
            {
                CheckIsCanJump();
            }

            // Holding W keeps resetting the upward velocity while a jump is allowed. The 0.1 s
            // timer stops the jump sound from repeating every step.
            if (canJump && Input.GetKey(KeyCode.W))
            {
                playerRB.velocity = new Vector2(playerRB.velocity.x, jumpForce);
                playerAnimator.SetBool("Jumped", true);

                if (canPlaySoundTimer <= 0)
                {
                    aud.PlayOneShot(jump);
                    canPlaySoundTimer = 0.1f;
                }
            }

            // Recomputed after the jump, so permission from an orb is cleared unless the player is
            // also on the ground.
            CheckIsCanJump();

            if ((axisX > 0 && !playerFacingRight) || (axisX < 0 && playerFacingRight))
            {
                FlipPlayer();
            }
        }
    }

    private void FlipPlayer()
    {
        playerFacingRight = !playerFacingRight;
        Vector3 scaler = player.transform.localScale;
        scaler.x *= -1;
        player.transform.localScale = scaler;
    }

    private void CheckIsCanJump()
    {
        canJump = isOnGroundTrigger.IsTouching(tileMapCollider);
        // Falling is shown when the player is neither rising nor grounded.
        playerAnimator.SetBool("IsFalling", !(playerRB.velocity.y > 0) && !canJump);
    }

    /// <summary>
    /// sound 0 restarts silently, 1 plays the death clip and 2 the next-level clip. The camera
    /// jumps to the spawn instead of easing there.
    /// </summary>
    internal void Restart(int sound)
    {
        player.transform.position = restartPositions[currentRestartPosition].position;
        cam.transform.position = new Vector3(player.transform.position.x, player.transform.position.y, -10);

        if (sound == 1)
        {
            aud.PlayOneShot(death);
        }
        else if (sound == 2)
        {
            aud.PlayOneShot(nextLevel);
        }
    }

    public void OnWindowCreateOrMaximaze()
    {
        player.SetActive(true);
        canUseInput = true;
        playerRB.WakeUp();
    }

    public void OnWindowDestroy()
    {
        // Closing the window sends the player back to the first level.
        currentRestartPosition = 0;
        Restart(0);
        OnWindowMinimaze();
        OnWindowSetsUnactive();
    }


    public void OnWindowMinimaze()
    {
        player.SetActive(false);
        OnWindowSetsUnactive();
    }

    public void OnWindowSetsUnactive()
    {
        canUseInput = false;
        playerRB.Sleep();
    }
}
