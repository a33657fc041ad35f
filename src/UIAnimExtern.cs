/*
 * Builds a DOTween sequence that scales a target through multipliers of its current scale, one
 * linear step each, after an optional delay.
 */
using UnityEngine;
using Ixberex;
using DG.Tweening;

public class UIAnimExtern
{
    public static Sequence PlayPingpong(Transform target,float delay, float duration, params float[] allScale)
    {
        // Captured once, so each step is relative to the starting size: with start scale 2,
        // multipliers 1.2 then 1 go to 2.4 and back to 2.
        Vector3 usualScale = target.localScale;

        Sequence seq = DOTween.Sequence();
        if (delay > 0)
        {
            seq.AppendInterval(delay);
        }
        for (int i =0;i< allScale.Length;i++)
        {
            seq = seq.Append(target.DOScale(usualScale * allScale[i], duration).SetEase(Ease.Linear));
        }
        return seq;
    }
}
