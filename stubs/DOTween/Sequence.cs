// Stand-in for DOTween's Sequence: tweens and callbacks placed on one timeline.
using System;
using System.Collections.Generic;
using System.Linq;

namespace DG.Tweening
{
    public class Sequence : Tween
    {
        private class Entry
        {
            public float At;
            public Tween Tween;
            public TweenCallback Callback;
            public bool Done;
            public float Time;
        }

        private readonly List<Entry> _entries = new List<Entry>();
        private float _lastAppendStart;
        private float _duration;

        internal Sequence()
        {
            EaseType = Ease.Linear;
        }

        public override float Duration() => _duration;

        public Sequence AppendInterval(float interval)
        {
            _lastAppendStart = _duration;
            _duration += interval;
            return this;
        }

        internal override void Apply(float time)
        {
            foreach (var entry in _entries.OrderBy(e => e.At).ToList())
            {
                if (entry.Done || time < entry.At)
                    continue;

                if (entry.Callback != null)
                {
                    entry.Done = true;
                    entry.Callback();
                    continue;
                }

                var local = time - entry.At;
                var dt = local - entry.Time;
                entry.Time = local;
                if (entry.Tween.Killed)
                {
                    entry.Done = true;
                }
                else if (entry.Tween.Advance(Math.Max(0f, dt)))
                {
                    entry.Done = true;
                    entry.Tween.Finish();
                }
            }
        }

        internal override void Restart()
        {
            foreach (var entry in _entries)
                entry.Done = false;
        }
    }
}
