// Stand-in for Windows' audio endpoints (WASAPI), which this machine lacks.
// A device is a .wav file under the folder that STUB_AUDIO_DEVICES names:
// render/*.wav are the output devices, capture/*.wav the input devices.
// Capturing a device delivers its file's PCM data in chunks of about 100 ms through one reused buffer, each once its time has passed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using NAudio.CoreAudioApi;

namespace NAudio.CoreAudioApi
{
    public enum DataFlow { Render, Capture }

    public enum DeviceState { Active = 1 }

    public class MMDevice
    {
        public MMDevice(string path) { Path = path; }

        public string Path { get; }

        public override string ToString() => System.IO.Path.GetFileNameWithoutExtension(Path);
    }

    public class MMDeviceCollection : List<MMDevice>
    {
        public MMDeviceCollection(IEnumerable<MMDevice> devices) : base(devices) { }
    }

    public class MMDeviceEnumerator
    {
        /// <summary>
        /// stateMask is ignored here, while NAudio returns only endpoints whose state matches it.
        /// </summary>
        public MMDeviceCollection EnumerateAudioEndPoints(DataFlow dataFlow, DeviceState stateMask)
        {
            var root = Environment.GetEnvironmentVariable("STUB_AUDIO_DEVICES");
            var folder = System.IO.Path.Combine(root ?? "", dataFlow == DataFlow.Render ? "render" : "capture");
            var files = root != null && Directory.Exists(folder) ? Directory.GetFiles(folder, "*.wav").OrderBy(f => f) : Enumerable.Empty<string>();
            return new MMDeviceCollection(files.Select(f => new MMDevice(f)));
        }
    }
}

namespace NAudio.Wave
{
    public class WasapiCapture : IDisposable
    {
        private readonly MMDevice device;
        private volatile bool stopRequested;
        private Thread thread;

        public WasapiCapture(MMDevice captureDevice) { device = captureDevice; }

        public event EventHandler<WaveInEventArgs> DataAvailable;

        public event EventHandler<StoppedEventArgs> RecordingStopped;

        public void StartRecording()
        {
            stopRequested = false;
            (thread = new Thread(Record) { IsBackground = true }).Start();
        }

        public void StopRecording() { stopRequested = true; }

        public void Dispose() { StopRecording(); thread?.Join(); }

        private void Record()
        {
            using (var reader = new WaveFileReader(device.Path))
            {
                var format = reader.WaveFormat;
                var chunk = new byte[Math.Max(format.BlockAlign, format.AverageBytesPerSecond / 10 / format.BlockAlign * format.BlockAlign)];
                int read;
                // Capture ends by itself at the end of the file, while NAudio's capture runs until
                // StopRecording.
                while (!stopRequested && (read = reader.Read(chunk, 0, chunk.Length)) > 0)
                {
                    Thread.Sleep(read * 1000 / format.AverageBytesPerSecond);
                    DataAvailable?.Invoke(this, new WaveInEventArgs(chunk, read));
                }
            }
            RecordingStopped?.Invoke(this, new StoppedEventArgs());
        }
    }

    /// <summary>
    /// Reads its device's file like plain capture, while NAudio records what the render device
    /// plays.
    /// </summary>
    public class WasapiLoopbackCapture : WasapiCapture
    {
        public WasapiLoopbackCapture(MMDevice captureDevice) : base(captureDevice) { }
    }
}
