/*
 * Builds the picture for the stage the player chose. Start looks up stages_Info by Level_Manager's
 * one-based current_level and current_stage, then tints the background from the stage's bgColor.
 * It then sets the grid layout for the level and spawns the cells. configure_level must run before
 * CreateAbstract, since it sets the static counts that bound CreateAbstract's loops over the pixel
 * strings. The main panel receives one colored cell per hex string, and three small panels each
 * receive transparent cells. Do_Bright darkens the main panel's cells once they exist.
 */
using System;
using UnityEngine.UI;
using UnityEngine;

/*This scirpt is for dislaying abstract handling the layout and setting en-par color is also located in this script.
This was used in main gameplay
*/
public class abstractLayoutScript : MonoBehaviour
{
    /// <summary>
    /// Main picture grid; configure_level sizes it and sets its column count according to the
    /// level.
    /// </summary>
    public GameObject MainAbstrctPanel;
    public GameObject DsplyBxPanel_1;
    public GameObject DsplyBxPanel_2;
    public GameObject DsplyBxPanel_3;
    /// <summary>
    /// Cell template cloned for every cell; it needs an Image component, because each clone's color
    /// is written to it.
    /// </summary>
    public GameObject pixelContainer;

    /// <summary>
    /// Static and shared by all instances; it keeps its last value across stages until
    /// configure_level sets it again, and is 0 before the first set.
    /// </summary>
    public static int pixel_count;
    /// <summary>
    /// Cells per small box: 9 (3 by 3) for levels 1 to 3, and 16 (4 by 4) for level 4.
    /// </summary>
    public static int BB_pixel_count;


    /// <summary>
    /// The stage's hex color strings in row order; it needs at least pixel_count entries, 432 or
    /// 768, or CreateAbstract throws when indexing.
    /// </summary>
    public static string[] abstract_pixels = null;

    public GameObject Background_Image;

   
    /*
 * This method is the abstract creater
 * starts by obtaining the info from the get_Stage_Info class
 * then if stage is greater than 0, then the current
 * stage abstract is created
 */
    void Start()
    {
        try
        {
            // Level and stage are one-based, so level 2 stage 3 reads stages_Info[1][2].
            Level_Manager.stage_info = get_stages_info.stages_Info[Level_Manager.current_level - 1][Level_Manager.current_stage - 1];
        }
        catch (ArgumentOutOfRangeException e)
        {
            // On an out-of-range lookup the error is logged and stage_info keeps its previous
            // value, which the code below then uses.
            Debug.Log("excetption us     " + e.Message);
        }

        // A stage of zero or less skips building entirely, leaving the background as it was.
        if (Level_Manager.current_stage > 0)
        {
            Background_Image.GetComponent<Image>().color = Hex_Color(Level_Manager.stage_info.bgColor);

            abstract_pixels = Level_Manager.stage_info.stage_abstract;

            // Order matters here: configure_level sets pixel_count and BB_pixel_count, which
            // CreateAbstract's loops rely on.
            configure_level();

            CreateAbstract();
        }
    }


    /*
     * A seperate abstract panel is created for the target displeay
     * while the other object is used for displying the abstract
     */

    void CreateAbstract()
    {
        GameObject Down_Game_Object;

        for (int i = 0; i < pixel_count; i++)
        {


            Down_Game_Object = Instantiate(pixelContainer, MainAbstrctPanel.transform);
            // Cells are named by index, so a cell can be found later by its position in row order.
            Down_Game_Object.name = i.ToString();

            Down_Game_Object.GetComponent<Image>().color = Hex_Color(abstract_pixels[i]);

        }


        for (int p = 0; p < BB_pixel_count; p++)
        {
            Down_Game_Object = Instantiate(pixelContainer, DsplyBxPanel_1.transform);
            Down_Game_Object.name = p.ToString();
            // new Color() is all zeros, so each box cell starts as transparent black.
            Down_Game_Object.GetComponent<Image>().color = new Color();

            Down_Game_Object = Instantiate(pixelContainer, DsplyBxPanel_2.transform);
            // Index names repeat across the three boxes, so they are unique only inside one box.
            Down_Game_Object.name = p.ToString();
            Down_Game_Object.GetComponent<Image>().color = new Color();

            Down_Game_Object = Instantiate(pixelContainer, DsplyBxPanel_3.transform);
            Down_Game_Object.name = p.ToString();
            Down_Game_Object.GetComponent<Image>().color = new Color();

        }



    }


    /* Logic converting string to colorHTML
    */
    Color Hex_Color(string clr)
    {
        Color color = new Color();
        // Reads HTML color strings, so "#00FF00" gives opaque green; the bool result is ignored,
        // and an unreadable string returns whatever color the call wrote out.
        ColorUtility.TryParseHtmlString(clr, out color);
        return color;
    }

