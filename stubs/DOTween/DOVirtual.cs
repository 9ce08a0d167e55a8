// Stand-in for DOTween's DOVirtual: tweens that drive no object, only callbacks.
namespace DG.Tweening
{
    public static class DOVirtual
    {
        /// <summary>Calls the callback once the delay has run out.</summary>
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            return DOTween.Sequence().AppendInterval(delay).OnComplete(callback);
        }
    }
}
