/*
 * Pairs an audio clip with its own volume and a category, and works out its playback volume from
 * the saved volume settings, which are read again on every access.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Audio {

    public enum SoundType {
        Effects,
        Music,
        Ambience
    }

    [Serializable]
    public class SoundClip {
        public AudioClip Clip;
        public float LocalVolume;

        public SoundType AudioType;

        public float Volume {
            get {
                var masterVolume = PlayerPrefs.GetFloat("MasterVolume", 1);
                var volumeByType = GetVolumeByType();

                // Unset keys read as 1, so with LocalVolume 0.5, master 0.8 and effects unset the
                // result is 0.5 * 0.8 * 1 = 0.4.
                return LocalVolume * masterVolume * volumeByType;
            }
        }

        private float GetVolumeByType() {
            switch (AudioType) {
                case SoundType.Effects:
                    return PlayerPrefs.GetFloat("EffectsVolume", 1);
                case SoundType.Music:
                    return PlayerPrefs.GetFloat("MusicVolume", 1);
                case SoundType.Ambience:
                    return PlayerPrefs.GetFloat("BackgroundVolume", 1);
                default:
                    return 1;
            }
        }
    }
}
