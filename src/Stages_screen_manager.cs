/*
 * Fills a stage-select screen for one level. OnEnable and Select_level both redraw through
 * Show_stages, which clears the thumbnail container and builds one prefab per stage listed in
 * get_stages_info. Each stage is marked open or locked from Game_manager's unlocked lists and
 * per-stage ratings. The level shown is kept in the static level_to_show, a 1-based number that
 * every per-level list lookup turns into an index by subtracting one. Because the field is static,
 * the screen reopens on the last level viewed, and while it is still 0 it falls back to
 * Level_Manager.current_level.
 */
using UnityEngine;
using UnityEngine.UI;

public class Stages_screen_manager : MonoBehaviour
{
    public static int level_to_show = 0;
    /// <summary>
    /// close reactivates this only when level_screen is null.
    /// </summary>
    public GameObject pasue_complete_screen;
    public GameObject level_screen;
    public GameObject loading_screen;
    public GameObject level_rating_stars;
    public GameObject level_title;
    public GameObject stages_prefab;
    public GameObject thumbnail_container;

    /// <summary>
    /// Runs each time the screen becomes active, so the stage list reflects the latest unlocks and
    /// ratings.
    /// </summary>
    void OnEnable()
    {
        Show_stages();
    }

    void Show_stages()
    {
        // Old thumbnails are cleared before new ones are added, or both sets stay in the
        // container.
        foreach (Transform child in thumbnail_container.transform)
        {
            Destroy(child.gameObject);
        }
        // Covers the first open, when level_to_show is still 0; any value from 1 upward is kept as
        // it is.
        if (level_to_show < 1)
        {
            level_to_show = Level_Manager.current_level;
        }
        // Sets the level's average-rating row before the stage thumbnails are built.
        init_avg_rating();
        level_title.GetComponent<Text>().text = get_stages_info.level_name[level_to_show - 1];

        GameObject stage;

        // The stage count comes from this level's stages_Info entry, so a level with 5 entries
        // gets 5 thumbnails.
        for (int i = 0; i < get_stages_info.stages_Info[level_to_show - 1].Count; i++)
        {

            stage = Instantiate(stages_prefab, thumbnail_container.transform);
            // The object is named with the 0-based index, while the label in child 1 shows the
            // 1-based stage number; for example, name "0" carries label "1".
            stage.name = i.ToString();
            stage.transform.GetChild(1).GetComponent<Text>().text = (i + 1).ToString();
            // A stage is unlocked while its index is below this level's unlocked count; e.g. 3
            // unlocked shows stages 0 to 2 open. A level with no entry yet shows all locked.
            if (Game_manager.unlocked_stages.Count >= level_to_show && i < Game_manager.unlocked_stages[level_to_show - 1].Count && Game_manager.unlocked_stages[level_to_show - 1].Count > 0)
            {
                // Open stages accept taps through raycastTarget on their Text component, and
                // locked ones below have it turned off so taps pass through.
                stage.GetComponent<Text>().raycastTarget = true;
                // Open thumbnails load Thumbnails/<level name>_<stage number> from Resources; for
                // example, stage index 2 of a level named L loads "Thumbnails/L_3".
                stage.transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Thumbnails/" + get_stages_info.level_name[level_to_show - 1] + "_" + (i + 1));
                // Stars are drawn only when the rating list has an entry for this level that
                // reaches index i; otherwise the stars keep the state they have in the prefab.
                if (Game_manager.stage_rating.Count > 0 && Game_manager.stage_rating.Count >= level_to_show && i < Game_manager.stage_rating[level_to_show - 1].Count)
                {
                    // The stored rating is cast to int, and for a fractional value the cast
                    // truncates, so 2.7 lights 2 stars.
                    int score = (int)Game_manager.stage_rating[level_to_show - 1][i];
                    for (int star = 0; star < score; star++)
                    {
                        // Child 3 holds the star images in order, and stars 0 to score-1 are
                        // switched on, so score must not exceed that child count.
                        stage.transform.GetChild(3).GetChild(star).gameObject.SetActive(true);
                    }
                }
            }
            else
            {
                stage.GetComponent<Text>().raycastTarget = false;
                // Every locked stage shares the single "thumbnail_locked" sprite instead of a
                // per-stage image.
                stage.transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Thumbnails/" + "thumbnail_locked");
            }
        }
    }

    /// <summary>
    /// Takes the pressed arrow's name. "next" moves up only while below Level_Manager.total_levels,
    /// and "previous" moves down only while above 1, so with 3 levels the number stays within 1 to
    /// 3. Any other name changes nothing but still triggers a redraw.
    /// </summary>
    public void Select_level(string swipe)
    {
        switch (swipe)
        {
            case "swipe_arrow_next":
                if (level_to_show > 0 && level_to_show < Level_Manager.total_levels)
                {
                    level_to_show++;
                }
                break;
            case "swipe_arrow_previous":
                if (level_to_show > 1 && level_to_show <= Level_Manager.total_levels)
                {
                    level_to_show--;
                }
                break;
            default: break;
        }

        Show_stages();
    }

