// Stand-in for UnityEngine.Playables: a PlayableDirector that "plays" its asset over the host's frames
// (its time advances with Time.deltaTime) and raises played/stopped.
using System;

namespace UnityEngine.Playables
{
    public class PlayableAsset : ScriptableObject
    {
        public virtual double duration => 0d;
    }

    public enum PlayState
    {
        Paused,
        Playing
    }

    public enum DirectorWrapMode
    {
        Hold,
        Loop,
        None
    }

    public class PlayableDirector : Behaviour
    {
        public event Action<PlayableDirector> played;
        public event Action<PlayableDirector> paused;
        public event Action<PlayableDirector> stopped;

        public PlayableAsset playableAsset { get; set; }
        public double time { get; set; }
        public double initialTime { get; set; }
        public DirectorWrapMode extrapolationMode { get; set; } = DirectorWrapMode.None;
        public PlayState state { get; private set; }
        public double duration => playableAsset != null ? playableAsset.duration : 0d;
        public bool playOnAwake { get; set; }

        public void Play()
        {
            time = initialTime;
            state = PlayState.Playing;
            played?.Invoke(this);
            if (duration <= 0d) Stop();
            else EngineDirector.Track(this);
        }

        public void Play(PlayableAsset asset)
        {
            playableAsset = asset;
            Play();
        }

        public void Pause()
        {
            state = PlayState.Paused;
            paused?.Invoke(this);
        }

        public void Resume() => state = PlayState.Playing;

        public void Stop()
        {
            state = PlayState.Paused;
            time = 0d;
            stopped?.Invoke(this);
        }

        public void Evaluate() { }

        public void SetGenericBinding(Object key, Object value) { }

        internal void Advance(float dt)
        {
            if (state != PlayState.Playing) return;
            time += dt;
            if (time < duration) return;
            if (extrapolationMode == DirectorWrapMode.Loop)
            {
                time %= duration;
                return;
            }
            if (extrapolationMode == DirectorWrapMode.Hold)
            {
                time = duration;
                return;
            }
            Stop();
        }
    }

    /// <summary>Advances the playing directors once a frame (a hidden engine object).</summary>
    internal sealed class EngineDirector : MonoBehaviour
    {
        private static EngineDirector _instance;
        private readonly System.Collections.Generic.List<PlayableDirector> _directors = new System.Collections.Generic.List<PlayableDirector>();

        internal static void Track(PlayableDirector director)
        {
            if (_instance == null)
            {
                var go = new GameObject("[PlayableDirectors]");
                Object.DontDestroyOnLoad(go);
                _instance = go.AddComponent<EngineDirector>();
            }
            if (!_instance._directors.Contains(director)) _instance._directors.Add(director);
        }

        private void Update()
        {
            foreach (var d in _directors.ToArray())
            {
                if (d == null || d.state != PlayState.Playing)
                {
                    _directors.Remove(d);
                    continue;
                }
                d.Advance(Time.deltaTime);
            }
        }
    }
}
