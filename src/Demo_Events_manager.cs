/*
 * Runs a tap-driven tutorial in which the player drags three square bounding boxes onto a grid of
 * colored cells until all three cover identical color patterns. Awake sets the grid geometry
 * through Level_constraints, and Start hides the boxes until tap_demo has stepped through the
 * tutorial sprites and reveals them. While a box is dragged inside the trigger area, Drag hands it
 * to Bound_Overlap, which snaps it to the cell size, clamps it and keeps it off the other boxes.
 * Drop reads the covered cells into a preview panel and a comparison string, then Enable_BB
 * unlocks the next box and checkComplete tests whether all three strings match.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Demo_Events_manager : MonoBehaviour
{

    public AudioClip BB_Pick;
    public AudioClip BB_drop;

    public GameObject CoinsCount;
    public GameObject loading_screen;
    public GameObject stages_screen_canvas;
    public GameObject stages_midScreen;
    public GameObject hint;
    public GameObject TimeStatus;
    public GameObject Hint_Prefab;
    public GameObject mid_screen_canvas;
    public GameObject stage_screen_canvas;
    public GameObject elapsed_time;
    public GameObject last_completed_time;
    public GameObject game_status;
    public GameObject game_proceed; //Next/Resume Button
    public GameObject stage_time;
    public Sprite hint_enabled;
    public Sprite hint_disbaled;
    public Sprite paused;
    public Sprite completed;
    public Sprite resume;
    public Sprite next;


    //Bounding Box Statuses
    public bool bndngBx_1_Triggr;
    /// <summary>
    /// The three _Triggr flags are set by Trigger_Abstratc_Enter while the matching box overlaps
    /// its trigger, and cleared when it leaves. Drag only snaps, and Drop only reads cells, while
    /// the flag is true.
    /// </summary>
    public bool bndngBx_2_Triggr;
    public bool bndngBx_3_Triggr;


    //Complete status
    private bool flag_complete;
    /// <summary>
    /// Set by checkComplete once all three boxes match. tap_demo only leaves the scene after it is
    /// true.
    /// </summary>
    public bool StageComplete;

    //Status Text readbale by player
    private Text StatusText;

    //1st, 2nd, 3rd Bounding Box Status
    private bool FIRST;
    /// <summary>
    /// FIRST to THIRD become true when Drop finds the box's reference point on a grid cell. They
    /// become false when it does not, or when the box is outside the trigger area. checkComplete
    /// needs all three.
    /// </summary>
    private bool SECOND;
    private bool THIRD;

    //Bounding Boxes and Display Boxes and Canvases transform Category
    [SerializeField]
    private GameObject BoundingBox_1;
    [SerializeField]
    private GameObject BoundingBox_2;
    [SerializeField]
    private GameObject BoundingBox_3;
    [SerializeField]
    private GameObject MainAbstrctPanel;
    [SerializeField]
    private GameObject DsplyBxPanel_1;
    [SerializeField]
    private GameObject DsplyBxPanel_2;
    [SerializeField]
    private GameObject DsplyBxPanel_3;

    public GameObject complete_screen_elements;

    //Intial Positions of Bounding boxes
    private Vector3 initialPosBndndBx_1;
    /// <summary>
    /// Captured in Start. Drop moves a box back here when it is released outside the trigger area.
    /// </summary>
    private Vector3 initialPosBndndBx_2;
    private Vector3 initialPosBndndBx_3;

    /// <summary>
    /// Holds the last position Bound_Overlap accepted without overlap, used as the fallback when a
    /// move would overlap another box. StartDrag seeds it from the box, and Drop resets both to 0,
    /// which Bound_Overlap reads as unset.
    /// </summary>
    public float BB_tempX;
    public float BB_tempY;

    string tempStr = string.Empty;

    private float tempX;
    private float tempY;
    private int tempClrIndex;
    /// <summary>
    /// The percentage of the HSV value that Do_Bright keeps for uncovered cells: 68 gives 0.68.
    /// </summary>
    private float brightness = 68f;
    public float offset_x;
    public float offset_y;

    /// <summary>
    /// Clamp limits for snapped box positions, set in Level_constraints.
    /// </summary>
    public float min_Bound_x;
    public float max_Bound_x;
    public float min_Bound_y;
    public float max_Bound_y;
    public float Snap_Size;

    public Vector3 BB_ref_pos_offset;

    /// <summary>
    /// The number of MainAbstrctPanel children Drop searches for the reference point. It must not
    /// exceed the panel's child count.
    /// </summary>
    private int total_possibilities;
    /// <summary>
    /// The box side in cells. row_pixels_count is the extra step the block walk in Drop adds at
    /// each row change.
    /// </summary>
    int BB_width;
    int row_pixels_count;

    public Vector3 abstract_pixel_offset;

    /// <summary>
    /// BB_width * pixel_size, so 3 * 33 = 99 at level 1. Another box whose center lies closer than
    /// this on both axes counts as overlapping in Bound_Overlap.
    /// </summary>
    private float BB_length;
    private float pixel_size;
    /// <summary>
    /// Hex color strings of the cells under the box being dropped. The list is cleared at the start
    /// of each Drop and read back to tint the preview panel.
    /// </summary>
    List<string> SelectedBxClrList = new List<string>();
    /// <summary>
    /// Holds one concatenated color string per box, slot 0 to 2 for boxes 1 to 3; checkComplete
    /// compares them.
    /// </summary>
    string[] dsplyBxCmpareStrngs = new string[3];

    /// <summary>
    /// Cell indices covered by each box, indexed 0 to 2 for boxes 1 to 3. Do_Bright dims every cell
    /// that is in none of them.
    /// </summary>
    private List<List<int>> matched_BBs = new List<List<int>>
    {
        new List<int>(),
        new List<int>(),
        new List<int>()
    };

    public Animator on_complete_BB1_Anim;
    public GameObject On_Complete_Animation;

    public GameObject Animation_click;


    public Sprite[] demo_BB_sprites;
    public GameObject demo_sprites;
    /// <summary>
    /// The tutorial step shown by demo_sprites. Start shows sprite 0, and tap_demo advances from
    /// there.
    /// </summary>
    int count = 0;
    private void Awake()
    {
        // Limits touch input to a single touch.
        Input.multiTouchEnabled = false;
        // Runs in Awake so the grid geometry is set before Start and before any drag callback.
        Level_constraints();
    }

    void Start()
    {
        // Time.timeScale carries over between scenes, so this restores normal speed when the scene
        // starts.
        Time.timeScale = 1f;
        FIRST = false;
        SECOND = false;
        THIRD = false;

        // The tutorial sprite starts on the Mid_Screen layer. tap_demo moves it to Bounding_Box
        // when the boxes appear, and the completion click moves it back.
        demo_sprites.GetComponent<SpriteRenderer>().sortingLayerName = "Mid_Screen";
        //Setting up Bounding BOxes
        BoundingBox_1.SetActive(false);
        // Boxes start hidden with their colliders off. tap_demo shows all three but enables only
        // the first collider, and Enable_BB passes the collider on as each box is placed.
        BoundingBox_2.SetActive(false);
        BoundingBox_3.SetActive(false);
        BoundingBox_1.GetComponent<BoxCollider2D>().enabled = false;
        BoundingBox_2.GetComponent<BoxCollider2D>().enabled = false;
        BoundingBox_3.GetComponent<BoxCollider2D>().enabled = false;

        //Intial Postions
        initialPosBndndBx_1 = BoundingBox_1.transform.position;
        // Recorded after hiding; SetActive does not move a transform, so these are the boxes'
        // scene positions.
        initialPosBndndBx_2 = BoundingBox_2.transform.position;
        initialPosBndndBx_3 = BoundingBox_3.transform.position;

        // Index 0 is the first tutorial step, matching count's start at 0.
        demo_sprites.GetComponent<SpriteRenderer>().sprite = demo_BB_sprites[0];
    }

    /// <summary>
    /// Seeds the overlap fallback with the box's position before dragging begins. A first move into
    /// another box then returns it to where it was picked up.
    /// </summary>
    public void StartDrag(GameObject gameObj)
    {
        Vector3 v3 = gameObj.transform.position;
        BB_tempX = v3.x;
        BB_tempY = v3.y;
    }

    public void Drag(GameObject gameObj)
    {
        // Moves the box to the pointer in world space. The next line adds the grab offset and
        // forces z to 0.
        gameObj.transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        gameObj.transform.position = new Vector3(gameObj.transform.position.x + offset_x, gameObj.transform.position.y + offset_y, 0);
        // Outside the trigger area the box simply follows the pointer. Inside it, Bound_Overlap
        // snaps and clamps the box and keeps it off the other two.
        switch (gameObj.name)
        {
            //Drag different 2X2 bounding boxes
            case "BoundingBox_1":
                if (bndngBx_1_Triggr)
                {
                    Bound_Overlap(gameObj, BoundingBox_2, BoundingBox_3);
                }
                break;
            case "BoundingBox_2":
                if (bndngBx_2_Triggr)
                {
                    Bound_Overlap(gameObj, BoundingBox_1, BoundingBox_3);
                }
                break;
            case "BoundingBox_3":
                if (bndngBx_3_Triggr)
                {
                    Bound_Overlap(gameObj, BoundingBox_1, BoundingBox_2);
                }
                break;
            default:
                break;
        }

    }

    public void Drop(GameObject gameObj)
    {
        GetComponent<AudioSource>().clip = BB_drop;
        GetComponent<AudioSource>().Play();
        // Clearing these marks the fallback as unset. A later Bound_Overlap that runs without
        // StartDrag then takes its first snapped position as the fallback.
        BB_tempX = 0;
        BB_tempY = 0;
        //Display BOxes
        GameObject DispBx;

        //Refernece points of bounding boxes
        Vector3 Referenc_Pos = gameObj.transform.position + BB_ref_pos_offset;

        //Clear selected bounding box
        SelectedBxClrList.Clear();

        int rowCounter = 0;
        int columnCounter = 0;
        tempStr = string.Empty;
        switch (gameObj.name)
        {
            case "BoundingBox_1":
                // _matched is declared here, but switch sections share one scope, so the
                // BoundingBox_2 and BoundingBox_3 sections assign it instead of redeclaring it.
                List<int> _matched = new List<int>();
                bool bb1_area = false;
                if (bndngBx_1_Triggr)
                {
                    // Does a linear search of the first total_possibilities cells. tempClrIndex
                    // keeps the first match, which becomes the first cell of the block walk below.
                    for (int i = 0; i < total_possibilities; i++)
                    {
                        // The reference point is the box position plus BB_ref_pos_offset: (-33,
                        // 33) at level 1, one cell left and up. Unity's Vector3 == allows only a
                        // tiny difference, so a match needs the snap to land that point exactly on
                        // a cell's position.
                        Vector3 temp = MainAbstrctPanel.transform.GetChild(i).transform.position;
                        if (temp == Referenc_Pos)
                        {
                            tempClrIndex = i;
                            bb1_area = true;
                            break;
                        }
                        else
                        {
                            bb1_area = false;
                            continue;
                        }
                    }
                    if (bb1_area)
                    {
                        rowCounter = 0;
                        columnCounter = 0;
                        tempStr = string.Empty;
                        // Walks a BB_width by BB_width block row by row. After BB_width cells, i
                        // is raised by row_pixels_count - 1 and the loop's i++ adds one more,
                        // landing one row down. With width 3 and 15 (the 18-pixel row less the
                        // box), a start at 0 gives 0,1,2, then 18,19,20, then 36,37,38. Each row
                        // change also uses up one pass that adds no cell.
                        for (int i = tempClrIndex; i < Demo_Abstract.pixel_count; i++)
                        {
                            if (columnCounter < BB_width)
                            {
                                if (rowCounter < BB_width)
                                {
                                    // Each cell's color string goes both to the preview list and
                                    // to tempStr, so equal strings mean equal colors in the same
                                    // cell order.
                                    SelectedBxClrList.Add(Level_Manager.stage_info.stage_abstract[i]);
                                    tempStr += Level_Manager.stage_info.stage_abstract[i];
                                    _matched.Add(i);
                                    rowCounter++;
                                }
                                else
                                {
                                    rowCounter = 0;
                                    i += row_pixels_count - 1;
                                    columnCounter++;
                                }
                            }
                            else
                            {
                                // Stops once BB_width rows are done. The outer bound only matters
                                // near the end of the grid, where the block would be cut short.
                                break;
                            }
                        }
                        // Replaces this box's previous cells and string. A failed drop leaves them
                        // in place but sets FIRST false, which blocks checkComplete.
                        matched_BBs[0] = _matched;
                        dsplyBxCmpareStrngs[0] = tempStr;
                        // Tints the first BB_pixel_count preview cells in walk order.
                        // SelectedBxClrList must hold that many entries, which a block cut short
                        // by the grid's end would not.
                        for (int i = 0; i < Demo_Abstract.BB_pixel_count; i++)
                        {
                            DispBx = DsplyBxPanel_1.transform.GetChild(i).gameObject;

                            Color clr = new Color();
                            ColorUtility.TryParseHtmlString(SelectedBxClrList[i], out clr);
                            DispBx.GetComponent<UnityEngine.UI.Image>().color = clr;
                        }
                        FIRST = true;
                    }
                    else
                    {
                        // The reference point matched no cell, so the preview is cleared and the
                        // box reads as unplaced.
                        for (int i = 0; i < Demo_Abstract.BB_pixel_count; i++)
                        {
                            DispBx = DsplyBxPanel_1.transform.GetChild(i).gameObject;
                            DispBx.GetComponent<UnityEngine.UI.Image>().color = Color.clear;
                        }
                        tempStr = string.Empty;
                        FIRST = false;
                    }
                }
                else
                {
                    // Released outside the trigger area: the box returns to its Start position and
                    // its preview is cleared.
                    gameObj.transform.position = initialPosBndndBx_1;
                    for (int i = 0; i < Demo_Abstract.BB_pixel_count; i++)
                    {
                        DispBx = DsplyBxPanel_1.transform.GetChild(i).gameObject;
                        DispBx.GetComponent<UnityEngine.UI.Image>().color = Color.clear;
                    }
                    tempStr = string.Empty;
                    FIRST = false;
                }
                break;

            case "BoundingBox_2":

                // This section repeats BoundingBox_1's search, walk and preview, using matched_BBs
                // and dsplyBxCmpareStrngs slot 1, DsplyBxPanel_2 and SECOND.
                bool bb2_area = false;
                _matched = new List<int>();

                if (bndngBx_2_Triggr)
                {
                    for (int i = 0; i < total_possibilities; i++)
                    {
                        Vector3 temp = MainAbstrctPanel.transform.GetChild(i).transform.position;
                        if (temp == Referenc_Pos)
                        {
                            tempClrIndex = i;
                            bb2_area = true;
                            break;
                        }
                        else
                        {
                            bb2_area = false;
                            continue;
                        }
                    }
                    if (bb2_area)
                    {
                        rowCounter = 0;
                        columnCounter = 0;
                        tempStr = string.Empty;
                        for (int i = tempClrIndex; i < Demo_Abstract.pixel_count; i++)
                        {
                            if (columnCounter < BB_width)
                            {
                                if (rowCounter < BB_width)
                                {
                                    SelectedBxClrList.Add(Level_Manager.stage_info.stage_abstract[i]);
                                    tempStr += Level_Manager.stage_info.stage_abstract[i];
                                    _matched.Add(i);
                                    rowCounter++;
                                }
                                else
                                {
                                    rowCounter = 0;
                                    i += row_pixels_count - 1;
                                    columnCounter++;
                                }
                            }
                            else
                            {
                                break;
                            }
                        }
                        matched_BBs[1] = _matched;
                        dsplyBxCmpareStrngs[1] = tempStr;
                        for (int i = 0; i < Demo_Abstract.BB_pixel_count; i++)
                        {
                            DispBx = DsplyBxPanel_2.transform.GetChild(i).gameObject;
                            Color clr = new Color();
                            ColorUtility.TryParseHtmlString(SelectedBxClrList[i], out clr);
                            DispBx.GetComponent<UnityEngine.UI.Image>().color = clr;
                        }
                        SECOND = true;
                    }
                    else
                    {
                        for (int i = 0; i < Demo_Abstract.BB_pixel_count; i++)
                        {
                            DispBx = DsplyBxPanel_2.transform.GetChild(i).gameObject;
                            DispBx.GetComponent<UnityEngine.UI.Image>().color = Color.clear;
                        }
                        tempStr = string.Empty;
                        SECOND = false;
                    }
                }
                else
                {
                    gameObj.transform.position = initialPosBndndBx_2;
                    for (int i = 0; i < Demo_Abstract.BB_pixel_count; i++)
                    {
                        DispBx = DsplyBxPanel_2.transform.GetChild(i).gameObject;
                        DispBx.GetComponent<UnityEngine.UI.Image>().color = Color.clear;
                    }
                    tempStr = string.Empty;
                    SECOND = false;
                }
                break;

            case "BoundingBox_3":

                // This section repeats the same steps with slot 2, DsplyBxPanel_3 and THIRD, but
                // its success path ends with its own break.
                bool bb3_area = false;
                _matched = new List<int>();

                if (bndngBx_3_Triggr)
                {
                    for (int i = 0; i < total_possibilities; i++)
                    {
                        Vector3 temp = MainAbstrctPanel.transform.GetChild(i).transform.position;
                        if (temp == Referenc_Pos)
                        {
                            tempClrIndex = i;
                            bb3_area = true;
                            break;
                        }
                        else
                        {
                            bb3_area = false;
                            continue;
                        }

                    }
                    if (bb3_area)
                    {
                        rowCounter = 0;
                        columnCounter = 0;
                        tempStr = string.Empty;
                        for (int i = tempClrIndex; i < Demo_Abstract.pixel_count; i++)
                        {
                            if (columnCounter < BB_width)
                            {
                                if (rowCounter < BB_width)
                                {
                                    SelectedBxClrList.Add(Level_Manager.stage_info.stage_abstract[i]);
                                    tempStr += Level_Manager.stage_info.stage_abstract[i];
                                    _matched.Add(i);
                                    rowCounter++;
                                }
                                else
                                {
                                    rowCounter = 0;
                                    i += row_pixels_count - 1;
                                    columnCounter++;
                                }
                            }
                            else
                            {
                                break;
                            }
                        }
                        matched_BBs[2] = _matched;
                        dsplyBxCmpareStrngs[2] = tempStr;
                        for (int i = 0; i < Demo_Abstract.BB_pixel_count; i++)
                        {
                            DispBx = DsplyBxPanel_3.transform.GetChild(i).gameObject;
                            Color clr = new Color();
                            ColorUtility.TryParseHtmlString(SelectedBxClrList[i], out clr);
                            DispBx.GetComponent<UnityEngine.UI.Image>().color = clr;
                        }
                        THIRD = true;
                        // This break leaves only the switch, skipping the clearing loop below;
                        // Enable_BB and checkComplete still run.
                        break;
                    }
                    // Reached only when no cell matched the reference point.
                    for (int i = 0; i < Demo_Abstract.BB_pixel_count; i++)
                    {
                        DispBx = DsplyBxPanel_3.transform.GetChild(i).gameObject;
                        DispBx.GetComponent<UnityEngine.UI.Image>().color = Color.clear;
                    }
                    tempStr = string.Empty;
                    THIRD = false;
                }
                else
                {
                    gameObj.transform.position = initialPosBndndBx_3;
                    for (int i = 0; i < Demo_Abstract.BB_pixel_count; i++)
                    {
                        DispBx = DsplyBxPanel_3.transform.GetChild(i).gameObject;
                        DispBx.GetComponent<UnityEngine.UI.Image>().color = Color.clear;
                    }
                    tempStr = string.Empty;
                    THIRD = false;
                }
                break;
            default:
                break;
        }

        // Both calls run after every drop, whichever section ran.
        Enable_BB(gameObj);
        checkComplete();
    }
    /// <summary>
    /// Dims every cell outside the three matched blocks by scaling its HSV value, so V 0.9 becomes
    /// 0.68 * 0.9 = 0.612. Each call multiplies again, so a second call leaves about 0.46 of the
    /// original value.
    /// </summary>
    private void Do_Bright()
    {
        for (int i = 0; i < Demo_Abstract.pixel_count; i++)
        {
            if (!matched_BBs[0].Contains(i) && !matched_BBs[1].Contains(i) && !matched_BBs[2].Contains(i))
            {
                Color clr = MainAbstrctPanel.transform.GetChild(i).transform.GetComponent<UnityEngine.UI.Image>().color;
                Color.RGBToHSV(clr, out float H, out float S, out float V);
                V = brightness / 100 * V;
                clr = Color.HSVToRGB(H, S, V);
                MainAbstrctPanel.transform.GetChild(i).transform.GetComponent<UnityEngine.UI.Image>().color = clr;
            }
        }
    }

    /// <summary>
    /// Dispatches on the clicked object's name. Closing the completion animation shows tutorial
    /// sprite 11 on the Mid_Screen layer, and any box name plays the pick sound.
    /// </summary>
    public void On_Click(GameObject gameObj)
    {

        switch (gameObj.name)
        {
            case "Animation_click":
                Animation_click.SetActive(false);
                On_Complete_Animation.SetActive(false);
                demo_sprites.GetComponent<SpriteRenderer>().sortingLayerName = "Mid_Screen";
                demo_sprites.GetComponent<SpriteRenderer>().sprite = demo_BB_sprites[11];
                demo_sprites.SetActive(true);
                break;
            case "BoundingBox_1":
                GetComponent<AudioSource>().clip = BB_Pick;
                GetComponent<AudioSource>().Play();
                break;
            case "BoundingBox_2":
                GetComponent<AudioSource>().clip = BB_Pick;
                GetComponent<AudioSource>().Play();
                break;
            case "BoundingBox_3":
                GetComponent<AudioSource>().clip = BB_Pick;
                GetComponent<AudioSource>().Play();
                break;
            default:
                break;
        }

    }



    private void checkComplete()
    {
        // Needs all three boxes placed on cells and their three concatenated color strings equal,
        // so that the three blocks show the same colors in the same order.
        if (FIRST && SECOND && THIRD && string.Equals(dsplyBxCmpareStrngs[0], dsplyBxCmpareStrngs[1]) && string.Equals(dsplyBxCmpareStrngs[0], dsplyBxCmpareStrngs[2]))
        {
            StageComplete = true;
            Do_Bright();
            // Animation_click is the object On_Click closes, which then shows the final tutorial
            // sprite.
            Animation_click.SetActive(true);
            on_complete_BB1_Anim.gameObject.transform.position = BoundingBox_1.transform.position + new Vector3(0, -48f, 0);
            on_complete_BB1_Anim.gameObject.SetActive(true);


        }
    }

    /// <summary>
    /// Snaps the dragged box to a Snap_Size grid, shifts and clamps it, then refuses any position
    /// within BB_length of either other box on both axes by falling back to BB_tempX/Y. Does
    /// nothing when Snap_Size is 0 or less.
    /// </summary>
    private void Bound_Overlap(GameObject Draging_BB, GameObject BB_2, GameObject BB_3)
    {
        // Each other box defines an open square of half-width BB_length around its center, built
        // in the lines below.
        Vector2 B_2 = BB_2.transform.position;
        Vector2 B_3 = BB_3.transform.position;

        //Setting of Overlapping bounding boxes
        float BB_OvBx_1_xMin = B_2.x - BB_length;
        float BB_OvBx_1_xMax = B_2.x + BB_length;
        float BB_OvBx_1_yMin = B_2.y - BB_length;
        float BB_OvBx_1_yMax = B_2.y + BB_length;
        float BB_OvBx_1_x = B_2.x;
        float BB_OvBx_1_y = B_2.y;

        float BB_OvBx_2_xMin = B_3.x - BB_length;
        float BB_OvBx_2_xMax = B_3.x + BB_length;
        float BB_OvBx_2_yMin = B_3.y - BB_length;
        float BB_OvBx_2_yMax = B_3.y + BB_length;
        float BB_OvBx_2_x = B_3.x;
        float BB_OvBx_2_y = B_3.y;


        if (Snap_Size > 0)
        {
            // At level 1, Snap_Size is 33, so x 50 gives Round(50 / 33) = 2, which is 66. Adding
            // offset_x -33 and abstract_pixel_offset.x 16.5 gives 49.5, inside the clamp range
            // -247.5 to 247.5.
            float Snap_Value = 1f / Snap_Size;
            tempX = Mathf.Round(Draging_BB.transform.position.x * Snap_Value) / Snap_Value;
            tempY = Mathf.Round(Draging_BB.transform.position.y * Snap_Value) / Snap_Value;

            tempX = tempX + offset_x + abstract_pixel_offset.x;
            tempY = tempY + offset_y + abstract_pixel_offset.y;

            tempX = Mathf.Clamp(tempX, min_Bound_x, max_Bound_x);
            tempY = Mathf.Clamp(tempY, min_Bound_y, max_Bound_y);


            // 0, 0 is the unset marker left by Drop, so the first snapped position becomes the
            // fallback. A real fallback at 0, 0 is read the same way.
            if (BB_tempX == 0 && BB_tempY == 0)
            {
                BB_tempX = tempX;
                BB_tempY = tempY;
            }

            // Inside either zone, the inner tests cover the whole open range, so both coordinates
            // fall back to BB_tempX/Y. The second box is checked only when the first does not
            // overlap.
            if ((tempX > BB_OvBx_1_xMin && tempX < BB_OvBx_1_xMax) && (tempY > BB_OvBx_1_yMin && tempY < BB_OvBx_1_yMax))
            {
                if (tempX >= BB_OvBx_1_xMin && tempX <= BB_OvBx_1_x)
                {
                    tempX = BB_tempX;
                }
                else if (tempX <= BB_OvBx_1_xMax && tempX >= BB_OvBx_1_x)
                {
                    tempX = BB_tempX;
                }

                if (tempY >= BB_OvBx_1_yMin && tempY <= BB_OvBx_1_y)
                {
                    tempY = BB_tempY;
                }
                else if (tempY <= BB_OvBx_1_yMax && tempY >= BB_OvBx_1_y)
                {
                    tempY = BB_tempY;
                }
            }
            else if ((tempX > BB_OvBx_2_xMin && tempX < BB_OvBx_2_xMax) && (tempY > BB_OvBx_2_yMin && tempY < BB_OvBx_2_yMax))
            {
                if (tempX >= BB_OvBx_2_xMin && tempX <= BB_OvBx_2_x)
                {
                    tempX = BB_tempX;
                }
                else if (tempX <= BB_OvBx_2_xMax && tempX >= BB_OvBx_2_x)
                {
                    tempX = BB_tempX;
                }

                if (tempY >= BB_OvBx_2_yMin && tempY <= BB_OvBx_2_y)
                {
                    tempY = BB_tempY;
                }
                else if (tempY <= BB_OvBx_2_yMax && tempY >= BB_OvBx_2_y)
                {
                    tempY = BB_tempY;
                }
            }
            else
            {
                // No overlap, so this position becomes the new fallback.
                BB_tempX = tempX;
                BB_tempY = tempY;
            }
            Draging_BB.transform.position = new Vector3(tempX, tempY, 0);
        }
    }

    /// <summary>
    /// Sets the grid geometry for a level. level is set to 1 here, selecting 33-unit cells, 3-cell
    /// boxes and a BB_length of 99.
    /// </summary>
    private void Level_constraints()
    {
        int level = 1;

        switch (level)
        {
            case 1:
                pixel_size = 33f;
                offset_x = -pixel_size;
                offset_y = pixel_size;
                min_Bound_x = -247.5f;
                max_Bound_x = 247.5f;
                min_Bound_y = -396.5f;
                max_Bound_y = 296.5f;
                Snap_Size = pixel_size;
                BB_ref_pos_offset = new Vector3(-33f, 33f, 0);
                total_possibilities = 394;
                BB_width = 3;
                row_pixels_count = 15;
                BB_length = BB_width * pixel_size;
                abstract_pixel_offset = new Vector3(16.5f, -0.5f, 0);
                break;
            case 2:
                pixel_size = 25f;
                offset_x = -pixel_size;
                offset_y = pixel_size;
                min_Bound_x = -250f;
                max_Bound_x = 250f;
                min_Bound_y = -400f;
                max_Bound_y = 300f;
                Snap_Size = pixel_size;
                BB_ref_pos_offset = new Vector3(-37.5f, 37.5f, 0);
                total_possibilities = 693;
                BB_width = 4;
                row_pixels_count = 20;
                BB_length = BB_width * pixel_size;
                abstract_pixel_offset = new Vector3(0f, 0f, 0);
                break;
        }
    }
    /// <summary>
    /// Each tap shows the next tutorial sprite until count reaches demo_BB_sprites.Length - 4; that
    /// tap reveals the boxes with only the first collider enabled. Later taps do nothing until
    /// StageComplete, then set Game_manager.demo_flag, save and load Game_Scene. With twelve
    /// sprites, the fewest index 11 in On_Click allows, taps show sprites 1 to 8, and the eighth
    /// tap reveals the boxes.
    /// </summary>
    public void tap_demo()
    {
        if (count < (demo_BB_sprites.Length - 4))
        {
            count++;
            demo_sprites.GetComponent<SpriteRenderer>().sprite = demo_BB_sprites[count];
            if (count == demo_BB_sprites.Length - 4)
            {
                BoundingBox_1.SetActive(true);
                BoundingBox_2.SetActive(true);
                BoundingBox_3.SetActive(true);
                BoundingBox_1.GetComponent<BoxCollider2D>().enabled = true;
                demo_sprites.GetComponent<SpriteRenderer>().sortingLayerName = "Bounding_Box";
            }
        }
        else if (StageComplete)
        {
            Game_manager.demo_flag = true;
            Game_manager.save_GameData();
            StartCoroutine(Load_Scene("Game_Scene"));
        }
    }

    /// <summary>
    /// Advances the tutorial when a box lands exactly on its fixed target. Its collider turns off,
    /// the next box's collider turns on and the matching tutorial sprite shows; for the third box,
    /// the tutorial sprite is hidden instead. Any other position changes nothing.
    /// </summary>
    private void Enable_BB(GameObject obj)
    {
        switch (obj.name)
        {
            case "BoundingBox_1":
                if (obj.transform.position == new Vector3(-148.5f, -99.5f, 0f))
                {
                    BoundingBox_1.GetComponent<BoxCollider2D>().enabled = false;
                    BoundingBox_2.GetComponent<BoxCollider2D>().enabled = true;
                    demo_sprites.GetComponent<SpriteRenderer>().sprite = demo_BB_sprites[9];

                }
                break;
            case "BoundingBox_2":
                if (obj.transform.position == new Vector3(-49.5f, 197.5f, 0f))
                {
                    BoundingBox_2.GetComponent<BoxCollider2D>().enabled = false;
                    BoundingBox_3.GetComponent<BoxCollider2D>().enabled = true;
                    demo_sprites.GetComponent<SpriteRenderer>().sprite = demo_BB_sprites[10];
                }
                break;
            case "BoundingBox_3":
                if (obj.transform.position == new Vector3(16.5f, -99.5f, 0f))
                {
                    BoundingBox_3.GetComponent<BoxCollider2D>().enabled = false;
                    demo_sprites.SetActive(false);
                }
                break;
        }
    }

    /// <summary>
    /// Shows the loading screen and waits Level_Manager.loading_wait seconds of real time, which
    /// Time.timeScale does not slow. It then loads the scene asynchronously and yields each frame
    /// until the load finishes.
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
