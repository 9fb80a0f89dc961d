/*
 * Keeps a static instance that loads scenes by the Scenes enum. Each load resets time to normal
 * speed, clears all event handlers, loads the scene by name, and starts the menu or level
 * background music. On Awake it also hides the transition canvas after 1.2 seconds.
 */
using Assets.Scripts.Events;
using Assets.Scripts.Audio;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour
{
    public Animator transition;

    public static SceneLoader Instance;

    private void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            Instance = this;
        }

        // The transition canvas goes off once its animation has had time to play.
        StartCoroutine(DisableCanvas());
    }

    private IEnumerator DisableCanvas()
    {
        yield return new WaitForSeconds(1.2f);
        transition.gameObject.SetActive(false);
    }

    public void Load(Scenes scene)
    {
        StartCoroutine(LoadScene(scene));
    }

    private IEnumerator LoadScene(Scenes scene)
    {
        Time.timeScale = 1;

        // Clearing handlers before the load stops the old scene's subscribers from being called;
        // the components shown subscribe again in their Start methods.
        EventManager.Instance.ClearAllHandlers();

        SceneManager.LoadScene(GetSceneName(scene));

        if(scene == Scenes.StartScene)
        {
            SoundManager.Instance.PlayMenuBackground();
        }
        else
        {
            SoundManager.Instance.PlayBackground();
        }
        
        yield return new WaitForSeconds(0.2f);
    }

    private string GetSceneName(Scenes scene)
    {
        switch(scene)
        {
            case Scenes.StartScene:
                return "StartScene";
            case Scenes.Level1:
                return "Level1";
            case Scenes.Level2:
                return "Level2";
            default:
                // Adding a Scenes value without a case here makes loading it throw.
                throw new NotImplementedException($"Scene {scene} does not exist in GetSceneName!");
        }
    }
}
