// Stand-in for the Unity engine (UnityEngine): AudioSource and AudioClip, kept plain for the game scripts.
using System;
using System.Collections.Generic;

namespace UnityEngine {
    /// <summary>
    /// Sample data in memory: `samples` frames of `channels` interleaved floats at `frequency` Hz.
    /// </summary>
    public sealed class AudioClip : Object {
        internal float[] data = new float[0];
        int sampleCount;
        int channelCount = 1;
        int sampleRate;

        AudioClip() {
        }

        public int samples {
            get { return sampleCount; }
        }

        public int frequency {
            get { return sampleRate; }
        }

        /// <summary>Seconds: samples / frequency (0 for a blank clip).</summary>
        public float length {
            get { return sampleRate > 0 ? sampleCount / (float)sampleRate : 0f; }
        }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) {
            if (lengthSamples <= 0) throw new ArgumentException("Length of created clip must be larger than 0");
            if (channels <= 0) throw new ArgumentException("Number of channels in created clip must be greater than 0");
            if (frequency <= 0) throw new ArgumentException("Frequency in created clip must be greater than 0");
            var clip = new AudioClip();
            clip.name = name;
            clip.sampleCount = lengthSamples;
            clip.channelCount = channels;
            clip.sampleRate = frequency;
            clip.data = new float[lengthSamples * channels];
            return clip;
        }

        /// <summary>Fills `data` from the sample frame `offsetSamples` on, wrapping to the start of the clip.</summary>
        public bool GetData(float[] data, int offsetSamples) {
            if (data == null || this.data.Length == 0) return false;
            int total = this.data.Length;
            int start = Wrap((long)offsetSamples * channelCount, total);
            for (int i = 0; i < data.Length; i++) {
                data[i] = this.data[(start + i) % total];
            }
            return true;
        }

        /// <summary>Writes `data` from the sample frame `offsetSamples` on, wrapping to the start of the clip.</summary>
        public bool SetData(float[] data, int offsetSamples) {
            if (data == null || this.data.Length == 0) return false;
            int total = this.data.Length;
            int start = Wrap((long)offsetSamples * channelCount, total);
            for (int i = 0; i < data.Length; i++) {
                this.data[(start + i) % total] = data[i];
            }
            return true;
        }

        /// <summary>The sample at frame `frame` of `channel`, 0 outside the clip.</summary>
        internal float Sample(long frame, int channel) {
            if (frame < 0 || frame >= sampleCount) return 0f;
            channel = Math.Clamp(channel, 0, channelCount - 1);
            return data[frame * channelCount + channel];
        }

