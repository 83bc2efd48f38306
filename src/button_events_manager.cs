/*
 * Gives press, release and click feedback for the game's buttons and bounding boxes, and opens or
 * closes the settings, help, stats and stages screens. Each handler receives the touched
 * GameObject and branches on its name, so an object whose name is not listed gets no handling.
 * On_Press plays a sound and swaps in a pressed sprite or overlay, and for most buttons it hides
 * the first child. On_Release restores the normal sprite and shows that child again. On_Click
 * instantiates a screen prefab, hides pause_complete_screen and stores that reference on the new
 * screen's manager. Close turns the matching screens back on and off, and Share_App opens the
 * Android share chooser.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class button_events_manager : MonoBehaviour {

    public GameObject settings_screen;
    public GameObject help_screen;
    public GameObject pause_complete_screen;

    public GameObject level_screen;
    public GameObject stages_screen;

    public GameObject Back_btn_on;
    public GameObject Hint_btn_on;
    public GameObject Home_btn_on;
    public GameObject stages_btn_on;

    /// <summary>
    /// Holds the AudioSource that every press sound goes through; Start caches it, so On_Press
    /// depends on Start having run.
    /// </summary>
    public GameObject On_Press_Audio;

    /// <summary>
    /// The down sprites go on the separate Back_btn_on and Hint_btn_on objects, not on the pressed
    /// button, and On_Release sets those sprites back to null.
    /// </summary>
    public Sprite Back_btn_Down_Sprite;
    public Sprite Hint_btn_Down_Sprite;
    /// <summary>
    /// Sprite pairs for the button shapes: oval for game_proceed_btn, semi-oval for replay_btn and
    /// Share_btn, half-oval for stats_btn, settings_btn and help_btn.
    /// </summary>
    public Sprite oval_btn;
    public Sprite oval_btn_on;
    public Sprite oval_bnt_highlights;
    public Sprite semi_oval_btn;
    public Sprite semi_oval_btn_on;
    public Sprite half_oval_btn;
    public Sprite half_oval_btn_on;


    public AudioClip button_solid;
    public AudioClip button_glass;
    public AudioClip BB_Pick;


    private AudioSource btn_audio;

    /// <summary>
    /// Subject and text that Share_App puts into the share intent.
    /// </summary>
    private string subject = "PickSimilar";
    private string body = "https://play.google.com/store/apps/details?id=com.example.picksimilar";


    void Start()
    {
        btn_audio = On_Press_Audio.GetComponent<AudioSource>();
    }
   
    static Dictionary<string, int> bo = new Dictionary<string, int>
        {
            {"game_proceed_btn" , 1},
            {"BoundingBox_1" , 2},
            {"BoundingBox_2" , 2},
            {"BoundingBox_3" , 2},
            {"Back" , 3},
            {"Hint" , 4},
            {"home_btn" , 5},
            {"replay_btn" , 6},
            {"stages_btn" , 7},
            {"Share_btn" , 1},
            {"stats_btn" , 7},
            {"settings_btn" , 1},
            {"help_btn" , 1},
            

        };

    static Dictionary<string, int> bp = new Dictionary<string, int>
        {
            {"game_proceed_btn" , 1},

        };


    /// <summary>
    /// Plays BB_Pick for the three bounding boxes, button_glass for Back, Hint, home_btn and
    /// stages_btn, and button_solid for the shaped buttons. Each case sets the clip before Play
    /// because all presses share one AudioSource.
    /// </summary>
    public void On_Press(GameObject gameObj) {

        switch (gameObj.name) {

            case "BoundingBox_1":
                btn_audio.clip = BB_Pick;
                btn_audio.Play();
                break;

            case "BoundingBox_2":
                btn_audio.clip = BB_Pick;
                btn_audio.Play();
                break;

            case "BoundingBox_3":
                btn_audio.clip = BB_Pick;
                btn_audio.Play();
                break;

            case "game_proceed_btn":

                btn_audio.clip = button_solid;
                btn_audio.Play();

                gameObj.GetComponent<SpriteRenderer>().sprite = oval_btn_on;
                // Child 0 is hidden while the button is held and shown again by On_Release, so the
                // button needs at least one child.
                gameObj.transform.GetChild(0).gameObject.SetActive(false);
                break;

            case "Back":
                btn_audio.clip = button_glass;
                btn_audio.Play();
                Back_btn_on.GetComponent<SpriteRenderer>().sprite = Back_btn_Down_Sprite;


                break;

            case "Hint":
                btn_audio.clip = button_glass;
                btn_audio.Play();
                Hint_btn_on.GetComponent<SpriteRenderer>().sprite = Hint_btn_Down_Sprite;

                break;

            case "home_btn":
                btn_audio.clip = button_glass;
                btn_audio.Play();
                // home_btn and stages_btn use a separate overlay object that stays active only
                // while the button is held.
                Home_btn_on.SetActive(true);

                break;

            case "stages_btn":
                btn_audio.clip = button_glass;
                btn_audio.Play();
                stages_btn_on.SetActive(true);

                break;


            case "replay_btn":
                btn_audio.clip = button_solid;
                btn_audio.Play();
                // replay_btn is drawn mirrored, and flipX is set to true both here and in
                // On_Release.
                gameObj.GetComponent<SpriteRenderer>().flipX = true;
                gameObj.GetComponent<SpriteRenderer>().sprite = semi_oval_btn_on;
                gameObj.transform.GetChild(0).gameObject.SetActive(false);
                break;

            case "Share_btn":
                btn_audio.clip = button_solid;
                btn_audio.Play();
                gameObj.GetComponent<SpriteRenderer>().sprite = semi_oval_btn_on;
                gameObj.transform.GetChild(0).gameObject.SetActive(false);
                break;

            case "stats_btn":
                btn_audio.clip = button_solid;
                btn_audio.Play();
                gameObj.GetComponent<SpriteRenderer>().sprite = half_oval_btn_on;
                gameObj.transform.GetChild(0).gameObject.SetActive(false);
                break;

            case "settings_btn":
                btn_audio.clip = button_solid;
                btn_audio.Play();
                gameObj.GetComponent<SpriteRenderer>().sprite = half_oval_btn_on;
                gameObj.transform.GetChild(0).gameObject.SetActive(false);
                break;

            case "help_btn":
                btn_audio.clip = button_solid;
                btn_audio.Play();
                gameObj.GetComponent<SpriteRenderer>().sprite = half_oval_btn_on;
                gameObj.transform.GetChild(0).gameObject.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Handles the same names as On_Press except the bounding boxes, which have no release state,
    /// and restores what the matching press changed.
    /// </summary>
    public void On_Release(GameObject gameObj) {

        switch (gameObj.name)
        {

            case "game_proceed_btn":

                gameObj.GetComponent<SpriteRenderer>().sprite = oval_btn;
                gameObj.transform.GetChild(0).gameObject.SetActive(true);
                break;

            case "Back":
                // Clearing the sprite leaves the overlay object active but draws nothing.
                Back_btn_on.GetComponent<SpriteRenderer>().sprite = null;
                break;

            case "Hint":
                Hint_btn_on.GetComponent<SpriteRenderer>().sprite = null;
                break;

            case "home_btn":
                Home_btn_on.SetActive(false);
                break;

            case "stages_btn":
                stages_btn_on.SetActive(false);
                break;

            case "replay_btn":
                gameObj.GetComponent<SpriteRenderer>().flipX = true;
                gameObj.GetComponent<SpriteRenderer>().sprite = semi_oval_btn;
                gameObj.transform.GetChild(0).gameObject.SetActive(true);
                break;

            case "Share_btn":
                gameObj.GetComponent<SpriteRenderer>().sprite = semi_oval_btn;
                gameObj.transform.GetChild(0).gameObject.SetActive(true);
                break;

            case "stats_btn":
                gameObj.GetComponent<SpriteRenderer>().sprite = half_oval_btn;
                gameObj.transform.GetChild(0).gameObject.SetActive(true);
                break;

            case "settings_btn":
                gameObj.GetComponent<SpriteRenderer>().sprite = half_oval_btn;
                gameObj.transform.GetChild(0).gameObject.SetActive(true);
                break;

            case "help_btn":
                gameObj.GetComponent<SpriteRenderer>().sprite = half_oval_btn;
                gameObj.transform.GetChild(0).gameObject.SetActive(true);
                break;
        }
    }



    /// <summary>
    /// Every case stores pause_complete_screen on a component fetched from the new instance. The
    /// prefab must carry that component, or GetComponent returns null and the assignment throws.
    /// </summary>
    public void On_Click(GameObject gameObj) {
        switch (gameObj.name)
        {
            case "settings_btn":
                pause_complete_screen.SetActive(false);
                GameObject obj = Instantiate(settings_screen);
                obj.GetComponent<settings_manager>().pause_completion_screen = pause_complete_screen;

                break;

            case "stats_btn":
                // EventManager.stats or EventManager.stages records which mode the shared
                // level_screen prefab was opened for; level_thmbnail_eventhandler reads these
                // flags to pick the next screen.
                EventManager.stats = true;
                pause_complete_screen.SetActive(false);
                GameObject obj_stats = Instantiate(level_screen);
                obj_stats.GetComponent<level_screen_manager>().pause_complete_screen = pause_complete_screen;

                break;

            case "stages_btn":
                EventManager.stages = true;
                pause_complete_screen.SetActive(false);
                GameObject obj_stages = Instantiate(level_screen);
                obj_stages.GetComponent<level_screen_manager>().pause_complete_screen = pause_complete_screen;

                break;

            case "help_btn":
                GameObject obj1 = Instantiate(help_screen);
                obj1.GetComponent<help_screen_manager>().pause_cmplete_screen = pause_complete_screen;
                pause_complete_screen.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Branches on the name of the screen being closed. level_screen clears whichever flag is set,
    /// checking stats first, and goes back to pause_complete_screen. stages_screen and stats_screen
    /// go back to level_screen, and settings_screen goes back to pause_complete_screen. Screens are
    /// deactivated here, not destroyed.
    /// </summary>
    public void Close(GameObject obj) {
        switch (obj.name) {
            case "level_screen":

                if (EventManager.stats)
                {
                    EventManager.stats = false;

                }
                else if (EventManager.stages)
                {
                    EventManager.stages = false;
                }

                pause_complete_screen.SetActive(true);
                obj.SetActive(false);
                break;

            case "stages_screen":
                level_screen.SetActive(true);
                obj.SetActive(false);
                break;

            case "stats_screen":
                level_screen.SetActive(true);
                obj.SetActive(false);
                break;

            case "settings_screen":
                pause_complete_screen.SetActive(true);
                obj.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Builds an ACTION_SEND intent of type text/plain with subject and text extras, wraps it in a
    /// chooser titled "Share Via" and starts it from Unity's current activity. AndroidJavaClass and
    /// AndroidJavaObject reach Java only in the Android player.
    /// </summary>
    public void Share_App()
    {
        //Create intent Object
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");

        // setAction, setType and putExtra return the Intent itself, which is why they are called
        // with an AndroidJavaObject result.
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "text/plain");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), body);

        //get the current Activity
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

        // Show the App Chooser
        AndroidJavaObject jChooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Share Via");
        currentActivity.Call("startActivity", jChooser);
    }

}