    /// <summary>
    /// Centers the first N star children for an average of N, spacing them 35 apart around x = 0.
    /// Each position is (k - (N-1)/2) * 35, so N = 4 gives -52.5, -17.5, 17.5 and 52.5. Stars
    /// beyond N are hidden, and a value outside 0 to 5 leaves every star as it was.
    /// </summary>
    void init_avg_rating()
    {
        // The average is requested with the 0-based level index.
        switch (Rating_Manager.Avg_Rating(level_to_show - 1))
        {
            case 5:
                level_rating_stars.transform.GetChild(0).transform.localPosition = new Vector3(-70, 0, 0);
                level_rating_stars.transform.GetChild(0).gameObject.SetActive(true);
                level_rating_stars.transform.GetChild(1).transform.localPosition = new Vector3(-35, 0, 0);
                level_rating_stars.transform.GetChild(1).gameObject.SetActive(true);
                level_rating_stars.transform.GetChild(2).transform.localPosition = new Vector3(0, 0, 0);
                level_rating_stars.transform.GetChild(2).gameObject.SetActive(true);
                level_rating_stars.transform.GetChild(3).transform.localPosition = new Vector3(35, 0, 0);
                level_rating_stars.transform.GetChild(3).gameObject.SetActive(true);
                level_rating_stars.transform.GetChild(4).transform.localPosition = new Vector3(70, 0, 0);
                level_rating_stars.transform.GetChild(4).gameObject.SetActive(true);
                break;
            case 4:
                level_rating_stars.transform.GetChild(0).transform.localPosition = new Vector3(-52.5f, 0, 0);
                level_rating_stars.transform.GetChild(0).gameObject.SetActive(true);
                level_rating_stars.transform.GetChild(1).transform.localPosition = new Vector3(-17.5f, 0, 0);
                level_rating_stars.transform.GetChild(1).gameObject.SetActive(true);
                level_rating_stars.transform.GetChild(2).transform.localPosition = new Vector3(17.5f, 0, 0);
                level_rating_stars.transform.GetChild(2).gameObject.SetActive(true);
                level_rating_stars.transform.GetChild(3).transform.localPosition = new Vector3(52.5f, 0, 0);
                level_rating_stars.transform.GetChild(3).gameObject.SetActive(true);
                level_rating_stars.transform.GetChild(4).gameObject.SetActive(false);
                break;
            case 3:
                level_rating_stars.transform.GetChild(0).transform.localPosition = new Vector3(-35, 0, 0);
                level_rating_stars.transform.GetChild(0).gameObject.SetActive(true);
                level_rating_stars.transform.GetChild(1).transform.localPosition = new Vector3(0, 0, 0);
                level_rating_stars.transform.GetChild(1).gameObject.SetActive(true);
                level_rating_stars.transform.GetChild(2).transform.localPosition = new Vector3(35, 0, 0);
                level_rating_stars.transform.GetChild(2).gameObject.SetActive(true);
                level_rating_stars.transform.GetChild(3).gameObject.SetActive(false);
                level_rating_stars.transform.GetChild(4).gameObject.SetActive(false);
                break;
            case 2:
                level_rating_stars.transform.GetChild(0).transform.localPosition = new Vector3(-17.5f, 0, 0);
                level_rating_stars.transform.GetChild(0).gameObject.SetActive(true);
                level_rating_stars.transform.GetChild(1).transform.localPosition = new Vector3(17.5f, 0, 0);
                level_rating_stars.transform.GetChild(1).gameObject.SetActive(true);
                level_rating_stars.transform.GetChild(2).gameObject.SetActive(false);
                level_rating_stars.transform.GetChild(3).gameObject.SetActive(false);
                level_rating_stars.transform.GetChild(4).gameObject.SetActive(false);
                break;
            case 1:
                level_rating_stars.transform.GetChild(0).transform.localPosition = new Vector3(0, 0, 0);
                level_rating_stars.transform.GetChild(0).gameObject.SetActive(true);
                level_rating_stars.transform.GetChild(1).gameObject.SetActive(false);
                level_rating_stars.transform.GetChild(2).gameObject.SetActive(false);
                level_rating_stars.transform.GetChild(3).gameObject.SetActive(false);
                level_rating_stars.transform.GetChild(4).gameObject.SetActive(false);
                break;
            // With an average of 0 every star is hidden and the row shows empty.
            case 0:
                level_rating_stars.transform.GetChild(0).gameObject.SetActive(false);
                level_rating_stars.transform.GetChild(1).gameObject.SetActive(false);
                level_rating_stars.transform.GetChild(2).gameObject.SetActive(false);
                level_rating_stars.transform.GetChild(3).gameObject.SetActive(false);
                level_rating_stars.transform.GetChild(4).gameObject.SetActive(false);
                break;
            default: break;
        }
    }

    /// <summary>
    /// Returns to level_screen when it is assigned, otherwise to pasue_complete_screen, then
    /// removes this stages screen.
    /// </summary>
    public void close()
    {
        if (level_screen != null)
        {
            level_screen.SetActive(true);
        }
        else
        {
            pasue_complete_screen.SetActive(true);
        }
        Destroy(this.gameObject);
    }
}
