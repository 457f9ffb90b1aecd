using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Small tweens of a UI transform's local position, local scale and Image alpha.
/// </summary>
public static class MyDotween
{
    public static void MoveX(Transform target, float x, float duration)
    {
        DOTween.To(v =>
        {
            Vector3 p = target.localPosition;
            p.x = v;
            target.localPosition = p;
        }, target.localPosition.x, x, duration);
    }

    public static void MoveY(Transform target, float y, float duration)
    {
        DOTween.To(v =>
        {
            Vector3 p = target.localPosition;
            p.y = v;
            target.localPosition = p;
        }, target.localPosition.y, y, duration);
    }

    public static void Scale(Transform target, float scale, float duration, Action onComplete)
    {
        Vector3 start = target.localScale;
        Vector3 end = Vector3.one * scale;
        Tweener tweener = DOTween.To(t => target.localScale = Vector3.Lerp(start, end, t), 0f, 1f, duration);
        SetOnComplete(tweener, onComplete);
    }

    /// <summary>
    /// Tweens the alpha of the target's Image to alpha, from `from` when given, else from its
    /// current alpha.
    /// </summary>
    public static void Fade(Transform target, float alpha, float duration, Action onComplete = null, float? from = null)
    {
        Image image = target.GetComponent<Image>();
        float start = from.HasValue ? from.Value : image.color.a;
        Tweener tweener = DOTween.To(a =>
        {
            Color c = image.color;
            c.a = a;
            image.color = c;
        }, start, alpha, duration);
        SetOnComplete(tweener, onComplete);
    }

    private static void SetOnComplete(Tweener tweener, Action onComplete)
    {
        if (onComplete != null)
        {
            tweener.onComplete = () => onComplete();
        }
    }
}
