/*
 * Runs the home menu. Start tints the background from the current stage's color string, and Update
 * opens a quit dialog on the Escape key. UI events call On_Press, On_Release and On_Click with the
 * touched object, and each method dispatches on that object's name. A press swaps in the "on" art
 * and plays a click, a release restores the normal art, and a click performs the action: loading a
 * scene behind the loading screen, or instantiating the stages, settings or help screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;

public class home_screen_manager : MonoBehaviour
{
    /// <summary>
    /// Static guard so holding Escape spawns one quit dialog instead of one per frame; this class
    /// sets it but never clears it.
    /// </summary>
    public static bool Is_BackPressed = false;
    public GameObject quit;
    public GameObject help_screen;
    public GameObject level_screen;
    public GameObject loading_screen;
    public GameObject background_solid_color;
    public AudioClip button_solid;
    public AudioClip button_glass;
    public GameObject settings_screen;
    public GameObject play_button;
    public GameObject play_button_on;
    public GameObject stages_button_on_full;
    public GameObject settings_button_on_full;
    public GameObject help_button_on_full;
    public GameObject play_highlights;

    void Awake()
    {
        // Only one touch is tracked, so two fingers cannot press two buttons at once.
        Input.multiTouchEnabled = false;
    }

    // Start is called before the first frame update
    void Start()
    {
        // bgColor is an HTML-style color string parsed by Hex_Color.
        background_solid_color.GetComponent<Image>().color = Hex_Color(Level_Manager.stage_info.bgColor);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKey(KeyCode.Escape) && !Is_BackPressed)
        {
            Is_BackPressed = true;
            Instantiate(quit);
        }
    }

    public void On_Click(GameObject obj)
    {
        switch (obj.name)
        {
            case "play":
                // When demo_flag is set the play button opens Game_Scene; when it is clear,
                // Demo_Scene loads instead.
                if (Game_manager.demo_flag)
                {
                    StartCoroutine(Load_Scene("Game_Scene"));
                }
                else
                {
                    StartCoroutine(Load_Scene("Demo_Scene"));
                }
                break;
            case "round_button_stages":
                // The flag is set before the level screen is created, and
                // level_screen_manager.close clears it again.
                EventManager.stages = true;
                Instantiate(level_screen);
                break;
            case "round_button_settings":
                Instantiate(settings_screen);
                break;
            case "round_button_help":
                Instantiate(help_screen);
                break;
            default: break;
        }
    }

    public void On_Press(GameObject obj)
    {
        switch (obj.name)
        {
            case "play":
                play_button.SetActive(false);
                play_button_on.SetActive(true);
                play_highlights.SetActive(false);
                // Every press reuses the one AudioSource, so a new press restarts it with the new
                // clip.
                this.gameObject.GetComponent<AudioSource>().clip = button_solid;
                this.gameObject.GetComponent<AudioSource>().Play();
                break;
            case "round_button_stages":
                this.gameObject.GetComponent<AudioSource>().clip = button_glass;
                this.gameObject.GetComponent<AudioSource>().Play();
                stages_button_on_full.SetActive(true);
                break;
            case "round_button_settings":
                this.gameObject.GetComponent<AudioSource>().clip = button_glass;
                this.gameObject.GetComponent<AudioSource>().Play();
                settings_button_on_full.SetActive(true);
                break;
            case "round_button_help":
                this.gameObject.GetComponent<AudioSource>().clip = button_glass;
                this.gameObject.GetComponent<AudioSource>().Play();
                help_button_on_full.SetActive(true);
                break;

            default:
                break;
        }
    }

    public void On_Release(GameObject obj)
    {
        switch (obj.name)
        {
            case "play":
                play_button.SetActive(true);
                play_button_on.SetActive(false);
                play_highlights.SetActive(true);
                break;
            case "round_button_stages":
                stages_button_on_full.SetActive(false);
                break;
            case "round_button_settings":
                settings_button_on_full.SetActive(false);
                break;
            case "round_button_help":
                help_button_on_full.SetActive(false);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Returns whatever TryParseHtmlString wrote to its out value; a failed parse is not reported
    /// to the caller.
    /// </summary>
    private Color Hex_Color(string clr)
    {
        Color color = new Color();
        ColorUtility.TryParseHtmlString(clr, out color);
        return color;
    }

    /// <summary>
    /// Hides the given object only when its name is one of the three listed; any other object stays
    /// active.
    /// </summary>
    public void Close_screen(GameObject obj)
    {
        switch (obj.name)
        {
            case "stages_mid_screen":
                obj.SetActive(false);
                break;
            case "stages_screen":
                obj.SetActive(false);
                break;
            case "settings_screen":
                obj.SetActive(false);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Shows the loading screen and waits Level_Manager.loading_wait seconds of real time, so a
    /// zero time scale does not stall the wait. It then loads the scene asynchronously and yields
    /// one frame per check until the load finishes.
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