    /*
     * This method configures the pixel count and appropriate area
     * for diaplaying
     */
    public void configure_level()
    {

        // Levels 1 to 3 share an 18 by 24 grid and level 4 uses 24 by 32; any other level matches
        // no case and leaves the layout and counts from before.
        switch (Level_Manager.current_level)
        {
            case 1:
            case 2:
            case 3:

                // 18 columns of 33 give the 594 width; 432 cells make 24 rows, and 24 times 33 is
                // the 792 height.
                MainAbstrctPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(594, 792);
                MainAbstrctPanel.GetComponent<GridLayoutGroup>().cellSize = new Vector2(33, 33);
                MainAbstrctPanel.GetComponent<GridLayoutGroup>().constraint = GridLayoutGroup.Constraint.FixedColumnCount;
                MainAbstrctPanel.GetComponent<GridLayoutGroup>().constraintCount = 18;

                // 3 columns of 53.33 span about 160, giving a 3 by 3 box for the 9 cells.
                DsplyBxPanel_1.GetComponent<GridLayoutGroup>().cellSize = new Vector2(53.33f, 53.33f);
                DsplyBxPanel_1.GetComponent<GridLayoutGroup>().constraint = GridLayoutGroup.Constraint.FixedColumnCount;
                DsplyBxPanel_1.GetComponent<GridLayoutGroup>().constraintCount = 3;

                DsplyBxPanel_2.GetComponent<GridLayoutGroup>().cellSize = new Vector2(53.33f, 53.33f);
                DsplyBxPanel_2.GetComponent<GridLayoutGroup>().constraint = GridLayoutGroup.Constraint.FixedColumnCount;
                DsplyBxPanel_2.GetComponent<GridLayoutGroup>().constraintCount = 3;

                DsplyBxPanel_3.GetComponent<GridLayoutGroup>().cellSize = new Vector2(53.33f, 53.33f);
                DsplyBxPanel_3.GetComponent<GridLayoutGroup>().constraint = GridLayoutGroup.Constraint.FixedColumnCount;
                DsplyBxPanel_3.GetComponent<GridLayoutGroup>().constraintCount = 3;

                pixel_count = 432;
                BB_pixel_count = 9;

                break;

            case 4:
                // 24 columns of 25 give the 600 width; 768 cells make 32 rows, and 32 times 25 is
                // the 800 height.
                MainAbstrctPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(600, 800);
                MainAbstrctPanel.GetComponent<GridLayoutGroup>().cellSize = new Vector2(25, 25);
                MainAbstrctPanel.GetComponent<GridLayoutGroup>().constraint = GridLayoutGroup.Constraint.FixedColumnCount;
                MainAbstrctPanel.GetComponent<GridLayoutGroup>().constraintCount = 24;



                // 4 columns of 40 span 160, the same width as the 3 by 3 box, and hold 16 cells.
                DsplyBxPanel_1.GetComponent<GridLayoutGroup>().cellSize = new Vector2(40, 40);
                DsplyBxPanel_1.GetComponent<GridLayoutGroup>().constraint = GridLayoutGroup.Constraint.FixedColumnCount;
                DsplyBxPanel_1.GetComponent<GridLayoutGroup>().constraintCount = 4;

                DsplyBxPanel_2.GetComponent<GridLayoutGroup>().cellSize = new Vector2(40, 40);
                DsplyBxPanel_2.GetComponent<GridLayoutGroup>().constraint = GridLayoutGroup.Constraint.FixedColumnCount;
                DsplyBxPanel_2.GetComponent<GridLayoutGroup>().constraintCount = 4;

                DsplyBxPanel_3.GetComponent<GridLayoutGroup>().cellSize = new Vector2(40, 40);
                DsplyBxPanel_3.GetComponent<GridLayoutGroup>().constraint = GridLayoutGroup.Constraint.FixedColumnCount;
                DsplyBxPanel_3.GetComponent<GridLayoutGroup>().constraintCount = 4;

                pixel_count = 768;
                BB_pixel_count = 16;



                break;
        }
    }

    /*
     * This was used in testing phase.
     * That is the color was darken just to indicate the 
     * color difference between the display and original abstract
     */
    void Do_Bright()
    {
        // Run this only after CreateAbstract, because GetChild throws if fewer than pixel_count
        // cells exist.
        for (int ii = 0; ii < pixel_count; ii++)
        {
            Color c = MainAbstrctPanel.transform.GetChild(ii).transform.GetComponent<Image>().color;
            float H, S, V;
            Color.RGBToHSV(c, out H, out S, out V);
            // Only the value is scaled, so hue and saturation stay the same; V 1.0 becomes 0.6.
            V = 0.6f * V;
            c = Color.HSVToRGB(H, S, V);

            MainAbstrctPanel.transform.GetChild(ii).transform.GetComponent<Image>().color = c;
        }
    }

}
