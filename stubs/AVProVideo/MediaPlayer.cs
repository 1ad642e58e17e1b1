// Stand-in for AVPro Video 1.x (RenderHeads.Media.AVProVideo): a MediaPlayer that shows nothing but keeps a
// video's clock. Opening reads the duration from the file's MP4 header (the moov/mvhd box; a URL is
// downloaded first, in the background); then MetaDataReady is raised and, with autoPlay, playing starts.
// While playing the time advances by Time.deltaTime each frame; at the duration FinishedPlaying is raised.
// A file that cannot be read or has no MP4 header raises Error (LoadFailed) and keeps duration 0.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace RenderHeads.Media.AVProVideo
{
    public enum ErrorCode
    {
        None,
        LoadFailed,
    }

    public class MediaPlayerEvent
    {
        public enum EventType
        {
            MetaDataReady,
            FinishedPlaying,
            Error,
        }

        readonly List<Action<MediaPlayer, EventType, ErrorCode>> listeners = new List<Action<MediaPlayer, EventType, ErrorCode>>();

        public void AddListener(Action<MediaPlayer, EventType, ErrorCode> call)
        {
            listeners.Add(call);
        }

        internal void Invoke(MediaPlayer mp, EventType et, ErrorCode errorCode)
        {
            foreach (var call in listeners.ToArray())
                call(mp, et, errorCode);
        }
    }

    public interface IMediaControl
    {
        bool IsPlaying();
        bool IsFinished();
        void Play();
        void Pause();
        void Seek(float timeMs);
        float GetCurrentTimeMs();
        void CloseVideo();
    }

    public interface IMediaInfo
    {
        float GetDurationMs();
    }

    public class MediaPlayer : MonoBehaviour
    {
        public enum FileLocation
        {
            AbsolutePathOrURL,
            RelativeToPeristentDataFolder,
        }

        static readonly HttpClient http = new HttpClient();

        readonly MediaPlayerEvent events = new MediaPlayerEvent();
        readonly Clock clock = new Clock();
        // The open in progress (a new open makes an older one stale); its result, once known.
        Task<float> loading;
        bool autoPlay;

        public MediaPlayerEvent Events
        {
            get { return events; }
        }

        public IMediaControl Control
        {
            get { return clock; }
        }

        public IMediaInfo Info
        {
            get { return clock; }
        }

        public bool OpenVideoFromFile(FileLocation location, string path, bool autoPlay = true)
        {
            clock.Reset();
            loading = null;
            if (string.IsNullOrEmpty(path))
                return false;
            string full = location == FileLocation.RelativeToPeristentDataFolder
                ? Path.Combine(Application.persistentDataPath, path)
                : path;
            this.autoPlay = autoPlay;
            loading = Task.Run(async () =>
            {
                if (full.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || full.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                {
                    using (var stream = new MemoryStream(await http.GetByteArrayAsync(full)))
                        return Mp4.DurationMs(stream);
                }
                using (var stream = File.OpenRead(full))
                    return Mp4.DurationMs(stream);
            });
            Interlocked.Increment(ref Engine.pendingRequests);
            loading.ContinueWith(_ => Interlocked.Decrement(ref Engine.pendingRequests));
            return true;
        }

        void Update()
        {
            if (loading != null && loading.IsCompleted)
            {
                var done = loading;
                loading = null;
                if (done.IsFaulted || done.Result <= 0)
                {
                    Debug.LogError("AVPro Video: cannot open video: " + (done.IsFaulted ? done.Exception.GetBaseException().Message : "no MP4 duration"));
                    events.Invoke(this, MediaPlayerEvent.EventType.Error, ErrorCode.LoadFailed);
                    return;
                }
                clock.durationMs = done.Result;
                events.Invoke(this, MediaPlayerEvent.EventType.MetaDataReady, ErrorCode.None);
                if (autoPlay)
                    clock.Play();
            }
            if (clock.Advance(Time.deltaTime * 1000f))
                events.Invoke(this, MediaPlayerEvent.EventType.FinishedPlaying, ErrorCode.None);
        }

        // The play state and time of the open video.
        class Clock : IMediaControl, IMediaInfo
        {
            internal float durationMs;
            internal float timeMs;
            internal bool playing;

            internal void Reset()
            {
                durationMs = 0;
                timeMs = 0;
                playing = false;
            }

            // True on the frame the video reaches its end.
            internal bool Advance(float dtMs)
            {
                if (!playing)
                    return false;
                timeMs = Math.Min(timeMs + dtMs, durationMs);
                if (timeMs < durationMs)
                    return false;
                playing = false;
                return true;
            }

            public bool IsPlaying()
            {
                return playing;
            }

            public bool IsFinished()
            {
                return durationMs > 0 && timeMs >= durationMs && !playing;
            }

            // Playing from the end starts again from the beginning; nothing plays before a video is open.
            public void Play()
            {
                if (durationMs <= 0)
                    return;
                if (timeMs >= durationMs)
                    timeMs = 0;
                playing = true;
            }

            public void Pause()
            {
                playing = false;
            }

            public void Seek(float timeMs)
            {
                this.timeMs = Mathf.Clamp(timeMs, 0, durationMs);
            }

            public float GetCurrentTimeMs()
            {
                return timeMs;
            }

            public void CloseVideo()
            {
                Reset();
            }

            public float GetDurationMs()
            {
                return durationMs;
            }
        }
    }

    // Reads an MP4 (ISO base media) file's duration from its movie header box.
    static class Mp4
    {
        internal static float DurationMs(Stream s)
        {
            long moov = FindBox(s, 0, s.Length, "moov");
            if (moov < 0)
                return 0;
            long mvhd = FindBox(s, moov, s.Position, "mvhd");
            if (mvhd < 0)
                return 0;
            s.Position = mvhd;
            int version = s.ReadByte();
            s.Position += 3;
            if (version == 1)
            {
                s.Position += 16;
                uint timescale = (uint)ReadBE(s, 4);
                ulong duration = ReadBE(s, 8);
                return timescale == 0 ? 0 : (float)(duration * 1000.0 / timescale);
            }
            s.Position += 8;
            uint scale = (uint)ReadBE(s, 4);
            uint length = (uint)ReadBE(s, 4);
            return scale == 0 ? 0 : (float)(length * 1000.0 / scale);
        }

        // Looks for a box of the given type among the boxes from start to end; returns where its content
        // starts (leaving the stream's Position at the box's end), or -1.
        static long FindBox(Stream s, long start, long end, string type)
        {
            long pos = start;
            while (pos + 8 <= end)
            {
                s.Position = pos;
                ulong size = ReadBE(s, 4);
                var name = new byte[4];
                if (s.Read(name, 0, 4) < 4)
                    return -1;
                long header = 8;
                if (size == 1)
                {
                    size = ReadBE(s, 8);
                    header = 16;
                }
                else if (size == 0)
                {
                    size = (ulong)(end - pos);
                }
                if (size < (ulong)header)
                    return -1;
                if (System.Text.Encoding.ASCII.GetString(name) == type)
                {
                    s.Position = pos + (long)size;
                    return pos + header;
                }
                pos += (long)size;
            }
            return -1;
        }

        static ulong ReadBE(Stream s, int bytes)
        {
            ulong v = 0;
            for (int i = 0; i < bytes; i++)
            {
                int b = s.ReadByte();
                if (b < 0)
                    throw new EndOfStreamException("MP4 header cut short");
                v = (v << 8) | (uint)b;
            }
            return v;
        }
    }
}
