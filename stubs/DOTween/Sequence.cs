// Stand-in for DOTween's Sequence: a timeline of appended intervals (OnComplete runs at its end).
namespace DG.Tweening
{
    public class Sequence : Tween
    {
        private float _duration;

        internal Sequence()
        {
            EaseType = Ease.Linear;
        }

        public override float Duration() => _duration;

        public Sequence AppendInterval(float interval)
        {
            _duration += interval;
            return this;
        }

        internal override void Apply(float time)
        {
        }
    }
}
