// Stand-in for the ShareREC SDK (cn.sharerec: records the screen to a video and shares it), which can't be
// had here, written from the scripts' calls. It keeps its state: recording or not, since when, the videos
// saved (their lengths in seconds of game time), the share text and what was shared.
using System.Collections.Generic;
using UnityEngine;

namespace cn.sharerec
{
    public static class ShareREC
    {
        public static bool IsRecording { get; private set; }
        public static readonly List<float> Videos = new List<float>();
        public static string Text;
        public static readonly List<string> Shared = new List<string>();
        static float startedAt;

        public static void StartRecorder()
        {
            if (IsRecording) return;
            IsRecording = true;
            startedAt = Time.time;
            Debug.Log("[ShareREC] recording");
        }

        public static void StopRecorder()
        {
            if (!IsRecording) return;
            IsRecording = false;
            Videos.Add(Time.time - startedAt);
            Debug.Log($"[ShareREC] video {Videos.Count} saved, {Time.time - startedAt:0.00} s");
        }

        public static void SetText(string text) => Text = text;

        public static void ShowShare()
        {
            if (Videos.Count == 0) return;
            Shared.Add($"video {Videos.Count}: {Text}");
            Debug.Log("[ShareREC] shared " + Shared[Shared.Count - 1]);
        }
    }
}
