/*
 * Gives each scene a fixed number, starting at 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Assets.Scripts.Audio;
using Assets;

public enum Scenes {
    StartScene = 1,
    Level1 = 2,
    Level2 = 3
}
