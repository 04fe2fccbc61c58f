/*
 * Runs Form1 end to end. Each test's temporary folder holds .wav files that the audio stub lists
 * as devices, and environment variables point the app at them and at a node server started from
 * stubs on a loopback port. The tests click the form's buttons and check what the server wrote to
 * received/12.raw.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using LorbeNex;
using LorbeNex.Helpers;
using NAudio.Wave;
using Xunit;

public class Form1Tests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets its own folder and server.
    /// </summary>
    private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
    private readonly string backendUrl;
    private readonly Process server;
    private string serverLog = "";
    private Form1 form;

    public Form1Tests()
    {
        Directory.CreateDirectory(Path.Combine(folder, "devices", "render"));
        Directory.CreateDirectory(Path.Combine(folder, "devices", "capture"));
        Environment.SetEnvironmentVariable("STUB_AUDIO_DEVICES", Path.Combine(folder, "devices"));
        Environment.SetEnvironmentVariable("JWT_SECRET", "a test secret that is long enough for HS256");
        // Port 0 lets the OS pick an unused port, and stopping the listener frees it for the
        // server.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        backendUrl = $"http://127.0.0.1:{port}/";
        Environment.SetEnvironmentVariable("BACKEND_API_URL", backendUrl);
        Environment.SetEnvironmentVariable("BACKEND_API_KEY", "demo-key");
        Environment.SetEnvironmentVariable("CONVERSATIONS_URL", $"http://127.0.0.1:{port}");
        // Redirected output needs UseShellExecute off, and the script sits four levels above the
        // test binaries.
        var start = new ProcessStartInfo("node", "server.js") { WorkingDirectory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs"), UseShellExecute = false, RedirectStandardOutput = true };
        start.EnvironmentVariables["PORT"] = port.ToString();
        start.EnvironmentVariables["STUB_RECEIVED"] = Path.Combine(folder, "received");
        server = Process.Start(start);
        server.OutputDataReceived += (s, e) => serverLog += e.Data + "\n";
        server.BeginOutputReadLine();
        // Fails unless the server prints listening within 10 s.
        Assert.True(WaitFor(() => serverLog.Contains("listening")));
    }

    public void Dispose()
    {
        form?.Dispose();
        server.Kill();
        Directory.Delete(folder, true);
    }

    private byte[] WriteDevice(string flow, string name, int seconds)
    {
        // 8000 Hz 16-bit mono is 16000 bytes a second, plus 800 bytes (50 ms). So 1 s gives 16800
        // bytes, streamed as ten 1600-byte chunks and one of 800. Seeding with seconds makes the
        // bytes repeatable.
        var data = new byte[16000 * seconds + 800];
        new Random(seconds).NextBytes(data);
        using (var writer = new WaveFileWriter(Path.Combine(folder, "devices", flow, name + ".wav"), new WaveFormat(8000, 16, 1)))
            writer.Write(data, 0, data.Length);
        return data;
    }

    private T Control<T>(string name) where T : Control => (T)form.Controls[name];

    private void Open()
    {
        // Show returns at once, and the form's events run whenever WaitFor pumps messages.
        form = new Form1();
        form.Show();
    }

    private byte[] StartWithDevices(int seconds)
    {
        var data = WriteDevice("render", "Speakers", seconds);
        WriteDevice("capture", "Microphone", 1);
        Open();
        Control<Button>("StartButton").PerformClick();
        return data;
    }

    private long Received() => new FileInfo(Path.Combine(folder, "received", "12.raw")) is var file && file.Exists ? file.Length : 0;

    /// <summary>
    /// Polls every 20 ms, pumping messages, and returns the last check. An always-false condition
    /// makes it a pause that still pumps messages.
    /// </summary>
    private static bool WaitFor(Func<bool> condition, int milliseconds = 10000)
    {
        var clock = Stopwatch.StartNew();
        while (!condition() && clock.ElapsedMilliseconds < milliseconds)
        {
            Application.DoEvents();
            Thread.Sleep(20);
        }
        return condition();
    }

    [Fact]
    public void ListsOutputAndInputDevices()
    {
        WriteDevice("render", "Speakers", 1);
        WriteDevice("render", "Headphones", 1);
        WriteDevice("capture", "Microphone", 1);
        Open();
        var outputs = Control<ComboBox>("OutputDeviceComboBox");
        // Devices come in path order, so Headphones is first and selected.
        Assert.Equal(new[] { "Headphones", "Speakers" }, outputs.Items.Cast<object>().Select(d => d.ToString()));
        Assert.Equal(0, outputs.SelectedIndex);
        Assert.Equal("Microphone", Control<ComboBox>("InputDeviceComboBox").Items.Cast<object>().Single().ToString());
    }

    [Fact]
    public void StartStreamsTheOutputDeviceToTheUsersMeeting()
    {
        var data = StartWithDevices(1);
        Assert.True(WaitFor(() => Received() == data.Length));
        Assert.Equal(data, File.ReadAllBytes(Path.Combine(folder, "received", "12.raw")));
        Assert.Contains("user 7 joined room 12", serverLog);
    }

    [Fact]
    public void StopEndsTheStreamPartWay()
    {
        // 5 s gives 80800 bytes, about 5 s of streaming, so Stop lands well before the end.
        var data = StartWithDevices(5);
        Assert.True(WaitFor(() => Received() > 0));
        Control<Button>("StopButton").PerformClick();
        Control<Button>("StopButton").PerformClick();
        // After 500 ms for data in flight, the size must stay the same for another 500 ms.
        WaitFor(() => false, 500);
        var stoppedAt = Received();
        WaitFor(() => false, 500);
        Assert.Equal(stoppedAt, Received());
        Assert.True(stoppedAt < data.Length);
    }

    [Fact]
    public void StartAgainRestartsTheStream()
    {
        var data = StartWithDevices(2);
        Assert.True(WaitFor(() => Received() > 0));
        // Start is clicked mid-stream. 4 s covers the 32800-byte file replaying in about 2 s, and
        // those full bytes must end the received file.
        Control<Button>("StartButton").PerformClick();
        WaitFor(() => false, 4000);
        var received = File.ReadAllBytes(Path.Combine(folder, "received", "12.raw"));
        Assert.Equal(data, received.Skip(received.Length - data.Length));
    }

    [Fact]
    public void StartWithoutDevicesSendsNothing()
    {
        Open();
        Control<Button>("StartButton").PerformClick();
        WaitFor(() => false, 1000);
        Assert.DoesNotContain("connected", serverLog);
        Assert.Equal(0, Received());
    }

    [Fact]
    public void RefusedApiKeyThrows()
    {
        // EnsureSuccessStatusCode turns the server's refusal into this HttpRequestException.
        Assert.Throws<HttpRequestException>(() => new BackendAPIClient(backendUrl, "unknown-key").GetInfoOfAuthenticatedUser());
    }
}
