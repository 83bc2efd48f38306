/*
 * Drives the settings panel. OnEnable reads saved PlayerPrefs into the toggle sprites and the
 * mixer. UI events then call On_Press, On_Release, On_Click, toggle and Set_volume with the
 * touched object, and each method switches on that object's name. Sound is kept as a step from 0
 * to 9 in volume, shown as lit bars 0 through volume, and sent to the mixer's "Main_Volume"
 * parameter through the vol table. The saved "Volume" key doubles as the sound switch, since a
 * saved 0 is read back as sound off.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;


public class settings_manager : MonoBehaviour
{
    /// <summary>
    /// Mixer value for each volume step from 0 to 9; entry 0 is used whenever sound is off.
    /// </summary>
    public static float[] vol = new float[] { -70, -60, -50, -40, -35, -30, -25, -20, -10, 0 };
    public static string appURL = "market://details?id=com.example.PickSimilar";
    public AudioMixer Main_Mixer;
    public GameObject avaiable_soon;
    public GameObject pause_completion_screen;
    /// <summary>
    /// These flags mirror the saved settings and start true until the Init methods read
    /// PlayerPrefs.
    /// </summary>
    bool notifications = true;
    bool vibration = true;
    bool sound_effects = true;
    /// <summary>
    /// Current step, 9 by default, which is the last entry of vol. It is kept while sound is off,
    /// so turning sound back on restores the same level.
    /// </summary>
    int volume = 9;
    /// <summary>
    /// Holds only the most recent "available soon" dialog, since each click creates a new one.
    /// </summary>
    GameObject dialog;
    public GameObject volume_level;
    public GameObject vibration_toggle;
    public GameObject volume_toggle;
    public GameObject notifications_toggle;
    public Sprite oval_button_half_on;
    public Sprite oval_button_half;
    public Sprite volume_on;
    public Sprite toggle_on;
    public Sprite toggle_off;
    public AudioClip button_solid;
    public AudioClip button_glass;

    /// <summary>
    /// Reading saved state each time the panel opens keeps the sprites and the mixer in line with
    /// what was last stored.
    /// </summary>
    void OnEnable()
    {
        Init_volume();
        Init_vibration();
        Init_notification();
    }

    public void On_Click(GameObject gameObj)
    {
        switch (gameObj.name)
        {
            
            case "update":
                Rate_Us();
                break;
            case "cross":
                // From Game_Scene, pause_completion_screen is shown again before this panel
                // destroys itself.
                if (SceneManager.GetActiveScene().name.Equals("Game_Scene"))
                {
                    pause_completion_screen.SetActive(true);
                }
                Destroy(this.gameObject);
                break;
            case "ad_free":
                dialog = Instantiate(avaiable_soon);
                break;
            case "lite":
                dialog = Instantiate(avaiable_soon);
                break;
            case "more":
                dialog = Instantiate(avaiable_soon);
                break;
            default:
                break;
        }
    }

    public void On_Press(GameObject gameObj)
    {
        switch (gameObj.name)
        {
            case "update":
                // Oval buttons show a pressed look by swapping the child 0 sprite and hiding child
                // 1, and On_Release puts both back.
                gameObj.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sprite = oval_button_half_on;
                gameObj.transform.GetChild(1).gameObject.SetActive(false);
                this.gameObject.GetComponent<AudioSource>().clip = button_solid;
                this.gameObject.GetComponent<AudioSource>().Play();
                break;
            case "ad_free":
                gameObj.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sprite = oval_button_half_on;
                gameObj.transform.GetChild(1).gameObject.SetActive(false);
                this.gameObject.GetComponent<AudioSource>().clip = button_solid;
                this.gameObject.GetComponent<AudioSource>().Play();
                break;
            case "lite":
                gameObj.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sprite = oval_button_half_on;
                gameObj.transform.GetChild(1).gameObject.SetActive(false);
                this.gameObject.GetComponent<AudioSource>().clip = button_solid;
                this.gameObject.GetComponent<AudioSource>().Play();
                break;
            case "more":
                gameObj.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sprite = oval_button_half_on;
                gameObj.transform.GetChild(1).gameObject.SetActive(false);
                this.gameObject.GetComponent<AudioSource>().clip = button_solid;
                this.gameObject.GetComponent<AudioSource>().Play();
                break;
            case "rate_us":
                gameObj.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sprite = oval_button_half_on;
                gameObj.transform.GetChild(1).gameObject.SetActive(false);
                this.gameObject.GetComponent<AudioSource>().clip = button_solid;
                this.gameObject.GetComponent<AudioSource>().Play();
                break;
            case "volume_up":
                // Volume buttons light child 2 only while held.
                gameObj.transform.GetChild(2).gameObject.SetActive(true);
                break;
            case "volume_down":
                gameObj.transform.GetChild(2).gameObject.SetActive(true);
                break;
            default:
                break;
        }
    }

    public void On_Release(GameObject gameObj)
    {
        switch (gameObj.name)
        {
            case "update":
                gameObj.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sprite = oval_button_half;
                gameObj.transform.GetChild(1).gameObject.SetActive(true);
                break;
            case "ad_free":
                gameObj.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sprite = oval_button_half;
                gameObj.transform.GetChild(1).gameObject.SetActive(true);
                break;
            case "lite":
                gameObj.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sprite = oval_button_half;
                gameObj.transform.GetChild(1).gameObject.SetActive(true);
                break;
            case "more":
                gameObj.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sprite = oval_button_half;
                gameObj.transform.GetChild(1).gameObject.SetActive(true);
                break;
            case "rate_us":
                gameObj.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sprite = oval_button_half;
                gameObj.transform.GetChild(1).gameObject.SetActive(true);
                break;
            case "volume_up":
                gameObj.transform.GetChild(2).gameObject.SetActive(false);
                break;
            case "volume_down":
                gameObj.transform.GetChild(2).gameObject.SetActive(false);
                break;
            default:
                break;
        }
    }

    public void toggle(GameObject gameObj)
    {
        // The click plays before the switch, so every call makes a sound, even for a name that
        // matches no case.
        this.gameObject.GetComponent<AudioSource>().clip = button_solid;
        this.gameObject.GetComponent<AudioSource>().Play();
        switch (gameObj.name)
        {
            case "notification_toggle":
                if (notifications)
                {
                    gameObj.GetComponent<SpriteRenderer>().sprite = toggle_off;
                    notifications = false;
                    PlayerPrefs.SetInt("Notifications", 0);
                }
                else
                {
                    gameObj.GetComponent<SpriteRenderer>().sprite = toggle_on;
                    notifications = true;
                    PlayerPrefs.SetInt("Notifications", 1);
                }
                break;
            case "vibration_toggle":
                if (vibration)
                {
                    gameObj.GetComponent<SpriteRenderer>().sprite = toggle_off;
                    vibration = false;
                    PlayerPrefs.SetInt("Vibration", 0);
                }
                else
                {
                    gameObj.GetComponent<SpriteRenderer>().sprite = toggle_on;
                    vibration = true;
                    PlayerPrefs.SetInt("Vibration", 1);
                }
                // Vibrates on every press of this toggle, whether vibration was just turned on or
                // off.
                Handheld.Vibrate();
                break;
            case "sound_toggle":
                if (sound_effects)
                {
                    gameObj.GetComponent<SpriteRenderer>().sprite = toggle_off;
                    sound_effects = false;
                    // All ten bars go dark, but volume keeps its step, while the saved "Volume" of
                    // 0 marks sound as off.
                    for (int i = 0; i < 10; i++)
                    {
                        volume_level.transform.GetChild(i).gameObject.SetActive(false);
                    }
                    Main_Mixer.SetFloat("Main_Volume", vol[0]);
                    PlayerPrefs.SetInt("Volume", 0);
                }
                else
                {
                    gameObj.GetComponent<SpriteRenderer>().sprite = toggle_on;
                    sound_effects = true;
                    // Relights bars 0 up to volume, so volume 6 lights seven bars, then restores
                    // that step's mixer value.
                    for (int i = 0; i <= volume; i++)
                    {
                        volume_level.transform.GetChild(i).gameObject.SetActive(true);
                    }
                    Main_Mixer.SetFloat("Main_Volume", vol[volume]);
                    PlayerPrefs.SetInt("Volume", volume);
                }
                break;
            default: break;
        }
        // Writes the changed preference to storage so it outlasts the app session.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Steps volume up or down by one while sound is on. With sound off the arrows only trigger the
    /// final save.
    /// </summary>
    public void Set_volume(GameObject gameObj)
    {
        if (sound_effects)
        {
            switch (gameObj.name)
            {
                case "volume_up":
                    // Stops at 9, the last entry of vol, and lights the bar for the new step;
                    // going from 4 to 5 lights bar 5.
                    if (volume < 9)
                    {
                        volume++;
                        volume_level.transform.GetChild(volume).gameObject.SetActive(true);
                        Main_Mixer.SetFloat("Main_Volume", vol[volume]);
                        PlayerPrefs.SetInt("Volume", volume);
                    }
                    break;
                case "volume_down":
                    // Volume stops at step 0, whose bar 0 stays lit.
                    if (volume > 0)
                    {
                        // The bar for the current step goes dark before the decrement, so going
                        // from 5 to 4 switches bar 5 off.
                        volume_level.transform.GetChild(volume).gameObject.SetActive(false);
                        volume--;
                        if (volume >= 0)
                        {
                            Main_Mixer.SetFloat("Main_Volume", vol[volume]);
                            // A saved 0 here is read back by Init_volume as sound off the next
                            // time the panel opens.
                            PlayerPrefs.SetInt("Volume", volume);
                        }
                    }
                    break;
                default: break;
            }
            Debug.Log("volume   " + volume);
            this.gameObject.GetComponent<AudioSource>().clip = button_glass;
            // The glass click plays even when the step is already at a limit and nothing changed.
            this.gameObject.GetComponent<AudioSource>().Play();
        }
        PlayerPrefs.Save();
    }

    void Init_volume()
    {
        // A saved 0 marks sound as off and leaves volume at its current value; any other saved
        // value becomes the step, with sound on.
        if (PlayerPrefs.HasKey("Volume"))
        {
            switch (PlayerPrefs.GetInt("Volume"))
            {
                case 0:
                    sound_effects = false;
                    volume_toggle.GetComponent<SpriteRenderer>().sprite = toggle_off;
                    break;
                default:
                    sound_effects = true;
                    volume_toggle.GetComponent<SpriteRenderer>().sprite = toggle_on;
                    volume = PlayerPrefs.GetInt("Volume");
                    break;
            }

        }
        else
        {
            // With nothing saved, sound starts on at step 9.
            volume = 9;
            Main_Mixer.SetFloat("Main_Volume", vol[volume]);
        }
        // With sound on and a step above 0, bars 0 through volume light up and the mixer takes
        // that step's value; otherwise the mixer gets vol[0] and no bars are touched.
        if (volume > 0 && sound_effects)
        {
            for (int i = 0; i <= volume; i++)
            {
                volume_level.transform.GetChild(i).gameObject.SetActive(true);
            }
            Main_Mixer.SetFloat("Main_Volume", vol[volume]);
        }
        else
        {
            Main_Mixer.SetFloat("Main_Volume", vol[0]);
        }
    }

    void Init_vibration()
    {
        if (PlayerPrefs.HasKey("Vibration"))
        {
            // Only 0 and 1 are recognized, and a missing key or any other saved value keeps the
            // current flag and sprite.
            switch (PlayerPrefs.GetInt("Vibration"))
            {
                case 0:
                    vibration = false;
                    vibration_toggle.GetComponent<SpriteRenderer>().sprite = toggle_off;
                    break;
                case 1:
                    vibration = true;
                    vibration_toggle.GetComponent<SpriteRenderer>().sprite = toggle_on;
                    break;
                default: break;
            }

        }
    }

    void Init_notification()
    {
        if (PlayerPrefs.HasKey("Notifications"))
        {
            // Follows the same rule as vibration, so only a saved 0 or 1 changes the flag and
            // sprite.
            switch (PlayerPrefs.GetInt("Notifications"))
            {
                case 0:
                    notifications = false;
                    notifications_toggle.GetComponent<SpriteRenderer>().sprite = toggle_off;
                    break;
                case 1:
                    notifications = true;
                    notifications_toggle.GetComponent<SpriteRenderer>().sprite = toggle_on;
                    break;
                default: break;
            }

        }
    }

    /// <summary>
    /// Opens appURL through Application.OpenURL; the "update" case in On_Click also calls this
    /// method.
    /// </summary>
    public void Rate_Us()
    {
        Application.OpenURL(appURL);
    }
}
