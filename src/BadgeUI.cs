/*
 * Base for menu badges that draw attention by shaking their first child at random intervals.
 * Subclasses supply Enable and Disable and must call the base Start and Update.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public abstract class BadgeUI : MonoBehaviour
{
    protected Button button;
    protected float shakeTimer;
    protected float minShakeStart = 1.0f;
    protected float maxShakeStart = 3.0f;
    protected Sequence shakeSequence;

    protected virtual void Start()
    {
        if (button == null)
        {
            button = GetComponent<Button>();
        }
    }

    protected virtual void Update()
    {
        shakeTimer -= Time.deltaTime;

        // Unless a subclass sets shakeTimer in Start, it begins at 0, so the first frame shakes at
        // once. Each shake then schedules the next one 1 to 3 seconds later.
        if (shakeTimer <= 0.0f)
        {
            shakeTimer = Random.Range(minShakeStart, maxShakeStart);

            if (shakeSequence != null)
            {
                // Completing the previous sequence snaps it to its end state, so two punches never
                // overlap.
                shakeSequence.Complete();
            }

            shakeSequence = DOTween.Sequence();

            shakeSequence.Insert(0.0f, transform.GetChild(0).DOPunchScale(Vector3.one * 0.2f, 0.15f, 10, 1.0f));
            shakeSequence.Insert(0.0f, transform.GetChild(0).DOPunchRotation(Vector3.forward * 10.0f, 0.5f, 10, 1.0f));
        }
    }

    protected abstract void Enable();

    protected abstract void Disable();
}
