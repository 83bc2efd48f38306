/*
 * Checks the game's rules end to end through a Session, which resets the game's static state,
 * drives the player with typed commands and finds objects by path. Most tests make a Session, may
 * seed Game_manager's static lists before OpenGame, then move boxes with Place or PlaceAll and
 * check the wallet, unlocks, ratings or screen. Progress writes a save with save_GameData and then
 * restarts, so the game loads that progress as a new start of the program. Since the state is
 * static, tests run one at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Session;

/// <summary>The rules that the jobs rest on, related cases together.</summary>
public class RuleTests
{
    [Fact]
    public void BoxesCoveringDifferentPatternsDoNotCompleteTheStage()
    {
        using Session s = new Session();
        // 432 white cells, read as rows of 18, since the red cell's index is row * 18 + column.
        string[] picture = Enumerable.Repeat("#ffffff", 432).ToArray();
        // Box 1's top-left cell when it lies centred on (-148.5, -99.5): column 3, row 12.
        picture[12 * 18 + 3] = "#ff0000";
        // The pattern goes into the first stage before OpenGame opens the game.
        get_stages_info.stages_Info[0][0].stage_abstract = picture;
        s.OpenGame();
        s.PlaceAll();
        // Box 1 shows the red cell and box 2 shows white, so they cover different patterns.
        Assert.Equal("#FF0000FF", Colour("DsplyBxPanel_1/0"));
        Assert.Equal("#FFFFFFFF", Colour("DsplyBxPanel_2/0"));
        // With no Animation_click the stage is unfinished: the wallet stays at 350, only stage 1
        // is unlocked, and the reset tap is still shown.
        Assert.Null(Find("Animation_click"));
        Assert.Equal(350, Game_manager.wallet);
        Assert.Equal(new[] { 1 }, Game_manager.unlocked_stages[0]);
        Assert.NotNull(Find("tap_reset"));
    }

    [Fact]
    public void ADraggedBoxStopsAtItsLastFreeCellRatherThanCoverAnother()
    {
        using Session s = new Session();
        s.OpenGame();
        // Place adds (409.5, 574.5) to get drag coordinates, so (-148.5, -99.5) is dragged to
        // (261, 475).
        s.Place(1, -148.5f, -99.5f);
        s.Place(2, -16.5f, -99.5f);
        // This target overlaps box 1, so box 2 stays at (-16.5, -99.5).
        s.Place(2, -115.5f, -66.5f);
        Assert.Equal(new Vector3(-16.5f, -99.5f, 0), Find("BoundingBox_2").transform.position);
        // A free target, so box 2 moves there.
        s.Place(2, -49.5f, -99.5f);
        Assert.Equal(new Vector3(-49.5f, -99.5f, 0), Find("BoundingBox_2").transform.position);
        // Over the picture's bottom-right corner, beyond the last cells a box can centre on.
        s.Run("drag BoundingBox_3 690 177", "drop BoundingBox_3");
        // The drag point (690, 177) is world (280.5, -397.5) under Place's offset, and the box
        // settles at (247.5, -396.5).
        Assert.Equal(new Vector3(247.5f, -396.5f, 0), Find("BoundingBox_3").transform.position);
        Assert.Equal("#FFFFFFFF", Colour("DsplyBxPanel_3/0"));
    }

    [Fact]
    public void StarsFollowTheTimeBandsAndCoinsArePaidOncePerStage()
    {
        using Session s = new Session();
        // 100 seconds are already spent on level 1, stage 1 before the game opens.
        Game_manager.stage_elapsed_time.Add(new List<float> { 100 });
        s.OpenGame();
        Assert.Equal(3, Rating_Manager.earned_stars);
        Assert.Equal("rating_star", Sprite("star3"));
        Assert.Equal("rating_star_idle", Sprite("star4"));
        // After 21 more seconds, at 121 in all, the rating drops from 3 stars to 2.
        s.Run("wait 21");
        Assert.Equal(2, Rating_Manager.earned_stars);
        Assert.Equal("rating_star_idle", Sprite("star3"));
        s.PlaceAll();
        // The first completion pays 50 coins, records them for the stage and sets the stage's
        // elapsed time back to 0.
        Assert.Equal(350 + 50, Game_manager.wallet);
        Assert.Equal(new[] { 50 }, Game_manager.stage_coins[0]);
        Assert.Equal(0f, Game_manager.stage_elapsed_time[0][0]);

        // Replay starts the stage again with a fresh clock, rated 5.
        s.Run("click Animation_click", "click replay_btn", "wait 1");
        Assert.Equal(5, Rating_Manager.earned_stars);
        s.PlaceAll();
        // The second completion pays nothing, but the count rises to 2 and the rating becomes (2 +
        // 5) / 2 = 3.5.
        Assert.Equal(400, Game_manager.wallet);
        Assert.Equal(new[] { 50 }, Game_manager.stage_coins[0]);
        Assert.Equal(2, Game_manager.stage_count[0][0]);
        Assert.Equal(3.5f, Game_manager.stage_rating[0][0]);
    }

    [Fact]
    public void HintCostsCycleAndMarkersSnapInsideThePicture()
    {
        using Session s = new Session();
        s.OpenGame();
        Rating_Manager rating = Find("Rating_Manager").GetComponent<Rating_Manager>();
        // minHintCost is recorded after each call for 1 to 9, giving a 50, 100, 200 cycle.
        int[] costs = Enumerable.Range(1, 9).Select(n => { rating.Hint_Cost(n); return rating.minHintCost; }).ToArray();
        Assert.Equal(new[] { 50, 100, 200, 50, 100, 200, 50, 100, 200 }, costs);
        // At 10 the cost is 200, where the cycle would give 50.
        rating.Hint_Cost(10);
        Assert.Equal(200, rating.minHintCost);

        Hint_manager hints = Find("Hint_manager").GetComponent<Hint_manager>();
        // A point far outside is brought inside the picture, at 11 × 16.5 and -20 × 16.5.
        Vector3 far = hints.Get_Hint_pos(new Vector3(1000, -1000, 0), 1);
        Assert.Equal(181.5f, far.x, 3);
        Assert.Equal(-330f, far.y, 3);
        // 40 and 20 become 33 and 16.5, the nearest multiples of 16.5.
        Vector3 exact = hints.Get_Hint_pos(new Vector3(40, 20, 0), 3);
        Assert.Equal(33f, exact.x, 3);
        Assert.Equal(16.5f, exact.y, 3);
        // Results near the point can differ between calls, so each is checked to be within 33 plus
        // half a cell of 100 and on the 16.5 grid.
        for (int i = 0; i < 20; i++)
        {
            Vector3 near = hints.Get_Hint_pos(new Vector3(100, 100, 0), 2);
            Assert.InRange(near.x, 100 - 33 - 8.25f, 100 + 33 + 8.25f);
            // Rounding to three places absorbs float error before testing for a whole multiple.
            Assert.Equal(0, Math.Round(near.x / 16.5f, 3) % 1);
            Assert.Equal(0, Math.Round(near.y / 16.5f, 3) % 1);
        }
    }

    [Fact]
    public void RatingsAverage()
    {
        // The values fit (old × (count − 1) + new) / count: (4 × 2 + 1) / 3 = 3 and (0 + 5) / 1 =
        // 5.
        Assert.Equal(3f, Rating_Manager.Stage_Avg_rating(4, 1, 3));
        Assert.Equal(5f, Rating_Manager.Stage_Avg_rating(0, 5, 1));
        Game_manager.stage_rating = new List<List<float>> { new List<float> { 5, 4, 2.5f }, new List<float>() };
        // The mean 11.5 / 3 ≈ 3.83 is expected as 3; an empty level and a level beyond the list
        // both give 0.
        Assert.Equal(3, Rating_Manager.Avg_Rating(0));
        Assert.Equal(0, Rating_Manager.Avg_Rating(1));
        Assert.Equal(0, Rating_Manager.Avg_Rating(2));
    }

    /// <summary>Progress of level 1 whose first stages are done with the given ratings, saved and loaded at a new start on the given stage.</summary>
    static Session Progress(int stage, int[] levelsComplete, params float[] ratings)
    {
        Session s = new Session();
        Game_manager.stage_number = stage;
        // Stages 2 to 5 are added to stage 1, which is already unlocked.
        Game_manager.unlocked_stages[0].AddRange(new[] { 2, 3, 4, 5 });
        Game_manager.Is_LevelComplete.AddRange(levelsComplete);
        // Each list gets one row for level 1 with one entry per rating: played once, 25 coins, 250
        // seconds.
        Game_manager.stage_rating.Add(ratings.ToList());
        Game_manager.stage_count.Add(ratings.Select(r => 1).ToList());
        Game_manager.stage_coins.Add(ratings.Select(r => 25).ToList());
        Game_manager.stage_time.Add(ratings.Select(r => 250f).ToList());
        Game_manager.sum_stage_time.Add(ratings.Select(r => 250f).ToList());
        Game_manager.stage_elapsed_time.Add(ratings.Select(r => 0f).ToList());
        // Saving and then restarting on the same folder makes the game read this progress back.
        Game_manager.save_GameData();
        s.Restart();
        s.OpenGame();
        return s;
    }

    static Session AtLastStage(float rating)
    {
        // Stages 1 to 4 carry the rating, the game starts on stage 5 and no level is complete.
        return Progress(5, new int[0], rating, rating, rating, rating);
    }

    [Fact]
    public void TheNewestLevelsLastStageUnlocksTheNextLevelAtAnAverageOfThree()
    {
        using Session s = AtLastStage(3);
        // Ratings 3, 3, 3, 3 and a new 5 average 3.4, which completes level 1.
        s.PlaceAll();
        Assert.Equal(new[] { 2 }, Game_manager.Is_LevelComplete);
        Assert.Equal(new[] { 1 }, Game_manager.unlocked_stages[1]);
        Assert.Equal((2, 1), (Game_manager.level_number, Game_manager.stage_number));
        Assert.Equal(1, Game_manager.stage_count[0][4]);
        Assert.Equal(5f, Game_manager.stage_rating[0][4]);
        // Proceeding opens level 2, stage 1, with that level's background.
        s.Run("click Animation_click", "click game_proceed_btn", "wait 1");
        Assert.Equal((2, 1), (Level_Manager.current_level, Level_Manager.current_stage));
        Assert.Equal("#5a5a8cff", Colour("Background_Image").ToLowerInvariant());
    }

    [Fact]
    public void BelowAnAverageOfThreeTheNextLevelStaysLocked()
    {
        using Session s = AtLastStage(1);
        // Ratings 1, 1, 1, 1 and 5 average 1.8, so level 2 is not unlocked.
        s.PlaceAll();
        Assert.Equal(new[] { 1 }, Game_manager.Is_LevelComplete);
        Assert.Single(Game_manager.unlocked_stages);
        Assert.Equal(1, Game_manager.level_number);
        s.Run("click Animation_click", "click game_proceed_btn");
        Assert.NotNull(Find("not_qualified"));
        // Play again opens the Tutorial stages screen, and closing it brings back the pause
        // screen.
        s.Run("click play_again");
        Assert.Null(Find("not_qualified"));
        Assert.Null(Find("pause_complete_screen"));
        Assert.Equal("Tutorial", Text("level_title"));
        s.Run("click stages_screen/close");
        Assert.NotNull(Find("pause_complete_screen"));
    }

    [Fact]
    public void ReplayingAStageThatRaisesACompletedLevelToThreeKeepsToThatStage()
    {
        using Session s = Progress(1, new[] { 1 }, 2, 3, 3, 3, 3);
        // Stage 1 goes from 2 to (2 + 5) / 2 = 3.5, lifting the level's average to 15.5 / 5 = 3.1.
        s.PlaceAll();
        Assert.Equal(new[] { 2 }, Game_manager.Is_LevelComplete);
        Assert.Equal(new[] { 1 }, Game_manager.unlocked_stages[1]);
        Assert.Equal(new[] { 3.5f, 3, 3, 3, 3 }, Game_manager.stage_rating[0]);
        Assert.Equal(new[] { 2, 1, 1, 1, 1 }, Game_manager.stage_count[0]);
        // Stage 5 keeps its 250 seconds, while stage 1 takes the short replay's time.
        Assert.Equal(250f, Game_manager.stage_time[0][4]);
        Assert.InRange(Game_manager.stage_time[0][0], 0, 20);
        s.Run("click Animation_click", "click game_proceed_btn", "wait 1");
        // Proceeding moves to stage 2 of level 1, not to level 2.
        Assert.Equal((1, 2), (Level_Manager.current_level, Level_Manager.current_stage));
    }

    [Fact]
    public void TheStageTimeShowsHoursOnlyFromAnHour()
    {
        using Session s = new Session();
        Game_manager.stage_elapsed_time.Add(new List<float> { 3725 });
        Game_manager.stage_time.Add(new List<float>());
        s.OpenGame();
        s.Run("click Back");
        // 3725 seconds is 1 hour, 2 minutes, 5 seconds; an empty time list shows 00:00, without
        // hours.
        Assert.Equal("01:02:05", Text("elapsed_time"));
        Assert.Equal("00:00", Text("last_completed_time"));
    }

    [Fact]
    public void VolumeStopsAtItsCeilingAndFloor()
    {
        using Session s = new Session();
        // At the start, volume up saves no Volume key and the mixer stays at 0 dB.
        s.Run("click round_button_settings", "click volume_up");
        Assert.False(PlayerPrefs.HasKey("Volume"));
        Assert.Equal(0, MainVolume());
        // Nine steps down reach level 0, which is -70 dB.
        for (int i = 0; i < 9; i++) s.Run("click volume_down");
        Assert.Equal(0, PlayerPrefs.GetInt("Volume"));
        Assert.Equal(-70, MainVolume());
        // More steps down stay at 0, and toggling sound off and on keeps -70 dB.
        s.Run("click volume_down", "click volume_down");
        Assert.NotNull(Find("volume_level/bar_0"));
        Assert.Equal(0, PlayerPrefs.GetInt("Volume"));
        s.Run("click sound_toggle", "click sound_toggle");
        Assert.NotNull(Find("volume_level/bar_0"));
        Assert.Equal(-70, MainVolume());
        // The Session's captured output has no exception text.
        Assert.DoesNotContain("Exception", s.Log);
    }
}
