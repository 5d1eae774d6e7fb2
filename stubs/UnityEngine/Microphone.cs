// Stand-in for the Unity engine (UnityEngine): Microphone, a device fed by the host, kept plain for the game scripts.
using System;

namespace UnityEngine {
    /// <summary>
    /// One device, there only while the host has plugged in an input (a sample value as a
    /// function of the recording time in seconds). Start gives a mono clip of lengthSec *
    /// frequency samples that `Microphone.Advance` (called by the host each frame) fills with
    /// dt * frequency samples of the input: a looping recording wraps its write position, one that
    /// does not loop stops at the end of the clip.
    /// </summary>
    public static class Microphone {
        const string DeviceName = "Microphone";

        static Func<float, float> input;
        static AudioClip clip;
        static bool recording;
        static bool looping;
        static int position;
        static long written;
        static double elapsed;

        static Microphone() {
            Host.Resetting += Reset;
        }

        public static string[] devices {
            get { return input == null ? new string[0] : new[] { DeviceName }; }
        }

        /// <summary>Host side: plugs in a device whose signal at t seconds into a recording is input(t).</summary>
        public static void PlugIn(Func<float, float> input) {
            Microphone.input = input;
        }

        /// <summary>Starts recording into a new clip; null when there is no such device.</summary>
        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency) {
            if (!Known(deviceName)) return null;
            clip = AudioClip.Create(DeviceName, lengthSec * frequency, 1, frequency, false);
            recording = true;
            looping = loop;
            position = 0;
            written = 0;
            elapsed = 0;
            return clip;
        }

        public static void End(string deviceName) {
            if (Known(deviceName)) recording = false;
        }

        public static bool IsRecording(string deviceName) {
            return Known(deviceName) && recording;
        }

        /// <summary>The write position in samples in the recording clip (0 when not recording).</summary>
        public static int GetPosition(string deviceName) {
            return IsRecording(deviceName) ? position : 0;
        }

        static bool Known(string deviceName) {
            return input != null && (string.IsNullOrEmpty(deviceName) || deviceName == DeviceName);
        }

        /// <summary>Called by the host each frame: records dt seconds of the input.</summary>
        internal static void Advance(float dt) {
            if (!recording) return;
            if (clip == null || input == null) {
                recording = false;
                return;
            }
            int frequency = clip.frequency;
            elapsed += dt;
            long target = (long)Math.Floor(elapsed * frequency + 1e-6);
            while (written < target) {
                clip.data[position] = input((float)(written / (double)frequency));
                written++;
                position++;
                if (position >= clip.samples) {
                    if (!looping) {
                        recording = false;
                        return;
                    }
                    position = 0;
                }
            }
        }

        static void Reset() {
            input = null;
            clip = null;
            recording = false;
            looping = false;
            position = 0;
            written = 0;
            elapsed = 0;
        }
    }
}
