/*
 * Handles the player's triggers for Platformer. A teleporter advances to the next spawn unless the
 * current one is the last. A restart trigger respawns the player at the current spawn with the
 * death sound, and standing in an orb allows a jump.
 */
using UnityEngine;

public class PlatformerPlayer : MonoBehaviour
{
    private Platformer platformer;

    private void Start()
    {
        platformer = FindFirstObjectByType<Platformer>();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // On the last level a teleporter does nothing, because the else branch only matches
        // restart triggers.
        if (other.gameObject.CompareTag("PlatformerNextLevelTeleporter") && platformer.currentRestartPosition < platformer.restartPositions.Count - 1)
        {
            platformer.currentRestartPosition++;
            platformer.Restart(2);
        }
        else if(other.gameObject.CompareTag("PlatformerRestartTrigger"))
        {
            platformer.Restart(1);
        }
    }

    private void OnTriggerStay2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("PlatformerOrb"))
        {
            platformer.canJump = true;
        }
    }
}
