/*
 * Drives a loading screen for the scene named in PlayerPrefsKey.NextScene, showing a random tip
 * chosen by whether that scene is "DestroyScene". The LoadAsynchronously coroutine writes
 * _fillTarget from the load progress, and Update moves the bar's fillAmount toward it at a
 * constant rate. The new scene activates only after the bar has visibly reached full.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UILoading : MonoBehaviour
{
    public Image LoadingImage;
    public Text LoadingInfo;
    public string SceneName = "WalkScene";
    /// <summary>
    /// Fill units per second: at 2.0, an empty-to-full bar takes 0.5 seconds.
    /// </summary>
    public float ProgressBarSpeed = 2.0f;

    protected float _fillTarget;
    protected AsyncOperation _asyncOperation;

    private string[] infoDescription = { "Playing in the playground", "Close to rides and ride", "Try to jump over the low railings", "Enjoy the scenery on the Ferris wheel", "Try a bumper car" };
    private string[] infoDescription2 = { "Destroy all buildings", "Gorillas can grow", "Destroy cars and trees" };

    void Start()
    {
        LoadingImage.fillAmount = 0.0f;
        // The inspector default is always replaced by the saved next-scene name.
        SceneName = PlayerPrefsKey.NextScene;
        if (SceneName.CompareTo("DestroyScene") == 0)
        {
            // The integer Random.Range excludes its upper bound, so the index stays within 0 to
            // Length-1.
            LoadingInfo.text = infoDescription2[Random.Range(0, infoDescription2.Length)];
        }
        else
        {
            LoadingInfo.text = infoDescription[Random.Range(0, infoDescription.Length)];
        }
        StartCoroutine(LoadAsynchronously());
    }

    protected virtual void Update()
    {
        LoadingImage.fillAmount = Approach(LoadingImage.fillAmount, _fillTarget, Time.deltaTime * ProgressBarSpeed);
    }

    // Coroutine that handles the Async load operation and the progression towards 1.0
    protected virtual IEnumerator LoadAsynchronously()
    {
        // Begin loading
        _asyncOperation = SceneManager.LoadSceneAsync(SceneName, LoadSceneMode.Single);
        // With activation held back, Unity stops progress at 0.9, which is why the loop below
        // waits for 0.9 and not 1.0.
        _asyncOperation.allowSceneActivation = false;
        // While the async operation is loading
        while (_asyncOperation.progress < 0.9f)
        {
            _fillTarget = _asyncOperation.progress;
            // Wait for new frame
            yield return null;
        }

        _fillTarget = 1.0f;

        // Wait for progress to visualy reach target
        while (LoadingImage.fillAmount != _fillTarget)
        {
            yield return null;
        }
        _asyncOperation.allowSceneActivation = true;
    }

    // move from position to position with constant speed (for ProgressBar)
    public static float Approach(float from, float to, float amount)
    {
        // Moves by a fixed step and clamps at the target. For example, from 0.98 toward 1.0 with
        // an amount of 0.05 gives 1.03, so it returns exactly 1.0. When from equals to, the else
        // branch overshoots below and also returns to.
        if (from < to)
        {
            from += amount;
            if (from > to)
            {
                return to;
            }
        }
        else
        {
            from -= amount;
            if (from < to)
            {
                return to;
            }
        }
        return from;
    }

}
