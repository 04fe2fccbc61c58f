/*
 * Captures whatever plays on a chosen output device and streams it over a Socket.IO connection to
 * a conversation room tied to the authenticated user's current meeting. The constructor fills both
 * device lists. The Start handler tears down any earlier session, fetches the user, builds a JWT
 * from it, connects, joins the room once connected, and then starts loopback capture whose chunks
 * are emitted under the meeting id. The Stop handler releases the capture and socket, and Start
 * reuses it before creating new ones.
 */
using NAudio.CoreAudioApi;
using NAudio.Wave;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using System.Text.Json;
using System.Windows.Forms;
using SocketIOClient;
using System.Net.WebSockets;
using System.Net.Http.Headers;
using LorbeNex;
using System.Security.Claims;
using LorbeNex.DTO;
using Newtonsoft.Json.Linq;

namespace LorbeNex
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Recreated on each Start and disposed by the Stop handler.
        /// </summary>
        private WasapiLoopbackCapture captureOutput;
        private WasapiCapture captureInput;

        private SocketIO? wsClient;
        private LorbeNex.Helpers.BackendAPIClient apiClient;

        public Form1()
        {
            InitializeComponent();
            LoadDevicesOutput();
            LoadDevicesInput();
        }

        private async void StartButton_Click(object sender, EventArgs e)
        {
            // An empty device list leaves SelectedItem null, so Start does nothing unless both
            // lists have a selection.
            if (OutputDeviceComboBox.SelectedItem == null || InputDeviceComboBox.SelectedItem == null)
            {
                return;
            }
            // Disposing any previous capture and socket first keeps two sessions from running at
            // once.
            StopButton_Click(sender, e);
            // Each setting falls back to a built-in value when its environment variable is unset.
            apiClient = new (Environment.GetEnvironmentVariable("BACKEND_API_URL") ?? "https://backend.example/", Environment.GetEnvironmentVariable("BACKEND_API_KEY") ?? "YOUR_API_KEY");
            var userInfo = apiClient.GetInfoOfAuthenticatedUser();
            var tokenGenerator = new JwtTokenGenerator();
            var jwtToken = tokenGenerator.GenerateJwtToken(userInfo);
            wsClient = new SocketIO((Environment.GetEnvironmentVariable("CONVERSATIONS_URL") ?? "http://203.0.113.10:3000") + "/conversations?token=" + jwtToken);
            // The token is carried both in the URL and in the query options.
            wsClient.Options.Query = new Dictionary<string, string> { ["token"] = jwtToken };

            wsClient.OnConnected += async (s, o) => {
                // With no current meeting id, GetValueOrDefault yields 0, so the room joined is
                // "0".
                await wsClient.EmitAsync("joinConversationRoom", userInfo.user.current_meeting_id.GetValueOrDefault().ToString());
            };

            await wsClient.ConnectAsync();

            // The combo items are the MMDevice objects added by LoadDevicesOutput, so this cast
            // matches what was stored.
            MMDevice outputDevice = (MMDevice)OutputDeviceComboBox.SelectedItem;

            captureOutput = new WasapiLoopbackCapture(outputDevice);
            captureOutput.DataAvailable += (s, args) => {
                // The capture buffer can be larger than the data just recorded, so only the first
                // BytesRecorded bytes are sent.
                SendAudioDataToWebSocket(userInfo.user.current_meeting_id.GetValueOrDefault(), args.Buffer.Take(args.BytesRecorded).ToArray());
            };
            captureOutput.RecordingStopped += (s, args) => { };
            captureOutput.StartRecording();
        }

        private void StopButton_Click(object sender, EventArgs e)
        {
            // Null-conditional calls let Stop run before any Start, as happens on the first Start.
            captureOutput?.StopRecording();
            captureOutput?.Dispose();
            wsClient?.Dispose();
            wsClient = null;
        }
        private void LoadDevicesOutput()
        {
            var enumerator = new MMDeviceEnumerator();

            // Vyčtení výstupních zařízení
            var allDevices = enumerator.EnumerateAudioEndPoints(DataFlow.Render, DeviceState.Active);

            // Only active render endpoints are listed, and the first is preselected when any
            // exist.
            OutputDeviceComboBox.Items.AddRange(allDevices.ToArray());
            if (OutputDeviceComboBox.Items.Count > 0)
                OutputDeviceComboBox.SelectedIndex = 0;
        }

        private void LoadDevicesInput()
        {
            var enumerator = new MMDeviceEnumerator();

            // Vyčtení vstupních zařízení
            var allDevices = enumerator.EnumerateAudioEndPoints(DataFlow.Capture, DeviceState.Active);

            // Only active capture endpoints are listed, and the first is preselected when any
            // exist.
            InputDeviceComboBox.Items.AddRange(allDevices.ToArray());
            if (InputDeviceComboBox.Items.Count > 0)
                InputDeviceComboBox.SelectedIndex = 0;
        }
        private void JoinConversationRoom(string room)
        {
            var json = JsonSerializer.Serialize(new { action = "joinConversationRoom", room });
        }

        private void SendAudioDataToWebSocket(int room, byte[] buffer)
        {
            // The event carries the meeting id followed by the raw captured bytes.
            wsClient.EmitAsync("listeningToConversation", room, buffer);
        }
    }
}
