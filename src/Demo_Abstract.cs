/*
 * Builds the on-screen picture for one fixed stage. Start reads the first stage's data into
 * Level_Manager and tints the background. When current_stage is above zero, it sets the grid
 * layout and then spawns one colored cell per pixel. configure_level must run before
 * CreateAbstract, because it sets the static pixel_count and BB_pixel_count that bound
 * CreateAbstract's loops. The main panel gets cells colored from the stage's hex strings, while
 * three small display panels each get the same number of transparent cells. Do_Bright reads the
 * main panel's children back by index and rewrites their colors.
 */
using UnityEngine;
using UnityEngine.UI;
using System;


/*This scirpt is for dislaying abstract handling the layout and setting en-par color is also located in this script.
This was used in tutorial
*/
public class Demo_Abstract : MonoBehaviour
{

    /// <summary>
    /// Grid parent for the main picture; configure_level resizes its RectTransform and sets its
    /// GridLayoutGroup.
    /// </summary>
    public GameObject MainAbstrctPanel;
    /// <summary>
    /// First of three small grids, each given BB_pixel_count transparent cells by CreateAbstract.
    /// </summary>
    public GameObject DsplyBxPanel_1;
    public GameObject DsplyBxPanel_2;
    public GameObject DsplyBxPanel_3;
    /// <summary>
    /// Template cloned for every cell; it must carry an Image component, since each clone's Image
    /// color is set right after Instantiate.
    /// </summary>
    public GameObject pixelContainer;
    /// <summary>
    /// Static, so the value set by configure_level is shared by every instance of this class and
    /// stays until set again; it is 432 for the 18 by 24 grid.
    /// </summary>
    public static int pixel_count;
    /// <summary>
    /// Cells per small display grid: 9 for a 3 by 3 box, 16 for a 4 by 4 box.
    /// </summary>
    public static int BB_pixel_count;

    /// <summary>
    /// Hex color strings for the main grid, one per cell in row order; it must hold at least
    /// pixel_count entries or CreateAbstract throws when indexing.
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
            // Always takes the first stage of the first level, whatever current_level and
            // current_stage hold.
            Level_Manager.stage_info = get_stages_info.stages_Info[0][0];
        }
        catch (ArgumentOutOfRangeException e)
        {
            // If the lookup throws, the message is logged and stage_info keeps whatever value it
            // held before.
            Debug.Log("excetption us     " + e.Message);
        }

        // With current_stage at zero or below, nothing is built and the background is left
        // unchanged.
        if (Level_Manager.current_stage > 0)
        {
            Background_Image.GetComponent<Image>().color = Hex_Color(Level_Manager.stage_info.bgColor);

            abstract_pixels = Level_Manager.stage_info.stage_abstract;

            // Layout and counts are set before CreateAbstract because its loops run to pixel_count
            // and BB_pixel_count.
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
            // Each cell is named by its index, 0 to 431 for the 18 column layout, so the cell for
            // a pixel can be found by name.
            Down_Game_Object.name = i.ToString();

            Down_Game_Object.GetComponent<Image>().color = Hex_Color(abstract_pixels[i]);

        }



        for (int p = 0; p < BB_pixel_count; p++)
        {
            Down_Game_Object = Instantiate(pixelContainer, DsplyBxPanel_1.transform);
            Down_Game_Object.name = p.ToString();
            // new Color() is all zeros, so the cell starts as fully transparent black.
            Down_Game_Object.GetComponent<Image>().color = new Color();

            Down_Game_Object = Instantiate(pixelContainer, DsplyBxPanel_2.transform);
            // The same index name is reused in each of the three boxes, so names are unique only
            // within one box.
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
        // Parses strings such as "#FF0000" into opaque red; the bool result is not checked, so an
        // unparsable string still returns whatever color the call wrote out.
        ColorUtility.TryParseHtmlString(clr, out color);
        return color;
    }


    /*
	 * This method configures the pixel count and appropriate area
	 * for diaplaying
	 */
    public void configure_level()
    {

        // The switch value is the constant 1, so the case 1 layout is the one applied here.
        switch (1)
        {
            case 1:

                // 18 columns of 33 pixel cells fill the 594 width, and 432 cells make 24 rows, so
                // 24 times 33 gives the 792 height.
                MainAbstrctPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(594, 792);
                MainAbstrctPanel.GetComponent<GridLayoutGroup>().cellSize = new Vector2(33, 33);
                MainAbstrctPanel.GetComponent<GridLayoutGroup>().constraint = GridLayoutGroup.Constraint.FixedColumnCount;
                MainAbstrctPanel.GetComponent<GridLayoutGroup>().constraintCount = 18;

                // Three columns of 53.33 fill about 160 pixels, so 9 cells form a 3 by 3 box.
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

            case 2:

                // 24 columns of 25 fill the 600 width; 768 cells give 32 rows, and 32 times 25 is
                // the 800 height. The small boxes become 4 by 4 cells of 40, again 160 wide.
                MainAbstrctPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(600, 800);
                MainAbstrctPanel.GetComponent<GridLayoutGroup>().cellSize = new Vector2(25, 25);
                MainAbstrctPanel.GetComponent<GridLayoutGroup>().constraint = GridLayoutGroup.Constraint.FixedColumnCount;
                MainAbstrctPanel.GetComponent<GridLayoutGroup>().constraintCount = 24;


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
        // CreateAbstract must have run first, since GetChild throws when the panel has fewer than
        // pixel_count children.
        for (int ii = 0; ii < pixel_count; ii++)
        {
            Color c = MainAbstrctPanel.transform.GetChild(ii).transform.GetComponent<Image>().color;
            float H, S, V;
            Color.RGBToHSV(c, out H, out S, out V);
            Debug.Log("h" + H);
            Debug.Log("s" + S);
            Debug.Log("v" + V);
            // Scaling only the value keeps hue and saturation, so a cell with V 0.5 becomes 0.3.
            V = 0.6f * V;
            c = Color.HSVToRGB(H, S, V);

            MainAbstrctPanel.transform.GetChild(ii).transform.GetComponent<Image>().color = c;
        }
    }
}
