/*
 * Holds the key strings for saved settings, so every read and write of a setting uses the same
 * spelling.
 */
namespace Assets.Scripts {
    public static class Constants {
        public static class PlayerPrefs {
            public const string LoadGame = "LoadGame";
            public const string TutorialStage = "TutorialStage";
            public const string SceneIndex = "SceneIndex";
            /// <summary>
            /// SoundClip reads these four keys as literal strings, so those strings must match the
            /// values here.
            /// </summary>
            public static class Sounds {
                public const string MasterVolume = "MasterVolume";
                public const string MusicVolume = "MusicVolume";
                public const string BackgroundVolume = "BackgroundVolume";
                public const string EffectsVolume = "EffectsVolume";
            }
        }
    }
}
