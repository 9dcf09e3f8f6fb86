using UnityEngine;
using DG.Tweening;

/// <summary>
/// Animates a UI element with DOTween: each call starts after its delay.
/// </summary>
public class Transformer : MonoBehaviour
{
    private Tween grow, shrink;

    /// <summary>
    /// Grows to scale, stays the hold time, and goes back to the scale it had. A punch still
    /// running ends first, so a pop-up at zero always goes back to zero.
    /// </summary>
    public void ScalePunch(Vector3 scale, float duration, int vibrato, float hold = 0f, float delay = 0f)
    {
        if (shrink != null)
        {
            grow.Kill(true);
            shrink.Kill(true);
        }
        Vector3 rest = transform.localScale;
        grow = transform.DOScale(scale, duration / 2f).SetDelay(delay);
        shrink = transform.DOScale(rest, duration / 2f).SetDelay(delay + duration / 2f + hold);
    }

    public void RotateAdd(Vector3 angles, float duration, float delay = 0f)
    {
        transform.DOLocalRotate(transform.localEulerAngles + angles, duration).SetDelay(delay);
    }

    public void MoveTo(Vector2 anchoredPosition, float duration, float delay)
    {
        GetComponent<RectTransform>().DOAnchorPos(anchoredPosition, duration).SetDelay(delay);
    }
}
