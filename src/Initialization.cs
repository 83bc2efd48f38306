/*
 * Applies the saved volume at scene start by using the PlayerPrefs "Volume" index, or 7 when none
 * is saved, to pick a decibel value from settings_manager.vol.
 */
using UnityEngine;
using UnityEngine.Audio;

public class Initialization : MonoBehaviour {

    public AudioMixer Main_Mixer;
    private int volume;
	
	void Start ()
    {
        init_volume();
	}

    void init_volume()
    {
        if (PlayerPrefs.HasKey("Volume"))
        {
            volume = PlayerPrefs.GetInt("Volume");
        }
        else {
            volume = 7;
        }
        Main_Mixer.SetFloat("Main_Volume", settings_manager.vol[volume]);
    }
}
