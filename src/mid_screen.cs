/*
 * Fills the screen's labels with "Stage N" for the current stage and the name of the current
 * 1-based level.
 */
using UnityEngine;
using UnityEngine.UI;

public class mid_screen : MonoBehaviour
{
    public GameObject stage_nmbr;
    public GameObject level_name;

    // Start is called before the first frame update
    void Start()
    {
        stage_nmbr.GetComponent<Text>().text = "Stage " + Level_Manager.current_stage.ToString();
        level_name.GetComponent<Text>().text = get_stages_info.level_name[Level_Manager.current_level - 1].ToString();
    }

}
