/*
 * Holds the current level, stage and stage data, read once when the class is first used; later
 * changes to Game_manager's numbers are not picked up.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Level_Manager 
{
    public static int current_stage = Game_manager.stage_number;
    public static int current_level = Game_manager.level_number;
    public static int total_levels = get_stages_info.stages_Info.Count;
    public static stages_info stage_info = get_stages_info.stages_Info[current_level-1][current_stage-1];
    public static int CoinsCount;
    public static float loading_wait = 0.5f;
}