        static int Wrap(long index, int total) {
            long r = index % total;
            return (int)(r < 0 ? r + total : r);
        }
    }

    /// <summary>
    /// Plays a clip: `AudioSource.Advance` (called by the host each frame with the frame's real,
    /// unscaled time, as Unity's audio ignores timeScale) moves `time` by dt * pitch and ends a
    /// non-looping clip at its end. PlayOneShot plays a clip over the current one without
    /// replacing `clip`; `isPlaying` is true while either plays.
    /// Like Unity, a source plays its clip when it becomes active with playOnAwake set (the
    /// default); here that is settled at the first call or frame after the activation.
    /// </summary>
    public class AudioSource : Behaviour {
        class OneShot {
            public AudioClip clip;
            public float volumeScale;
            public float time;
        }

        AudioClip currentClip;
        bool playing;
        float playTime;
        bool playOnAwakeDone;
        bool playOnAwakeFlag = true;
        List<OneShot> oneShots = new List<OneShot>();

        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;

        /// <summary>Host side: the last clip given to PlayOneShot (null if none).</summary>
        public AudioClip lastOneShotClip { get; private set; }

        public AudioClip clip {
            get { return currentClip; }
            set {
                Settle();
                if (ReferenceEquals(currentClip, value)) return;
                // A new clip stops what the source played.
                currentClip = value;
                playing = false;
                playTime = 0f;
            }
        }

        public bool playOnAwake {
            get { return playOnAwakeFlag; }
            set { Settle(); playOnAwakeFlag = value; }
        }

        public bool isPlaying {
            get { Settle(); return playing || oneShots.Count > 0; }
        }

        /// <summary>Seconds into the clip.</summary>
        public float time {
            get { Settle(); return playTime; }
            set {
                Settle();
                float len = currentClip == null ? 0f : currentClip.length;
                playTime = Math.Clamp(value, 0f, len);
            }
        }

        /// <summary>Plays the clip from `time` (from the start if it was already playing).</summary>
        public void Play() {
            Settle();
            if (!CanPlay()) return; // as in Unity, a disabled source does not play
            if (playing) playTime = 0f;
            if (currentClip == null || currentClip.length <= 0f) {
                playing = false;
                playTime = 0f;
                return;
            }
            if (playTime >= currentClip.length) playTime = 0f;
            playing = true;
        }

        /// <summary>Stops the clip (back to time 0) and the one-shots.</summary>
        public void Stop() {
            Settle();
            playing = false;
            playTime = 0f;
            oneShots.Clear();
        }

        public void PlayOneShot(AudioClip clip) {
            PlayOneShot(clip, 1f);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale) {
            Settle();
            if (clip == null || !CanPlay()) return;
            lastOneShotClip = clip;
            if (clip.length <= 0f) return;
            oneShots.Add(new OneShot { clip = clip, volumeScale = volumeScale, time = 0f });
        }

        /// <summary>
        /// The last `samples.Length` samples of `channel` that the source played up to now (the clip
        /// and the one-shots, times the volume); zeros when nothing plays or it is muted.
        /// </summary>
        public void GetOutputData(float[] samples, int channel) {
            Settle();
            Array.Clear(samples, 0, samples.Length);
            if (mute) return;
            if (playing) AddOutput(samples, channel, currentClip, playTime, loop, volume);
            foreach (OneShot shot in oneShots) {
                AddOutput(samples, channel, shot.clip, shot.time, false, volume * shot.volumeScale);
            }
        }

        static void AddOutput(float[] samples, int channel, AudioClip clip, float time, bool looping, float gain) {
            if (clip == null || clip.samples == 0) return;
            long end = (long)(time * clip.frequency);
            int n = samples.Length;
            for (int i = 0; i < n; i++) {
                long frame = end - n + i;
                if (looping) {
                    frame %= clip.samples;
                    if (frame < 0) frame += clip.samples;
                }
                samples[i] += clip.Sample(frame, channel) * gain;
            }
        }

        bool CanPlay() {
            return gameObject == null || isActiveAndEnabled;
        }

        /// <summary>
        /// Unity's play-on-awake and stop-on-disable: an inactive or disabled source stops; the
        /// first time it is seen active it plays its clip if playOnAwake is set.
        /// </summary>
        void Settle() {
            if (gameObject == null || destroyed) return;
            if (!isActiveAndEnabled) {
                playing = false;
                playTime = 0f;
                oneShots.Clear();
                playOnAwakeDone = false;
                return;
            }
            if (playOnAwakeDone) return;
            playOnAwakeDone = true;
            if (playOnAwakeFlag && !playing && currentClip != null) {
                Play();
            }
        }

        void Step(float dt) {
            Settle();
            float step = dt * pitch;
            if (step < 0f) step = 0f;
            if (playing) {
                float len = currentClip == null ? 0f : currentClip.length;
                if (len <= 0f) {
                    playing = false;
                    playTime = 0f;
                } else {
                    playTime += step;
                    if (playTime >= len) {
                        if (loop) {
                            playTime %= len;
                        } else {
                            playing = false;
                            playTime = 0f;
                        }
                    }
                }
            }
            for (int i = oneShots.Count - 1; i >= 0; i--) {
                OneShot shot = oneShots[i];
                shot.time += step;
                if (shot.clip == null || shot.time >= shot.clip.length) {
                    oneShots.RemoveAt(i);
                }
            }
        }

        /// <summary>Called by the host each frame: advances every live source by dt (times its pitch).</summary>
        internal static void Advance(float dt) {
            foreach (AudioSource source in new List<AudioSource>(Host.All<AudioSource>())) {
                source.Step(dt);
            }
        }

        protected internal override void AfterClone() {
            base.AfterClone();
            // A copy starts silent; it plays on awake by itself if set to.
            playing = false;
            playTime = 0f;
            playOnAwakeDone = false;
            oneShots = new List<OneShot>();
            lastOneShotClip = null;
        }
    }
}
