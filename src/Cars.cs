/*
 * Runs a top-down dodging game inside an app window. The player's car steers with the input axes
 * and tilts as it turns, a clone of the first car prefab spawns every two seconds, and CarsBot
 * instances drive down past it. CarsBot reads botSpeed, points, the audio fields, IsPlayerLose and
 * IsPlayerActive, and calls OnCarCollision on contact. Holding Left Shift spends a time-warp meter
 * that slows the bots and the scrolling background. Play runs only after OnWindowCreateOrMaximaze,
 * and stops when any other OnWindow method is called.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Cars : MonoBehaviour
{
    [SerializeField]
    private GameObject player;

    [SerializeField]
    private GameObject spawner;

    [SerializeField]
    private Rigidbody2D playerRB;

    [SerializeField]
    private List<Transform> cars;

    private System.Random random;
    private float timer;

    private bool canUseInput;
    private float axisX;
    private float oldAxisX;
    private float axisY;

    [SerializeField]
    private float rotationSpeed;
    [SerializeField]
    private float maxRotation;
    /// <summary>
    /// Accumulated tilt in degrees. It goes negative for rightward input, and the checks in Update
    /// keep it within ±maxRotation.
    /// </summary>
    private float rotation;

    [SerializeField]
    private GameObject restartPanel;

    private float playerHealth = 40;
    private float maxPlayerHealth = 40;

    [SerializeField]
    private Image healthBar;

    /// <summary>
    /// Time-warp meter in seconds of use; once it empties, canUseTimeWarp locks it until it is full
    /// again.
    /// </summary>
    private float timeWarp = 3;
    private float timeWarpMax = 3;

    private bool canUseTimeWarp = true;
    private bool timeWarpActive;

    [SerializeField]
    private Image timeWarpBar;

    [SerializeField]
    private Renderer backgroundRenderer;

    [SerializeField]
    private float backgroundScrollSpeed;

    private float backgroundScrollSpeedStandard;

    private Material backgroundMaterial;

    private float backgroundOffset;

    /// <summary>
    /// Every CarsBot reads this as its fall speed. It is reset to 10 each playing frame and lowered
    /// to 2 during time warp.
    /// </summary>
    internal float botSpeed = 10;

    [SerializeField]
    private TMP_Text pointsText;
    internal int points;
    private float playerOnBorderTimer;

    [SerializeField]
    internal AudioClip death;
    [SerializeField]
    internal AudioClip point;
    [SerializeField]
    internal AudioClip hurt;

    internal AudioSource aud;

    private void Start()
    {
        // The player stays hidden and input stays off until a window opens.
        canUseInput = false;
        player.SetActive(false); 
        random = new System.Random();
        backgroundMaterial = backgroundRenderer.material;
        oldAxisX = 0;
        restartPanel.SetActive(false);
        backgroundScrollSpeedStandard = backgroundScrollSpeed;

        aud = player.GetComponent<AudioSource>();
    }

    private void Update()
    {
        if (canUseInput && player.activeSelf)
        {
            if (!IsPlayerLose())
            {
                timer += Time.deltaTime;

                axisX = Input.GetAxis("Horizontal");
                axisY = Input.GetAxis("Vertical");

                string rotateTo = "stay";

                // rotateTo compares this frame's axis with the last one. Tilt only grows while the
                // input is not easing back, so releasing the key straightens the car.
                if (axisX > oldAxisX)
                {
                    rotateTo = "increase";
                }
                else if (axisX < oldAxisX)
                {
                    rotateTo = "decrease";
                }

                if (axisX > 0 && rotation > -maxRotation && rotateTo != "decrease")
                {
                    RotatePlayer(-1);
                }
                else if (axisX < 0 && rotation < maxRotation && rotateTo != "increase")
                {
                    RotatePlayer(1);
                }
                else
                {
                    PlayerRotationReturn();
                }

                // Sideways speed scales with tilt. With maxRotation 30 and rotation -15, full
                // right input gives 1 * 5 * 0.5 = 2.5. An upright car cannot move sideways.
                playerRB.velocity = new Vector2(axisX * 5 * (Mathf.Abs(rotation) / maxRotation), axisY * 4);

                oldAxisX = axisX;

                if (timer >= 2)
                {
                    Transform newCar = Instantiate(cars[0], spawner.transform);
                    // Integer division makes the offset a whole number from -6 to 5. The colour
                    // channels below each range from 0 to 254 out of 255.
                    newCar.position += new Vector3(random.Next(-600, 600) / 100, 0, 0);
                    newCar.gameObject.GetComponent<SpriteRenderer>().color = new Color(random.Next(0, 255) / 255f, random.Next(0, 255) / 255f, random.Next(0, 255) / 255f);
                    timer = 0;
                }

                backgroundOffset += Time.deltaTime * backgroundScrollSpeed / 10;
                backgroundMaterial.SetTextureOffset("_MainTex", new Vector2(0, backgroundOffset));

                // The bar uses at least 1 health, so a lost game still shows 1/40.
                healthBar.fillAmount = (playerHealth >= 1 ? playerHealth : 1) / maxPlayerHealth;
                botSpeed = 10;
                backgroundScrollSpeed = backgroundScrollSpeedStandard;
                // Warp needs Shift held, fuel left and the meter unlocked; otherwise the normal
                // speeds set just above stay in place.
                timeWarpActive = Input.GetKey(KeyCode.LeftShift) && timeWarp > 0 && canUseTimeWarp;

                if (timeWarpActive)
                {
                    timeWarp -= Time.deltaTime;
                    botSpeed = 2f;
                    backgroundScrollSpeed = backgroundScrollSpeedStandard / 5;
                }
                else
                {
                    if (timeWarp < timeWarpMax)
                    {
                        // Refills at a tenth of real time, so an unlocked meter takes 30 s to go
                        // from empty to its full 3.
                        timeWarp += Time.deltaTime / 10;
                    }
                }


                timeWarp = Mathf.Clamp(timeWarp, 0, timeWarpMax);

                // Emptying the meter locks it. While locked, a second refill below adds another
                // tenth per second, so it recovers from 0 to 3 in about 15 s. The exact equality
                // check can succeed because the clamp sets timeWarp to exactly timeWarpMax.
                if (timeWarp == 0)
                {
                    canUseTimeWarp = false;
                }

                if (!canUseTimeWarp && timeWarp == timeWarpMax)
                {
                    canUseTimeWarp = true;
                }

                if (!canUseTimeWarp)
                {
                    timeWarp += Time.deltaTime / 10;
                }

                timeWarpBar.fillAmount = timeWarp / timeWarpMax;

                pointsText.text = string.Format("{0}", points);

                // Staying beyond ±5.7 on x for more than 3 s puts the player back at the centre.
                if (player.transform.localPosition.x > 5.7f || player.transform.localPosition.x  < -5.7f)
                {
                    playerOnBorderTimer += Time.deltaTime;
                }
                else
                {
                    playerOnBorderTimer = 0f;
                }

                if (playerOnBorderTimer > 3f)
                {
                    player.transform.localPosition = Vector3.zero;
                }
            }
            else
            {
                // On a loss the car straightens and stops, and the restart panel waits for R.
                PlayerRotationReturn();
                playerRB.velocity = Vector2.zero;
                healthBar.gameObject.SetActive(false);

                restartPanel.SetActive(true);

                if (Input.GetKeyDown(KeyCode.R))
                {
                    RestartGame();
                }
            }
        }
        else
        {
            playerRB.velocity = Vector2.zero;
        }
    }

    private void PlayerRotationReturn()
    {
        if (rotation > 0)
        {
            RotatePlayer(-1);
        }
        else if (rotation < 0)
        {
            RotatePlayer(1);
        }
    }

    private void RestartGame()
    {
        restartPanel.SetActive(false);
        player.transform.localPosition = Vector3.zero;
        healthBar.gameObject.SetActive(true);
        playerHealth = maxPlayerHealth;
        timeWarp = timeWarpMax;
        points = 0;
    }

    internal bool IsPlayerLose()
    {
        // At 40 health and 5 damage per hit, the eighth hit ends the game.
        return playerHealth < 1;
    }

    internal bool IsPlayerActive()
    {
        return player.activeSelf && canUseInput;
    }

    internal void OnCarCollision()
    {
        playerHealth -= 5;
        aud.PlayOneShot(hurt);
    }

    private void RotatePlayer(int negative)
    {
        player.transform.Rotate(0, 0, negative * rotationSpeed);
        // rotation mirrors the transform's turn, so the limits in Update can be checked without
        // reading angles back.
        rotation += negative * rotationSpeed;
    }

    public void OnWindowCreateOrMaximaze()
    {
        // RestartGame runs only when a new window opens, not when a minimized one is restored,
        // because windowCreated stays true until OnWindowDestroy.
        if (!player.activeSelf && !windowCreated)
        {
            RestartGame();
        }

        player.SetActive(true);
        canUseInput = true;
        windowCreated = true;
    }

    public void OnWindowDestroy()
    {
        OnWindowMinimaze();
        OnWindowSetsUnactive();
        windowCreated = false;
    }


    public void OnWindowMinimaze()
    {
        player.SetActive(false);
        OnWindowSetsUnactive();
    }

    public void OnWindowSetsUnactive()
    {
        canUseInput = false;
    }

    /// <summary>
    /// True from the first window open until OnWindowDestroy; it separates a fresh start from a
    /// restore.
    /// </summary>
    bool windowCreated;
}
