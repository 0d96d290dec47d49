/*
 * Plays the platformer, the racer and the shooter through held keys, mouse moves and waits. It
 * checks movement, sounds in the output, scores, health bars, restarts and the reset that
 * reopening a window brings, and the last test reads the game cameras' projection. Helpers find
 * the racer's next traffic car and turn shooter world points into mouse positions.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests : PlayTest
{
    private const string Hero = "PlatformerWorld/Player", Car = "CarsWorld/Player", Soldier = "ShooterWorld/Player";

    [Fact]
    public void PlatformerWalksJumpsTeleportsAndRestarts()
    {
        Install("Platformer");
        Play("click Platformer", "wait 0.1");

        // A key stays down until its unkey, so W is held here for 0.6 s.
        Assert.Contains("sound: Jump", Play("key W", "wait 0.6", "unkey W"));
        Assert.True(At(Hero).y > 3, "the orb above the start gives a second jump");
        Play("wait 2");
        Assert.Equal(0, At(Hero).y, 2);

        Play("key D", "wait 0.4", "unkey D");
        Assert.True(At(Hero).x > 1.5);
        // localScale.x shows the facing: 1 after walking right, -1 after walking left.
        Assert.Equal(1, Host.Find(Hero).transform.localScale.x);
        Play("key A", "wait 0.2", "unkey A");
        Assert.Equal(-1, Host.Find(Hero).transform.localScale.x);

        // A full second walking left ends in death, and the hero starts again between x -2 and 0.
        Assert.Contains("sound: Death", Play("key A", "wait 1", "unkey A"));
        Assert.InRange(At(Hero).x, -2, 0);

        // The NextLevel sound comes within 1.5 s of walking right, and not again in the next 1.5
        // s.
        Assert.Contains("sound: NextLevel", Play("key D", "wait 1.5"));
        Assert.DoesNotContain("sound: NextLevel", Play("wait 1.5", "unkey D"));
        Assert.True(At(Hero).x > 26, "the last level's teleporter does nothing");

        Play("click PlatformerWindow/Close", "click Platformer");
        Assert.Equal(0, At(Hero).x, 2);
    }

    private Transform Spawner => Host.Find("CarsWorld/Spawner").transform;

    /// <summary>Waits for the next traffic car, then puts the player's car the given way to its side.</summary>
    private void MeetNextCar(float aside)
    {
        // Waits up to 2.5 s until the spawner holds a car with local y above -1.5, then puts the
        // player's car at the last child's x plus aside: 0 shares that car's x, and 3 passes
        // beside it.
        WaitFor(() => Enumerable.Range(0, Spawner.childCount).Any(i => Spawner.GetChild(i).localPosition.y > -1.5f), 2.5f);
        Host.Find(Car).transform.localPosition = new Vector3(Spawner.GetChild(Spawner.childCount - 1).localPosition.x + aside, 0, 0);
    }

    [Fact]
    public void RacerSteersScoresTakesHitsLosesAndRestarts()
    {
        Install("Cars");
        Play("click Cars", "key RightArrow", "wait 0.5", "unkey RightArrow");
        Assert.True(At(Car).x > 0.5);
        Assert.True(Host.Find(Car).transform.localRotation.z < 0, "tilted to the right");

        MeetNextCar(3);
        Assert.Contains("sound: Point", Play("wait 1.9"));
        Assert.Equal(0, Spawner.childCount);
        Assert.Equal("1", Text("CarsWorld/Points"));

        MeetNextCar(0);
        Assert.Contains("sound: Hurt", Play("wait 1.2"));
        // One hit takes 5 of the 40 health.
        Assert.Equal(35f / 40, Get<Image>("CarsWorld/HealthBar").fillAmount);
        Quaternion thrown = Spawner.GetChild(0).localRotation;
        // A turn by angle a about z alone is the quaternion (0, 0, sin a/2, cos a/2), so
        // 2·atan2(z, w) gives a back: 40° gives z ≈ 0.342 and w ≈ 0.940, atan2 gives 20°, and
        // doubling gives 40. Abs accepts a turn in either direction.
        Assert.Equal(40, System.Math.Abs(2 * Mathf.Atan2(thrown.z, thrown.w) * Mathf.Rad2Deg), 3);

        MeetNextCar(3);
        // After 3 s minimised no traffic car is left, and restoring the window keeps health and
        // points.
        Play("click CarsWindow/Minimize", "wait 3");
        Assert.Equal(0, Spawner.childCount);
        Play("click Task", "wait 0.1");
        Assert.Equal(35f / 40, Get<Image>("CarsWorld/HealthBar").fillAmount);
        Assert.Equal("1", Text("CarsWorld/Points"));

        // Hits 2 to 8 take the other 35 health at 5 each, so the eighth hit empties the bar.
        for (int hit = 2; hit <= 8; hit++)
        {
            MeetNextCar(0);
            Play("wait 1.2");
        }
        Assert.NotNull(Host.Find("CarsWorld/RestartPanel"));
        Assert.Null(Host.Find("CarsWorld/HealthBar"));

        Play("key R", "wait 0.1");
        Assert.Null(Host.Find("CarsWorld/RestartPanel"));
        Assert.Equal(1, Get<Image>("CarsWorld/HealthBar").fillAmount);

        MeetNextCar(0);
        Play("wait 1.2", "click CarsWindow/Close", "click Cars", "wait 0.1");
        Assert.Equal(1, Get<Image>("CarsWorld/HealthBar").fillAmount);
        Assert.Equal("0", Text("CarsWorld/Points"));
    }

    [Fact]
    public void RacerReturnsToTheCentreAfterThreeSecondsPastTheBorder()
    {
        Install("Cars");
        Play("click Cars");
        Host.Find(Car).transform.localPosition = new Vector3(6, 0, 0);

        Play("wait 2.9");
        Assert.Equal(6, At(Car).x);
        Play("wait 0.2");
        Assert.Equal(0, At(Car).x);
    }

    [Fact]
    public void SlowMotionLocksUntilItsBarIsFull()
    {
        Install("Cars");
        Cars cars = Object.FindFirstObjectByType<Cars>();

        // Shift is never released: after one second the bots run at 2 and the bar reads 0.6 to
        // 0.7.
        Play("click Cars", "key LeftShift", "wait 1");
        Assert.Equal(2, cars.botSpeed);
        Assert.InRange(Get<Image>("CarsWorld/TimeWarpBar").fillAmount, 0.6, 0.7);

        // By 3.2 s the speed is back to 10 though Shift is still down; it is still 10 at 16.2 s
        // and 2 again by 18.7 s.
        Play("wait 2.2");
        Assert.Equal(10, cars.botSpeed);
        Play("wait 13");
        Assert.Equal(10, cars.botSpeed);
        Play("wait 2.5");
        Assert.Equal(2, cars.botSpeed);
    }

    /// <summary>Moves the mouse to a point of the shooter's world: its window is at 450, -200, 40 pixels a unit.</summary>
    private static string Aim(Vector3 at) => $"mouse {960 + 450 + 40 * at.x} {540 - 200 + 40 * at.y}";

    private ShooterBot NextEnemy()
    {
        WaitFor(() => Object.FindFirstObjectByType<ShooterBot>(), 6);
        ShooterBot enemy = Object.FindFirstObjectByType<ShooterBot>();
        // Aims a quarter of the way from the soldier to the enemy: with the soldier at (0, 2) and
        // the enemy at (8, 2) that point is (2, 2), which Aim turns into mouse 1490 420.
        Play(Aim(At(Soldier) + (enemy.transform.localPosition - At(Soldier)) / 4));
        return enemy;
    }

    [Fact]
    public void ShooterMovesAimsShootsAndKillsEnemies()
    {
        Install("Shooter");
        Play("click Shooter", "key W", "wait 0.5", "unkey W");
        Assert.Equal("12", Text("ShooterWorld/Patrons"));
        Assert.Equal("3", Text("ShooterWorld/SuperPatrons"));
        Assert.True(At(Soldier).y > 2);

        Assert.Contains("sound: Shoot", Play(Aim(At(Soldier) + new Vector3(3, 0, 0)), "key Mouse0", "wait 0.2"));
        Assert.Equal("11", Text("ShooterWorld/Patrons"));
        Assert.True(At("ShooterWorld/Bullet").x > At(Soldier).x + 1);

        NextEnemy();
        // E switches to super rounds, and one super shot uses one of them and kills the enemy.
        string shot = Play("key E", "key Mouse0");
        Assert.Contains("sound: ChangePatrons", shot);
        Assert.Contains("sound: SuperShoot", shot);
        Assert.Equal("2", Text("ShooterWorld/SuperPatrons"));
        Assert.Contains("sound: EnemyDeath", WaitFor(() => Text("ShooterWorld/Points") == "1", 2));

        ShooterBot enemy = NextEnemy();
        // This E and shot take only a third of the next enemy's health bar, and two more shots
        // bring the score to 2.
        Play("key E", "key Mouse0");
        WaitFor(() => enemy.transform.GetChild(0).GetComponent<Image>().fillAmount < 1, 2);
        Assert.Equal(2f / 3, enemy.transform.GetChild(0).GetComponent<Image>().fillAmount, 3);
        Play("key Mouse0", "key Mouse0");
        WaitFor(() => Text("ShooterWorld/Points") == "2", 2);

        Play("click ShooterWindow/Close", "click Shooter", "wait 0.1");
        Assert.Empty(Object.FindObjectsByType<ShooterBot>(FindObjectsSortMode.None));
        Assert.Equal("0", Text("ShooterWorld/Points"));
        Assert.Equal("12", Text("ShooterWorld/Patrons"));
    }

    [Fact]
    public void ShooterDamageSkipsASecondThenLosesUntilR()
    {
        Install("Shooter");
        Play("click Shooter");
        Shooter shooter = Object.FindFirstObjectByType<Shooter>();

        shooter.TakeDamage();
        shooter.TakeDamage();
        Play("wait 0.1");
        Assert.Equal(0.9f, Get<Image>("ShooterWorld/HealthBar").fillAmount, 3);

        string output = "";
        // Each pass waits 1.1 s before one hit. At 0.1 a hit, the 0.9 left would take nine passes,
        // within the limit of ten, and the loop ends as soon as the restart panel exists.
        for (int i = 0; i < 10 && !Host.Find("ShooterWorld/RestartPanel"); i++)
        {
            output += Play("wait 1.1");
            shooter.TakeDamage();
            output += Play("wait 0.1");
        }
        Assert.Contains("sound: Death", output);
        Play("wait 1");
        Assert.NotNull(Host.Find("ShooterWorld/RestartPanel"));
        Play("key R");
        Assert.Null(Host.Find("ShooterWorld/RestartPanel"));
    }

    [Fact]
    public void PacketsShowTheirTypeGiveItsValueAndArePickedUp()
    {
        Install("Shooter");
        Play("click Shooter");
        var spot = new GameObject("Spot");
        spot.transform.position = new Vector3(260, 100, 0);
        for (int i = 0; i < 100; i++)
        {
            Object.FindFirstObjectByType<Shooter>().DropPacket(spot);
        }

        ShooterPacket[] packets = Object.FindObjectsByType<ShooterPacket>(FindObjectsSortMode.None);
        Assert.Equal(3, packets.Select(p => p.type).Distinct().Count());
        foreach (ShooterPacket packet in packets)
        {
            Assert.Equal(packet.type + "Packet", packet.GetComponent<SpriteRenderer>().sprite.name);
            Assert.True(packet.type == Types.Health ? packet.value == 2 || packet.value == 3
                : packet.type == Types.SuperPatrons ? packet.value == 2 : (packet.value >= 3 && packet.value <= 11) || packet.value == 100000);
        }

        ShooterPacket rounds = packets.First(p => p.type == Types.Patrons);
        // A round packet moved onto the soldier is picked up, and its value is added to the 12
        // rounds.
        rounds.transform.position = Host.Find(Soldier).transform.position;
        Assert.Contains("sound: PickupPacket", Play("wait 0.1"));
        Assert.Equal((12 + rounds.value).ToString(), Text("ShooterWorld/Patrons"));
    }

    [Fact]
    public void GameCamerasShowAStretchedViewAndGiveItBackWhenDisabled()
    {
        Play("click Start");
        foreach (string world in new[] { "PlatformerWorld", "CarsWorld", "ShooterWorld" })
        {
            Camera camera = Get<Camera>(world + "/Camera");
            // Ortho puts 2/(right-left) in m00 and 2/(top-bottom) in m11, so 2/m00 and 2/m11 give
            // the view's width and height: 15 by 10.
            Assert.Equal(15, 2 / camera.projectionMatrix.m00, 3);
            Assert.Equal(10, 2 / camera.projectionMatrix.m11, 3);

            // Once disabled, the camera gives back a 16:9 view 10 high, about 17.778 wide.
            camera.gameObject.SetActive(false);
            Assert.Equal(10 * 16 / 9f, 2 / camera.projectionMatrix.m00, 3);
        }
    }
}
