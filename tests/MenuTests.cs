/*
 * Exercises the menu-side components on scenes built in code: level buttons unlocked from a saved
 * level, a splash timer that loads the next scene, an audio manager whose sources outlive scene
 * loads, clip lookup by type and index, volume sliders, hover selection and background animator
 * speed. AudioScene and LevelButtons build the scenes, one 1/60 s frame lets the components set
 * themselves up, and played clips are checked as "sound:" lines in Output.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : SceneTest
{
    /// <summary>
    /// The two clips have different names so the "sound: MenuBGM" and "sound: LevelBGM" lines in
    /// Output tell them apart.
    /// </summary>
    static readonly AudioClip menuBgm = new AudioClip { name = "MenuBGM" }, levelBgm = new AudioClip { name = "LevelBGM" };

    // A scene's audio: the manager with two click sounds, and its BGM and SFX sources.
    static AudioManager AudioScene(AudioClip bgmClip)
    {
        AudioManager audio = new GameObject("AudioManager").AddComponent<AudioManager>();
        // A boss clip is set on every manager because the scene-change test expects "BossBGM" once
        // the current level is 5.
        audio.bossBgm = new AudioClip { name = "BossBGM" };
        // Two clips of one type, so PlaySFX can be checked with index 2 (Click2) and with index 3,
        // which has no clip.
        foreach (string clip in new[] { "Click1", "Click2" })
        {
            audio.sfxClips.Add(new AudioSFX { sfxClip = new AudioClip { name = clip }, sfxType = AudioManager.SFXType.ButtonClick });
        }
        new GameObject("BGM") { tag = "BGM" }.AddComponent<AudioSource>().clip = bgmClip;
        new GameObject("SFX") { tag = "SFX" }.AddComponent<AudioSource>();
        return audio;
    }

    /// <summary>
    /// With a null save nothing is written, and the tests expect only the first of the six buttons
    /// to open.
    /// </summary>
    static List<Button> LevelButtons(int? savedLevel)
    {
        // Clearing first lets one test call this twice and get a fresh panel and manager each
        // time.
        Engine.Clear();
        if (savedLevel.HasValue)
        {
            PlayerPrefs.SetInt("Level", savedLevel.Value);
        }
        GameObject panel = new GameObject("Levels");
        LevelSelectionManager selection = new GameObject("LevelSelection").AddComponent<LevelSelectionManager>();
        selection.levelButtons = Enumerable.Range(1, 6).Select(i => new GameObject("Level" + i).AddComponent<Button>()).ToList();
        selection.levelButtons.ForEach(button => button.transform.SetParent(panel.transform));
        // The frame lets the manager set each button's interactable flag before the list is read.
        Engine.Frame(1 / 60f);
        return selection.levelButtons;
    }

    [Fact]
    public void LevelSelectOpensTheSavedLevelsOrTheFirstButton()
    {
        Assert.Equal(new[] { true, true, true, false, false, false }, LevelButtons(3).Select(b => b.interactable));
        Assert.Equal(new[] { true, false, false, false, false, false }, LevelButtons(null).Select(b => b.interactable));
    }

    [Fact]
    public void LevelSelectCapsTheSaveAtSixAndOpensNoneForZero()
    {
        // A save of 9 opens all six buttons and a save of 0 opens none, so the saved value acts as
        // a count limited to six.
        Assert.All(LevelButtons(9), b => Assert.True(b.interactable));
        Assert.All(LevelButtons(0), b => Assert.False(b.interactable));
    }

    [Fact]
    public void SplashLoadsTheNextSceneAfterItsTimer()
    {
        SplashScreenScript splash = new GameObject("Splash").AddComponent<SplashScreenScript>();
        splash.timer = 2;
        splash.nextScene = "Menu";

        // With a 2 s timer the scene is still "Level" at 1.9 s and is "Menu" by 2.1 s; the splash
        // object goes with the old scene, so Unity's == null holds.
        Engine.Run(1.9f);
        Assert.Equal("Level", SceneManager.GetActiveScene().name);
        Engine.Run(0.2f);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.True(splash == null);
    }

    [Fact]
    public void AudioSourcesAreKeptAcrossScenesAndTheLevelTakesOverTheMusic()
    {
        Engine.Clear("Menu");
        AudioManager menuAudio = AudioScene(menuBgm);
        Engine.Frame(1 / 60f);
        // The sources are captured before the load so Assert.Same can show that the same objects
        // are still in use afterwards.
        AudioSource bgm = AudioManager.bgm, sfx = AudioManager.sfx;
        LevelManager.currentLevel = 5;
        // The loaded scene gets its own manager and two sources, so the load brings in a duplicate
        // set.
        Engine.sceneLoaded = scene => AudioScene(levelBgm);

        SceneManager.LoadScene("Level");
        Engine.Run(0.1f);

        Assert.Same(bgm, AudioManager.bgm);
        Assert.Same(sfx, AudioManager.sfx);
        // The first manager survives and stays the instance; the duplicate sources are gone,
        // leaving exactly two, and Output ends with LevelBGM then BossBGM.
        Assert.True(menuAudio != null && AudioManager.instance == menuAudio);
        Assert.Equal("BossBGM", bgm.clip.name);
        Assert.EndsWith("sound: LevelBGM\nsound: BossBGM\n", Output.Replace("\r", ""));
        Assert.Equal(2, Object.FindObjectsOfType<AudioSource>().Length);
    }

    [Fact]
    public void SameSceneMusicKeepsPlaying()
    {
        AudioScene(menuBgm);
        Engine.Frame(1 / 60f);
        Engine.sceneLoaded = scene => AudioScene(menuBgm);

        SceneManager.LoadScene("Menu");
        Engine.Run(0.1f);

        // Reloading a scene with the same clip prints no "sound: MenuBGM" line at all, so the
        // music is not restarted.
        Assert.DoesNotContain("sound: MenuBGM", Output);
        Assert.Equal(2, Object.FindObjectsOfType<AudioSource>().Length);
    }

    [Fact]
    public void PlaySfxPlaysTheNthClipOfTheTypeOrNothing()
    {
        AudioManager audio = AudioScene(menuBgm);
        // This call comes before the first frame and prints nothing; only the later index-2 call
        // prints, giving exactly "sound: Click2".
        audio.PlaySFX(AudioManager.SFXType.ButtonClick, 2);
        Engine.Frame(1 / 60f);

        audio.PlaySFX(AudioManager.SFXType.ButtonClick, 2);
        // Index 3 past the two clips and LaserFire with no clips both print nothing.
        audio.PlaySFX(AudioManager.SFXType.ButtonClick, 3);
        audio.PlaySFX(AudioManager.SFXType.LaserFire, 1);

        Assert.Equal("sound: Click2\n", Output.Replace("\r", ""));
    }

    [Fact]
    public void VolumeSlidersFollowTheSourcesOnceTheyExist()
    {
        VolumeSliders sliders = new GameObject("Volume").AddComponent<VolumeSliders>();
        sliders.bgmSlider = new GameObject("BgmSlider").AddComponent<Slider>();
        sliders.sfxSlider = new GameObject("SfxSlider").AddComponent<Slider>();
        sliders.bgmSlider.value = 0.2f;
        Engine.Frame(1 / 60f);
        // With no sources yet the controllers leave the 0.2 slider value alone.
        sliders.BgmController();
        sliders.SfxController();
        Assert.Equal(0.2f, sliders.bgmSlider.value);

        AudioScene(menuBgm);
        Engine.Run(0.1f);
        // Once sources exist the slider shows the source volume of 1, and later slider values are
        // written to the sources.
        Assert.Equal(1, sliders.bgmSlider.value);
        sliders.bgmSlider.value = 0.3f;
        sliders.sfxSlider.value = 0.6f;
        sliders.BgmController();
        sliders.SfxController();
        Assert.Equal((0.3f, 0.6f), (AudioManager.bgm.volume, AudioManager.sfx.volume));
    }

    [Fact]
    public void HoveringAButtonSelectsIt()
    {
        new GameObject("EventSystem").AddComponent<EventSystem>();
        ButtonBehaviour button = new GameObject("Play").AddComponent<ButtonBehaviour>();

        // A pointer entering the button makes its object the EventSystem's current selection.
        button.OnPointerEnter(new PointerEventData());

        Assert.Same(button.gameObject, EventSystem.current.currentSelectedGameObject);
    }

    [Fact]
    public void BackgroundAnimatorsRunAtMoveSpeed()
    {
        BackgroundManager background = new GameObject("Background").AddComponent<BackgroundManager>();
        background.moveSpeed = 0.5f;
        background.sunMoon = new GameObject("SunMoon");
        background.skyBG = new GameObject("Sky");
        Animator sun = background.sunMoon.AddComponent<Animator>(), sky = background.skyBG.AddComponent<Animator>();

        // After one frame both animators run at moveSpeed 0.5.
        Engine.Frame(1 / 60f);

        Assert.Equal((0.5f, 0.5f), (sun.speed, sky.speed));
    }
}
