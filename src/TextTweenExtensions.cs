using DG.Tweening;
using UnityEngine.UI;

public static class TextTweenExtensions
{
    /// <summary>
    /// Counts the text up from one number to another.
    /// </summary>
    public static Tweener DOTextInt(this Text text, int from, int to, float duration)
    {
        return DOTween.To(() => from, x => text.text = x.ToString(), to, duration);
    }
}
