/*
 * Pauses the game under a level start image until it is tapped, then resumes time and removes
 * itself.
 */
using UnityEngine;

public class Level_Start : MonoBehaviour {

    private void Awake()
    {
        Time.timeScale = 0;
    }

    void Start () {
        // The path joins the 1-based current level with that level's name from the 0-based
        // level_name array.
        gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Level_Start_screens/" + Level_Manager.current_level + "_" + get_stages_info.level_name[Level_Manager.current_level - 1] + "_start");
    }

    public void On_Tap()
    {
        Time.timeScale = 1;
        Destroy(gameObject);
    }
}
