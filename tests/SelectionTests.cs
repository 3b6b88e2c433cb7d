/*
 * Checks the level selection scenes (32 and 33) and the credits scene (35) using levels and stars
 * saved in PlayerPrefs before Start. It covers which level and page boxes remain, which stars
 * show, and which scene a hit box opens. Each test sets the prefs first because the scene reads
 * them when it opens.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SelectionTests : Play
{
    [Fact]
    public void Level_selection_shows_reached_levels_with_their_stars_and_a_hit_box_opens_its_level()
    {
        PlayerPrefs.SetInt("level", 3);
        PlayerPrefs.SetInt("stars1", 2);
        string shown = Start(32, "wait 0.1", "show");
        Assert.Contains("text Level1/Level1Stand/Level1Box/NumberPlate: 1", shown);
        Assert.Contains("text Level3/Level3Stand/Level3Box/NumberPlate: 3", shown);
        Assert.True(GameObject.Find("Level1Box").GetComponentInChildren<SpriteRenderer>().enabled);
        // With stars1 at 2, Level1Box shows its first two star sprites and hides the third.
        Assert.Equal(new[] { true, true, false }, Object.FindObjectsOfType<SpriteRenderer>()
            .Where(s => s.transform.parent.name == "Level1Box").Select(s => s.enabled));
        // No other level has saved stars, so every other star sprite is hidden.
        Assert.All(Object.FindObjectsOfType<SpriteRenderer>().Where(s => s.transform.parent.name != "Level1Box"), s => Assert.False(s.enabled));
        // The straight-ahead tap hits the level 1 box and opens scene 1.
        Assert.Contains("scene 1", Run("tap", "wait 3"));
    }

    [Fact]
    public void Boxes_of_unreached_levels_and_pages_are_gone_and_a_page_box_opens_its_page()
    {
        PlayerPrefs.SetInt("level", 3);
        Start(32, "wait 0.1");
        Assert.NotNull(GameObject.Find("Level3"));
        // Enumerable.Range(4, 7) covers levels 4 to 10, and all of them must be gone when the
        // saved level is 3.
        Assert.True(Enumerable.Range(4, 7).All(l => GameObject.Find("Level" + l) == null));
        Assert.NotNull(GameObject.Find("Page1Box"));
        Assert.Null(GameObject.Find("Page2Box"));
        Assert.Null(GameObject.Find("Page3Box"));
        Assert.NotNull(GameObject.Find("CreditsBox"));

        // With level 11 saved, scene 33 shows level 11 but not 12, and also keeps Page2Box.
        PlayerPrefs.SetInt("level", 11);
        Start(33, "wait 0.1");
        Assert.NotNull(GameObject.Find("Level11"));
        Assert.Null(GameObject.Find("Level12"));
        Assert.NotNull(GameObject.Find("Page2Box"));
        // Splitting into lines makes the match exact, so "scene 33" is not matched inside a longer
        // line.
        Assert.Contains("scene 33", Run("look -6 -1.2 7.2", "tap", "wait 3").Split('\n'));
    }

    [Fact]
    public void Only_the_first_box_hit_counts()
    {
        PlayerPrefs.SetInt("level", 3);
        // The first tap hits CreditsBox and the second hits Level1Box. Both play a sound.
        string shown = Start(32, "wait 0.1", "look -12 -2.15 7.2", "tap", "wait 1.4", "look 0 0 1", "tap", "wait 0.8", "show");
        Assert.Matches("sound CreditsBox: ", shown);
        Assert.Matches("sound Level1Box: ", shown);
        float volume = AudioListener.volume;
        // Until the scene changes, the volume never rises, so it fades out.
        while (Application.loadedLevel == 32)
        {
            shown += Run("wait 0.02");
            Assert.True(AudioListener.volume <= volume);
            volume = AudioListener.volume;
        }
        string[] scenes = shown.Split('\n');
        // Only the first hit counts, so the credits scene opens and level 1 does not.
        Assert.Contains("scene 35", scenes);
        Assert.DoesNotContain("scene 1", scenes);
    }

    [Fact]
    public void Credit_boxes_show_their_title_and_name()
    {
        string shown = Start(35, "wait 0.1", "show");
        Assert.Contains("text ProgrammingCredit/Title: Programming", shown);
        Assert.Contains("text ProgrammingCredit/Name: Name here", shown);
        Assert.Contains("text SoundCredit/Title: Sound", shown);
    }
}
