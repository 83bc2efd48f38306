/*
 * Fills the stats screen for the level chosen in Stages_screen_manager.level_to_show each time the
 * screen is enabled. It shows the level name and wallet, lights stars from the average rating,
 * then creates one row per stage from Game_manager's per-level lists. When the screen is disabled
 * its rows are destroyed, so showing it again does not stack duplicate rows.
 */
using UnityEngine;
using UnityEngine.UI;


public class stats_screen_manager : MonoBehaviour
{
    public GameObject level_screen;
    public GameObject stats_screen;
    public GameObject star_statusbar;
    public GameObject stats_row_prefab;
    public GameObject row_container;
    public Sprite star_statusbar_idle;
    public Sprite star_statusbar_active;

    public Text coins_text;
    public Text level_text;



    void OnEnable()
    {
        // Runs on every activation, so the displayed data is rebuilt from the current static
        // values each time.
        Show_stats();
    }

    void OnDisable()
    {
        // Removes the rows made by Show_stats.
        foreach (Transform t in row_container.transform)
        {
            Destroy(t.gameObject);
        }

    }

    void Show_stats()
    {

        //If an unccecpted level index, set to default [current level in progress]
        if(Stages_screen_manager.level_to_show < 1)
            Stages_screen_manager.level_to_show = Level_Manager.current_level;

        // level_to_show is 1-based and the lists are 0-based: level 2 reads index 1.
        level_text.text = get_stages_info.level_name[Stages_screen_manager.level_to_show - 1];
        coins_text.text = Game_manager.wallet.ToString();

        var average_rating = Rating_Manager.Avg_Rating(Stages_screen_manager.level_to_show -1);
        // Five stars. Star i is active when i is below the average, so a fractional average such
        // as 3.2 lights stars 0 to 3, which is four stars.
        for (int i = 0; i < 5; i++)
        {
            if (i < average_rating)
                star_statusbar.transform.GetChild(i).gameObject.GetComponent<SpriteRenderer>().sprite = star_statusbar_active;
            else
                star_statusbar.transform.GetChild(i).gameObject.GetComponent<SpriteRenderer>().sprite = star_statusbar_idle;
        }


        // Guards the list lookups below; with no coin data at all, no rows are created.
        if (Game_manager.stage_coins.Count > 0 && Game_manager.stage_rating.Count >= Stages_screen_manager.level_to_show)
        {


            // One row per stage that has a coin entry for this level.
            for (int i = 0; i < Game_manager.stage_coins[Stages_screen_manager.level_to_show - 1].Count; i++)
            {
                GameObject temp = Instantiate(stats_row_prefab, row_container.transform);
                temp.name = i.ToString();
                temp.transform.GetChild(0).GetComponent<Text>().text = (i + 1).ToString();
                // Total seconds shown as hh:mm:ss, for example 3725 seconds as 01:02:05.
                System.TimeSpan t = System.TimeSpan.FromSeconds(Game_manager.sum_stage_time[Stages_screen_manager.level_to_show - 1][i]);
                temp.transform.GetChild(1).GetComponent<Text>().text = string.Format("{0:D2}:{1:D2}:{2:D2}",
                                t.Hours, t.Minutes, t.Seconds);
                temp.transform.GetChild(2).GetComponent<Text>().text = Game_manager.stage_count[Stages_screen_manager.level_to_show - 1][i].ToString();
                temp.transform.GetChild(3).GetComponent<Text>().text = Game_manager.stage_coins[Stages_screen_manager.level_to_show - 1][i].ToString();
                // The ratings list can be shorter than the coins list; rows past its end show no
                // stars.
                if (i < Game_manager.stage_rating[Stages_screen_manager.level_to_show - 1].Count)
                {
                    // The cast truncates, so a rating of 2.7 lights two stars. The star container
                    // needs at least that many children.
                    int rating_val = (int)Game_manager.stage_rating[Stages_screen_manager.level_to_show - 1][i];
                    for (int k = 0; k < rating_val; k++)
                    {
                        temp.transform.GetChild(4).transform.GetChild(k).gameObject.SetActive(true);

                    }
                }


            }
        }

    }

    public void close()
    {
        // The level screen is turned back on before the stats screen object is destroyed.
        level_screen.SetActive(true);
        Destroy(stats_screen);
    }




}
