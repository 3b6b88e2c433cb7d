/*
 * Checks the power-ups that are picked up by walking in level scene 2. It covers which power each
 * walking direction reaches, what the HUD and sounds show, and how each power changes throwing,
 * walking or the zap field's push. The current power is read from a static on the character
 * controller. UpKick measures the first push per step so that two runs can be compared as a ratio.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PowerUpTests : Play
{
    [Fact]
    public void Walking_into_a_power_up_gives_it_with_points_and_sounds_for_about_fifteen_seconds()
    {
        string shown = Start(2, "wait 3", "tap", "look 1 0 0", "hold 2", "show");
        Assert.Contains("power MULTI_SHOT", shown);
        Assert.Contains("alpha gameCanvas/PowerUpHud/PowerUpBar: 1.00", shown);
        Assert.Contains("sound Player: pickup", shown);
        Assert.Contains("sound GuitarManager: GuitarRiffs", shown);
        Image image = GameObject.Find("PowerUpImage").GetComponent<Image>();
        Assert.True(image.enabled);
        Assert.Equal("ScatterShot", image.sprite.name);
        Assert.Null(GameObject.Find("MULTI_SHOTPowerUp"));
        // The 210 points from the pickup show in the score six seconds later.
        Assert.Contains("text gameCanvas/ScoreParent/Score: 210", Run("wait 6", "show"));

        // Walking left for three seconds gives BURST_FIRE. It is still active seven seconds later
        // and gone seventeen seconds later.
        Assert.Contains("power BURST_FIRE", Run("look -1 0 0", "hold 3", "wait 1", "show"));
        Assert.Contains("power BURST_FIRE", Run("wait 6", "show"));
        Assert.Contains("power NONE", Run("wait 10", "show"));
        Assert.False(image.enabled);
    }

    [Fact]
    public void Multi_shot_throws_one_to_nine_spread_balls_above_the_floor_line()
    {
        Start(2, "wait 3", "tap", "look 1 0 0", "hold 2", "wait 0.5", "look 0 0 1");
        int total = 0;
        // Five taps, each of which must throw 1 to 9 balls within 1 unit of the throw point in x
        // and z and no lower than y 5.86. A total above five shows that some taps threw several
        // balls.
        for (int i = 0; i < 5; ++i)
        {
            int before = Balls().Length;
            Run("tap");
            Vector3 throwPoint = GameObject.Find("ThrowPoint").transform.position;
            GameObject[] thrown = Balls().Skip(before).ToArray();
            Assert.InRange(thrown.Length, 1, 9);
            total += thrown.Length;
            foreach (GameObject ball in thrown)
            {
                Vector3 offset = ball.transform.position - throwPoint;
                Assert.True(ball.transform.position.y >= 5.86f);
                Assert.InRange(offset.x, -1, 1);
                Assert.InRange(offset.z, -1, 1);
            }
        }
        Assert.True(total > 5);
    }

    [Fact]
    public void Burst_fire_throws_heavy_balls_every_three_tenths_of_a_second()
    {
        Start(2, "wait 3", "tap", "look -1 0 0", "hold 3", "wait 1", "look 0 0 1");
        // Counts balls of mass 10 before and after three seconds. Nine to eleven new ones match
        // one ball every 0.3 s.
        int before = Balls().Count(b => b.GetComponent<Rigidbody>().mass == 10);
        Run("wait 3");
        GameObject[] heavy = Balls().Where(b => b.GetComponent<Rigidbody>().mass == 10).ToArray();
        Assert.InRange(heavy.Length - before, 9, 11);
        Assert.All(heavy, b => Assert.Equal(1, b.GetComponent<SphereCollider>().radius));
    }

    [Fact]
    public void Giant_ball_power_throws_the_giant_ball()
    {
        // Walking back and left gives GIANT_BALL, so the next tap throws the giant ball.
        Start(2, "wait 3", "tap", "look -1 0 -1", "hold 2", "wait 1", "look 0 0 1", "tap");
        Assert.Equal(PowerUp.PowerUpType.GIANT_BALL, BoxFortsCharacterController.currentPower);
        Assert.Equal("GiantBall(Clone)", Balls().Last().name);
    }

    [Fact]
    public void Movement_speed_walks_faster_but_never_past_the_top_speed()
    {
        Start(2, "wait 3", "tap", "look 0 -0.5 1", "hold 1");
        float walked = GameObject.Find("Player").transform.position.z;
        Run("wait 3", "look 0 0 -1", "hold 4", "wait 3");
        Assert.Equal(PowerUp.PowerUpType.MOVEMENT_SPEED, BoxFortsCharacterController.currentPower);
        float from = GameObject.Find("Player").transform.position.z;
        Run("look 0 -0.5 1", "hold 1");
        // One second of walking with MOVEMENT_SPEED must cover more than twice the distance walked
        // without it.
        Assert.True(GameObject.Find("Player").transform.position.z - from > 2 * walked);
        Run("hold 3");
        // Even after three seconds of holding, the speed stays below 5.
        Assert.True(Body("Player").velocity.magnitude < 5);
    }

    [Fact]
    public void Collision_velocity_makes_the_zap_field_kick_five_times_harder()
    {
        Start(2, "wait 3", "tap");
        float kick = UpKick();
        // The second Start reopens the scene, and this run walks back and right to pick up
        // COLLISION_VELOCITY.
        Start(2, "wait 3", "hold 0.6", "look 1 0 -1", "hold 2", "wait 2");
        Assert.Equal(PowerUp.PowerUpType.COLLISION_VELOCITY, BoxFortsCharacterController.currentPower);
        Vector3 from = GameObject.Find("ThrowPoint").transform.position;
        Vector3 aim = new Vector3(0, 7.2f, 5) - from;
        // InvariantCulture writes the aim with a dot as the decimal separator whatever the
        // machine's culture is.
        Run(string.Format(System.Globalization.CultureInfo.InvariantCulture, "look {0} 0 {1}", aim.x, aim.z), "tap");
        // The first push must be five times the plain one, to one decimal place.
        Assert.Equal(5, UpKick() / kick, 1);
    }

    // The first upward push the small box gets in the zap field, less what its drag takes.
    private float UpKick()
    {
        Rigidbody box = Body("SmallBox");
        float before = 0;
        for (int i = 0; i < 300; ++i)
        {
            Run("wait 0.02");
            float kick = box.velocity.y - before * (1 - box.drag * 0.02f);
            // Counts a push only after the box passes z 8.5 and gains upward speed. Without one in
            // 300 steps (six seconds), the method returns 0.
            if (box.transform.position.z > 8.5f && kick > 0.001f)
            {
                return kick;
            }
            before = box.velocity.y;
        }
        return 0;
    }
}
