/*
 * Checks title scene 0: the version text, the timing of the card fades, where the title leads
 * depending on the saved level, the options panel with its analytics toggle, and the screen lock.
 * It also checks that scenes 31 and 36 return to the title.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TitleTests : Play
{
    [Fact]
    public void Title_shows_the_version_fades_its_cards_and_opens_level_one_for_a_new_player()
    {
        Assert.Contains("text VersionText: Version 1.0", Start(0, "wait 0.1", "show"));
        // At 1.1 s the title card is fully shown and the instructions are hidden.
        Run("wait 1");
        Assert.Equal(1, Alpha("TitleCard"), 3);
        Assert.Equal(0, Alpha("Instructions"), 3);
        Assert.NotNull(GameObject.Find("uiCanvas"));
        // By 6.1 s the ui canvas is gone and the instructions show. Scene 1 opens by 12.1 s.
        Assert.DoesNotContain("scene 1", Run("wait 5"));
        Assert.Null(GameObject.Find("uiCanvas"));
        Assert.True(Alpha("Instructions") > 0.9f);
        Assert.Contains("scene 1", Run("wait 6"));
    }

    [Fact]
    public void Title_opens_level_selection_when_the_saved_level_is_above_one()
    {
        PlayerPrefs.SetInt("level", 2);
        // With level 2 saved, the title opens scene 32 instead of level 1.
        Assert.Contains("scene 32", Start(0, "wait 12"));
    }

    [Fact]
    public void Options_show_save_and_hide_the_analytics_toggle()
    {
        Start(0, "options");
        Toggle toggle = Object.FindObjectsOfType<Toggle>().Single();
        Assert.True(toggle.isOn);
        // The toggle starts on, and each analytics command flips the pref, first to 0 and then
        // back to 1. A third flip before closing leaves it off when the options are reopened.
        Assert.Contains("pref analyticsOn=0", Run("analytics", "show"));
        Assert.Contains("pref analyticsOn=1", Run("analytics", "show"));
        Run("analytics", "close");
        Assert.Null(GameObject.Find("optionsCanvas"));
        Run("options");
        Assert.False(toggle.isOn);
    }

    [Fact]
    public void Options_hold_the_title_sequence_while_open()
    {
        // While the options are open the title sequence waits, so the card stays hidden and no
        // scene opens. After closing, it runs to scene 1.
        Assert.DoesNotContain("scene 1", Start(0, "options", "wait 20"));
        Assert.Equal(0, Alpha("TitleCard"));
        Assert.Contains("scene 1", Run("close", "wait 12"));
    }

    [Fact]
    public void Title_locks_the_screen_in_landscape_left()
    {
        // Enables auto-rotation first so that the title has to lock it.
        Screen.orientation = ScreenOrientation.AutoRotation;
        Screen.autorotateToPortrait = Screen.autorotateToLandscapeRight = true;
        Start(0, "wait 0.1");
        Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
        Assert.False(Screen.autorotateToPortrait || Screen.autorotateToPortraitUpsideDown
            || Screen.autorotateToLandscapeLeft || Screen.autorotateToLandscapeRight);
    }

    [Fact]
    public void After_the_last_level_a_tap_and_the_last_scene_lead_back_to_the_title()
    {
        // Scene 31 waits for a tap before going back to the title, while scene 36 goes there by
        // itself.
        Assert.DoesNotContain("scene 0", Start(31, "wait 2"));
        Assert.Contains("scene 0", Run("tap", "wait 0.02"));
        Assert.Contains("scene 0", Start(36, "wait 0.02"));
    }
}
