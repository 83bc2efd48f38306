/*
 * Drives the game from end to end, one test per job. Each test opens a Session in a using block,
 * so the Session is disposed when the test ends. Input is given as command strings to s.Run, which
 * returns the log text those commands produce, so sounds, ads, URLs and Android calls are checked
 * with Assert.Contains on that text. Scene state is read through the static helpers of Session
 * imported below (Find, Colour, Sprite, Text, MainVolume). Several tests seed Game_manager's
 * static fields before opening a screen. s.Restart starts the game again within the same Session,
 * so the asserts after it check what was saved and read back at startup.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Session;

/// <summary>One test a job of the game, each started from the player as a person would.</summary>
public class JobTests
{
    /// <summary>
    /// Checks startup: the saved stage and Volume setting are read back after a restart, the camera
    /// keeps a portrait view on wide screens, and the home buttons change to their pressed look
    /// only while held.
    /// </summary>
    [Fact]
    public void Job01_StartAndHomeMenu()
    {
        using Session s = new Session();
        // With no Volume saved yet, the main volume starts at -20; after Volume 3 is saved and the
        // game restarts, it reads -40.
        Assert.Equal(-20, MainVolume());
        // Stage 2 is saved so the home background after the restart takes stage 2's colour, the
        // same #8ED3FDFF that Job04 and Job10 see in stage 2's game scene.
        Game_manager.stage_number = 2;
        Game_manager.save_GameData();
        PlayerPrefs.SetInt("Volume", 3);
        PlayerPrefs.Save();
        s.Restart();
        Assert.Equal("Home_menu_scene", SceneManager.GetActiveScene().name);
        Assert.Equal("#8ED3FDFF", Colour("background_solid_color"));
        Assert.Equal(-40, MainVolume());
        // The starting 720 by 1280 screen is exactly 9:16, so the camera fills it.
        Rect view = Camera.main.rect;
        Assert.Equal((0f, 0f, 1f, 1f), (view.x, view.y, view.width, view.height));
        (Screen.width, Screen.height) = (1280, 720);
        // On a 1280 by 720 screen the view keeps a 9:16 column: 720 * 9 / 16 = 405 pixels, 405 /
        // 1280 ≈ 0.316 wide, centred at x = (1 - 0.316) / 2 ≈ 0.342, at full height.
        s.Player.Frame();
        Rect turned = Camera.main.rect;
        (Screen.width, Screen.height) = (720, 1280);
        s.Player.Frame();
        view = Camera.main.rect;
        // Rounded to three places because the rect is computed in floats; after turning back to
        // portrait, the view must be full width again.
        Assert.Equal((0.342f, 0.316f, 1f), (System.MathF.Round(turned.x, 3), System.MathF.Round(turned.width, 3), turned.height));
        Assert.Equal((0f, 1f), (view.x, view.width));

        // press and release are separate commands, so the test can see the _on object while the
        // button is held and the normal one after release.
        Assert.Contains("AudioSource home plays button_solid", s.Run("press play"));
        Assert.Null(Find("play_button"));
        Assert.NotNull(Find("play_button_on"));
        s.Run("release play");
        Assert.NotNull(Find("play_button"));
        Assert.Null(Find("play_button_on"));
        // The three round buttons share one pattern: a glass sound on press and an overlay named
        // *_on_full that exists only while the button is held.
        foreach ((string button, string look) in new[] { ("round_button_stages", "stages_button_on_full"),
            ("round_button_settings", "settings_button_on_full"), ("round_button_help", "help_button_on_full") })
        {
            Assert.Contains("AudioSource home plays button_glass", s.Run("press " + button));
            Assert.NotNull(Find(look));
            s.Run("release " + button);
            Assert.Null(Find(look));
        }
    }

    /// <summary>
    /// Escape opens a quit dialog; not_quit and feedback close it, feedback after opening the store
    /// page; quit ends the player.
    /// </summary>
    [Fact]
    public void Job02_QuitDialog()
    {
        using Session s = new Session();
        // A second escape must not add a second dialog, hence Assert.Single over the root objects.
        s.Run("key escape", "key escape");
        Assert.Single(EngineHost.Roots, g => g.name == "quit_dialog");
        s.Run("click not_quit");
        Assert.Null(Find("quit_dialog"));
        s.Run("key escape");
        Assert.NotNull(Find("quit_dialog"));
        Assert.Contains("Application.OpenURL market://details?id=com.example.PickSimilar", s.Run("click feedback"));
        Assert.Null(Find("quit_dialog"));

        s.Restart();
        s.Run("key escape");
        // Player.Run is called directly because its result is checked: it gives false once quit is
        // clicked, and the host records the quit request.
        Assert.False(s.Player.Run("click quit"));
        Assert.True(EngineHost.QuitRequested);
    }

    [Fact]
    public void Job03_Tutorial()
    {
        using Session s = new Session();
        s.Run("click play", "wait 1");
        Assert.Equal("Demo_Scene", SceneManager.GetActiveScene().name);
        Assert.Equal(432, Find("MainAbstrctPanel").transform.childCount);
        // Seven taps on the demo sprites leave the first box hidden; the eighth reveals it.
        for (int tap = 1; tap < 8; tap++) s.Run("click demo_sprites");
        Assert.Null(Find("BoundingBox_1"));
        s.Run("click demo_sprites");
        Assert.NotNull(Find("BoundingBox_1"));

        // Box 2 ignores dragging until box 1 is placed.
        Assert.Contains("BoundingBox_2 takes no pointer events", s.Run("drag BoundingBox_2 360 772"));
        // A drop away from the target sends box 1 back to its start at (-200, -560).
        s.Run("drag BoundingBox_1 600 100", "drop BoundingBox_1");
        Assert.Equal(new Vector3(-200, -560, 0), Find("BoundingBox_1").transform.position);

        // Place puts a box at its target; each placement turns a cell of its display panel white
        // and moves the demo sprite on by one, demo_9 and then demo_10.
        s.Place(1, -148.5f, -99.5f);
        Assert.Equal("#FFFFFFFF", Colour("DsplyBxPanel_1/4"));
        Assert.Equal("demo_9", Sprite("demo_sprites"));
        s.Place(2, -49.5f, 197.5f);
        Assert.Equal("demo_10", Sprite("demo_sprites"));
        Assert.Null(Find("Animation_click"));
        // Only after the third box is placed does Animation_click appear, and the main panel shows
        // its finished colours: grey at cell 0 and white at cell 219.
        s.Place(3, 16.5f, -99.5f);
        Assert.Equal("#FFFFFFFF", Colour("DsplyBxPanel_3/8"));
        Assert.NotNull(Find("Animation_click"));
        Assert.Equal("#ADADADFF", Colour("MainAbstrctPanel/0"));
        Assert.Equal("#FFFFFFFF", Colour("MainAbstrctPanel/219"));

        s.Run("click Animation_click");
        Assert.Equal("demo_11", Sprite("demo_sprites"));
        // The last tap on the demo ends the tutorial: demo_flag is set and, after a second, the
        // game scene loads.
        s.Run("click demo_sprites", "wait 1");
        Assert.True(Game_manager.demo_flag);
        Assert.Equal("Game_Scene", SceneManager.GetActiveScene().name);
        // s.Log is searched so that an exception logged during the tutorial fails the test.
        Assert.DoesNotContain("Exception", s.Log);
    }

    [Fact]
    public void Job04_PlayAStage()
    {
        using Session s = new Session();
        s.OpenGame(false);
        Assert.Equal("#63A4FFFF", Colour("Background_Image"));
        Assert.NotNull(Find("Level_Start"));
        // The stage waits at Level_Start with time stopped at timeScale 0 until that panel is
        // clicked.
        Assert.Equal(0, Time.timeScale);
        s.Run("click Level_Start");
        Assert.Null(Find("Level_Start"));
        Assert.Equal(1, Time.timeScale);

        s.Run("drag BoundingBox_1 600 100", "drop BoundingBox_1");
        Assert.Equal(new Vector3(-200, -560, 0), Find("BoundingBox_1").transform.position);
        Assert.Equal("#00000000", Colour("DsplyBxPanel_1/0"));
        s.Place(1, -148.5f, -99.5f);
        Assert.Equal("#FFFFFFFF", Colour("DsplyBxPanel_1/0"));

        // PlaceAll finishes the stage: stage 2 unlocks and the coin count shows 600, that is the
        // 350 that Job16 finds as the starting wallet plus the 250 earned.
        s.PlaceAll();
        Assert.Equal(new List<int> { 1, 2 }, Game_manager.unlocked_stages[0]);
        Assert.Equal("600", Text("CoinsCount"));
        Assert.Equal("#ADADADFF", Colour("MainAbstrctPanel/0"));
        // The interstitial ad is shown when Animation_click is clicked; the result screen's earned
        // coins and stars are checked three seconds later.
        Assert.Contains("InterstitialAd YOUR_INTERSTITIAL_AD_UNIT_ID shown", s.Run("click Animation_click"));
        s.Run("wait 3");
        Assert.Equal("250", Text("earned_coins_text"));
        Assert.NotNull(Find("large_star"));
        Assert.NotNull(Find("small_Star_2"));

        // Proceeding loads stage 2, whose background is #8ED3FDFF.
        s.Run("click game_proceed_btn", "wait 1");
        Assert.Equal(2, Level_Manager.current_stage);
        Assert.Equal("#8ED3FDFF", Colour("Background_Image"));

        // After a restart, stage 1's results are read back: 5 stars, one play, 250 coins and a
        // time between 1 and 20 seconds.
        s.Restart();
        Assert.Equal(600, Game_manager.wallet);
        Assert.Equal(5f, Game_manager.stage_rating[0][0]);
        Assert.Equal(1, Game_manager.stage_count[0][0]);
        Assert.Equal(250, Game_manager.stage_coins[0][0]);
        Assert.InRange(Game_manager.stage_time[0][0], 1, 20);
        Assert.DoesNotContain("Exception", s.Log);
    }

    /// <summary>
    /// After 21 seconds in a stage one star shatters, the rating drops from 5 to 4 and star5 goes
    /// idle.
    /// </summary>
    [Fact]
    public void Job05_StarTimer()
    {
        using Session s = new Session();
        s.OpenGame();
        Assert.Contains("Animator star_Shatter SetTrigger Play", s.Run("wait 21"));
        Assert.Equal(4, Rating_Manager.earned_stars);
        Assert.Equal("rating_star_idle", Sprite("star5"));
        Assert.Equal("rating_star", Sprite("star4"));
        // quit leaves the stage unfinished; after the restart the pause screen shows 00:21, so the
        // stage's elapsed time was saved and resumed.
        s.Run("quit");

        s.Restart();
        s.OpenGame();
        s.Run("click Back");
        Assert.Equal("00:21", Text("elapsed_time"));
    }

    [Fact]
    public void Job06_Pause()
    {
        using Session s = new Session();
        // Seeds a last completed time of 75 seconds for stage 1, which is shown as 01:15 (1
        // minute, 15 seconds).
        Game_manager.stage_time.Add(new List<float> { 75 });
        s.OpenGame();
        // Pausing with Back sets timeScale to 0; proceed sets it back to 1 and closes the pause
        // screen.
        s.Run("wait 2", "click Back");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("00:02", Text("elapsed_time"));
        Assert.Equal("01:15", Text("last_completed_time"));
        Assert.Equal("Stage 1", Text("stage_nmbr"));
        Assert.Equal("Tutorial", Text("level_name"));
        s.Run("click game_proceed_btn");
        Assert.Equal(1, Time.timeScale);
        Assert.Null(Find("pause_complete_screen"));

        // replay reloads the game scene; a timeSinceLevelLoad under one second shows the scene was
        // loaded anew.
        s.Run("click BoundingBox_1", "click Back", "click replay_btn", "wait 1");
        Assert.Equal("Game_Scene", SceneManager.GetActiveScene().name);
        Assert.InRange(Time.timeSinceLevelLoad, 0, 1);
        Assert.Null(Find("pause_complete_screen"));
        s.Run("click Back", "click home_btn", "wait 1");
        Assert.Equal("Home_menu_scene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void Job07_Reset()
    {
        using Session s = new Session();
        s.OpenGame();
        s.Place(1, -148.5f, -99.5f);
        s.Place(2, -49.5f, 197.5f);
        // Clicks on the main panel one second apart leave the board as it is; two clicks in a row
        // send both boxes back to their starts and clear their panels.
        s.Run("wait 1", "click MainAbstrctPanel", "wait 1", "click MainAbstrctPanel");
        Assert.Equal(new Vector3(-148.5f, -99.5f, 0), Find("BoundingBox_1").transform.position);
        s.Run("click MainAbstrctPanel", "click MainAbstrctPanel");
        Assert.Equal(new Vector3(-200, -560, 0), Find("BoundingBox_1").transform.position);
        Assert.Equal(new Vector3(0, -560, 0), Find("BoundingBox_2").transform.position);
        Assert.Equal("#00000000", Colour("DsplyBxPanel_1/0"));
        Assert.Equal("#00000000", Colour("DsplyBxPanel_2/0"));
    }

    /// <summary>
    /// Hints in a stage cost 50, 100 and 200 coins in turn: from the 350 start the wallet reads
    /// 300, then 200, then 0, and a fourth hint with no coins offers watch_ad.
    /// </summary>
    [Fact]
    public void Job08_Hints()
    {
        using Session s = new Session();
        s.OpenGame();
        Assert.Contains("AudioSource Hint plays hint", s.Run("click Hint"));
        Assert.Equal("300", Text("CoinsCount"));
        // Either Hint_2 or Hint_3 may be the marker shown, so the test takes whichever one exists.
        GameObject marker = Find("Hint_2") ?? Find("Hint_3");
        Assert.Equal("hint_3x", marker.GetComponent<SpriteRenderer>().sprite.name);
        s.Run("click Hint");
        Assert.Equal(200, Game_manager.wallet);
        s.Run("click Hint");
        Assert.Equal(0, Game_manager.wallet);
        Assert.Null(Find("watch_ad"));
        s.Run("click Hint");
        Assert.NotNull(Find("watch_ad"));

        // The spent wallet of 0 is still 0 after the restart.
        s.Restart();
        Assert.Equal(0, Game_manager.wallet);
        Game_manager.wallet = 5000;
        s.OpenGame();
        // With 5000 coins, nine hints are bought as three rounds of 50 + 100 + 200 = 350, leaving
        // 3950; the tenth shows all_hints_taken and costs nothing.
        for (int hint = 0; hint < 9; hint++) s.Run("click Hint");
        Assert.Equal(5000 - 3 * 350, Game_manager.wallet);
        Assert.Null(Find("all_hints_taken"));
        s.Run("click Hint");
        Assert.NotNull(Find("all_hints_taken"));
        Assert.Equal(3950, Game_manager.wallet);
    }

    [Fact]
    public void Job09_RewardedAd()
    {
        using Session s = new Session();
        Game_manager.wallet = 0;
        // MobileAds.Offline makes the rewarded video fail to load, which shows network_error and
        // pays nothing.
        MobileAds.Offline = true;
        s.OpenGame();
        s.Run("click Hint");
        Assert.Contains("RewardBasedVideoAd YOUR_REWARDED_VIDEO_AD_UNIT_ID failed to load", s.Run("click watch_ad/watch_ad"));
        Assert.NotNull(Find("network_error"));
        Assert.Equal(0, Game_manager.wallet);

        MobileAds.Offline = false;
        s.Run("click network_error/ok", "click Hint");
        // Back online, the first watch_ad click loads the video and the next one shows it, paying
        // 50 coins.
        Assert.Contains("RewardBasedVideoAd YOUR_REWARDED_VIDEO_AD_UNIT_ID loaded", s.Run("click watch_ad/watch_ad"));
        s.Run("click network_error/ok", "click Hint");
        Assert.Contains("RewardBasedVideoAd YOUR_REWARDED_VIDEO_AD_UNIT_ID shown", s.Run("click watch_ad/watch_ad"));
        Assert.Equal(50, Game_manager.wallet);
        Assert.Equal("50", Text("CoinsCount"));
    }

    [Fact]
    public void Job10_LevelAndStagePickers()
    {
        using Session s = new Session();
        // Seeds stage 2 as unlocked, with ratings of 4 and 2 for stages 1 and 2.
        Game_manager.unlocked_stages[0].Add(2);
        Game_manager.stage_rating.Add(new List<float> { 4, 2 });
        s.Run("click round_button_stages");
        // With stages 1 and 2 unlocked, level 0's counter reads 2/5; level 1 is locked and ignores
        // clicks.
        Assert.Equal("2/5", Text("level_thumbnail_container/0/count"));
        Assert.NotNull(Find("level_thumbnail_container/1/lock"));
        Assert.Contains("takes no pointer events", s.Run("click level_thumbnail_container/1"));
        Assert.False(Find("Disbaled").GetComponent<Image>().raycastTarget);

        s.Run("click level_thumbnail_container/0");
        Assert.Null(Find("level_screen"));
        Assert.Equal("Tutorial", Text("level_title"));
        Assert.Equal("Thumbnails/Tutorial_1", Find("thumbnail_container/0/thumbnail").GetComponent<Image>().sprite.name);
        // Stars are numbered from 0, so stage 1's rating of 4 shows star_0 to star_3 and no
        // star_4.
        Assert.NotNull(Find("thumbnail_container/0/stars/star_3"));
        Assert.Null(Find("thumbnail_container/0/stars/star_4"));
        // Only stages 1 and 2 are unlocked, so the third thumbnail shows the locked image and
        // ignores clicks.
        Assert.Equal("Thumbnails/thumbnail_locked", Find("thumbnail_container/2/thumbnail").GetComponent<Image>().sprite.name);
        Assert.Contains("takes no pointer events", s.Run("click thumbnail_container/2"));
        // The level shows 3 active stars, matching the mean of the ratings, (4 + 2) / 2.
        Assert.Equal(3, Find("level_rating_stars").transform.Cast<Transform>().Count(t => t.gameObject.activeSelf));

        // The next level's title is expected with a leading space, and none of its thumbnails take
        // clicks.
        s.Run("click swipe_arrow_next");
        Assert.Equal(" Mildmeadows", Text("level_title"));
        Assert.All(Find("thumbnail_container").transform.Cast<Transform>(), t => Assert.False(t.GetComponent<Text>().raycastTarget));
        s.Run("click swipe_arrow_previous");
        Assert.Equal("Tutorial", Text("level_title"));

        // Closing the stages screen returns to the level screen; closing that one leaves the home
        // menu.
        s.Run("click stages_screen/close");
        Assert.NotNull(Find("level_screen"));
        s.Run("click level_screen/close");
        Assert.Null(Find("level_screen"));
        // Picking the second thumbnail starts stage 2 with its own background.
        s.Run("click round_button_stages", "click level_thumbnail_container/0", "click thumbnail_container/1", "wait 1");
        Assert.Equal("Game_Scene", SceneManager.GetActiveScene().name);
        Assert.Equal(2, Level_Manager.current_stage);
        Assert.Equal("#8ED3FDFF", Colour("Background_Image"));
    }

    [Fact]
    public void Job11_Statistics()
    {
        using Session s = new Session();
        Game_manager.wallet = 1234;
        Game_manager.unlocked_stages[0].AddRange(new[] { 2, 3 });
        Game_manager.stage_coins.Add(new List<int> { 250, 100 });
        Game_manager.sum_stage_time.Add(new List<float> { 3725, 45 });
        Game_manager.stage_count.Add(new List<int> { 2, 1 });
        Game_manager.stage_rating.Add(new List<float> { 5, 4 });
        s.OpenGame();
        // Statistics are opened from the pause screen, for level 0.
        s.Run("click Back", "click stats_btn", "click level_thumbnail_container/0");
        Assert.Equal("Tutorial", Text("level_text"));
        Assert.Equal("1234", Text("coins_text"));
        Assert.Equal("star_statusbar_active", Sprite("star_statusbar/star_3"));
        Assert.Equal("star_statusbar_idle", Sprite("star_statusbar/star_4"));
        // A total time of 3725 seconds is shown as 01:02:05, that is one hour, two minutes and
        // five seconds; the columns are stage, time, plays and coins.
        Assert.Equal(new[] { "1", "01:02:05", "2", "250" }, new[] { "stage", "time", "plays", "coins" }.Select(c => Text("row_container/0/" + c)));
        Assert.Equal(new[] { "2", "00:00:45", "1", "100" }, new[] { "stage", "time", "plays", "coins" }.Select(c => Text("row_container/1/" + c)));
        Assert.NotNull(Find("row_container/1/stars/star_3"));
        Assert.Null(Find("row_container/1/stars/star_4"));
        // Stage 3 is unlocked but has no recorded results, and no third row is expected.
        Assert.Null(Find("row_container/2"));
    }

    [Fact]
    public void Job12_Settings()
    {
        using Session s = new Session();
        s.Run("click round_button_settings");
        // bar_9 is shown at first; one step down saves 8 and gives a main volume of -10.
        Assert.NotNull(Find("volume_level/bar_9"));
        s.Run("click volume_down");
        Assert.Null(Find("volume_level/bar_9"));
        Assert.Equal(8, PlayerPrefs.GetInt("Volume"));
        Assert.Equal(-10, MainVolume());
        // Sound off saves 0 and gives -70; turning it on again restores the earlier 8.
        s.Run("click sound_toggle");
        Assert.Null(Find("volume_level/bar_0"));
        Assert.Equal(0, PlayerPrefs.GetInt("Volume"));
        Assert.Equal(-70, MainVolume());
        s.Run("click sound_toggle");
        Assert.NotNull(Find("volume_level/bar_8"));
        Assert.Equal(8, PlayerPrefs.GetInt("Volume"));
        Assert.Contains("Handheld.Vibrate", s.Run("click vibration_toggle"));
        s.Run("click notification_toggle");
        Assert.Contains("Application.OpenURL market://details?id=com.example.PickSimilar", s.Run("click update"));
        Assert.Contains("Application.OpenURL market://details?id=com.example.PickSimilar", s.Run("click rate_us"));
        // Each of these three options only shows the available-soon popup, which its ok button
        // closes.
        foreach (string soon in new[] { "ad_free", "lite", "more" })
        {
            s.Run("click " + soon);
            Assert.NotNull(Find("avaiable_soon"));
            s.Run("click avaiable_soon/ok");
        }
        s.Run("click cross");
        Assert.Null(Find("settings_screen"));

        // After a restart, the settings screen shows the saved toggles and volume.
        s.Restart();
        s.Run("click round_button_settings");
        Assert.Equal("toggle_off", Sprite("vibration_toggle"));
        Assert.Equal("toggle_off", Sprite("notification_toggle"));
        Assert.Equal("toggle_on", Sprite("sound_toggle"));
        Assert.NotNull(Find("volume_level/bar_8"));
        Assert.Null(Find("volume_level/bar_9"));
        s.Run("click cross");
        s.OpenGame();
        // Settings opened from the pause screen hide it; closing settings brings it back.
        s.Run("click Back", "click settings_btn");
        Assert.Null(Find("pause_complete_screen"));
        s.Run("click cross");
        Assert.NotNull(Find("pause_complete_screen"));
    }

    [Fact]
    public void Job13_Help()
    {
        using Session s = new Session();
        s.Run("click round_button_help");
        Assert.NotNull(Find("help_screen"));
        // While pressed, the demo button shows its _on sprite and hides its label.
        s.Run("press demo_btn");
        Assert.Equal("X_large_btn_on", Sprite("demo_btn/button"));
        Assert.Null(Find("demo_btn/label"));
        s.Run("release demo_btn");
        Assert.Equal("X_large_btn", Sprite("demo_btn/button"));
        Assert.NotNull(Find("demo_btn/label"));
        // The demo button starts the tutorial scene.
        s.Run("click demo_btn", "wait 1");
        Assert.Equal("Demo_Scene", SceneManager.GetActiveScene().name);

        s.Restart();
        s.OpenGame();
        // Help opened from the pause screen hides it; closing help brings it back.
        s.Run("click Back", "click help_btn");
        Assert.NotNull(Find("help_screen"));
        Assert.Null(Find("pause_complete_screen"));
        s.Run("click help_screen/close");
        Assert.Null(Find("help_screen"));
        Assert.NotNull(Find("pause_complete_screen"));
    }

    [Fact]
    public void Job14_Share()
    {
        using Session s = new Session();
        s.OpenGame();
        // Sharing is checked through the Android calls it logs: the subject and text extras, a
        // chooser titled Share Via, and starting the chooser from the current activity.
        string log = s.Run("click Back", "click Share_btn");
        Assert.Contains("android.content.Intent.putExtra(EXTRA_SUBJECT, PickSimilar)", log);
        Assert.Contains("android.content.Intent.putExtra(EXTRA_TEXT, https://play.google.com/store/apps/details?id=com.example.picksimilar)", log);
        Assert.Contains("android.content.Intent.createChooser(android.content.Intent, Share Via)", log);
        Assert.Contains("com.unity3d.player.UnityPlayer.currentActivity.startActivity(android.content.Intent.createChooser)", log);
    }

    [Fact]
    public void Job15_SelectLevel()
    {
        using Session s = new Session();
        s.Run("click select_level_btn");
        Assert.NotNull(Find("stages_mid_screen"));
        // The newbie button plays the solid sound and shows its _On sprite without a label while
        // pressed.
        Assert.Contains("AudioSource stages_mid_screen plays button_solid", s.Run("press newbie_btn"));
        Assert.Equal("ovel_button_xlarge_On", Sprite("newbie_btn"));
        Assert.Null(Find("newbie_btn/label"));
        s.Run("release newbie_btn");
        Assert.Equal("ovel_button_xlarge", Sprite("newbie_btn"));
        // Senior_btn opens nothing: the mid screen stays open and no stages screen appears.
        s.Run("click Senior_btn");
        Assert.NotNull(Find("stages_mid_screen"));
        Assert.Null(Find("stages_screen"));

        // Talented_btn opens the second level, whose thumbnails all ignore clicks, and newbie_btn
        // opens the tutorial level with its five stages.
        s.Run("click Talented_btn");
        Assert.Null(Find("stages_mid_screen"));
        Assert.Equal(" Mildmeadows", Text("level_title"));
        Assert.All(Find("thumbnail_container").transform.Cast<Transform>(), t => Assert.False(t.GetComponent<Text>().raycastTarget));
        s.Run("click stages_screen/close", "click select_level_btn", "click newbie_btn");
        Assert.Equal("Tutorial", Text("level_title"));
        Assert.Equal(5, Find("thumbnail_container").transform.childCount);
        Assert.Equal("Thumbnails/Tutorial_1", Find("thumbnail_container/0/thumbnail").GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void Job16_SaveAndLoad()
    {
        using Session s = new Session();
        // Every saved field gets a distinct value before save_GameData, so the restart must read
        // each one back.
        Game_manager.wallet = 777;
        Game_manager.demo_flag = true;
        Game_manager.stage_number = 3;
        Game_manager.unlocked_stages[0].AddRange(new[] { 2, 3 });
        Game_manager.stage_rating.Add(new List<float> { 5, 4 });
        Game_manager.stage_time.Add(new List<float> { 12, 40 });
        Game_manager.sum_stage_time.Add(new List<float> { 12, 80 });
        Game_manager.stage_elapsed_time.Add(new List<float> { 0, 0, 7 });
        Game_manager.stage_count.Add(new List<int> { 1, 2 });
        Game_manager.stage_coins.Add(new List<int> { 250, 100 });
        Game_manager.save_GameData();
        s.Restart();
        Assert.Equal(777, Game_manager.wallet);
        Assert.True(Game_manager.demo_flag);
        // level_number is not set here and reads 1 after loading.
        Assert.Equal((1, 3), (Game_manager.level_number, Game_manager.stage_number));
        Assert.Equal(new[] { 1, 2, 3 }, Game_manager.unlocked_stages[0]);
        Assert.Equal(new[] { 5f, 4f }, Game_manager.stage_rating[0]);
        Assert.Equal(new[] { 12f, 40f }, Game_manager.stage_time[0]);
        Assert.Equal(new[] { 12f, 80f }, Game_manager.sum_stage_time[0]);
        Assert.Equal(new[] { 0f, 0f, 7f }, Game_manager.stage_elapsed_time[0]);
        Assert.Equal(new[] { 1, 2 }, Game_manager.stage_count[0]);
        Assert.Equal(new[] { 250, 100 }, Game_manager.stage_coins[0]);
        // The home background follows the saved stage 3.
        Assert.Equal("#A2EEA2FF", Colour("background_solid_color"));

        // Overwrites the save file in the session folder with a list of strings instead of the
        // game's data; after the restart the game starts fresh with 350 coins, no demo flag and
        // only stage 1.
        using (FileStream fs = File.Create(Path.Combine(s.Folder, "app_data.gd")))
        {
            new BinaryFormatter().Serialize(fs, new List<string> { "wallet" });
        }
        s.Restart();
        Assert.Equal(350, Game_manager.wallet);
        Assert.False(Game_manager.demo_flag);
        Assert.Equal(new[] { 1 }, Game_manager.unlocked_stages[0]);
    }

    [Fact]
    public void Job17_AnimationEvents()
    {
        using Session s = new Session();
        s.OpenGame();
        s.PlaceAll();
        s.Run("click Animation_click");
        // Animation events are sent with event commands; each star event plays its own clip.
        Assert.Contains("AudioSource large_star plays large_star", s.Run("event large_star Large_star"));
        Assert.Contains("AudioSource medium_Star_1 plays medium_star_1", s.Run("event medium_Star_1 Medium_Star_1"));
        Assert.Contains("AudioSource medium_Star_2 plays medium_star_2", s.Run("event medium_Star_2 Medium_Star_2"));
        Assert.Contains("AudioSource small_Star_1 plays small_star_1", s.Run("event small_Star_1 Small_Star_1"));
        Assert.Contains("AudioSource small_Star_2 plays small_star_2", s.Run("event small_Star_2 Small_Star_2"));
        // Anim_On_Complete with BB2_centre places the completion animation at (-49.5, 149.5);
        // Disable then removes it.
        s.Run("event Animation_Manager Anim_On_Complete BB2_centre");
        Assert.Equal(new Vector3(-49.5f, 149.5f, 0), Find("on_complete_BB2_Anim").transform.position);
        s.Run("event Animation_Manager Disable BB2_centre");
        Assert.Null(Find("on_complete_BB2_Anim"));
        Assert.Contains("AudioSource Animation_Manager plays complete", s.Run("event Animation_Manager Play_Audio"));
    }
}
