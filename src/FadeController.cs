/*
 * Drives a full-screen fade through a CanvasGroup on a singleton instance, and the static Show and
 * Hide forward to it. Show cancels a running hide, blocks raycasts and raises alpha to 1 before
 * invoking its callback. Hide cancels a running show, lets raycasts through and lowers alpha to 0,
 * then deactivates the object and invokes its callback. The two coroutine handles are the shared
 * state: each is cleared when its fade finishes or is cancelled, and isFading reads them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Five;
using UnityEngine;
using UnityEngine.UI;

public class FadeController : Singleton<FadeController>
{
    private Coroutine showCoroutine;
    private Coroutine hideCoroutine;

    [SerializeField] private CanvasGroup canvasGroup;

    protected override void Awake()
    {
        base.Awake();
        this.canvasGroup.alpha = 0;
    }

    public bool isFading => this.showCoroutine != null || this.hideCoroutine != null;

    private void ShowFade(Action action)
    {
        if (this.hideCoroutine != null)
        {
            StopCoroutine(this.hideCoroutine);
            this.hideCoroutine = null;
        }
        this.canvasGroup.blocksRaycasts = true;

        if (!this.gameObject.activeSelf)
        {
            this.canvasGroup.alpha = 0;
            this.gameObject.SetActive(true);
        }

        // If a show is already running, its first callback is kept and this call's action is never
        // invoked.
        if (this.showCoroutine == null)
        {
            this.showCoroutine = StartCoroutine(this.ShowCoroutine(action));
        }
    }

    private void HideFade(Action action = null)
    {
        // An inactive fade is treated as already hidden, so the callback passed here is not
        // invoked.
        if (!this.gameObject.activeSelf)
        {
            return;
        }

        if (this.showCoroutine != null)
        {
            StopCoroutine(this.showCoroutine);
            this.showCoroutine = null;
        }
        // Hide always starts from fully opaque, so a show stopped halfway jumps to alpha 1 before
        // fading out.
        this.canvasGroup.alpha = 1;
        this.canvasGroup.blocksRaycasts = false;

        if (this.hideCoroutine == null)
        {
            this.hideCoroutine = StartCoroutine(this.HideCoroutine(action));
        }
    }

    private IEnumerator ShowCoroutine(Action action = null)
    {
        while (this.canvasGroup.alpha < 1)
        {
            // At 7 units per second, a fade from 0 to 1 takes about 1/7 s, roughly 0.14 s,
            // whatever the frame rate.
            this.canvasGroup.alpha += 7 * Time.deltaTime;
            yield return null;
        }

        this.canvasGroup.alpha = 1;
        this.showCoroutine = null;

        action?.Invoke();
    }

    private IEnumerator HideCoroutine(Action action = null)
    {
        while (this.canvasGroup.alpha > 0)
        {
            this.canvasGroup.alpha -= 7 * Time.deltaTime;
            yield return null;
        }

        this.canvasGroup.alpha = 0;
        this.gameObject.SetActive(false);

        this.hideCoroutine = null;

        action?.Invoke();
    }

    public static void Show(Action action = null)
    {
        Instance.ShowFade(action);
    }

    public static void Hide(Action action = null)
    {
        Instance.HideFade(action);
    }
}
