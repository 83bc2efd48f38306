/*
 * Runs a modal dialog that pauses the game in Start and answers its buttons by name: ok, feedback,
 * watch_ad, quit, not_quit and play_again. A button's text turns white while pressed and gets its
 * earlier colour back on release. watch_ad shows a rewarded video if one is loaded. Otherwise it
 * requests a new video if the last load failed and shows a network error prefab. Every choice
 * except quit destroys the dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class Dialog_Manager : MonoBehaviour {

    public GameObject pause_complete_screen;
    public GameObject stages_screen;
    public GameObject network_error;

    public AdMob_Manager admob_mngr;

    /// <summary>
    /// Colour saved by On_press for On_Release to restore; all labels share this one slot.
    /// </summary>
    Color color = new Color();

    void Start() {
        Time.timeScale = 0;
    }

    public void On_Click(GameObject obj) {
        switch (obj.name) {

            case "ok":

                Time.timeScale = 1;
                Destroy(gameObject);
            break;

            case "feedback":
                Application.OpenURL(settings_manager.appURL);
                Destroy(gameObject);
                break;

            case "watch_ad":

                if (admob_mngr.reward_Video.IsLoaded())
                {
                    admob_mngr.Display_RewardVideo();
                    // Time resumes once the ad is shown, and the coins arrive later through
                    // AdMob_Manager's reward callback.
                    Time.timeScale = 1;
                }
                else
                {
                    if (AdMob_Manager.IsFailedtoLoad)
                    {
                        admob_mngr.request_RewardVideo();
                    }
                    Instantiate(network_error);
                }

                Destroy(gameObject);
            break;

            case "quit":
                Application.Quit();
            break;

            case "not_quit":
                home_screen_manager.Is_BackPressed = false;
                Destroy(gameObject);
            break;

             case "play_again":
                // Opens the stages screen on the level currently being played.
                Stages_screen_manager.level_to_show = Level_Manager.current_level;
                GameObject obj1 = Instantiate(stages_screen);
                obj1.GetComponent<Stages_screen_manager>().pasue_complete_screen = pause_complete_screen;
                pause_complete_screen.SetActive(false);
                Destroy(gameObject);
            break;
         }//switch

    }//On_click

    public void On_press(GameObject obj) {
        Color pressedColor = new Color();
        color = obj.GetComponent<Text>().color;
        ColorUtility.TryParseHtmlString("#FFFFFF", out pressedColor);
        obj.GetComponent<Text>().color = pressedColor;
        gameObject.GetComponent<AudioSource>().Play();
    
    }

    public void On_Release(GameObject obj) {
        obj.GetComponent<Text>().color = color;
    }

    /// <summary>
    /// Resumes time only when EventManager reports that the pause/complete screen is not showing.
    /// </summary>
    public void Close()
    {

        if(!EventManager.Is_Pause_complete_screen)
            Time.timeScale = 1;
        Destroy(gameObject);
    }
}//class
