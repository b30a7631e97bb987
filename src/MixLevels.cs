/*
 * Slider callbacks that turn a linear slider value into decibels, apply it to the mixer's
 * MasterVol or MusicVol parameter and save it to PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.Audio;

public class MixLevels : MonoBehaviour
{
    public AudioMixer masterMixer;

    float MasterVol;
    float MusicVol;


    //SFX Slider

    public void SetSfxLvl (float sfxLvl)
    {
        // 20·log10 turns a linear level into decibels: 1 gives 0 dB, 0.5 gives about -6 dB and 0.1
        // gives -20 dB.
        MasterVol = Mathf.Log10(sfxLvl) * 20;

        PlayerPrefs.SetFloat("MasterVolume", MasterVol);

        masterMixer.SetFloat("MasterVol", MasterVol);
    }

    //Music Slider

    public void SetMusicLvl(float musicLvl)
    {
        MusicVol = Mathf.Log10(musicLvl) * 20;

        //Set Prefs
        PlayerPrefs.SetFloat("MusicVolume", MusicVol);

        //Set Music Volume
        masterMixer.SetFloat("MusicVol", MusicVol);
    }


}
