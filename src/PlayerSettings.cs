/*
 * Applies saved settings when it starts. Screen mode defaults to 950x480 windowed and is saved as
 * 0 on the first run; a saved 1 gives 1920x1080 fullscreen. Volume levels are then restored.
 * MixLevels stores decibel values under MasterVolume and MusicVolume, while this class stores raw
 * slider positions under the Slider_ keys each frame, so both are read back.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
public class PlayerSettings : MonoBehaviour
{
    [Header ("Audio Components")]
    [SerializeField] private AudioMixer masterMixer;
    [SerializeField] private Slider MasterVolumeSlider;
    [SerializeField] private Slider MusicVolumeSlider;
    
    [Header ("Control/Game Components")]
    bool UsingJoyPad;

    public void Start()
    {
        if (PlayerPrefs.HasKey("ScreenMode") == false)
        {
            //Set Windowed
            PlayerPrefs.SetInt("ScreenMode", 0);
            Screen.SetResolution(950, 480, false);
        }
        else if (PlayerPrefs.GetInt("ScreenMode") == 1) //Fullscreen Check
        {
            Screen.SetResolution(1920, 1080, true);
        }
        else
        {
            Screen.SetResolution(950, 480, false);
        }

        if (PlayerPrefs.HasKey("MasterVolume"))
        {
            // The slider gets its stored raw position, and the mixer gets the decibel value saved
            // by MixLevels.
            MasterVolumeSlider.value = PlayerPrefs.GetFloat("Slider_MasterVolume");
            masterMixer.SetFloat("MasterVol", PlayerPrefs.GetFloat("MasterVolume"));
        }
        if (PlayerPrefs.HasKey("MusicVolume"))
        {
            MusicVolumeSlider.value = PlayerPrefs.GetFloat("Slider_MusicVolume");
            masterMixer.SetFloat("MusicVol", PlayerPrefs.GetFloat("MusicVolume"));
        }

    }


    void Update()
    {
        
        // Writing every frame keeps the Slider_ keys matched to the current slider positions.
        PlayerPrefs.SetFloat("Slider_MasterVolume", MasterVolumeSlider.value);
        PlayerPrefs.SetFloat("Slider_MusicVolume", MusicVolumeSlider.value);

    }

}
