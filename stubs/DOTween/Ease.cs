// Stand-in for DOTween's Ease enum and its curves: tweens run OutQuad, sequences Linear.
namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        OutQuad
    }

    internal static class EaseFunctions
    {
        public static float Evaluate(Ease ease, float t) => ease == Ease.Linear ? t : 1f - (1f - t) * (1f - t);
    }
}
