/*
 * Checks the level flow from the intro to the results: the fade-in, the start and countdown, the
 * level-one tutorial, throwing and walking, the end of the timer, the results screen and the saved
 * level. Tests drive the Play runner's commands. Along with the printed lines, they read static
 * game state such as whether the game has started, whether the tutorial has ended and the current
 * power.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : Play
{
    [Fact]
    public void Level_intro_fades_in_plays_the_splash_on_level_one_and_waits_frozen()
    {
        // Half a second in, the sound is muted and the black cover is fully opaque. By 3.1 s both
        // have faded.
        Start(1, "wait 0.5");
        Assert.Equal(0, AudioListener.volume);
        Assert.Equal(1, Alpha("BlackBG"));
        Run("wait 2.6");
        Assert.Equal(1, AudioListener.volume);
        Assert.Equal(0, Alpha("BlackBG"), 3);
        // Level one shows its splash at 8.1 s. At 14.1 s the canvas and prompt are up, but there
        // is no ball and no countdown until a press.
        Run("wait 5");
        Assert.True(Alpha("SplashScreen") > 0.5f);
        string shown = Run("wait 6", "show");
        Assert.Contains("alpha gameCanvas: 1.00", shown);
        Assert.Contains("text gameCanvas/TapToStart: Tap to start (alpha 1.00)", shown);
        Assert.DoesNotContain("TimeLeft", shown);
        Assert.Empty(Balls());
        Assert.False(TrackBoxes.GameStarted);

        // Level two shows the canvas by 4 s and never shows the splash.
        Assert.Contains("alpha gameCanvas: 1.00", Start(2, "wait 4", "show"));
        Assert.Equal(0, Alpha("SplashScreen"));
    }

    [Fact]
    public void A_press_and_release_starts_the_game_and_the_countdown()
    {
        // Holding for 0.6 s is a press and a release. The countdown starts at 60 and reads 59 one
        // second later.
        string shown = Start(2, "wait 3", "hold 0.6", "show");
        Assert.True(TrackBoxes.GameStarted);
        Assert.Contains("text gameCanvas/TimeLeft: 60", shown);
        Assert.Contains("text gameCanvas/TimeLeft: 59", Run("wait 1", "show"));
    }

    [Fact]
    public void Level_selection_has_no_countdown()
    {
        // Scene 32 starts like a level but shows no countdown at any point.
        string shown = Start(32, "wait 3", "hold 0.6", "wait 2", "show");
        Assert.True(TrackBoxes.GameStarted);
        Assert.DoesNotContain("TimeLeft", shown);
    }

    [Fact]
    public void Level_one_tutorial_asks_for_a_tap_then_a_hold_before_the_countdown()
    {
        Assert.Contains("LevelText: Tap the button to throw a ball", Start(1, "tap", "wait 16", "show"));
        // A second tap moves the tutorial on to asking for a hold, and the countdown is still
        // absent.
        string shown = Run("tap", "wait 10", "show");
        Assert.Contains("LevelText: Hold the button to move forward", shown);
        Assert.DoesNotContain("TimeLeft", shown);
        Assert.False(SplashScreen.TutorialEnded());
        // Only after a hold does the countdown appear, and the tutorial then counts as ended.
        Assert.Contains("text gameCanvas/TimeLeft: 5", Run("hold 1.5", "wait 9", "show"));
        Assert.True(SplashScreen.TutorialEnded());
    }

    [Fact]
    public void A_tap_throws_one_ball_from_the_throw_point_along_the_head()
    {
        Start(2, "wait 3", "tap", "wait 0.5");
        int thrown = Balls().Length;
        // Looking along +x and tapping must add exactly one ball. It starts at the throw point (0,
        // 6.2, 0.8) with velocity (12, 2.4, 0), so the throw goes along the head with an upward
        // part.
        Run("look 1 0 0", "tap");
        GameObject ball = Balls().Last();
        Assert.Equal(thrown + 1, Balls().Length);
        Assert.Equal(new Vector3(0, 6.2f, 0.8f).ToString(), ball.transform.position.ToString());
        Assert.Equal(new Vector3(12, 2.4f, 0).ToString(), ball.GetComponent<Rigidbody>().velocity.ToString());
        // The throw sound appears in the output one step after the throw.
        Assert.Contains("(Clone): throwSFX", Run("wait 0.02", "show"));
    }

    [Fact]
    public void Holding_walks_along_the_heads_flat_direction_until_let_go()
    {
        // Looking down and forward still walks flat along z: x stays 0 and the height stays 5.5.
        Start(2, "wait 3", "tap", "look 0 -0.5 1", "hold 2");
        Vector3 position = GameObject.Find("Player").transform.position;
        Assert.True(position.z > 1);
        Assert.Equal(0, position.x, 3);
        Assert.Equal(5.5f, position.y, 3);
        float speed = Body("Player").velocity.magnitude;
        Run("wait 0.5");
        // After the hold is released, the player's speed drops.
        Assert.True(Body("Player").velocity.magnitude < speed);
    }

    [Fact]
    public void The_timer_beeps_whistles_clears_the_power_up_and_counts_the_combo()
    {
        // The 56.5 s wait brings the timer near its end. Walking right then picks up MULTI_SHOT
        // along with the 210 points.
        Start(2, "wait 3", "tap", "wait 56.5", "look 1 0 0", "hold 2");
        Assert.Equal(PowerUp.PowerUpType.MULTI_SHOT, BoxFortsCharacterController.currentPower);
        string shown = Run("wait 3", "show");
        Assert.Contains("text gameCanvas/TimeLeft: 0", shown);
        Assert.Contains("text gameCanvas/ScoreParent/Score: 210", shown);
        Assert.Contains("power NONE", shown);
        // The end of the timer gives exactly five beeps and a whistle, and clears the power.
        Assert.Equal(5, shown.Split('\n').Count(l => l.StartsWith("sound TrackBoxes: beep")));
        Assert.Contains("sound TrackBoxes: whistle", shown);
        // TimesUp must have left the spot (0, 20, 10).
        Assert.NotEqual(new Vector3(0, 20, 10).ToString(), GameObject.Find("TimesUp").transform.position.ToString());

        // Points scored in the last second still count, in the score and in the results.
        Assert.Contains("text gameCanvas/ScoreParent/Score: 210", Start(2, "wait 3", "tap", "tap", "wait 58.3", "look 1 0 0", "hold 2", "wait 3", "show"));
        // The same 210 appears on the results canvas six seconds later.
        Assert.Contains("text resultsCanvas/YourScore: 210", Run("wait 6", "show"));
    }

    [Fact]
    public void Results_count_the_score_save_the_high_score_and_stars_and_go_on_after_a_tap()
    {
        Start(2, "wait 3", "tap", "look 1 0 0", "hold 2", "wait 60", "show");
        // Once time is up, a tap throws nothing.
        Assert.DoesNotContain("throwSFX", Run("tap", "wait 0.1", "show"));
        string shown = Run("wait 5", "show");
        Assert.True(GameObject.Find("resultsCanvas").GetComponent<Canvas>().enabled);
        Assert.Contains("text resultsCanvas/YourScore: 210", shown);
        // A score of 210 meets the target of 210. This saves the high score and one star, so Star1
        // shows and Star2 does not.
        Assert.Contains("text resultsCanvas/TargetScore: 210", shown);
        Assert.Contains("pref HighScoreLevel2=210", shown);
        Assert.Contains("pref stars2=1", shown);
        Assert.True(GameObject.Find("Star1").GetComponent<Image>().enabled);
        Assert.False(GameObject.Find("Star2").GetComponent<Image>().enabled);
        // A tap on the results screen opens scene 3.
        Assert.Contains("scene 3", Run("tap", "wait 3"));
    }

    [Fact]
    public void Results_below_the_minimum_reload_the_level()
    {
        // With no points, the label changes to a minimum of 100, no stars are saved and the tap
        // reloads scene 2.
        string shown = Start(2, "wait 3", "tap", "wait 69", "show");
        Assert.Contains("text resultsCanvas/TargetScoreLabel: Minimum score:", shown);
        Assert.Contains("text resultsCanvas/TargetScore: 100", shown);
        Assert.DoesNotContain("stars2", shown);
        Assert.Contains("scene 2", Run("tap", "wait 3"));
    }

    [Fact]
    public void After_level_thirty_the_end_message_needs_its_own_tap()
    {
        Start(30, "wait 3", "tap", "look 1 0 0", "hold 2", "wait 67");
        // After level 30, the first tap shows the end message instead of moving on. Only the
        // second tap opens scene 31.
        string shown = Run("tap", "wait 3", "show");
        Assert.Contains("alpha endMessage: 1.00", shown);
        Assert.DoesNotContain("scene 31", shown);
        Assert.Contains("scene 31", Run("tap", "wait 3"));
    }

    [Fact]
    public void Entering_a_level_saves_it_only_when_higher()
    {
        // A saved level of 3 rises to 5 when level 5 opens, and stays at 5 when level 2 opens.
        PlayerPrefs.SetInt("level", 3);
        Start(5, "wait 0.1");
        Assert.Equal(5, PlayerPrefs.GetInt("level"));
        Start(2, "wait 0.1");
        Assert.Equal(5, PlayerPrefs.GetInt("level"));
    }
}
