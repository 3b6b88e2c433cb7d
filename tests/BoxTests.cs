/*
 * Checks box and ball behaviour in level scene 2 by sending the Play runner text commands (wait,
 * tap, hold, look, show) and asserting on the printed lines or on scene objects afterwards. Each
 * test begins with Start, which opens the scene and then chains Run calls. Each call returns only
 * the output of its own commands. For that reason, sound checks either add several outputs into
 * one string or make all their checks within a single Run.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BoxTests : Play
{
    [Fact]
    public void Knocked_boxes_score_ten_twenty_and_a_hundred_by_size_once_each()
    {
        // After the intro, the first tap throws one ball straight ahead, and within a second it
        // knocks a box worth 10, as the combo shows.
        Start(2, "wait 3", "tap", "wait 1");
        Assert.Contains("text gameCanvas/ScoreParent/Combo: 10", Run("show"));
        // Aiming left and then right knocks the two larger boxes, and the 15 s wait lets
        // everything settle.
        Run("look -1 0 1", "tap", "look 1 0 1", "tap", "wait 15");
        Assert.Equal(new Vector3(3, 7.4f, 9.5f).ToString(), Object.FindObjectsOfType<MovedFromStart>().Single().transform.position.ToString());
        // The total 130 is 10 + 20 + 100. The extra tap and wait show that boxes already knocked
        // add nothing more, since each box scores once.
        Assert.Contains("text gameCanvas/ScoreParent/Score: 130", Run("tap", "wait 5", "show"));
    }

    [Fact]
    public void A_combo_over_two_hundred_plays_a_combo_sound_and_grows_then_shrinks_the_score()
    {
        // Walking right for two seconds after the first throw builds a combo that the score later
        // reaches as 210.
        Start(2, "wait 3", "tap", "look 1 0 0", "hold 2");
        Transform score = GameObject.Find("ScoreParent").transform;
        float largest = 0;
        string shown = "";
        string played = "";
        // Polls in 0.02 s steps up to 300 times (six seconds) and stops once the score shows 210.
        // Every output is kept because each Run returns only its own lines, and the largest x
        // scale is tracked to catch the peak of the grow effect.
        for (int i = 0; i < 300 && !shown.Contains("Score: 210"); ++i)
        {
            shown = Run("wait 0.02", "show");
            played += shown;
            largest = Mathf.Max(largest, score.localScale.x);
        }
        Assert.Contains("text gameCanvas/ScoreParent/Combo: 210", played);
        Assert.Contains("sound TrackBoxes: niceCombo 1.00\nsound GuitarManager: GuitarRiffs", played);
        Assert.Equal(1.42f, largest, 2);
        // Two more seconds let the score shrink back to a scale of 1.
        Run("wait 2");
        Assert.Equal(1, score.localScale.x, 3);
    }

    [Fact]
    public void Boxes_and_balls_sound_by_size_type_and_what_they_hit()
    {
        // The throws go ahead, left and right, so all three box sizes are hit. Each box sound may
        // come from its own size's set or from the goofy set.
        string shown = Start(2, "wait 3", "tap", "wait 1", "look -1 0 1", "tap", "wait 1", "look 1 0 1", "tap", "wait 2", "show");
        Assert.Matches("sound SmallBox: (smallBoxSounds|goofySounds)", shown);
        Assert.Matches("sound BigBox: (mediumBoxSounds|goofySounds)", shown);
        Assert.Matches("sound HugeBox: (largeBoxSounds|goofySounds)", shown);
        AssertBallSounds(shown, "BoxSound");
        // Looking down and tapping eight times throws balls into the ground, so this output holds
        // ground hits instead of box hits.
        string grounded = Run("look 0 -1 0", "tap", "tap", "tap", "tap", "tap", "tap", "tap", "tap", "wait 1", "show");
        AssertBallSounds(grounded, "GroundSound");
    }

    // Every ball sound is of the ball's own type and of what it hit.
    private static void AssertBallSounds(string shown, string hit)
    {
        Dictionary<string, string> types = new Dictionary<string, string>
        {
            { "BasketBall", "bBall" }, { "BowlingBall", "bowlingBall" }, { "TennisBall", "tennisball" }, { "Ball", "ball" }
        };
        // Keeps only ball lines and drops throw sounds, which name no hit.
        string[] played = shown.Split('\n').Where(l => l.Contains("Ball(Clone)") && !l.Contains("throwSFX")).ToArray();
        Assert.NotEmpty(played);
        // Splitting on space and "(" makes the second field the ball type. For "sound
        // BowlingBall(Clone): ..." this gives "BowlingBall", so the line must continue
        // "bowlingBall" plus the hit. A type missing from the map throws and fails the test.
        Assert.All(played, l => Assert.Matches("^sound (\\w+)\\(Clone\\): " + types[l.Split(' ', '(')[1]] + hit, l));
    }

    [Fact]
    public void The_expanding_box_grows_on_its_first_ball_hit_then_sounds_like_a_box()
    {
        // Holding 0.6 s starts the game without a throw, so the tap aimed half right throws the
        // first ball. The 0.7 s wait catches the box while it is still growing.
        string shown = Start(2, "wait 3", "hold 0.6", "look 0.5 0 1", "tap", "wait 0.7", "show");
        Assert.Contains("sound ExpandingBox: growBox", shown);
        Transform box = GameObject.Find("ExpandingBox").transform;
        // A scale strictly between 1 and 2 shows that the growth is gradual, not a jump.
        Assert.InRange(box.localScale.x, 1.01f, 1.99f);
        shown += Run("wait 2", "show");
        Assert.Equal(2, box.localScale.x, 3);
        Assert.Matches("sound ExpandingBox: (boxBoxSounds|goofySounds)", shown);
    }

    [Fact]
    public void The_ball_burst_box_spawns_balls_leaves_an_effect_and_goes()
    {
        Start(2, "wait 3", "hold 0.6", "look -0.5 0 1", "tap", "wait 1");
        Assert.Null(GameObject.Find("BallBurstBox"));
        Assert.InRange(Balls().Length - 1, 15, 29);
        GameObject effect = GameObject.Find("AudioSourceWithParticleEffects(Clone)");
        Assert.Equal(new Vector3(-3, 7.4f, 6.8f).ToString(), effect.transform.position.ToString());
        // The balls are pushed outward for the whole explosion time, after the box is gone.
        float speed = Balls().Sum(b => b.GetComponent<Rigidbody>().velocity.magnitude);
        Run("wait 0.5");
        Assert.True(Balls().Sum(b => b.GetComponent<Rigidbody>().velocity.magnitude) > speed + 20);
        // The effect must be gone ten seconds after the burst. Unity's overloaded == reports
        // destroyed objects as null, which a plain reference check would not.
        Run("wait 9.5");
        Assert.True(effect == null);
    }

    [Fact]
    public void The_zap_field_pushes_a_box_up_every_step_until_it_leaves()
    {
        Start(2, "wait 3", "tap");
        Rigidbody box = Body("SmallBox");
        List<float> rises = new List<float>();
        // Samples every 0.02 s step until the box has passed z 16, beyond the field.
        while (box.transform.position.z < 16)
        {
            float before = box.velocity.y;
            Run("wait 0.02");
            // Takes out drag, modelled as shrinking velocity by drag × 0.02 of itself each step.
            // For example, with before 2 and drag 0.5 the expected value is 1.98, so a reading of
            // 2.3 is a rise of 0.32. A positive rise means the push beat gravity.
            rises.Add(box.velocity.y - before * (1 - box.drag * 0.02f));
        }
        int inside = rises.Count(r => r > 0.001f);
        Assert.True(inside > 5);
        // From the first rise, the next `inside` samples must all be rises, so the push comes
        // every step with no gap.
        Assert.All(rises.SkipWhile(r => r <= 0.001f).Take(inside), r => Assert.True(r > 0.001f));
        float leaving = box.velocity.y;
        Run("wait 0.5");
        // Once the box is out of the field nothing pushes it, so its vertical speed can only hold
        // or fall.
        Assert.True(box.velocity.y <= leaving);
    }

    [Fact]
    public void Boxes_touching_the_player_are_kicked_away_with_a_kick_sound()
    {
        string shown = Start(2, "wait 3", "hold 0.6", "look -1 0 1", "hold 5", "show");
        // The box sound line must end in 0.40 after the clip set name.
        Assert.Matches("sound BigBox: (boxBoxSounds|goofySounds) 0.40", shown);
        Vector3 away = GameObject.Find("BigBox").transform.position - GameObject.Find("Player").transform.position;
        // A positive dot product with the player-to-box offset means the box moves away from the
        // player.
        Assert.True(Vector3.Dot(Body("BigBox").velocity, away) > 0);
    }

    [Fact]
    public void Boxes_get_one_palette_colour_and_balls_their_own_colour()
    {
        Start(2, "wait 0.1", "hold 0.6", "tap", "tap", "tap", "wait 0.1");
        foreach (GameObject box in GameObject.FindGameObjectsWithTag("Boxes"))
        {
            // Takes renderers on the box and its direct children. Exactly three are expected, and
            // all share one colour that is not white.
            Color[] colours = Object.FindObjectsOfType<MeshRenderer>().Where(r => r.gameObject == box || r.transform.parent == box.transform)
                .Select(r => r.material.color).ToArray();
            Assert.Equal(3, colours.Length);
            Assert.NotEqual(Color.white, colours[0]);
            Assert.All(colours, c => Assert.Equal(colours[0], c));
        }
        foreach (GameObject ball in Balls())
        {
            Color colour = ball.GetComponent<MeshRenderer>().material.color;
            // Each named type must have its own channel at full: red for basketballs, blue for
            // bowling balls and green for tennis balls. Plain balls need their largest channel at
            // full.
            float main = ball.name.StartsWith("Basket") ? colour.r : ball.name.StartsWith("Bowling") ? colour.b
                : ball.name.StartsWith("Tennis") ? colour.g : Mathf.Max(colour.r, Mathf.Max(colour.g, colour.b));
            Assert.Equal(1, main);
            Assert.NotEqual(Color.white, colour);
        }
        // Three distinct materials for the three balls show that colours are not shared through
        // one material.
        Assert.Equal(3, Balls().Select(b => b.GetComponent<MeshRenderer>().material).Distinct().Count());
    }

    [Fact]
    public void A_slowed_ball_plays_its_particles_shrinks_and_is_removed_and_so_are_the_particles()
    {
        Start(2, "wait 3", "tap");
        GameObject ball = Balls().Single();
        GameObject particles = null;
        // Waits in 0.1 s steps, for up to 20 s, until the slowed ball's particle object appears.
        for (int i = 0; i < 200 && particles == null; ++i)
        {
            Run("wait 0.1");
            particles = GameObject.Find("BallParticles(Clone)");
        }
        Assert.True(particles.GetComponent<ParticleSystem>().isPlaying);
        // By the time the particles appear, the ball has already lost its Rigidbody. Unity's ==
        // covers a destroyed component as well as a missing one.
        Assert.True(ball.GetComponent<Rigidbody>() == null);
        Run("wait 2");
        Assert.True(ball == null);
        Run("wait 4");
        Assert.True(particles == null);
    }
}
