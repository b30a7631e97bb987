/*
 * Drives the booted game through typed commands and checks the main menu, settings, stage and
 * character select, the GameManager and AudioManager singletons, and the object pool. Each test
 * starts from Play.Boot and then advances time with "frames N". Input and button handlers are
 * fired with "click", "tap" and "axis". Checks read scene objects, the singletons, the audio
 * mixer, and the logs kept by Debug and AudioSource.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Returns the first object with this name that is not under the prefab asset root, so a prefab
    /// copy is never taken for the scene one; First throws when nothing matches, which fails the
    /// test.
    /// </summary>
    static GameObject Scene(string name) { return GameObject.all.First(g => g.name == name && g.transform.root != Assets.prefabRoot.transform); }

    [Fact]
    public void MainMenuBeginsTheDemoThroughTheFadeIntoTheHub()
    {
        Play.Boot();
        Play.Run("frames 2");
        Assert.True(Scene("Canvas_MainMenu").activeSelf);
        Assert.False(Scene("Canvas_Settings").activeSelf);

        // BeginDemo with argument 1 is expected to fade out. After 50 frames time is frozen and
        // the menu is still active, and 10 frames later the hub has loaded with stage 1 stored.
        Play.Run("click MainMenuManager MainMenuManager.BeginDemo 1", "frames 50");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("Scene_MainMenu", SceneManager.GetActiveScene().name);
        Play.Run("frames 10");
        Assert.Equal("Scene_SukiHub", SceneManager.GetActiveScene().name);
        Assert.Equal(1, GameManager.instance.setStage);
    }

    [Fact]
    public void LinksAreOpenedAndExitQuitsAfterItsSoundAndFade()
    {
        Play.Boot();
        // ExitApp is clicked twice, and the single byebye entry checked below shows the second
        // click does not start the exit again.
        Play.Run("frames 2", "click MainMenuManager MainMenuManager.OpenDiscord", "click MainMenuManager MainMenuManager.ExitApp", "click MainMenuManager MainMenuManager.ExitApp", "frames 50");
        Assert.Contains(Debug.lines, l => l.Contains("https://discord.gg/EXAMPLE"));
        Assert.Single(AudioSource.log, c => c.clip == "sfx_menu_byebye");
        // At 50 frames no quit has been requested; by 60 it has, so the quit waits for the sound
        // and fade.
        Assert.False(Application.quitRequested);
        Play.Run("frames 10");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void SettingsAreSavedAndAppliedOnTheNextRun()
    {
        Play.Boot();
        Play.Run("frames 2");
        Assert.False(Screen.fullScreen);
        // A slider value of 0.1 is expected to read back as -20 dB, which is 20·log10(0.1).
        Play.Run("click MainMenuManager MainMenuManager.SelectFullScreen", "click Slider_MasterVolume Slider.set_value 0.1", "frames 2");
        Assets.mixer.GetFloat("MasterVol", out float db);
        Assert.Equal(-20f, db, 3);

        // keepPrefs keeps the first boot's prefs file, so this boot must restore full screen, the
        // 1920 width, the volume and the slider position from saved values alone.
        Play.Boot(keepPrefs: true);
        Play.Run("frames 2");
        Assert.True(Screen.fullScreen);
        Assert.Equal(1920, Screen.width);
        Assets.mixer.GetFloat("MasterVol", out db);
        Assert.Equal(-20f, db, 3);
        Assert.Equal(0.1f, Scene("Slider_MasterVolume").GetComponent<Slider>().value, 3);
        // GetFloat returning false means the mixer gives no readable MusicVol value.
        Assert.False(Assets.mixer.GetFloat("MusicVol", out _));
    }

    [Fact]
    public void StageSelectBrowsesWithinTheListAndLoadsTheChosenStage()
    {
        Play.Boot();
        // The select canvas is shown by calling SetActive directly. Each 40-frame wait lets a
        // browse step finish before the title is read.
        Play.Run("frames 2", "click Canvas_StageSelect GameObject.SetActive true", "frames 2", "tap LeftArrow", "frames 40");
        Text title = Scene("StageTitle").GetComponent<Text>();
        Assert.Equal("Plaza", title.text);
        Play.Run("tap RightArrow", "tap RightArrow", "frames 40");
        Assert.Equal("Track", title.text);
        // A third right press leaves Track in place, so browsing stops at the end of the list
        // instead of wrapping.
        Play.Run("tap RightArrow", "frames 40");
        Assert.Equal("Track", title.text);
        Play.Run("click Canvas_StageSelect StageSelection.Initialize", "frames 1");
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void CharacterSelectBrowsesTheUnlockedAndConfirmsIntoTheSetStage()
    {
        Play.Boot();
        // Setting setStage and loading the hub directly skips the menu route of the first test.
        GameManager.instance.setStage = 1;
        SceneManager.LoadScene("Scene_SukiHub");
        Play.Run("frames 2");
        Assert.False(Scene("Canvas_CharSelect").activeSelf);
        Assert.Equal(0.6f, Scene("Stat_Movement").GetComponent<Image>().fillAmount, 3);
        // 170 frames cover the hub intro, after which the select canvas appears without input.
        Play.Run("frames 170");
        Assert.True(Scene("Canvas_CharSelect").activeSelf);
        Play.Run("axis Horizontal 1", "frames 1", "axis Horizontal 0", "frames 60");
        Assert.Equal(1, GameManager.instance.selectedCharacter);
        // Index 1 is the last of the two unlocked characters, so the right arrow is hidden there.
        Assert.False(Scene("RightArrow").activeSelf);
        Play.Run("axis Horizontal -1", "tap Jump", "axis Horizontal 0", "frames 60");
        Assert.Equal(0, GameManager.instance.selectedCharacter);
        Assert.Equal(0.3f, Scene("Stat_Movement").GetComponent<Image>().fillAmount, 3);
        Assert.Equal("logo_Suki", Scene("CharLogo").GetComponent<Image>().sprite.name);
        // Once Suki is confirmed, the later right input and its 140 frames leave the choice
        // unchanged.
        Assert.False(Scene("RightArrow").activeSelf);
        Play.Run("axis Horizontal 1", "frames 1", "axis Horizontal 0", "frames 140");
        // Either of two confirm clips is accepted. The hub is still active here, and the stage
        // loads within 20 more frames.
        Assert.Contains(AudioSource.log, c => c.clip == "charSelected_Suki" || c.clip == "charSelected_alt");
        Assert.Equal("Scene_SukiHub", SceneManager.GetActiveScene().name);
        Play.Run("frames 20");
        Assert.Equal("Scene_Plaza", SceneManager.GetActiveScene().name);
        Assert.Equal("Suki", Player.current.charInf.CharacterName);
    }

    [Fact]
    public void JumpDuringTheHubIntroShowsTheSelectionWithoutConfirmingAndTheConfirmedCharacterSpawns()
    {
        Play.Boot();
        GameManager.instance.setStage = 1;
        SceneManager.LoadScene("Scene_SukiHub");
        // A Jump two frames in, during the intro, only skips to the select canvas; the confirm
        // sound must not be logged yet.
        Play.Run("frames 2", "tap Jump", "frames 2");
        Assert.True(Scene("Canvas_CharSelect").activeSelf);
        Assert.DoesNotContain(AudioSource.log, c => c.clip == "sfx_charSelect");
        Play.Run("frames 30", "tap Jump", "frames 2");
        Assert.Contains(AudioSource.log, c => c.clip == "sfx_charSelect");
        // Input after the second Jump is ignored, so the character confirmed by that Jump,
        // Telrilin, is the one that spawns.
        Play.Run("axis Horizontal -1", "frames 260");
        Assert.Equal("Telrilin", Player.current.charInf.CharacterName);
    }

    [Fact]
    public void GameManagerSurvivesScenesAndAnswersTheDebugKeys()
    {
        Play.Boot();
        Play.Run("frames 2");
        GameManager gm = GameManager.instance;
        Assert.Equal(new[] { "Seeker" }, gm.weaponPrefs.lockedWeapons.Select(w => w.WeaponName));
        Assert.Equal(4, gm.weaponPrefs.unlockedWeapons.Count);
        Assert.Equal(new[] { "Suki", "Telrilin" }, gm.charPrefs.unlockedCharacters.Select(c => c.CharacterName));

        Play.Run("tap F1");
        Assert.True(gm.UsingJoyPad);
        Play.Run("tap F1", "click Canvas_StageSelect StageSelection.Initialize", "frames 2");
        Assert.False(gm.UsingJoyPad);
        // After a scene load the same GameManager is still the instance, only one exists, and its
        // unlocked weapon list has not grown.
        Assert.Same(gm, GameManager.instance);
        Assert.Single(Object.FindAll<GameManager>());
        Assert.Equal(4, gm.weaponPrefs.unlockedWeapons.Count);

        Play.Run("tap Submit");
        Assert.Equal("Scene_Plaza", SceneManager.GetActiveScene().name);
        // F2 returns to the main menu and resets setStage to 0.
        Play.Run("tap F2");
        Assert.Equal("Scene_MainMenu", SceneManager.GetActiveScene().name);
        Assert.Equal(0, gm.setStage);
    }

    [Fact]
    public void AudioManagerPlaysNamedSoundsAndStopsOnlyLoops()
    {
        Play.Boot();
        Play.Run("frames 2");
        AudioManager.instance.Play("hovergrind_loop");
        AudioManager.instance.Play("levelup");
        AudioManager.instance.Play("no_such_sound");
        Assert.Contains(Debug.lines, l => l.Contains("Sound: no_such_sound not found!"));
        // StopAllLoops is expected to stop the looping grind clip and leave the one-shot levelup
        // playing.
        AudioManager.instance.StopAllLoops();
        AudioSource[] sources = Scene("AudioManager").GetComponentsInChildren<AudioSource>();
        Assert.DoesNotContain(sources, s => s.clip != null && s.clip.name == "sfx_hovergrind_loop" && s.isPlaying);
        Assert.Contains(sources, s => s.clip != null && s.clip.name == "sfx_levelup" && s.isPlaying);
        Play.Run("click MainMenuManager ButtonFX.HoverSound");
        Assert.Equal("menu_hover", AudioSource.log.Last().clip);
    }

    [Fact]
    public void PooledAudioPlayerReturnsToThePoolWhenItsClipEnds()
    {
        Play.Boot();
        Play.Run("frames 2");
        Assert.True(ObjectPool.current == null);
        ObjectPool.PlaySound(Assets.Clip("half", 0.5f), 0.7f);
        GameObject player = ObjectPool.current.objectLists[0].First(g => g.activeSelf);
        Assert.Equal(("AudioPlayerObject(Clone)", "half"), (AudioSource.log.Last().obj, AudioSource.log.Last().clip));
        // At a 1/60 s step, 28 frames (0.467 s) fall short of the 0.5 passed to Assets.Clip and 32
        // frames (0.533 s) pass it, which brackets the moment the player is disabled.
        Play.Run("frames 28");
        Assert.True(player.activeSelf);
        Play.Run("frames 4");
        Assert.False(player.activeSelf);
        Assert.Same(ObjectPool.current.transform, player.transform.parent);
        ObjectPool.PlaySound(Assets.Clip("far", 0.5f), Vector3.one, 0.7f);
        // The far sound was given a position. After RemoveInstances, the next plain PlaySound is
        // expected to reuse this player with spatial blend back at 0 and full volume.
        ObjectPool.RemoveInstances();
        ObjectPool.PlaySound(Assets.Clip("near", 0.5f));
        Assert.Equal((0f, 1f), (player.GetComponent<AudioSource>().spatialBlend, AudioSource.log.Last().volume));
    }

    [Fact]
    public void ObjectPoolReusesGrowsAndClearsOnSceneLoad()
    {
        Play.Boot();
        Play.Run("frames 2");
        ObjectPool.Validate();
        var list = ObjectPool.current.objectLists[0];
        Assert.Equal(4, list.Count);
        Assert.All(list, g => Assert.False(g.activeSelf));
        // Five spawns against four idle objects make the list grow by one.
        var spawned = Enumerable.Range(0, 5).Select(_ => ObjectPool.Spawn("AudioPlayerObject", Vector3.one, Quaternion.identity)).ToList();
        Assert.Equal(5, list.Count);
        Assert.Equal(Vector3.one, spawned[4].transform.position);
        ObjectPool.Remove(spawned[0]);
        // Removing spawned[0] makes it the idle object that the next spawn of the same prefab
        // returns.
        Assert.Same(spawned[0], ObjectPool.Spawn(ObjectPool.current.objects[0], Vector3.zero, Quaternion.identity));
        Assert.Null(ObjectPool.Spawn(-1, Vector3.zero, Quaternion.identity));
        Assert.Null(ObjectPool.Spawn(99, Vector3.zero, Quaternion.identity));
        // Both out-of-range IDs return null, and exactly one matching log line is expected across
        // the two calls.
        Assert.Single(Debug.lines, l => l == "Invalid ID detected. Prevented object spawn from happening.");

        Play.Run("click Canvas_StageSelect StageSelection.Initialize", "frames 1");
        Assert.All(list, g => Assert.False(g.activeSelf));
        Assert.Single(Object.FindAll<ObjectPool>());
        GameObject effect = ObjectPool.Spawn("DeathExplosion", Vector3.zero, Quaternion.identity);
        // A second ObjectPool added at run time is gone within a frame. The first pool remains,
        // and the effect spawned before stays active.
        new GameObject("ObjectPool").AddComponent<ObjectPool>();
        Play.Run("frames 1");
        Assert.True(effect.activeSelf);
        Assert.Single(Object.FindAll<ObjectPool>());
    }
}
