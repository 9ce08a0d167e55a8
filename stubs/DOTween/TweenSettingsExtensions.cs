// Stand-in for DOTween's chained settings (SetTarget, OnComplete).
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetTarget<T>(this T tween, object target) where T : Tween
        {
            tween.target = target;
            return tween;
        }

        public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween
        {
            tween.OnCompleteCallback = action;
            return tween;
        }
    }
}
