// The scenes, built in code as the build settings list them: the main menu, the stages, the hub and the
// results screen; every field filled as the inspector would.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static partial class GameScenes
{
    /// <summary>
    /// Scenes are added in build-settings order. The stage lambdas read Assets.stages when a scene
    /// loads, not here.
    /// </summary>
    public static void Register()
    {
        SceneManager.AddScene("Scene_MainMenu", MainMenu);
        SceneManager.AddScene("Scene_Plaza", () => Stage(Assets.stages[0]));
        SceneManager.AddScene("Scene_Track", () => Track(Assets.stages[1]));
        SceneManager.AddScene("Scene_SukiHub", Hub);
        // The results screen is built from Managers alone, so it holds just the GameManager and
        // AudioManager.
        SceneManager.AddScene("Scene_ResultsScreen", Managers);
    }

    /// <summary>GameManager and AudioManager: every scene the game can start in holds them.</summary>
    static void Managers()
    {
        // GameManager's banks are new lists copied from Assets, so changing them leaves Assets'
        // arrays untouched. The locked and unlocked lists start empty.
        var gm = new GameObject("GameManager").AddComponent<GameManager>();
        gm.charPrefs = new CharacterPrefs { CharacterBank = new List<CharacterInfo>(Assets.characters), lockedCharacters = new List<CharacterInfo>(), unlockedCharacters = new List<CharacterInfo>() };
        gm.weaponPrefs = new WeaponPrefs { WeaponsBank = new List<WeaponType>(Assets.weapons), lockedWeapons = new List<WeaponType>(), unlockedWeapons = new List<WeaponType>() };
        var audio = new GameObject("AudioManager");
        audio.AddComponent<AudioSource>().playOnAwake = false;
        AudioManager am = audio.AddComponent<AudioManager>();
        am.aMixerGroup = Assets.mixerGroup;
        // Each scene gets fresh Sound entries, though their clips come from Assets' cache.
        am.sounds = Assets.Sounds();
    }

    /// <summary>
    /// Because a scene parent is passed, Make puts the object in the scene rather than under the
    /// prefab root. Callers fetch the typed component with GetComponent.
    /// </summary>
    static GameObject Ui<T>(string name, Transform parent) where T : Component
    {
        GameObject go = Assets.Make(name, parent);
        go.AddComponent<T>();
        return go;
    }

    static Animator Fade(Transform canvas)
    {
        return Ui<Image>("Fade", canvas).AddComponent<Animator>();
    }

    static void MainMenu()
    {
        Managers();
        var root = new GameObject("Canvas").AddComponent<Canvas>().transform;
        GameObject main = Ui<Canvas>("Canvas_MainMenu", root);
        GameObject settings = Ui<Canvas>("Canvas_Settings", root);
        GameObject support = Ui<Canvas>("Canvas_Support", root);
        GameObject stageSelect = Ui<Canvas>("Canvas_StageSelect", root);
        Slider master = Ui<Slider>("Slider_MasterVolume", settings.transform).GetComponent<Slider>();
        Slider music = Ui<Slider>("Slider_MusicVolume", settings.transform).GetComponent<Slider>();
        // The chained assignment starts both sliders at 1.
        master.value = music.value = 1;

        GameObject menu = new GameObject("MainMenuManager");
        MainMenuManager mm = menu.AddComponent<MainMenuManager>();
        mm.MainMenuCanvas = main;
        mm.SettingsCanvas = settings;
        mm.SupportCanvas = support;
        mm.StageSelectCanvas = stageSelect;
        mm.fadeAnim = Fade(root);
        PlayerSettings ps = menu.AddComponent<PlayerSettings>();
        // These fields are set by name through reflection, so the strings must match
        // PlayerSettings' field names exactly.
        Assets.SetField(ps, "masterMixer", Assets.mixer);
        Assets.SetField(ps, "MasterVolumeSlider", master);
        Assets.SetField(ps, "MusicVolumeSlider", music);
        MixLevels mix = menu.AddComponent<MixLevels>();
        mix.masterMixer = Assets.mixer;
        // Slider changes reach the mixer through MixLevels: master goes to SetSfxLvl and music
        // goes to SetMusicLvl.
        master.onValueChanged.AddListener(mix.SetSfxLvl);
        music.onValueChanged.AddListener(mix.SetMusicLvl);
        ButtonFX fx = menu.AddComponent<ButtonFX>();
        fx.hoverFX = Assets.Clip("menu_hover", 0.2f);
        fx.clickFX = Assets.Clip("menu_click", 0.3f);

        StageSelection select = stageSelect.AddComponent<StageSelection>();
        select.StageIco = Ui<Image>("StageIcon", stageSelect.transform).GetComponent<Image>();
        select.StageIco.gameObject.AddComponent<Animator>();
        select.StageTitle = Ui<Text>("StageTitle", stageSelect.transform).GetComponent<Text>();
        // Stages refers to the same array as Assets.stages, not a copy.
        select.Stages = Assets.stages;
    }

    static void Hub()
    {
        Managers();
        // The MainMenuCamera tag lets lookups by that tag find this camera in the hub.
        GameObject cam = new GameObject("HubCamera") { tag = "MainCamera" };
        cam.AddComponent<Camera>();
        Animator camAnim = cam.AddComponent<Animator>();
        camAnim.AddState("CharSelectCam_Intro", 2.8f, "CharSelectCam_Idle");
        camAnim.Play("CharSelectCam_Intro");
        HubCameraSkip skip = cam.AddComponent<HubCameraSkip>();

        var root = new GameObject("Canvas").AddComponent<Canvas>().transform;
        GameObject canvas = Ui<Canvas>("Canvas_CharSelect", root);
        CharacterSelection cs = new GameObject("CharacterSelection").AddComponent<CharacterSelection>();
        // HubCameraSkip gets the CharacterSelection it acts on here, after both objects exist.
        skip.target = cs;
        cs.charSelectCanvas = canvas;
        cs.leftSelectArrow = Ui<Image>("LeftArrow", canvas.transform);
        cs.rightSelectArrow = Ui<Image>("RightArrow", canvas.transform);
        cs.fadeAnim = Fade(root);
        cs.charLogo = Ui<Image>("CharLogo", canvas.transform).GetComponent<Image>();
        cs.charLogoAnim = cs.charLogo.gameObject.AddComponent<Animator>();
        cs.movementStatBar = Ui<Image>("Stat_Movement", canvas.transform).GetComponent<Image>();
        cs.enduranceStatBar = Ui<Image>("Stat_Endurance", canvas.transform).GetComponent<Image>();
        cs.hoverskillStatBar = Ui<Image>("Stat_Hoverskill", canvas.transform).GetComponent<Image>();
        // The movement bar's parent is Canvas_CharSelect, so statAnim is an Animator on that
        // canvas.
        cs.statAnim = cs.movementStatBar.transform.parent.gameObject.AddComponent<Animator>();
        cs.camAnim = camAnim;
        cs.maxCharacters = 1; // the last unlocked character (Nate is locked)
        // The four per-character arrays have one entry per bank character (three), indexed by bank
        // position.
        cs.charSelectedSFX = new AudioClip[Assets.characters.Length];
        cs.charLogos = new Sprite[Assets.characters.Length];
        cs.charStats = new CharSelectStats[Assets.characters.Length];
        cs.charAnim = new Animator[Assets.characters.Length];
        cs.dontTellNate = Assets.Clip("charSelected_alt", 1f);
        for (int i = 0; i < Assets.characters.Length; i++)
        {
            string n = Assets.characters[i].CharacterName;
            cs.charSelectedSFX[i] = Assets.Clip("charSelected_" + n, 1f);
            cs.charLogos[i] = Assets.Sprite("logo_" + n);
            // Stats vary with the index: Suki (0) has movement 0.3 and endurance 1.0, Telrilin 0.6
            // and 0.7, Nate 0.9 and 0.4, and all have hoverskill 0.5.
            cs.charStats[i] = new CharSelectStats { movementStat = 0.3f * (i + 1), enduranceStat = 1f - 0.3f * i, hoverskillStat = 0.5f };
            // The hub models are created without a parent, so they sit at the scene root.
            cs.charAnim[i] = new GameObject("HubModel_" + n).AddComponent<Animator>();
        }
    }
}
