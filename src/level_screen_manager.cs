/*
 * Builds the level-select grid on enable and destroys it on disable, so reopening never duplicates
 * thumbnails. Each level tile gets references to the stages, levels and stats screens for its
 * event handler, then shows either an unlocked-of-total count or a lock. A final placeholder tile
 * that ignores taps ends the grid. close returns to the pause screen when in Game_Scene, clears
 * one screen flag and destroys the levels screen.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class level_screen_manager : MonoBehaviour
{
    public GameObject pause_complete_screen;
    public GameObject levels_screen;
    public GameObject stages_screen;
    public GameObject stats_screen;
    public GameObject level_thumbnail_container;
    public GameObject level_prefab;

    void OnEnable()
    {
        Show_levels();
    }

    private void OnDisable()
    {
        foreach (Transform child in level_thumbnail_container.transform)
        {
            Destroy(child.gameObject);
        }
    }

    void Show_levels()
    {
        GameObject level;
        // One tile per stages_Info entry; the tile is named with the 0-based index, and its image
        // is Thumbnails/<level number>_<level name>, so index 0 of level "A" loads "1_A".
        for (int i = 0; i < get_stages_info.stages_Info.Count; i++)
        {
            level = Instantiate(level_prefab, level_thumbnail_container.transform);
            level.name = i.ToString();
            level.GetComponent<level_thmbnail_eventhandler>().stages_Screen = stages_screen;
            level.GetComponent<level_thmbnail_eventhandler>().level_screen = levels_screen;
            level.GetComponent<level_thmbnail_eventhandler>().stats_screen = stats_screen;
            level.GetComponent<Image>().sprite = Resources.Load<Sprite>("Thumbnails/" + (i + 1) + "_" + get_stages_info.level_name[i]);
            if (i < Game_manager.unlocked_stages.Count && Game_manager.unlocked_stages[i].Count > 0)
            {
                // Shows unlocked stages over total, so 3 unlocked of 10 reads "3/10", and hides
                // the lock in child 1.
                level.transform.GetChild(0).GetComponent<Text>().text = Game_manager.unlocked_stages[i].Count + "/" + get_stages_info.stages_Info[i].Count;
                level.transform.GetChild(1).gameObject.SetActive(false);
            }
            else
            {
                level.transform.GetChild(0).gameObject.SetActive(false);
                level.transform.GetChild(1).gameObject.SetActive(true);
                // Locked tiles ignore taps because their Image no longer takes raycasts.
                level.GetComponent<Image>().raycastTarget = false;
            }
        }
        level = Instantiate(level_prefab, level_thumbnail_container.transform);
        level.name = "Disbaled";
        level.GetComponent<Image>().sprite = Resources.Load<Sprite>("Thumbnails/" + "4_disabled");
        level.transform.GetChild(0).gameObject.SetActive(false);
        level.transform.GetChild(1).gameObject.SetActive(false);
        level.GetComponent<Image>().raycastTarget = false;
    }

    public void close()
    {
        if (SceneManager.GetActiveScene().name.Equals("Game_Scene"))
        {
            pause_complete_screen.SetActive(true);
        }
        // Only one flag is cleared per call, and stats takes priority when both are set.
        if (EventManager.stats)
        {
            EventManager.stats = false;
        }
        else if (EventManager.stages)
        {
            EventManager.stages = false;
        }

        // Destroys the object referenced by levels_screen, which need not be the object holding
        // this script.
        Destroy(levels_screen);

    }
}
