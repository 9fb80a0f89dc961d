/*
 * Keeps one persistent object that plays a looping music track and a looping ambience track,
 * creates a fresh audio source for each one-off sound, and ties four sliders and two toggle
 * buttons to saved volume settings. Awake picks the surviving instance and creates both players,
 * setting their volumes before any clip starts. Every volume change is saved first and then
 * reapplied to the surviving instance's players, where each volume is the category setting times
 * the master setting times an inspector modifier.
 */
using Assets.Scripts;
using Assets.Scripts.Audio;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Audio {

    public class SoundManager: MonoBehaviour {
        [Range(0, 1)]
        public float MusicVolumeModifier;
        [Range(0, 1)]
        public float AmbientVolumeModifier;

        public AudioClip Background;
        public AudioClip BackgroundMenu;
        public AudioClip Ambience;

        public Slider MasterVolume;
        public Slider MusicVolume;
        public Slider EffectsVolume;
        public Slider BackgroundVolume;

        /// <summary>
        /// Both are created in Awake: one is shared by the two background tracks and one plays
        /// ambience, while PlaySound never uses either.
        /// </summary>
        private AudioSource Player;
        private AudioSource AmbiencePlayer;

        public static SoundManager Instance;

        public GameObject EffectsButton, MusicButton;

        void Awake() {
            // A later copy destroys its own object and keeps the first instance, but still runs
            // SetSliders below so the sliders in its scene get wired.
            if (Instance != null) {
                Destroy(gameObject);
            } else {
                Instance = this;
                DontDestroyOnLoad(this);
                Player = gameObject.AddComponent<AudioSource>();
                AmbiencePlayer = gameObject.AddComponent<AudioSource>();
                // Volumes are set before PlayMenuBackground, so the menu track never starts at the
                // source's default full volume.
                SetPlayer();
                SetAmbiencePlayer();
                PlayMenuBackground();
            }
            SetSliders();
        }

        private void SetSliders() {
            // Only MasterVolume is checked, so a scene that has sliders must assign all four.
            if (MasterVolume != null) {
                MasterVolume.normalizedValue = PlayerPrefs.GetFloat("MasterVolume", 1);
                MusicVolume.normalizedValue = PlayerPrefs.GetFloat("MusicVolume", 1);
                EffectsVolume.normalizedValue = PlayerPrefs.GetFloat("EffectsVolume", 1);
                BackgroundVolume.normalizedValue = PlayerPrefs.GetFloat("BackgroundVolume", 1);

                // Listeners are added after the saved values are applied, so this first assignment
                // does not write the settings back.
                MasterVolume.onValueChanged.AddListener((e) =>
                    SaveVolumeChange(Constants.PlayerPrefs.Sounds.MasterVolume, MasterVolume.normalizedValue)
                );
                MusicVolume.onValueChanged.AddListener((e) =>
                    SaveVolumeChange(Constants.PlayerPrefs.Sounds.MusicVolume, MusicVolume.normalizedValue)
                );
                EffectsVolume.onValueChanged.AddListener((e) =>
                    SaveVolumeChange(Constants.PlayerPrefs.Sounds.EffectsVolume, EffectsVolume.normalizedValue)
                );
                BackgroundVolume.onValueChanged.AddListener((e) =>
                    SaveVolumeChange(Constants.PlayerPrefs.Sounds.BackgroundVolume, BackgroundVolume.normalizedValue)
                );
            }
        }

        public void ToggleEffects() {
            // A stored value of exactly 1, including an unset key, turns the setting off (0); any
            // other value, such as 0.6 from a slider, turns it fully on (1).
            int value = PlayerPrefs.GetFloat(Constants.PlayerPrefs.Sounds.EffectsVolume, 1) == 1
                ? 0
                : 1;
            SaveVolumeChange(Constants.PlayerPrefs.Sounds.EffectsVolume, value);
            EffectsButton.SetActive(value == 1);
        }

        public void ToggleMusic() {
            int value = PlayerPrefs.GetFloat(Constants.PlayerPrefs.Sounds.MusicVolume, 1) == 1
                ? 0
                : 1;
            SaveVolumeChange(Constants.PlayerPrefs.Sounds.MusicVolume, value);
            MusicButton.SetActive(value == 1);
        }

        public void SaveVolumeChange(string volume, float normalizedValue) {
            PlayerPrefs.SetFloat(volume, normalizedValue);
            // The players are the surviving instance's: a later copy's sliders call this on the copy.
            Instance.SetPlayerVolume();
            Instance.SetAmbiencePlayerVolume();
        }

        private void SetPlayer() {
            SetPlayerVolume();
            Player.loop = true;
        }

        private void SetPlayerVolume() {
            // For example, music 0.5, master 0.8 and a modifier of 0.5 give 0.5 * 0.8 * 0.5 = 0.2.
            Player.volume = PlayerPrefs.GetFloat(Constants.PlayerPrefs.Sounds.MusicVolume, 1) 
                * PlayerPrefs.GetFloat(Constants.PlayerPrefs.Sounds.MasterVolume, 1)
                * MusicVolumeModifier;
        }

        private void SetAmbiencePlayer() {
            SetAmbiencePlayerVolume();
            AmbiencePlayer.clip = Ambience;
            AmbiencePlayer.loop = true;
            AmbiencePlayer.Play();
        }

        private void SetAmbiencePlayerVolume() {
            AmbiencePlayer.volume = PlayerPrefs.GetFloat(Constants.PlayerPrefs.Sounds.BackgroundVolume, 1)
                * PlayerPrefs.GetFloat(Constants.PlayerPrefs.Sounds.MasterVolume, 1)
                * AmbientVolumeModifier;
        }

        public void PlayBackground() {
            // Asking for the same track again leaves it playing where it is instead of restarting
            // it.
            if (Player.clip != Background) {
                Player.clip = Background;
                Player.Play();
            }
        }

        public void PlayMenuBackground() {
            // Unlike PlayBackground, this always restarts the menu track from its beginning.
            Player.clip = BackgroundMenu;
            Player.Play();
        }

        public void Pause() {
            Player.Pause();
            AmbiencePlayer.Pause();
        }

        public void Resume() {
            Player.UnPause();
            AmbiencePlayer.UnPause();
        }

        public void PlaySound(SoundClip clip) {
            if (clip?.Clip == null) return;

            // Each sound gets its own source so overlapping sounds don't cut each other off; its
            // volume is fixed when it starts.
            AudioSource player = gameObject.AddComponent<AudioSource>();
            player.clip = clip.Clip;
            player.volume = clip.Volume;
            player.Play();
            StartCoroutine(DestroyAudioSource(player, clip.Clip.length));
        }

        private IEnumerator DestroyAudioSource(AudioSource player, float seconds) {
            // The source is removed one second after the clip's length, so it is never removed
            // while the clip is still playing.
            yield return new WaitForSeconds(seconds + 1);
            Destroy(player);
        }
    }
}
