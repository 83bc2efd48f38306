/*
 * Rates the current stage by its accumulated play time and shows the rating as five stars that
 * drop one at a time. Start restores or creates the stage's saved elapsed time, draws the stars to
 * match, and starts a coroutine. The coroutine sleeps until the next time limit and then calls
 * eval_stars, which adds the time since its last call, drops a star if needed and saves everything
 * through Game_manager. earned_stars and earned_coins are static, so they can be read without a
 * reference to this component. The coin payout, averages and hint cost helpers do not touch the
 * timer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class Rating_Manager : MonoBehaviour
{

    public GameObject Level_start_screen;
    public GameObject star1,star2,star3,star4,star5,star_Shatter;
    public Sprite rating_Star_idle,rating_Star; 
    public static int earned_stars,earned_coins;
    /// <summary>
    /// coins_0strs has no initializer, so zero stars pays 0.
    /// </summary>
    int coins_5strs = 250, coins_4strs = 100, coins_3strs = 75, coins_2strs = 50, coins_1strs = 25,coins_0strs;
    float Time_passed; 
    /// <summary>
    /// Upper time limits in seconds for each star count: up to 20 gives 5 stars, up to 60 gives 4,
    /// and so on, while above 300 gives 0.
    /// </summary>
    public static float five = 20,four=60,three=120,two = 200,one=300;
    /// <summary>
    /// recorded_time is timeSinceLevelLoad at the last evaluation; Save_time is the save interval
    /// once no stars remain.
    /// </summary>
    float recorded_time,Save_time = 40,wait;
    public int hint_count = 0;
    public int minHintCost = 50;
    public int total_hints = 9;


    public GameObject pass_time_text,realtime_text;
    // Start is called before the first frame update
    void Start()
    {
        earned_coins = 0;
        minHintCost = 50;
        total_hints = 9;

        hint_count = 0;

        // Adds one list for a level reached for the first time, and only then shows the level
        // start screen.
        if (Game_manager.stage_elapsed_time.Count < Level_Manager.current_level)
        {
            Game_manager.stage_elapsed_time.Add(new List<float>());
            {
                    //Load dialogue box for level info
                    Instantiate(Level_start_screen);
            }
        }
        
       //if saved stage length of current level is less than stage No meaning new stage data is to be added
        if (Game_manager.stage_elapsed_time[Level_Manager.current_level-1].Count < Level_Manager.current_stage)
        {
            // A new stage starts its saved time at the current Time_passed, which is 0 here.
            Game_manager.stage_elapsed_time[Level_Manager.current_level-1].Add(Time_passed);
        }
       else //if not then stage data already exists and needs to be retrieved
        {
            // A replayed stage resumes from its saved time, so the rating keeps falling from where
            // it stopped.
            Time_passed = Game_manager.stage_elapsed_time[Level_Manager.current_level - 1][Level_Manager.current_stage-1];
        }

        pass_time_text.GetComponent<Text>().text = Time_passed.ToString();
        init_rating_stars();
        StartCoroutine(eval_coroutine());

    }

    public void eval_coins()
    {
        //check if the level has no stages added
        if (Game_manager.stage_coins.Count < Level_Manager.current_level)
        {
            // Only one level list is added per call.
            Game_manager.stage_coins.Add(new List<int>());

        }

        //if saved stage length of current level is less than stage No meaning new stage data is to be added
        if (Game_manager.stage_coins[Level_Manager.current_level - 1].Count < Level_Manager.current_stage)
        {
            // Coins are paid only when the stage's entry is first added. On a replay nothing is
            // added, and earned_coins keeps the 0 set in Start. The wallet change is not written
            // to disk here.
            switch (earned_stars)
            {
                case 5:
                    Game_manager.wallet += coins_5strs;
                    earned_coins = coins_5strs;
                    break;
                case 4:
                    Game_manager.wallet += coins_4strs;
                    earned_coins = coins_4strs;
                    break;
                case 3:
                    Game_manager.wallet += coins_3strs;
                    earned_coins = coins_3strs;
                    break;
                case 2:
                    Game_manager.wallet += coins_2strs;
                    earned_coins = coins_2strs;
                    break;
                case 1:
                    Game_manager.wallet += coins_1strs;
                    earned_coins = coins_1strs;
                    break;
                case 0:
                    Game_manager.wallet += coins_0strs;
                    earned_coins = coins_0strs;
                    break;
            }
            // The entry lands at index current_stage - 1 only when every earlier stage of the
            // level already has one.
            Game_manager.stage_coins[Level_Manager.current_level - 1].Add(earned_coins);

        }

    }
    public void init_rating_stars()
    {
        // Sets all five sprites directly, so the display matches a restored time without any
        // shatter effect.
        if (Time_passed >= 0 && Time_passed <= five)
        {

            earned_stars = 5;
            star1.GetComponent<SpriteRenderer>().sprite = rating_Star;
            star2.GetComponent<SpriteRenderer>().sprite = rating_Star;
            star3.GetComponent<SpriteRenderer>().sprite = rating_Star;
            star4.GetComponent<SpriteRenderer>().sprite = rating_Star;
            star5.GetComponent<SpriteRenderer>().sprite = rating_Star;
        }
        else if (Time_passed > five && Time_passed <= four)
        {

            earned_stars = 4;
            star1.GetComponent<SpriteRenderer>().sprite = rating_Star;
            star2.GetComponent<SpriteRenderer>().sprite = rating_Star;
            star3.GetComponent<SpriteRenderer>().sprite = rating_Star;
            star4.GetComponent<SpriteRenderer>().sprite = rating_Star;
            star5.GetComponent<SpriteRenderer>().sprite = rating_Star_idle;

        }
        else if (Time_passed > four && Time_passed <= three)
        {

            earned_stars = 3;
            star1.GetComponent<SpriteRenderer>().sprite = rating_Star;
            star2.GetComponent<SpriteRenderer>().sprite = rating_Star;
            star3.GetComponent<SpriteRenderer>().sprite = rating_Star;
            star4.GetComponent<SpriteRenderer>().sprite = rating_Star_idle;
            star5.GetComponent<SpriteRenderer>().sprite = rating_Star_idle;
        }
        else if (Time_passed > three && Time_passed <= two)
        {
            earned_stars = 2;
            star1.GetComponent<SpriteRenderer>().sprite = rating_Star;
            star2.GetComponent<SpriteRenderer>().sprite = rating_Star;
            star3.GetComponent<SpriteRenderer>().sprite = rating_Star_idle;
            star4.GetComponent<SpriteRenderer>().sprite = rating_Star_idle;
            star5.GetComponent<SpriteRenderer>().sprite = rating_Star_idle;
        }
        else if (Time_passed > two && Time_passed <= one)
        {

            earned_stars = 1;
            star1.GetComponent<SpriteRenderer>().sprite = rating_Star;
            star2.GetComponent<SpriteRenderer>().sprite = rating_Star_idle;
            star3.GetComponent<SpriteRenderer>().sprite = rating_Star_idle;
            star4.GetComponent<SpriteRenderer>().sprite = rating_Star_idle;
            star5.GetComponent<SpriteRenderer>().sprite = rating_Star_idle;
        }
        else if (Time_passed > one)
        {

            earned_stars = 0;
            star1.GetComponent<SpriteRenderer>().sprite = rating_Star_idle;
            star2.GetComponent<SpriteRenderer>().sprite = rating_Star_idle;
            star3.GetComponent<SpriteRenderer>().sprite = rating_Star_idle;
            star4.GetComponent<SpriteRenderer>().sprite = rating_Star_idle;
            star5.GetComponent<SpriteRenderer>().sprite = rating_Star_idle;
        }
    }

    public void eval_stars()
    {
        // Adds only the time since the previous evaluation, so a call at any moment does not count
        // time twice; the first call adds the whole time since the level loaded.
        Time_passed += Time.timeSinceLevelLoad - recorded_time;
        pass_time_text.GetComponent<Text>().text = Time_passed.ToString();
        recorded_time = Time.timeSinceLevelLoad;
        
        if (Time_passed >= 0 && Time_passed <= five)
        {

            earned_stars = 5;
        }
        else if (Time_passed > five && Time_passed <= four && earned_stars != 4)
        {

            // The earned_stars check keeps the shatter effect from replaying while the star count
            // is unchanged; each call darkens only one star slot.
            earned_stars = 4;
            star_Shatter.transform.position = star5.transform.position;
            star_Shatter.GetComponent<Animator>().SetTrigger("Play");
            star_Shatter.GetComponent<AudioSource>().Play();
            star5.GetComponent<SpriteRenderer>().sprite = rating_Star_idle;


        }
        else if (Time_passed > four && Time_passed <= three && earned_stars != 3)
        {

            earned_stars = 3;
            star_Shatter.transform.position = star4.transform.position;
            star_Shatter.GetComponent<Animator>().SetTrigger("Play");
            star_Shatter.GetComponent<AudioSource>().Play();
            star4.GetComponent<SpriteRenderer>().sprite = rating_Star_idle;
            
        }
        else if (Time_passed > three && Time_passed <= two && earned_stars != 2)
        {

            earned_stars = 2;
            star_Shatter.transform.position = star3.transform.position;
            star_Shatter.GetComponent<Animator>().SetTrigger("Play");
            star_Shatter.GetComponent<AudioSource>().Play();
            star3.GetComponent<SpriteRenderer>().sprite = rating_Star_idle;
        }
        else if (Time_passed > two && Time_passed <= one && earned_stars != 1)
        {

            earned_stars = 1;
            star_Shatter.transform.position = star2.transform.position;
            star_Shatter.GetComponent<Animator>().SetTrigger("Play");
            star_Shatter.GetComponent<AudioSource>().Play();
            star2.GetComponent<SpriteRenderer>().sprite = rating_Star_idle;
        }
        else if (Time_passed > one && earned_stars != 0)
        {

            earned_stars = 0;
            star_Shatter.transform.position = star1.transform.position;
            star_Shatter.GetComponent<Animator>().SetTrigger("Play");
            star_Shatter.GetComponent<AudioSource>().Play();
            star1.GetComponent<SpriteRenderer>().sprite = rating_Star_idle;

        }
        
        // Every evaluation writes the stage time and saves the whole game state.
        Game_manager.stage_elapsed_time[Level_Manager.current_level - 1][Level_Manager.current_stage - 1] = Time_passed;
        Game_manager.save_GameData();
    }
        
    IEnumerator eval_coroutine()
    {
        // Example: a restored time of 12 with 5 stars waits 8 seconds. eval_stars then moves the
        // time just past 20 and drops to 4 stars, so the next wait is about 40 seconds.
        while (earned_stars>0)
        {
            switch (earned_stars)
            {
                case 5:
                    wait = five - Time_passed;
                break;
                case 4:
                    wait = four - Time_passed;
                break;
                case 3:
                    wait = three - Time_passed;
                break;
                case 2:
                    wait = two - Time_passed;
                break;
                case 1:
                    wait = one - Time_passed;
                break;
            }
            yield return new WaitForSeconds(wait);
            eval_stars();
        }

        
        // Once no stars remain, the time is still recorded and saved every 40 seconds.
        while (earned_stars == 0)
        {
            wait = Save_time;
            yield return new WaitForSeconds(wait);
            eval_stars();
        }
    }

    void OnApplicationQuit()
    {
        // Records the time played up to quitting and saves it.
        eval_stars();
    }

    /// <summary>
    /// Here level_nmbr is a zero-based index, unlike current_level.
    /// </summary>
    public static int Avg_Rating(int level_nmbr)
    {
        int average = 0;
        try
        {
            for (int i = 0; i < Game_manager.stage_rating[level_nmbr].Count; i++)
            {
                // Each rating is truncated before summing; for example, 4.6 and 3.2 give (4 + 3) /
                // 2 = 3 with integer division.
                average += (int)Game_manager.stage_rating[level_nmbr][i];
            }
            average = average / Game_manager.stage_rating[level_nmbr].Count;
        }
        catch (Exception)
        {
            // An empty level list (division by zero) or a missing level index ends up here and
            // gives 0.
            average = 0;
            
        }
        
        return average;
    }

    /// <summary>
    /// Updates a running mean: a previous 4.0 over count 3 with current 1 gives (8 + 1) / 3 = 3. A
    /// count of 1 returns the current rating, and a count of 0 divides by zero in floating point
    /// instead of throwing.
    /// </summary>
    public static float Stage_Avg_rating(float previous_rating,int current_rating,int count)
    {
        float rating_sum = previous_rating * (count - 1);
        rating_sum += current_rating;
        return rating_sum / count;
    }

    public void Hint_Cost(int hint_nmbr)
    {
        // The cost repeats every three hints: 50, 100 and 200 for the first, second and third of
        // each group. Numbers outside 1 to 9 leave the cost unchanged.
        if(hint_nmbr == 1 || hint_nmbr == 4 || hint_nmbr == 7)
        {
            minHintCost=50;
        }
        else if(hint_nmbr == 2 || hint_nmbr == 5 || hint_nmbr == 8)
        {
            minHintCost=100;
        }
        else if(hint_nmbr == 3 || hint_nmbr == 6 || hint_nmbr == 9)
        {
            minHintCost=200;
        }
    }
}
