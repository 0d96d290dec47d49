/*
 * Runs a top-down shooter inside an app window. The player moves with the input axes, turns toward
 * the mouse, and fires simple or super bullets from the barrel. Enemies spawn around the player on
 * an interval that shrinks and periodically resets. TakeDamage, DropPacket, OnTakePacket,
 * HasPlayerPatrons and points are the members for other objects to use. A loss resets the run at
 * once and pauses play until R is pressed. OnWindowCreateOrMaximaze must run before play, because
 * it captures the window used to map the mouse.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Shooter : MonoBehaviour
{
    [SerializeField]
    private GameObject player;

    [SerializeField]
    private GameObject barrel;

    [SerializeField]
    private float rotateSpeed;

    [SerializeField]
    private float moveSpeed;

    [SerializeField]
    private Transform bullet;

    [SerializeField]
    private Transform bulletSuper;

    [SerializeField]
    private Transform enemy;

    [SerializeField]
    private Transform packet;

    private float playerHealth = 10;
    private float maxPlayerHealth = 10;

    [SerializeField]
    private Image healthBar;

    /// <summary>
    /// Seconds between enemy spawns, and how much the next spawn shortens it; both are adjusted
    /// after each spawn.
    /// </summary>
    private float toNextEnemy = 5;
    private float toNextEnemyMinus = 0.1f;

    private System.Random random;

    internal float points;

    [SerializeField]
    private List<Sprite> packetSprites;

    private bool canUseInput;

    private float axisX;
    private float axisY;

    private float timer;

    private GameObject window;

    private RectTransform windowTransform;

    private Vector3 windowSize;
    private Vector3 canvasSize;

    /// <summary>
    /// After a hit, canTakeDamage stays false until canTakeDamageTimer reaches one second.
    /// </summary>
    private bool canTakeDamage = true;

    private float canTakeDamageTimer;

    [SerializeField]
    private TMP_Text patronsText;

    [SerializeField]
    private TMP_Text superPatronsText;

    /// <summary>
    /// Ammo counts, stored as floats so packet values can be added directly.
    /// </summary>
    private float patronsCount = 12;
    private float superPatronsCount = 3;

    private PatronsTypes currentPatronsType;
    [SerializeField]
    private Animator currentPatronsAnimator;

    [SerializeField]
    private TMP_Text pointsText;

    [SerializeField]
    private GameObject restartPanel;

    private bool isPlayerLose;

    [SerializeField]
    internal AudioClip enemyDeath;
    [SerializeField]
    internal AudioClip death;
    [SerializeField]
    internal AudioClip hurt;
    [SerializeField]
    internal AudioClip shoot;
    [SerializeField]
    internal AudioClip superShoot;
    [SerializeField]
    internal AudioClip changePatrons;
    [SerializeField]
    internal AudioClip pickupPacket;

    internal AudioSource aud;

    private void Start()
    {
        random = new System.Random();
        canvasSize = new Vector3(Screen.width, Screen.height, 0);

        aud = player.GetComponent<AudioSource>();
    }

    private void Update()
    {
        if (canUseInput && !isPlayerLose)
        {
            if (!canTakeDamage)
            {
                canTakeDamageTimer += Time.deltaTime;
            }

            if (canTakeDamageTimer >= 1)
            {
                canTakeDamage = true;
                canTakeDamageTimer = 0;
            }

            axisX = Input.GetAxis("Horizontal");
            axisY = Input.GetAxis("Vertical");

            player.transform.position += new Vector3(axisX * Time.deltaTime * moveSpeed, axisY * Time.deltaTime * moveSpeed, 0);

            // Converts the screen mouse position to pixels relative to the window's centre. It
            // subtracts the screen centre and the window's anchored offset, which is scaled from
            // canvas units to pixels by windowSize.x / sizeDelta.x.
            Vector3 mousePos = Input.mousePosition - (Vector3)window.GetComponent<RectTransform>().anchoredPosition * (windowSize.x / windowTransform.sizeDelta.x) - new Vector3(canvasSize.x / 2, canvasSize.y / 2, 0);
            // Scales so the window's width spans 15 world units and its height 10; a cursor at the
            // right edge (windowSize.x / 2 pixels) maps to x = 7.5.
            mousePos = new Vector3(mousePos.x / windowSize.x * 15, mousePos.y / windowSize.y * 10, 0);

            Debug.DrawLine(mousePos + transform.position, player.transform.position);
            Debug.DrawLine(barrel.transform.position, barrel.transform.position + barrel.transform.up * 5);

            // Atan2 measures from +x. Subtracting 90 degrees points the player's up axis, which
            // the barrel fires along, at the cursor.
            float rotateZ = (Mathf.Atan2(mousePos.y - player.transform.localPosition.y, mousePos.x - player.transform.localPosition.x) * Mathf.Rad2Deg) - 90;
            player.transform.rotation = Quaternion.Euler(0, 0, rotateZ);

            if (Input.GetKeyDown(KeyCode.Mouse0))
            {
                Shoot();
            }

            timer += Time.deltaTime;
            if (timer >= toNextEnemy)
            {
                Transform enemyClone = Instantiate(enemy, transform);
                // Spawns relative to the player. Half the time it places the enemy on the top or
                // bottom edge (y ±12, x from -15 to 14 after integer division), otherwise on the
                // left or right (x ±18, y from -10 to 9).
                enemyClone.transform.position += player.transform.localPosition;

                if (random.Next(0, 2) == 1)
                {
                    enemyClone.transform.position += new Vector3(random.Next(-150, 150) / 10, random.Next(0, 2) * 24 - 12, 0);
                }
                else
                {
                    enemyClone.transform.position += new Vector3(random.Next(0, 2) * 36 - 18, random.Next(-100, 100) / 10, 0);
                }

                timer = 0;
                // From 5 the interval drops to 4.9, then by 0.5 a step (4.4, 3.9 … 0.4). It then
                // clamps to 0.1, and the checks below reset it to 2 with a step of 0.2. From there
                // it cycles 1.8, 1.3, 0.8, 0.3, 0.1 and back to 2.
                toNextEnemy = Mathf.Clamp(toNextEnemy - toNextEnemyMinus, 0.1f, 5);
                toNextEnemyMinus = Mathf.Clamp(toNextEnemy - 0.05f, 0.01f, 0.5f);
            }

            if (toNextEnemy <= 0.2)
            {
                toNextEnemy = 2f;
            }

            if (toNextEnemyMinus <= 0.05)
            {
                toNextEnemyMinus = 0.2f;
            }


            // The clamp keeps health packets from raising health above the maximum.
            playerHealth = Mathf.Clamp(playerHealth, 0, maxPlayerHealth);
            healthBar.fillAmount = (playerHealth >= 0 ? playerHealth : 0) / maxPlayerHealth;
            patronsText.text = string.Format("{0}", patronsCount);
            superPatronsText.text = string.Format("{0}", superPatronsCount);

            if (Input.GetKeyDown(KeyCode.E))
            {
                currentPatronsType = currentPatronsType == PatronsTypes.Simple ? PatronsTypes.Super : PatronsTypes.Simple;
                currentPatronsAnimator.SetTrigger("ChangeBullet");
                aud.PlayOneShot(changePatrons);
            }

            pointsText.text = string.Format("{0}", points);

            // RestartGame runs first, which resets the run and hides the panel. The panel is then
            // shown again, and isPlayerLose holds play until R is pressed.
            if (playerHealth <= 0)
            {
                RestartGame();
                isPlayerLose = true;
                restartPanel.SetActive(true);
                aud.PlayOneShot(death);
            }
        }
        else
        {
            if (isPlayerLose && Input.GetKeyDown(KeyCode.R))
            {
                restartPanel.SetActive(false);
                isPlayerLose = false;
            }
        }
    }

    internal bool HasPlayerPatrons()
    {
        // True with at least three simple rounds or any super round.
        return patronsCount >= 3 || superPatronsCount > 0;
    }

    internal void OnTakePacket(ShooterPacket packet)
    {
        if (packet.type == Types.Health)
        {
            playerHealth += packet.value;
        }

        if (packet.type == Types.Patrons)
        {
            patronsCount += packet.value;
        }

        if (packet.type == Types.SuperPatrons)
        {
            superPatronsCount += packet.value;
        }

        aud.PlayOneShot(pickupPacket);
    }

    internal void DropPacket(GameObject bot)
    {
        var createdPacket = Instantiate(packet, bot.transform.position, Quaternion.identity, transform);
        var packetScript = createdPacket.GetComponent<ShooterPacket>();
        // rnd runs from 1 to 9. A 1 gives super ammo, a 9 gives health, and 2 to 8 (7 in 9) give
        // simple ammo, which has a 1 in 199 chance of 100000 rounds instead of 3 to 11.
        int rnd = random.Next(1, 10);
        Types type = Types.Patrons;

        if (rnd == 1)
        {
            type = Types.SuperPatrons;
            packetScript.value = random.Next(2, 3);
        }
        else if (rnd > 8)
        {
            type = Types.Health;
            packetScript.value = random.Next(2, 4);
        }
        else
        {
            packetScript.value = random.Next(1, 200) == 1 ? 100000 : random.Next(3, 12);
        }

        // The order of the sprite list must match the integer values of Types.
        createdPacket.GetComponent<SpriteRenderer>().sprite = packetSprites[(int)type];
        packetScript.type = type;
    }

    private void RestartGame()
    {
        restartPanel.SetActive(false);
        player.transform.localPosition = Vector3.zero;
        healthBar.gameObject.SetActive(true);
        playerHealth = maxPlayerHealth;

        // Removes every ShooterBot in the scene, not only the children of this object.
        foreach(ShooterBot bot in FindObjectsByType<ShooterBot>(FindObjectsSortMode.None))
        {
            Destroy(bot.gameObject);
        }

        points = 0;
        toNextEnemy = 5;
        toNextEnemyMinus = 0.1f;
        timer = 0f;
        patronsCount = 12;
        superPatronsCount = 3;
    }

    internal void TakeDamage()
    {
        // Health drops only when the player is not immune, but every call restarts immunity and
        // plays the hurt sound.
        if (canTakeDamage)
        {
            playerHealth--;
        }

        canTakeDamage = false;
        aud.PlayOneShot(hurt);
    }

    private void Shoot()
    {
        // Only the selected ammo type fires; if it is empty nothing happens and the type does not
        // switch.
        if (patronsCount > 0 && currentPatronsType == PatronsTypes.Simple)
        {
            Instantiate(bullet, barrel.transform.position, barrel.transform.rotation, transform);
            patronsCount--;
            aud.PlayOneShot(shoot);
        }
        else if (superPatronsCount > 0 && currentPatronsType == PatronsTypes.Super)
        {
            Instantiate(bulletSuper, barrel.transform.position, barrel.transform.rotation, transform);
            superPatronsCount--;
            aud.PlayOneShot(superShoot);
        }
    }

    public void OnWindowCreateOrMaximaze(WindowContentControl control)
    {
        player.SetActive(true);
        canUseInput = true;
        window = control.gameObject;
        windowTransform = window.GetComponent<RectTransform>();
        var canvas = window.transform.parent.gameObject.GetComponent<Canvas>();
        // Window size in pixels: the anchor span times the screen size, plus sizeDelta times the
        // canvas scale factor; the height also has 10 taken off.
        windowSize = new Vector3((windowTransform.anchorMax.x - windowTransform.anchorMin.x) * Screen.width + windowTransform.sizeDelta.x * canvas.scaleFactor,
            (windowTransform.anchorMax.y - windowTransform.anchorMin.y) * Screen.height - 10 + windowTransform.sizeDelta.y * canvas.scaleFactor, 0);
    }

    public void OnWindowDestroy()
    {
        OnWindowMinimaze();
        OnWindowSetsUnactive();
        // Closing the window resets the run, which also removes every bot.
        RestartGame();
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

    public GameObject GetPlayer()
    {
        return player;
    }
}
