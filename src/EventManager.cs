/*
 * Runs one stage of a Unity puzzle in which the player drags three boxes over a grid of coloured
 * pixels until all three cover the same colour pattern. Drag moves a box under the pointer and
 * passes it to Bound_Overlap, which snaps it to the grid, clamps it to the play area and keeps it
 * off the other two boxes. Drop matches the box's position to a pixel of MainAbstrctPanel, copies
 * the covered square of colour codes from the stage data into that box's display panel, and
 * records the indices and the joined codes. When all three code strings are equal, checkComplete
 * writes play count, rating, time and unlocks into the static Game_manager tables, saves them,
 * dims the uncovered pixels and shows the completion animation. On_Click then drives pause,
 * resume, hints, replay and scene loads; Awake must set the per-level grid geometry before any
 * drag, and Start resets the per-stage state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class EventManager : MonoBehaviour
{
    /// <summary>
    /// Drag and Drop pick a box by its GameObject name, so the scene objects must be named exactly
    /// BoundingBox_1, BoundingBox_2 and BoundingBox_3. Child i of MainAbstrctPanel must match code
    /// i of stage_abstract, because Drop and Do_Bright use one index for both.
    /// </summary>
    [SerializeField] GameObject BoundingBox_1, BoundingBox_2, BoundingBox_3, MainAbstrctPanel;
    /// <summary>
    /// Each display panel needs at least BB_pixel_count children, one per covered pixel, in the
    /// order Drop collects the codes.
    /// </summary>
    [SerializeField] GameObject DsplyBxPanel_1, DsplyBxPanel_2, DsplyBxPanel_3;
    public Sprite hint_enabled, hint_disbaled, paused, completed, resume, next;
    /// <summary>
    /// When a box's flag is false, Drag still moves that box but skips Bound_Overlap, and Drop
    /// sends it back to its start position.
    /// </summary>
    public bool bndngBx_1_Triggr = false, bndngBx_2_Triggr = false, bndngBx_3_Triggr = false;
    bool Is_Qualified = false, isSingleTouch = true;
    bool flag_complete = false, StageComplete = false;
    /// <summary>
    /// Set true by Drop when that box lands on a pixel position; checkComplete needs all three
    /// before it compares the patterns.
    /// </summary>
    bool FIRST = false, SECOND = false, THIRD = false;
    public static bool stats = false, stages = false;
    /// <summary>
    /// Static, so it keeps its value across scene loads; Start clears it.
    /// </summary>
    public static bool Is_Pause_complete_screen = false;
    string tempStr = string.Empty;
    Vector3 initialPosBndndBx_1, initialPosBndndBx_2, initialPosBndndBx_3;
    /// <summary>
    /// BB_tempX/BB_tempY hold the last snapped position that overlapped neither other box. Both
    /// equal to 0 means no such position has been recorded since the last Drop.
    /// </summary>
    float BB_tempX = 0, BB_tempY = 0, tempX = 0, tempY = 0;
    /// <summary>
    /// Percentage of the HSV value kept by Do_Bright for pixels that no box covers.
    /// </summary>
    float brightness = 68;
    int tempClrIndex = 0;
    public float offset_x, offset_y;
    public float min_Bound_x, max_Bound_x, min_Bound_y, max_Bound_y;
    public float Snap_Size;
    public Hint_manager Hint_mngr;
    public Rating_Manager rating_mngr;
    public Vector3 BB_ref_pos_offset;
    /// <summary>
    /// Set by Level_constraints. total_possibilities is how many panel children Drop searches,
    /// BB_width is the box side in pixels, and row_pixels_count is the jump from the end of one box
    /// row to the start of the next.
    /// </summary>
    int total_possibilities, BB_width, row_pixels_count;
    public Vector3 abstract_pixel_offset;
    float BB_length, pixel_size;
    List<string> SelectedBxClrList = new List<string>();
    /// <summary>
    /// Joined colour codes under each box; checkComplete wins when all three entries are equal.
    /// </summary>
    string[] dsplyBxCmpareStrngs = new string[3];
    public AudioClip BB_Pick, BB_drop;
    /// <summary>
    /// Pixel indices covered by each box, replaced on each successful drop of that box. They are
    /// not cleared on a miss or a reset, and Do_Bright reads them to leave the covered pixels at
    /// full brightness.
    /// </summary>
    List<List<int>> matched_BBs = new List<List<int>> { new List<int>(), new List<int>(), new List<int>() };
    public Animator on_complete_BB1_Anim;
    public GameObject not_qualified, watch_ad, all_hints_taken_dialog;
    public Text tap_reset;
    public GameObject CoinsCount, pause_complete_screen, stages_screen, loading_screen, level_Screen, complete_screen_elements,
    hint, elapsed_time, last_completed_time, On_Complete_Animation, Animation_click, game_status, game_proceed, stage_time;
    /// <summary>
    /// While false, Update_Gamefile leaves an existing stage's play count and rating unchanged, so
    /// a second call for the same play does not count it twice.
    /// </summary>
    private bool do_count = true;
    public AdMob_Manager admob_mngr;
    /// <summary>
    /// Holds the first tap's time and, after a second tap, the gap between the two taps.
    /// </summary>
    private float tap_interval = 0f;
    private int tap_count = 0;

    private void Awake()
    {
        // Drag reads a single pointer through Input.mousePosition, so only one touch is allowed.
        Input.multiTouchEnabled = false;
        // Runs in Awake so offsets, bounds and grid sizes are set before Start and before any drag
        // or drop reads them.
        Level_constraints();
    }

    void Start()
    {
        // Time.timeScale is global and survives scene loads, and the pause and completion screens
        // set it to 0, so a reloaded stage has to restart time.
        Time.timeScale = 1;
        complete_screen_elements.SetActive(false);
        Animation_click.SetActive(false);
        on_complete_BB1_Anim.gameObject.SetActive(false);
        CoinsCount.GetComponent<Text>().text = "" + Game_manager.wallet;
        if (Game_manager.wallet >= rating_mngr.minHintCost)
        {
            hint.GetComponent<SpriteRenderer>().sprite = hint_enabled;
        }
        else
        {
            hint.GetComponent<SpriteRenderer>().sprite = hint_disbaled;
        }
        Is_Pause_complete_screen = false;
        bndngBx_1_Triggr = false; bndngBx_2_Triggr = false; bndngBx_3_Triggr = false;
        Is_Qualified = false;
        isSingleTouch = true;
        flag_complete = false;
        StageComplete = false;
        tempStr = string.Empty;
        tap_interval = 0f; tap_count = 0;
        do_count = true;
        pause_complete_screen.SetActive(false);
        FIRST = false; SECOND = false; THIRD = false;
        // These start positions are where Drop returns an untriggered box and where reset_BB_Pos
        // puts all three boxes.
        initialPosBndndBx_1 = BoundingBox_1.transform.position;
        initialPosBndndBx_2 = BoundingBox_2.transform.position;
        initialPosBndndBx_3 = BoundingBox_3.transform.position;

    }

    /// <summary>
    /// Seeds the last free position with where the box sat when the drag began, so an early overlap
    /// in Bound_Overlap falls back to that spot.
    /// </summary>
    public void StartDrag(GameObject gameObj)
    {
        Vector3 tempPos = gameObj.transform.position;
        BB_tempX = tempPos.x; BB_tempY = tempPos.y;
    }

    public void Drag(GameObject gameObj)
    {
        // isSingleTouch is set to true in Start and nowhere else in this class, so the box follows
        // the pointer on every call.
        if (isSingleTouch == true)
        {
            gameObj.transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // Shifts the box from the pointer by offset_x/offset_y and flattens z to 0.
            // Bound_Overlap then snaps from this shifted position.
            gameObj.transform.position = new Vector3(gameObj.transform.position.x + offset_x, gameObj.transform.position.y + offset_y, 0);

            switch (gameObj.name)
            {
                case "BoundingBox_1":
                    if (bndngBx_1_Triggr == true)
                    {
                        // Overwrites the raw pointer position with a snapped, clamped and
                        // non-overlapping one.
                        Bound_Overlap(gameObj, BoundingBox_2, BoundingBox_3);
                    }
                    break;

                case "BoundingBox_2":
                    if (bndngBx_2_Triggr == true)
                    {
                        Bound_Overlap(gameObj, BoundingBox_1, BoundingBox_3);
                    }
                    break;

                case "BoundingBox_3":
                    if (bndngBx_3_Triggr == true)
                    {
                        Bound_Overlap(gameObj, BoundingBox_1, BoundingBox_2);
                    }
                    break;

                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Called when a box is released. It resolves which pixel the box covers, fills that box's
    /// display panel and sets or clears its FIRST/SECOND/THIRD flag, then checks for completion;
    /// the three switch cases differ only in the box, panel, flag and matched_BBs slot they use.
    /// </summary>
    public void Drop(GameObject gameObj)
    {
        this.gameObject.GetComponent<AudioSource>().clip = BB_drop;
        this.gameObject.GetComponent<AudioSource>().Play();
        // Zeroing the last free position makes the next Bound_Overlap call take its first snapped
        // position as the fallback.
        BB_tempX = 0; BB_tempY = 0;
        GameObject temp;
        // The box position plus BB_ref_pos_offset gives the pixel position where the square walk
        // starts. For example, a box at (49.5, 65.5) on levels 1 to 3 checks (16.5, 98.5).
        Vector3 check_for_bound = gameObj.transform.position + BB_ref_pos_offset;
        // The list is shared by all three boxes, so it is emptied before each drop's codes are
        // gathered.
        SelectedBxClrList.Clear();
        int rowCounter = 0, columnCounter = 0;
        tempStr = string.Empty;

        switch (gameObj.name)
        {
            case "BoundingBox_1":
                bool first_Match = false;
                List<int> temp_first = new List<int>();
                if (bndngBx_1_Triggr == true)
                {
                    // Looks for the first panel child at exactly the checked position. Unity's
                    // Vector3 equality tolerates only tiny float differences, so the box must sit
                    // on the snapped grid from Bound_Overlap; if no child matches, the drop counts
                    // as a miss.
                    for (int i = 0; i < total_possibilities; i++)
                    {
                        Vector3 temp_vector = MainAbstrctPanel.transform.GetChild(i).transform.position;
                        if (temp_vector == check_for_bound)
                        {
                            tempClrIndex = i;
                            first_Match = true;
                            break;
                        }
                        else
                        {
                            first_Match = false;
                        }
                    }
                    if (first_Match == true)
                    {
                        rowCounter = 0;
                        columnCounter = 0;
                        tempStr = string.Empty;
                        // Walks the picture row by row from the top-left pixel. rowCounter counts
                        // pixels in the current box row and columnCounter counts finished box
                        // rows. When a row is full, i jumps to the same column one picture row
                        // down. Example with BB_width 3 and row_pixels_count 15 (the 18-pixel row
                        // less the box), starting at 20: the box takes 20, 21 and 22, then at i 23
                        // the jump adds 14, and the loop's i++ makes it 38. The next row is 38 to
                        // 40, then 56 to 58.
                        for (int i = tempClrIndex; i < abstractLayoutScript.pixel_count; i++)
                        {
                            if (columnCounter < BB_width)
                            {
                                if (rowCounter < BB_width)
                                {
                                    SelectedBxClrList.Add(Level_Manager.stage_info.stage_abstract[i]);
                                    tempStr = tempStr + Level_Manager.stage_info.stage_abstract[i];
                                    temp_first.Add(i);
                                    rowCounter = rowCounter + 1;
                                }
                                else
                                {
                                    rowCounter = 0;
                                    i = i + row_pixels_count - 1;
                                    columnCounter = columnCounter + 1;
                                }
                            }
                            else
                            {
                                break;
                            }
                        }
                        matched_BBs[0] = temp_first; dsplyBxCmpareStrngs[0] = tempStr;
                        // Reads SelectedBxClrList by index, so the walk must have gathered at
                        // least BB_pixel_count codes, as it does when BB_pixel_count equals
                        // BB_width squared and the square lies inside the picture.
                        for (int i = 0; i < abstractLayoutScript.BB_pixel_count; i++)
                        {
                            temp = DsplyBxPanel_1.transform.GetChild(i).gameObject;
                            Color temp_col = new Color();
                            ColorUtility.TryParseHtmlString(SelectedBxClrList[i], out temp_col);
                            temp.GetComponent<Image>().color = temp_col;
                        }
                        FIRST = true;
                    }
                    else
                    {
                        // The box was over no pixel position: its panel is blanked and the flag
                        // cleared, but the box stays where it was dropped.
                        for (int i = 0; i < abstractLayoutScript.BB_pixel_count; i++)
                        {
                            temp = DsplyBxPanel_1.transform.GetChild(i).gameObject;
                            temp.GetComponent<Image>().color = Color.clear;
                        }
                        tempStr = string.Empty;
                        FIRST = false;
                    }
                }
                else
                {
                    // An untriggered box goes back to its start position and its panel is blanked.
                    gameObj.transform.position = initialPosBndndBx_1;
                    for (int i = 0; i < abstractLayoutScript.BB_pixel_count; i++)
                    {
                        temp = DsplyBxPanel_1.transform.GetChild(i).gameObject;
                        temp.GetComponent<Image>().color = Color.clear;
                    }
                    tempStr = string.Empty;
                    FIRST = false;
                }
                break;

            // Same steps as BoundingBox_1, using DsplyBxPanel_2, SECOND and slot 1 of matched_BBs
            // and dsplyBxCmpareStrngs.
            case "BoundingBox_2":
                bool sec_Match = false;
                List<int> temp_sec = new List<int>();
                if (bndngBx_2_Triggr == true)
                {
                    for (int i = 0; i < total_possibilities; i++)
                    {
                        Vector3 temp_vector = MainAbstrctPanel.transform.GetChild(i).transform.position;
                        if (temp_vector == check_for_bound)
                        {
                            tempClrIndex = i;
                            sec_Match = true;
                            break;
                        }
                        else
                        {
                            sec_Match = false;
                        }
                    }
                    if (sec_Match == true)
                    {
                        rowCounter = 0;
                        columnCounter = 0;
                        tempStr = string.Empty;
                        for (int i = tempClrIndex; i < abstractLayoutScript.pixel_count; i++)
                        {
                            if (columnCounter < BB_width)
                            {
                                if (rowCounter < BB_width)
                                {
                                    SelectedBxClrList.Add(Level_Manager.stage_info.stage_abstract[i]);
                                    tempStr = tempStr + Level_Manager.stage_info.stage_abstract[i];
                                    temp_sec.Add(i);
                                    rowCounter = rowCounter + 1;
                                }
                                else
                                {
                                    rowCounter = 0;
                                    i = i + row_pixels_count - 1;
                                    columnCounter = columnCounter + 1;
                                }
                            }
                            else
                            {
                                break;
                            }
                        }
                        matched_BBs[1] = temp_sec; dsplyBxCmpareStrngs[1] = tempStr;
                        for (int i = 0; i < abstractLayoutScript.BB_pixel_count; i++)
                        {
                            temp = DsplyBxPanel_2.transform.GetChild(i).gameObject;
                            Color temp_col = new Color();
                            ColorUtility.TryParseHtmlString(SelectedBxClrList[i], out temp_col);
                            temp.GetComponent<Image>().color = temp_col;
                        }
                        SECOND = true;
                    }
                    else
                    {
                        for (int i = 0; i < abstractLayoutScript.BB_pixel_count; i++)
                        {
                            temp = DsplyBxPanel_2.transform.GetChild(i).gameObject;
                            temp.GetComponent<Image>().color = Color.clear;
                        }
                        tempStr = string.Empty;
                        SECOND = false;
                    }
                }
                else
                { 
                    gameObj.transform.position = initialPosBndndBx_2;
                    for (int i = 0; i < abstractLayoutScript.BB_pixel_count; i++)
                    {
                        temp = DsplyBxPanel_2.transform.GetChild(i).gameObject;
                        temp.GetComponent<Image>().color = Color.clear;
                    }
                    tempStr = string.Empty;
                    SECOND = false;
                }
                break;

            // Same steps as BoundingBox_1, using DsplyBxPanel_3, THIRD and slot 2.
            case "BoundingBox_3":
                bool trd_Match = false;
                List<int> temp_trd = new List<int>();
                if (bndngBx_3_Triggr == true)
                {
                    for (int i = 0; i < total_possibilities; i++)
                    {
                        Vector3 temp_vector = MainAbstrctPanel.transform.GetChild(i).transform.position;
                        if (temp_vector == check_for_bound)
                        {
                            tempClrIndex = i;
                            trd_Match = true;
                            break;
                        }
                        else
                        {
                            trd_Match = false;
                        }
                    }
                    if (trd_Match == true)
                    {
                        rowCounter = 0;
                        columnCounter = 0;
                        tempStr = string.Empty;
                        for (int i = tempClrIndex; i < abstractLayoutScript.pixel_count; i++)
                        {
                            if (columnCounter < BB_width)
                            {
                                if (rowCounter < BB_width)
                                {
                                    SelectedBxClrList.Add(Level_Manager.stage_info.stage_abstract[i]);
                                    tempStr = tempStr + Level_Manager.stage_info.stage_abstract[i];
                                    temp_trd.Add(i);
                                    rowCounter = rowCounter + 1;
                                }
                                else
                                {
                                    rowCounter = 0;
                                    i = i + row_pixels_count - 1;
                                    columnCounter = columnCounter + 1;
                                }
                            }
                            else
                            {
                                break;
                            }
                        }
                        matched_BBs[2] = temp_trd;
                        dsplyBxCmpareStrngs[2] = tempStr;
                        for (int i = 0; i < abstractLayoutScript.BB_pixel_count; i++)
                        {
                            temp = DsplyBxPanel_3.transform.GetChild(i).gameObject;
                            Color temp_col = new Color();
                            ColorUtility.TryParseHtmlString(SelectedBxClrList[i], out temp_col);
                            temp.GetComponent<Image>().color = temp_col;
                        }
                        // This break leaves the switch, so it has the same effect as the break at
                        // the end of the case.
                        THIRD = true; break;
                    }
                    else
                    {
                        for (int i = 0; i < abstractLayoutScript.BB_pixel_count; i++)
                        {
                            temp = DsplyBxPanel_3.transform.GetChild(i).gameObject;
                            temp.GetComponent<Image>().color = Color.clear;
                        }
                        tempStr = string.Empty;
                        THIRD = false;
                    }
                }
                else
                {
                    gameObj.transform.position = initialPosBndndBx_3;
                    for (int i = 0; i < abstractLayoutScript.BB_pixel_count; i++)
                    {
                        temp = DsplyBxPanel_3.transform.GetChild(i).gameObject;
                        temp.GetComponent<Image>().color = Color.clear;
                    }
                    tempStr = string.Empty;
                    THIRD = false;
                }
                break;

            default:
                break;
        }
        // Runs after every drop, including misses, so completion is tested as soon as the third
        // matching box lands.
        checkComplete();
    }

    /// <summary>
    /// Dims every pixel that none of the three boxes covers by scaling its HSV value; hue and
    /// saturation are kept. Each pixel is checked against all three index lists.
    /// </summary>
    void Do_Bright()
    {
        for (int i = 0; i < abstractLayoutScript.pixel_count; i++)
        { 
                if (!matched_BBs[0].Contains(i) && !matched_BBs[1].Contains(i) && !matched_BBs[2].Contains(i))
                {
                    Color previous = MainAbstrctPanel.transform.GetChild(i).transform.GetComponent<Image>().color;
                    float H, S, V;
                    Color.RGBToHSV(previous, out H, out S, out V);
                    // brightness is a float, so 68 / 100 gives 0.68 and not integer 0; a value of
                    // 0.5 becomes 0.34.
                    V = (brightness / 100) * V;
                    previous = Color.HSVToRGB(H, S, V);
                    MainAbstrctPanel.transform.GetChild(i).transform.GetComponent<Image>().color = previous;
                }
               
        }
    }

    /// <summary>
    /// Dispatches UI clicks by the clicked object's name; a name not listed does nothing.
    /// </summary>
    public void On_Click(GameObject gameObj)
    {
        switch (gameObj.name)
        {
            case "Back":
                // The pause screen needs the current elapsed and last completed times, so those
                // are set before it is shown.
                set_stageTime("paused");
                set_midScreen("paused_screen");
                break;

            case "Hint":
                Hint(gameObj);
                break;

            case "game_proceed_btn":
                // flag_complete is set by set_midScreen, so this one button means "next" on the
                // completion screen and "resume" on the pause screen.
                if (flag_complete)
                {
                    proceed();
                }
                else if (!flag_complete)
                {
                    Time.timeScale = 1; Is_Pause_complete_screen = false;
                    pause_complete_screen.SetActive(false);
                }
                break;

            case "replay_btn":
                Restart_Level();
                break;

            case "home_btn":
                StartCoroutine(Load_Scene("Home_menu_scene"));
                break;

            // Tapping the completion animation hides it, opens the completion screen and asks the
            // ad manager for an interstitial.
            case "Animation_click":
                Animation_click.SetActive(false);
                On_Complete_Animation.SetActive(false);
                set_midScreen("completion_screen");
                admob_mngr.Show_Interstitial();
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Advances to the next stage, or to stage 1 of the next level, then reloads the game scene.
    /// When the player has not qualified, it opens the not_qualified dialog instead.
    /// </summary>
    private void proceed()
    {
        if (Is_Qualified)
        {
            // stages_Info is indexed by level − 1, and its count is the number of stages in that
            // level; at stage 3 of 5 the stage becomes 4.
            if (Level_Manager.current_stage < get_stages_info.stages_Info[Level_Manager.current_level - 1].Count)
            {
                Level_Manager.current_stage = Level_Manager.current_stage + 1;
            }
            else if (Level_Manager.current_level < get_stages_info.stages_Info.Count)
            {
                Level_Manager.current_level = Level_Manager.current_level + 1;
                Level_Manager.current_stage = 1;
            }
            // On the last stage of the last level neither counter changes, so the same stage is
            // loaded again.
            StartCoroutine(Load_Scene("Game_Scene"));
        }
        else
        {
            // The dialog is given the stages and pause screens so it can work with them.
            GameObject temp = Instantiate(not_qualified);
            temp.GetComponent<Dialog_Manager>().stages_screen = stages_screen;
            temp.GetComponent<Dialog_Manager>().pause_complete_screen = pause_complete_screen;
        }
    }

    /// <summary>
    /// Checks whether the three placed boxes show one pattern. On success it updates progress, time
    /// and coins, saves, pauses time and starts the completion animation; the branches below only
    /// choose which stage or level is unlocked and whether the player qualifies to move on.
    /// </summary>
    void checkComplete()
    {
        if (FIRST && SECOND && THIRD)
        {
            // The reset prompt appears once all three boxes sit on pixels, whether or not their
            // patterns match.
            tap_reset.gameObject.SetActive(true);
            // All three joined code strings must be equal; comparing the first with the other two
            // is enough.
            if (string.Equals(dsplyBxCmpareStrngs[0], dsplyBxCmpareStrngs[1]) &&
               string.Equals(dsplyBxCmpareStrngs[0], dsplyBxCmpareStrngs[2]))
            {

                // The stage is not the last of its level: the next stage of the same level is
                // unlocked. Update_Gamefile reads level_number and stage_number, so they are set
                // before it runs.
                if (Level_Manager.current_stage < get_stages_info.stages_Info[Level_Manager.current_level - 1].Count)
                {
                    Game_manager.stage_number = Level_Manager.current_stage + 1;
                    Game_manager.level_number = Level_Manager.current_level;
                    Is_Qualified = true;
                    Update_Gamefile();

                    // Is_LevelComplete holds 1 once the last stage of a level was finished and 2
                    // once the level's average rating reached 3. This runs only when the current
                    // level has an entry and its entry is still 1.
                    if (Game_manager.Is_LevelComplete.Count == Level_Manager.current_level)
                    {
                        if (Game_manager.Is_LevelComplete[Level_Manager.current_level - 1] == 1)
                        {
                            int levelRating = Rating_Manager.Avg_Rating(Level_Manager.current_level - 1);
                            if (levelRating >= 3)
                            {
                                Game_manager.Is_LevelComplete[Level_Manager.current_level - 1] = 2;
                                if (Level_Manager.current_level < get_stages_info.stages_Info.Count)
                                {
                                    Game_manager.level_number = Level_Manager.current_level + 1;
                                    Game_manager.stage_number = 1;
                                }
                                // The second Update_Gamefile runs for the last stage's slot with
                                // do_count false, so this play is not counted or rated twice.
                                // current_stage is then set back to the stage just played.
                                int played_stage = Level_Manager.current_stage;
                                Level_Manager.current_stage = get_stages_info.stages_Info[Level_Manager.current_level - 1].Count;
                                Is_Qualified = true; do_count = false;
                                Update_Gamefile();
                                do_count = true; Level_Manager.current_stage = played_stage;
                            }
                        }
                    }
                }
                else if (Level_Manager.current_level == Game_manager.unlocked_stages.Count &&
                    Level_Manager.current_stage == get_stages_info.stages_Info[Level_Manager.current_level - 1].Count)
                {
                    // The last stage of the newest unlocked level: the play is recorded first,
                    // then the level's average rating decides whether the next level opens.
                    Update_Gamefile();
                    //All related to level completion 
                    if (Game_manager.Is_LevelComplete.Count < Level_Manager.current_level)
                    {
                        // Adds one entry for the level, so it lines up with the level index only
                        // when earlier levels already have entries.
                        Game_manager.Is_LevelComplete.Add(1);
                    }
                 
                    int levelRating = Rating_Manager.Avg_Rating(Level_Manager.current_level - 1);
                    if (levelRating >= 3)
                    {
                        Is_Qualified = true;
                        Game_manager.Is_LevelComplete[Level_Manager.current_level - 1] = 2;
                        if (Level_Manager.current_level < get_stages_info.stages_Info.Count)
                        {
                            Game_manager.level_number = Level_Manager.current_level + 1;
                            Game_manager.stage_number = 1;
                        }
                        // This play was counted by the first Update_Gamefile above.
                        do_count = false;
                        Update_Gamefile();
                        do_count = true;
                    }
                    else
                    {
                        // A level average below 3 leaves the next level locked, and proceed will
                        // show the not_qualified dialog.
                        Is_Qualified = false;
                    }

                }
                else
                {
                    // The last stage of a level before the newest one: the next level is already
                    // open, so its stage 1 is re-marked and the player qualifies.
                    if (Level_Manager.current_level < get_stages_info.stages_Info.Count)
                    {
                        Game_manager.level_number = Level_Manager.current_level + 1;
                        Game_manager.stage_number = 1;
                    }
                    Is_Qualified = true;
                    Update_Gamefile();
                }
                // Freezes gameplay. The completion flow then relies on WaitForSecondsRealtime in
                // Load_Scene, which is not slowed by timeScale.
                Time.timeScale = 0;
                set_stageTime("completed");
                rating_mngr.eval_coins();//calculate wallet update
                // The stage's running elapsed time is zeroed after set_stageTime has stored it as
                // the last completed time.
                Game_manager.stage_elapsed_time[Level_Manager.current_level - 1][Level_Manager.current_stage - 1] = 0;
                Game_manager.save_GameData();
                CoinsCount.GetComponent<Text>().text = "" + Game_manager.wallet;
                StageComplete = true;
                Do_Bright();

                Animation_click.SetActive(true);

                // Places the completion animation 48 units below the first box.
                on_complete_BB1_Anim.gameObject.transform.position = BoundingBox_1.transform.position + new Vector3(0, -48, 0);
                on_complete_BB1_Anim.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Records a play of the current stage and adds the stage in level_number/stage_number to the
    /// unlocked list. A new stage slot gets count 1 and a rating built from 0 and earned_stars; an
    /// existing slot has its count raised and its rating averaged again, but only while do_count is
    /// true.
    /// </summary>
    void Update_Gamefile()
    {
        //update stage_Count as well as stage_rating
        if (Game_manager.stage_rating.Count < Level_Manager.current_level)
        {
            // Adds one level list at a time, so the tables must already reach level current_level
            // − 1.
            Game_manager.stage_rating.Add(new List<float>());
            Game_manager.stage_count.Add(new List<int>());
        }
        if (Game_manager.stage_rating[Level_Manager.current_level - 1].Count < Level_Manager.current_stage)
        {
            // A new slot is added whatever do_count is, so the first play of a stage is always
            // recorded.
            Game_manager.stage_count[Level_Manager.current_level - 1].Add(1);
            Game_manager.stage_rating[Level_Manager.current_level - 1].Add(
                Rating_Manager.Stage_Avg_rating(0, Rating_Manager.earned_stars, Game_manager.stage_count[Level_Manager.current_level - 1][Level_Manager.current_stage - 1]));
        }
        else
        {
            if (do_count == true)
            { Game_manager.stage_count[Level_Manager.current_level - 1][Level_Manager.current_stage - 1]++;
            Game_manager.stage_rating[Level_Manager.current_level - 1][Level_Manager.current_stage - 1] =
              Rating_Manager.Stage_Avg_rating(Game_manager.stage_rating[Level_Manager.current_level - 1][Level_Manager.current_stage - 1],
              Rating_Manager.earned_stars, Game_manager.stage_count[Level_Manager.current_level - 1][Level_Manager.current_stage - 1]); }
        }

        //To update new unlocked stages
        if (Game_manager.unlocked_stages.Count < Game_manager.level_number)
        {
            // Adds one list for level_number when the table is short by one level.
            Game_manager.unlocked_stages.Add(new List<int>());
        }
        // Each level's list holds stage numbers in order, so its Count is the highest unlocked
        // stage. With [1, 2] and stage_number 3, 3 is appended; with stage_number 2, nothing
        // changes.
        if (Game_manager.unlocked_stages[Game_manager.level_number - 1].Count < Game_manager.stage_number)
        {
            Game_manager.unlocked_stages[Game_manager.level_number - 1].Add(Game_manager.stage_number);
        }
    }

    /// <summary>
    /// Snaps the dragged box to the grid, clamps it to the play area and, if it would overlap
    /// either other box, puts it back at the last free position. Nothing moves when Snap_Size is 0
    /// or less.
    /// </summary>
    void Bound_Overlap(GameObject Draging_BB, GameObject BB_2, GameObject BB_3)
    {
        Vector2 BB_2_pos = BB_2.transform.position;
        Vector2 BB_3_pos = BB_3.transform.position;

        float BB_2_BB_min_x = BB_2_pos.x - BB_length, BB_2_BB_max_x = BB_2_pos.x + BB_length;
        float BB_2_BB_min_y = BB_2_pos.y - BB_length, BB_2_BB_max_y = BB_2_pos.y + BB_length;

        float BB_2_BB_position_x = BB_2_pos.x, BB_2_BB_position_y = BB_2_pos.y;

        float BB_3_BB_min_x = BB_3_pos.x - BB_length, BB_3_BB_max_x = BB_3_pos.x + BB_length;
        float BB_3_BB_min_y = BB_3_pos.y - BB_length, BB_3_BB_max_y = BB_3_pos.y + BB_length;

        float BB_3_BB_position_x = BB_3_pos.x, BB_3_BB_position_y = BB_3_pos.y;

        if (Snap_Size > 0)
        {
            // Multiplying by 1/Snap_Size, rounding and dividing gives the nearest multiple of
            // Snap_Size. With 33, x 50 gives 1.515, which rounds to 2, so x becomes 66.
            float snap = 1 / Snap_Size;
            tempX = Mathf.Round(Draging_BB.transform.position.x * snap) / snap;
            tempY = Mathf.Round(Draging_BB.transform.position.y * snap) / snap;


            // On levels 1 to 3 this adds −33 + 16.5 to x and 33 − 0.5 to y, so 66 becomes 49.5,
            // placing the box on the pixel positions.
            tempX = tempX + offset_x + abstract_pixel_offset.x; tempY = tempY + offset_y + abstract_pixel_offset.y;
            tempX = Mathf.Clamp(tempX, min_Bound_x, max_Bound_x); tempY = Mathf.Clamp(tempY, min_Bound_y, max_Bound_y);

            // With no free position recorded yet, the first snapped position is taken as the
            // fallback.
            if (BB_tempX == 0 && BB_tempY == 0) { BB_tempX = tempX; BB_tempY = tempY; }

            //-------------------------to check overlapping-----BB_2-----------*
            if (tempX > BB_2_BB_min_x && tempX < BB_2_BB_max_x && tempY > BB_2_BB_min_y && tempY < BB_2_BB_max_y)
            {
                // Overlap means the centres are closer than BB_length on both axes. Inside that
                // square one test of each pair always holds, so both axes fall back to
                // BB_tempX/BB_tempY. Box 3 is tested only when box 2 does not overlap.
                if (tempX >= BB_2_BB_min_x && tempX <= BB_2_BB_position_x) { tempX = BB_tempX; }
                else if (tempX <= BB_2_BB_max_x && tempX >= BB_2_BB_position_x) { tempX = BB_tempX; }

                if (tempY >= BB_2_BB_min_y && tempY <= BB_2_BB_position_y) { tempY = BB_tempY; }
                else if (tempY <= BB_2_BB_max_y && tempY >= BB_2_BB_position_y) { tempY = BB_tempY; }
            }
            else
                if (tempX > BB_3_BB_min_x && tempX < BB_3_BB_max_x && tempY > BB_3_BB_min_y && tempY < BB_3_BB_max_y)
            {
                if (tempX >= BB_3_BB_min_x && tempX <= BB_3_BB_position_x) { tempX = BB_tempX; }
                else if (tempX <= BB_3_BB_max_x && tempX >= BB_3_BB_position_x) { tempX = BB_tempX; }

                if (tempY >= BB_3_BB_min_y && tempY <= BB_3_BB_position_y) { tempY = BB_tempY; }
                else if (tempY <= BB_3_BB_max_y && tempY >= BB_3_BB_position_y) { tempY = BB_tempY; }
            }
            else
            {
                // No overlap: this position becomes the new fallback.
                BB_tempX = tempX; BB_tempY = tempY;
            }

            // z is forced to 0, matching Drag.
            Draging_BB.transform.position = new Vector3(tempX, tempY, 0);
        }
    }

    /// <summary>
    /// Reloading the game scene gives a fresh Start, which resets every per-stage field.
    /// </summary>
    void Restart_Level()
    {
        StartCoroutine(Load_Scene("Game_Scene"));
    }

    /// <summary>
    /// Three cases: if hints remain and are affordable, a hint is shown and paid for; if hints
    /// remain but are not affordable, the watch-ad dialog opens; if none remain but the player
    /// could afford one, the all-hints-taken dialog opens. With no hints left and too few coins,
    /// nothing happens.
    /// </summary>
    void Hint(GameObject obj)
    {
        if (rating_mngr.hint_count < rating_mngr.total_hints && Game_manager.wallet >= rating_mngr.minHintCost)
        {
            rating_mngr.hint_count++;
            Hint_mngr.Get_Hint(Level_Manager.current_stage, rating_mngr.hint_count);
            rating_mngr.Hint_Cost(rating_mngr.hint_count);
            // The amount taken is minHintCost as read after Hint_Cost(hint_count) has run.
            Coins_Increment(rating_mngr.minHintCost * -1);

            //Update to Gamedata
            Game_manager.save_GameData();
            CoinsCount.GetComponent<Text>().text = "" + Game_manager.wallet;
            obj.GetComponent<AudioSource>().Play();
        }
        else if (rating_mngr.hint_count < rating_mngr.total_hints && Game_manager.wallet < rating_mngr.minHintCost)
        {
            // The dialog gets the ad manager so it can offer an ad.
            GameObject temp = Instantiate(watch_ad);
            temp.GetComponent<Dialog_Manager>().admob_mngr = admob_mngr;
        }
        else if (rating_mngr.hint_count >= rating_mngr.total_hints && Game_manager.wallet >= rating_mngr.minHintCost)
        {
            Instantiate(all_hints_taken_dialog);
        }
    }

    /// <summary>
    /// Changes the wallet, prices the next hint with Hint_Cost(hint_count + 1), then shows the hint
    /// button as disabled if that price is out of reach or no hints remain.
    /// </summary>
    void Coins_Increment(int value)
    {
        Game_manager.wallet = Game_manager.wallet + value;
        rating_mngr.Hint_Cost(rating_mngr.hint_count + 1);
        if (Game_manager.wallet < rating_mngr.minHintCost || rating_mngr.hint_count >= rating_mngr.total_hints)
        {
            hint.GetComponent<SpriteRenderer>().sprite = hint_disbaled;
        }
        else
        {
            hint.GetComponent<SpriteRenderer>().sprite = hint_enabled;
        }
    }

    /// <summary>
    /// Updates the coin label and hint sprite from the current wallet without changing it, using
    /// the same enabled test as Coins_Increment.
    /// </summary>
    public void Set_Coins_text()
    {
        CoinsCount.GetComponent<Text>().text = "" + Game_manager.wallet;
        if (Game_manager.wallet < rating_mngr.minHintCost || rating_mngr.hint_count >= rating_mngr.total_hints)
        {
            hint.GetComponent<SpriteRenderer>().sprite = hint_disbaled;
        }
        else
        {
            hint.GetComponent<SpriteRenderer>().sprite = hint_enabled;
        }
    }

    /// <summary>
    /// Double-tap handler that returns all boxes to their start positions and blanks their panels.
    /// Taps at 10.0 s and 10.5 s give an interval of 0.5 and reset; taps at 10 s and 11 s give 1.0,
    /// do nothing and start a new pair.
    /// </summary>
    public void reset_BB_Pos()
    {
        if (tap_count > 1)
        {
            tap_count = 0;
        }
        if (tap_count == 0)
        {
            // On a first tap the interval holds the load time, so the reset below also runs when
            // that first tap comes within 0.8 s of the level loading.
            tap_count++; tap_interval = Time.timeSinceLevelLoad;
        }
        else if (tap_count == 1)
        {
            tap_count = 0; tap_interval = Time.timeSinceLevelLoad - tap_interval;
        }
        if (tap_interval < 0.8f)
        {
            tap_interval = 0;
            tap_reset.gameObject.SetActive(false);

            BoundingBox_1.transform.position = initialPosBndndBx_1;
            BoundingBox_2.transform.position = initialPosBndndBx_2;
            BoundingBox_3.transform.position = initialPosBndndBx_3;

            GameObject temp_disBox;
            for (int i = 0; i < abstractLayoutScript.BB_pixel_count; i++)
            {
                temp_disBox = DsplyBxPanel_1.transform.GetChild(i).gameObject;
                temp_disBox.GetComponent<Image>().color = Color.clear;

                temp_disBox = DsplyBxPanel_2.transform.GetChild(i).gameObject;
                temp_disBox.GetComponent<Image>().color = Color.clear;

                temp_disBox = DsplyBxPanel_3.transform.GetChild(i).gameObject;
                temp_disBox.GetComponent<Image>().color = Color.clear;
            }

            // Clearing the flags means checkComplete needs three fresh drops. matched_BBs and
            // dsplyBxCmpareStrngs keep their old values until those drops replace them.
            FIRST = false; SECOND = false; THIRD = false;
            tempStr = string.Empty;
        }
    }

    /// <summary>
    /// Pauses time and shows the shared pause/completion screen in one of two modes. flag_complete
    /// records the mode for the proceed button; an unknown name still pauses time but shows
    /// nothing.
    /// </summary>
    public void set_midScreen(string tempScreen)
    {
        Time.timeScale = 0; Is_Pause_complete_screen = true;
        switch (tempScreen)
        {
            case "paused_screen":
                flag_complete = false;
                game_proceed.GetComponent<SpriteRenderer>().sprite = resume;
                game_status.GetComponent<SpriteRenderer>().sprite = paused;
                pause_complete_screen.SetActive(true);
                stage_time.SetActive(true);
                complete_screen_elements.SetActive(false);
                break;

            case "completion_screen":
                flag_complete = true;
                game_proceed.GetComponent<SpriteRenderer>().sprite = next;
                // Only the completion mode moves the status sprite, to (0, 215, 0).
                game_status.transform.position = new Vector3(0, 215, 0);
                game_status.GetComponent<SpriteRenderer>().sprite = completed;
                pause_complete_screen.SetActive(true);
                complete_screen_elements.SetActive(true);
                stage_time.SetActive(false);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Updates the star evaluation, then either shows this stage's times on the pause screen or
    /// stores the finish time on completion. Any exception inside, such as an index beyond the
    /// lists, is logged and the rest of the method is skipped.
    /// </summary>
    void set_stageTime(string str)
    {
        rating_mngr.eval_stars();
        try
        {
            // Running time for the current stage in seconds, indexed by level − 1 and stage − 1.
            float elapsed = Game_manager.stage_elapsed_time[Level_Manager.current_level - 1][Level_Manager.current_stage - 1];
            switch (str)
            {
                case "paused":
                    elapsed_time.GetComponent<Text>().text = Get_time(TimeSpan.FromSeconds(elapsed));
                    // If the level has no time list yet, the last completed time label is left
                    // unchanged.
                    if (Game_manager.stage_time.Count >= Level_Manager.current_level)
                    {
                        if (Game_manager.stage_time[Level_Manager.current_level - 1].Count >= Level_Manager.current_stage)
                        {
                            last_completed_time.GetComponent<Text>().text = Get_time(TimeSpan.FromSeconds(
                                Game_manager.stage_time[Level_Manager.current_level - 1][Level_Manager.current_stage - 1]));
                        }
                        else
                        {
                            last_completed_time.GetComponent<Text>().text = "00:00";
                        }
                    }
                    break;

                case "completed":
                    // stage_time and sum_stage_time get a new level list together, keeping the two
                    // tables the same shape.
                    if (Game_manager.stage_time.Count < Level_Manager.current_level)
                    {
                        Game_manager.stage_time.Add(new List<float>());
                        Game_manager.sum_stage_time.Add(new List<float>());
                    }
                    if (Game_manager.stage_time[Level_Manager.current_level - 1].Count >= Level_Manager.current_stage)
                    {
                        // A replayed stage overwrites its last time but adds to its sum; a first
                        // completion appends the time to both.
                        Game_manager.stage_time[Level_Manager.current_level - 1][Level_Manager.current_stage - 1] = elapsed;
                        Game_manager.sum_stage_time[Level_Manager.current_level - 1][Level_Manager.current_stage - 1] += elapsed;
                    }
                    else
                    {
                        Game_manager.stage_time[Level_Manager.current_level - 1].Add(elapsed);
                        Game_manager.sum_stage_time[Level_Manager.current_level - 1].Add(elapsed);
                    }
                    break;

                default:
                    break;
            }
        }
        catch (Exception ex)
        {
            Debug.Log("exception caught ----" + ex.Message);
        }

    }

    /// <summary>
    /// Shows hh:mm:ss when the span has hours and mm:ss otherwise: 3725 s gives 01:02:05 and 125 s
    /// gives 02:05. Hours is the hour part of the span, so whole days are dropped, and a negative
    /// span gives an empty string.
    /// </summary>
    string Get_time(TimeSpan timeSpan)
    {
        string formattedTime = string.Empty;
        if (timeSpan.Hours > 0)
        {
            formattedTime = string.Format("{0:D2}:{1:D2}:{2:D2}", timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
        }
        else if (timeSpan.Hours == 0)
        {
            formattedTime = string.Format("{0:D2}:{1:D2}", timeSpan.Minutes, timeSpan.Seconds);
        }
        return formattedTime;
    }

    /// <summary>
    /// Sets the grid geometry for the current level. Levels 1 to 3 use 33-unit pixels and 3-wide
    /// boxes; level 4 uses 25-unit pixels and 4-wide boxes. Any other level keeps the values set in
    /// the inspector.
    /// </summary>
    void Level_constraints()
    {
        switch (Level_Manager.current_level)
        {
            case 1: case 2: case 3:
                pixel_size = 33;
                offset_x = -pixel_size; offset_y = pixel_size;
                min_Bound_x = -247.5f; max_Bound_x = 247.5f;
                min_Bound_y = -396.5f; max_Bound_y = 296.5f;
                Snap_Size = pixel_size;
                BB_ref_pos_offset = new Vector3(-33, 33, 0);
                total_possibilities = 394; BB_width = 3; row_pixels_count = 15;
                // Side of a box in world units: 3 × 33 = 99 here and 4 × 25 = 100 for level 4.
                // Bound_Overlap uses it as the overlap distance.
                BB_length = BB_width * pixel_size;
                abstract_pixel_offset = new Vector3(16.5f, -0.5f, 0);
                break;

            case 4:
                pixel_size = 25;
                offset_x = -pixel_size; offset_y = pixel_size;
                min_Bound_x = -250; max_Bound_x = 250;
                min_Bound_y = -400; max_Bound_y = 300;
                Snap_Size = pixel_size;
                BB_ref_pos_offset = new Vector3(-37.5f, 37.5f, 0);
                total_possibilities = 693; BB_width = 4; row_pixels_count = 20;
                BB_length = BB_width * pixel_size;
                abstract_pixel_offset = new Vector3(0f, 0f, 0);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Shows the loading screen, waits loading_wait seconds of real time, which still pass while
    /// timeScale is 0, then loads the scene asynchronously and yields each frame until the load
    /// finishes.
    /// </summary>
    IEnumerator Load_Scene(string sceneName)
    {
        loading_screen.SetActive(true);
        yield return new WaitForSecondsRealtime(Level_Manager.loading_wait);
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(sceneName);
        while (!asyncLoad.isDone)
        {
            yield return null;
        }
    }
}
