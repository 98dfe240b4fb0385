/*
 * Shows an asynchronous scene load on a slider: a coroutine copies load progress into a target,
 * and Update eases the slider toward it, activating the scene once it is nearly full.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingPage : MonoBehaviour
{
    public Slider slider;

    float target = 0;
    float progress = 0;
    AsyncOperation op;
    void Start()
    {
        op = SceneManager.LoadSceneAsync("");
        op.allowSceneActivation = false;
        slider.value = 0;

        StartCoroutine(progressLoading());

    }

    IEnumerator progressLoading()
    {
        target = op.progress;
        // While activation is held back Unity stops progress at 0.9, so reaching 0.9 counts as
        // loaded.
        while (target < 0.9f)
        {
            yield return 0;
            target = op.progress;
        }
        target = 1;
    }

    float dtimer = 0;

    private void Update()
    {
        slider.value = Mathf.Lerp(slider.value, target, dtimer * 0.02f);
        dtimer += Time.deltaTime;
        if (slider.value > 0.99f)
        {
            slider.value = 1;
            op.allowSceneActivation = true;

        }
    }
    
}
