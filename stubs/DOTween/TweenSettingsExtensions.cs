// Stand-in for DOTween's chained settings (SetEase, SetDelay, SetLoops, SetTarget, SetUpdate,
// OnComplete, OnUpdate, OnKill, OnStart).
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T tween, Ease ease) where T : Tween
        {
            tween.EaseType = ease;
            return tween;
        }

        public static T SetDelay<T>(this T tween, float delay) where T : Tween
        {
            tween.Delay = delay;
            return tween;
        }

        /// <summary>-1 loops forever.</summary>
        public static T SetLoops<T>(this T tween, int loops) where T : Tween
        {
            tween.Loops = loops;
            return tween;
        }

        public static T SetTarget<T>(this T tween, object target) where T : Tween
        {
            tween.target = target;
            return tween;
        }

        /// <summary>Frames here have no time scale, so the update type changes nothing.</summary>
        public static T SetUpdate<T>(this T tween, bool isIndependentUpdate) where T : Tween
        {
            return tween;
        }

        public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween
        {
            tween.OnCompleteCallback = action;
            return tween;
        }

        public static T OnUpdate<T>(this T tween, TweenCallback action) where T : Tween
        {
            tween.OnUpdateCallback = action;
            return tween;
        }

        public static T OnKill<T>(this T tween, TweenCallback action) where T : Tween
        {
            tween.OnKillCallback = action;
            return tween;
        }

        public static T OnStart<T>(this T tween, TweenCallback action) where T : Tween
        {
            tween.OnStartCallback = action;
            return tween;
        }
    }
}
