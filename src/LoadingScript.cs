/*
 * Waits SplashTime seconds, then asynchronously loads the scene whose name the shared singleton
 * holds in LoadingSceneName.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingScript : MonoBehaviour
{
    public float SplashTime = 1.5f;

    void Start()
    {
        StartCoroutine(SingletonController.Instance.DelayAction(SplashTime, () => {
            StartCoroutine(LoadlevelByName(SingletonController.Instance.LoadingSceneName));
        }));
    }

    IEnumerator LoadlevelByName(string levelName)
    {
        // Load the scene
        AsyncOperation async = SceneManager.LoadSceneAsync(levelName);
        yield return async;
    }
}
