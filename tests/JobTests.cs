/*
 * Checks the game scripts in the example scene through the stub engine. xUnit makes a new instance
 * for each test, and its constructor redirects the console, clears the static scene, routines and
 * clock with Engine.Reset, and reruns Program.BuildScene. Tests drive time with Engine.Step or
 * Run, reach private fields through Get and Program.Set, and read log text through Logged.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static UnityEngine.Object;

// One class, so that no two tests share the static scene at once.
public class JobTests
{
    private readonly GameObject player;
    private readonly PlayerController playerCtrl;
    private readonly PointerEventData pointer = new PointerEventData();
    private readonly StringWriter log = new StringWriter();

    public JobTests()
    {
        // Debug.Log writes to Console in the stub, so every script's log lines land in this test's
        // writer.
        Console.SetOut(log);
        Engine.Reset();
        Program.BuildScene();
        player = GameObject.FindGameObjectWithTag("Player");
        playerCtrl = player.GetComponent<PlayerController>();
    }

    [Fact]
    public void ButtonHoverShiftsAndRecoloursTheText_ExitRestoresIt()
    {
        AAAButtonEffect effect = FindObjectOfType<AAAButtonEffect>();
        RectTransform text = effect.buttonText.rectTransform;
        // The start position is set before the first Step; hover expects x moved by 8 to 13, and
        // exit must give back exactly (5, 2).
        text.anchoredPosition = new Vector2(5f, 2f);
        Engine.Step(0.02f);
        Func<object> state = () => (effect.buttonText.color, text.anchoredPosition, effect.leftLine.gameObject.activeSelf);
        effect.OnPointerEnter(pointer);
        Assert.Equal((Color.white, new Vector2(13f, 2f), true), state());
        effect.OnPointerExit(pointer);
        Assert.Equal((effect.normalColor, new Vector2(5f, 2f), false), state());
    }

    [Fact]
    public void ButtonPlaysItsClips_SilentWhenNotInteractableOrWithoutAudioManager()
    {
        GameObject button = FindObjectOfType<ButtonSound>().gameObject;
        ButtonSound bare = new GameObject("BareButton").AddComponent<ButtonSound>();
        Engine.Step(0.02f);
        // The bare object has no Button, and this text is expected in the log from its first Step.
        Assert.Contains("Button не найден", Logged());
        Action press = () =>
        {
            button.SendMessage("OnPointerEnter", pointer);
            button.SendMessage("OnPointerClick", pointer);
        };
        press();
        Assert.Equal("Звук: ButtonHover\nЗвук: ButtonClick\n", Logged());
        bare.OnPointerEnter(pointer);
        Assert.Equal("Звук: ButtonHover\n", Logged());
        button.GetComponent<Button>().interactable = false;
        press();
        typeof(AudioManager).GetProperty("Instance").SetValue(null, null);
        bare.OnPointerClick(pointer);
        Assert.Empty(Logged());
    }

    [Fact]
    public void CarDrivesAlongItsForward_RespawnsAtRespawnZ_AndTakesSetSpeed()
    {
        CarMover car = FindObjectOfType<CarMover>();
        Program.Set(car, "minX", 5f);
        Program.Set(car, "maxX", 6f);
        Engine.Step(0.02f);
        float startZ = car.transform.position.z;
        Engine.Step(1f);
        Assert.InRange(startZ - car.transform.position.z, 3f, 8f);
        for (int frame = 0; frame < 1000 && car.transform.position.z < 15f; frame++)
        {
            Engine.Step(0.02f);
        }
        Assert.InRange(car.transform.position.x, 5f, 6f);
        // Once z is back to 15 or more, the car must sit at exactly y 0.3 and z 15, with x within
        // the 5 to 6 set above.
        Assert.Equal((0.3f, 15f), (car.transform.position.y, car.transform.position.z));
        car.SetSpeed(-2f);
        Engine.Step(1f);
        // From z 15, SetSpeed(-2f) and one second of travel are expected to leave z at 14.9, to
        // four decimals.
        Assert.Equal(14.9f, car.transform.position.z, 4);
    }

    [Fact]
    public void CarWithStartDelayStandsStillUntilItPasses()
    {
        CarMover car = FindObjectOfType<CarMover>();
        Program.Set(car, "startDelay", 1f);
        // Run(0.9f) is 45 frames, still short of the 1-second delay; 10 more frames pass it.
        Run(0.9f);
        Assert.Equal(15f, car.transform.position.z);
        Run(0.2f);
        Assert.True(car.transform.position.z < 15f);
    }

    [Fact]
    public void SphereGlidesToItsOffsetThenSnapsBack()
    {
        Transform sphere = FindObjectOfType<EmissiveSphere>().transform;
        // Each pair is a step length and the y expected after it, starting from y 1 with
        // TravelDuration 3 and an offset of 2 upward; the first Step also calls Start.
        foreach ((float seconds, float y) in new[] { (1.5f, 1f), (1.5f, 2f), (0.5f, 3f), (0.5f, 1f) })
        {
            Engine.Step(seconds);
            Assert.Equal(new Vector3(0f, y, 5f), sphere.position);
        }
    }

    [Fact]
    public void RotatorSpinsRotationSpeedDegreesASecond()
    {
        Transform rotator = FindObjectOfType<Rotate>().transform;
        Run(3f);
        // 150 frames at 30 degrees a second make a 90-degree yaw, which turns forward (0, 0, 1)
        // into (1, 0, 0).
        Assert.True((rotator.rotation * Vector3.forward - new Vector3(1f, 0f, 0f)).magnitude < 1e-3f);
    }

    [Fact]
    public void EnemyChasesThePlayer_HitsOncePerCooldown_AndDieRemovesIt()
    {
        Run(2f);
        Enemy enemy = FindObjectOfType<Enemy>();
        Vector3 toPlayer = player.transform.position - enemy.transform.position;
        Engine.Step(1f);
        Assert.InRange(toPlayer.magnitude - (player.transform.position - enemy.transform.position).magnitude, 1.65f, 2.35f);
        // Facing is checked in the horizontal plane only, so the height difference is dropped
        // first.
        toPlayer.y = 0f;
        Assert.True((enemy.transform.rotation * Vector3.forward - toPlayer.normalized).magnitude < 1e-3f);
        // Each hit costs 10: a touch at once hits, one 1 second later does not, and one 1.6
        // seconds after the first hits again; Run(0f) steps no frames.
        foreach ((float seconds, int health) in new[] { (0f, 90), (1f, 90), (0.6f, 80) })
        {
            Run(seconds);
            enemy.gameObject.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
            Assert.Equal(health, playerCtrl.Health);
        }
        enemy.Die();
        Assert.DoesNotContain(enemy, FindObjectsOfType<Enemy>());
        Assert.Equal((1, 10, 1), (playerCtrl.Kills, playerCtrl.Score, Get(FindObjectOfType<Spawner>(), "enemiesKilled")));

        // With no PlayerController found at Start, only the removal is left.
        Enemy other = FindObjectOfType<Enemy>();
        Program.Set(other, "playerController", null);
        other.Die();
        Assert.DoesNotContain(other, FindObjectsOfType<Enemy>());
        Assert.Equal(1, playerCtrl.Kills);
    }

    [Fact]
    public void SpawnerSpawnsOnItsRingEachIntervalAndStopsAtMaxEnemies()
    {
        Spawner spawner = FindObjectOfType<Spawner>();
        Program.Set(spawner, "maxEnemies", 3);
        Engine.Step(0.02f);
        Transform[] points = (Transform[])Get(spawner, "spawnPoints");
        Assert.True((points[2].position - new Vector3(12f, 0.5f, 0f)).magnitude < 1e-5f);
        foreach ((float seconds, int enemies) in new[] { (1.9f, 1), (0.2f, 2), (20f, 3) })
        {
            Run(seconds);
            Assert.Equal(enemies, FindObjectsOfType<Enemy>().Length);
        }
    }

    [Fact]
    public void EveryTenthKillShortensTheIntervalAndSpeedsEnemiesUpToThree()
    {
        Spawner spawner = FindObjectOfType<Spawner>();
        Engine.Step(0.02f);
        Enemy.speedMultiplier = 2.9f;
        // Nine kills change nothing; the tenth turns the interval 2 into 1.9 and the multiplier
        // 2.9 into 2.987, factors of 0.95 and 1.03; ten more give 1.805, and 3.0766 is held at 3.
        foreach ((int kills, float interval, float multiplier) in new[] { (9, 2f, 2.9f), (1, 1.9f, 2.987f), (10, 1.805f, 3f) })
        {
            for (int kill = 0; kill < kills; kill++)
            {
                spawner.OnEnemyKilled();
            }
            Assert.Equal(interval, (float)Get(spawner, "currentSpawnInterval"), 4);
            Assert.Equal(multiplier, Enemy.speedMultiplier, 4);
        }
        // A reloaded scene starts over.
        Engine.Reset();
        Program.BuildScene();
        Engine.Step(0.02f);
        Assert.Equal(1f, Enemy.speedMultiplier);
    }

    [Fact]
    public void HealthPickupAppearsNearThePlayerAndHealsItOnTouch()
    {
        player.transform.position = new Vector3(20f, 0f, 20f);
        Run(10.1f);
        // After 10.1 seconds, or 505 frames, exactly one pickup exists, within 10 units of the
        // player across the ground and 0.5 above it.
        HealthPickup pickup = Assert.Single(FindObjectsOfType<HealthPickup>());
        Vector3 offset = pickup.transform.position - player.transform.position;
        Assert.InRange(new Vector3(offset.x, 0f, offset.z).magnitude, 0f, 10f);
        Assert.Equal(0.5f, offset.y);
        playerCtrl.TakeDamage(30);
        pickup.gameObject.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
        // 100 - 30 = 70, and 25 healed makes 95; the stub's Destroy removes the pickup from the
        // scene at once.
        Assert.Equal(95, playerCtrl.Health);
        Assert.Empty(FindObjectsOfType<HealthPickup>());
    }

    [Fact]
    public void PlayerHealthStaysWithinZeroAndMaximum_KillsAndScoreAddUp()
    {
        // This Step runs Start to set Health to 100, so Heal(10) stays at 100 and TakeDamage(150)
        // stops at 0.
        Engine.Step(0.02f);
        playerCtrl.Heal(10);
        Assert.Equal(100, playerCtrl.Health);
        playerCtrl.TakeDamage(150);
        playerCtrl.AddKill();
        playerCtrl.AddScore(10);
        playerCtrl.AddScore(5);
        Assert.Equal((0, 1, 15), (playerCtrl.Health, playerCtrl.Kills, playerCtrl.Score));
    }

    private static void Run(float seconds)
    {
        // The frame count is seconds / 0.02 rounded, so 0.9 gives 45 and 0 gives none; rounding
        // keeps float error in the quotient from adding or dropping a frame.
        for (int frame = 0; frame < Math.Round(seconds / 0.02f); frame++)
        {
            Engine.Step(0.02f);
        }
    }

    private static object Get(object target, string field) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);

    private string Logged()
    {
        string logged = log.ToString();
        // Clearing makes each call return only what was logged since the last one.
        log.GetStringBuilder().Clear();
        return logged;
    }
}
