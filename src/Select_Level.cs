/*
 * Drives the level selection menu through handlers that receive the button GameObject and branch
 * on its name. A press plays this object's AudioSource, hides the button's first child and swaps
 * its sprite to the highlighted one. A release restores both. A click on the newbie or talented
 * button records which level the stages screen should show as a static value on
 * Stages_screen_manager, then replaces the mid screen with the stages screen. The stages screen
 * has to read that value after it becomes active, so the value is set before the screens are
 * switched.
 */
using UnityEngine;

public class Select_Level : MonoBehaviour
{
    public GameObject stages_Screen;
    public GameObject stages_midscreen;
    public GameObject newbie;
    public GameObject talented;
    public GameObject Senior;

    public Sprite ovel_button_xlarge;
    public Sprite ovel_button_xlarge_On;
    

    /// <summary>
    /// Buttons are told apart by GameObject name, so renaming a button in the scene quietly stops
    /// its case from matching.
    /// </summary>
    public void On_Click(GameObject obj)
    {


        switch (obj.name)
        {
            case ("newbie_btn"):
                // Level numbers are 1-based; the stats screen subtracts one to index its per-level
                // lists.
                Stages_screen_manager.level_to_show = 1;
                stages_midscreen.SetActive(false);
                stages_Screen.SetActive(true);
                break;
            case ("Talented_btn"):
                Stages_screen_manager.level_to_show = 2;
                stages_midscreen.SetActive(false);
                stages_Screen.SetActive(true);
                break;
            case ("Senior_btn"):
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Each case must touch the same GameObject that On_Release restores; otherwise a button stays
    /// highlighted.
    /// </summary>
    public void On_Press(GameObject obj)
    {
        // Requires an AudioSource on this GameObject, or GetComponent returns null and the call
        // throws.
        gameObject.GetComponent<AudioSource>().Play();
        switch (obj.name)
        {
            case ("newbie_btn"):
                // Hides the first child while the button is held; On_Release shows it again.
                newbie.transform.GetChild(0).gameObject.SetActive(false);
                newbie.GetComponent<SpriteRenderer>().sprite = this.ovel_button_xlarge_On;
                break;
            case ("Talented_btn"):
                talented.transform.GetChild(0).gameObject.SetActive(false);
                this.talented.GetComponent<SpriteRenderer>().sprite = this.ovel_button_xlarge_On;
                break;
            case ("Senior_btn"):
                Senior.transform.GetChild(0).gameObject.SetActive(false);
                this.Senior.GetComponent<SpriteRenderer>().sprite = this.ovel_button_xlarge_On;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Undoes On_Press for the named button: it shows the first child again and restores the idle
    /// sprite.
    /// </summary>
    public void On_Release(GameObject obj) 
    {
        switch (obj.name)
        {
            case ("newbie_btn"):
                newbie.transform.GetChild(0).gameObject.SetActive(true);
                newbie.GetComponent<SpriteRenderer>().sprite = this.ovel_button_xlarge;
                break;
            case ("Talented_btn"):
                talented.transform.GetChild(0).gameObject.SetActive(true);
                talented.GetComponent<SpriteRenderer>().sprite = this.ovel_button_xlarge;
                break;
            case ("Senior_btn"):
                Senior.transform.GetChild(0).gameObject.SetActive(true);
                Senior.GetComponent<SpriteRenderer>().sprite = this.ovel_button_xlarge;
                break;
            default:
                break;
        }
    }
}
