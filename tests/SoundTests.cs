/*
 * Checks SoundManager. Levels stored in PlayerPrefs set the volumes of its two looping sources,
 * music and ambience. Its sliders and toggles write the levels back, and each one-shot sound gets
 * an extra AudioSource that is removed later.
 */
using System.Linq;
using Assets.Scripts.Audio;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class SoundTests : GameTest
{
    [Fact]
    public void StartScreenKeepsOneSoundManagerAndPlaysAtTheStoredLevels()
    {
        PlayerPrefs.SetFloat("MasterVolume", 0.5f);
        PlayerPrefs.SetFloat("MusicVolume", 0.8f);
        PlayerPrefs.SetFloat("BackgroundVolume", 0.4f);
        StartScreen();
        var sound = SoundManager.Instance;
        Assert.True(Music.isPlaying && Music.loop && Ambience.isPlaying && Ambience.loop);
        Assert.Equal((Game.MenuTheme, Game.Birds), (Music.clip, Ambience.clip));
        // Music is music 0.8 × master 0.5 × 0.6 = 0.24. Ambience is background 0.4 × master 0.5 ×
        // 0.5 = 0.1.
        Assert.Equal(0.8f * 0.5f * 0.6f, Music.volume, 4);
        Assert.Equal(0.4f * 0.5f * 0.5f, Ambience.volume, 4);
        // The sliders show the stored levels. Effects was never stored and reads 1.
        Assert.Equal(new[] { 0.5f, 0.8f, 1, 0.4f },
            new[] { sound.MasterVolume, sound.MusicVolume, sound.EffectsVolume, sound.BackgroundVolume }.Select(s => s.normalizedValue));

        // Back on the start screen its copy goes, but still wires that scene's sliders.
        SceneManager.LoadScene("StartScene");
        // Reloading the start screen leaves only the first SoundManager.
        Assert.Same(sound, Assert.Single(Object.FindObjectsOfType<SoundManager>()));
        // The reloaded scene's slider stores 0.25, and the music becomes 0.25 × 0.5 × 0.6 = 0.075.
        GameObject.Find("MusicVolume").GetComponent<Slider>().normalizedValue = 0.25f;
        Assert.Equal(0.25f, PlayerPrefs.GetFloat("MusicVolume"));
        Assert.Equal(0.25f * 0.5f * 0.6f, Music.volume, 4);
    }

    [Fact]
    public void SlidersTogglesAndEffectsFollowTheStoredLevels()
    {
        StartScreen();
        var sound = SoundManager.Instance;
        sound.MasterVolume.normalizedValue = 0.5f;
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("MasterVolume"));
        Assert.Equal((0.5f * 0.6f, 0.5f * 0.5f), (Music.volume, Ambience.volume));

        // Music starts at the unstored level 1, so toggling sets it to 0, silences the music and
        // hides the button.
        sound.ToggleMusic();
        Assert.Equal((0f, 0f, false), (PlayerPrefs.GetFloat("MusicVolume"), Music.volume, sound.MusicButton.activeSelf));

        sound.EffectsVolume.normalizedValue = 0.5f;
        // The effect is 0.8 local × 0.5 effects × 0.5 master = 0.2, played on a third AudioSource.
        sound.PlaySound(new SoundClip { Clip = Game.Pop, LocalVolume = 0.8f, AudioType = SoundType.Effects });
        var effect = sound.gameObject.GetComponents<AudioSource>()[2];
        Assert.True(effect.isPlaying);
        Assert.Equal(0.8f * 0.5f * 0.5f, effect.volume, 4);
        // The third source is still there at 1.4 s and gone by 1.6 s.
        Engine.Run(1.4f);
        Assert.Equal(3, sound.gameObject.GetComponents<AudioSource>().Length);
        Engine.Run(0.2f);
        Assert.Equal(2, sound.gameObject.GetComponents<AudioSource>().Length);
    }

    [Fact]
    public void AmbienceEffectsFollowTheBackgroundLevel()
    {
        StartScreen();
        SoundManager.Instance.BackgroundVolume.normalizedValue = 0.5f;
        // An ambience effect takes the background level, not effects: 1 × 0.5 × master 1 = 0.5.
        SoundManager.Instance.PlaySound(new SoundClip { Clip = Game.Birds, LocalVolume = 1, AudioType = SoundType.Ambience });
        Assert.Equal(0.5f, SoundManager.Instance.gameObject.GetComponents<AudioSource>()[2].volume, 4);
    }

    [Fact]
    public void ToggleTurnsAFullChannelOffAndAnyOtherLevelFullyOn()
    {
        StartScreen();
        var sound = SoundManager.Instance;
        // A full level of 1 toggles to 0. Any other level, here 0.3, toggles to 1 and shows the
        // button again.
        sound.ToggleEffects();
        Assert.Equal((0f, false), (PlayerPrefs.GetFloat("EffectsVolume"), sound.EffectsButton.activeSelf));
        sound.EffectsVolume.normalizedValue = 0.3f;
        sound.ToggleEffects();
        Assert.Equal((1f, true), (PlayerPrefs.GetFloat("EffectsVolume"), sound.EffectsButton.activeSelf));
    }
}
