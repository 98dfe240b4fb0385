/*
 * Runs the program's network clients against local servers on background threads: LoopbackServer
 * answers the raw-socket clients and LoopbackHttp answers HttpTool. Each test builds the scene
 * objects the prefabs would hold, drives frames through FrameLoop, and polls state that is shared
 * with the server threads through Until. The address tests point XDG_CONFIG_HOME at a throwaway
 * folder, so the saved-address file never touches a real profile, and Restore removes that folder
 * afterwards. The socket tests call SendApplicationQuit in a finally block before they check
 * whether the server saw the client hang up.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using GarveTec;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Server stand-in for the licence, activation and authorisation servers: a TCP server on
// 127.0.0.1 at a free port. It takes one client, greets it, runs the test's exchange, then waits
// for the client to hang up. It never grants anything: no key, no activation, no passing answer.
sealed class LoopbackServer : IDisposable
{
    /// <summary>
    /// Port 0 lets the OS choose a free port. Port reads back the bound number, which only exists
    /// once Start has run.
    /// </summary>
    readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
    /// <summary>
    /// Accepted is set when the one client connects. Closed is set only when that client's Receive
    /// returns 0, which means the peer shut down its sending side. Tests wait on both from their
    /// own thread.
    /// </summary>
    public readonly ManualResetEventSlim Accepted = new ManualResetEventSlim(), Closed = new ManualResetEventSlim();
    public string Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port.ToString(); } }

    public LoopbackServer(string greeting, Action<Socket> talk)
    {
        listener.Start();
        // Background thread, so a test whose client never connects doesn't keep the process alive.
        // It accepts exactly one client and then ends.
        new Thread(() =>
        {
            try
            {
                using (Socket s = listener.AcceptSocket())
                {
                    // A client that never hangs up makes Receive throw after 9 s. The catch below
                    // swallows that, so Closed stays unset and the test's Closed.Wait fails rather
                    // than hanging.
                    s.ReceiveTimeout = 9000;
                    Accepted.Set();
                    // The greeting goes out before talk runs, so a client that waits for a first
                    // message such as "SERVER_READY" receives it before the exchange starts.
                    s.Send(Encoding.UTF8.GetBytes(greeting));
                    talk?.Invoke(s);
                    // Reads and discards anything the client still sends, until it closes the
                    // connection.
                    while (s.Receive(new byte[4096]) > 0) { }
                    Closed.Set();
                }
            }
            catch (Exception) { }
        }) { IsBackground = true }.Start();
    }

    /// <summary>
    /// Returns a single Receive's worth, up to 4096 bytes, decoded as UTF-8. A message split across
    /// packets comes back partial.
    /// </summary>
    public static string Read(Socket s) { var b = new byte[4096]; return Encoding.UTF8.GetString(b, 0, s.Receive(b)); }
    /// <summary>
    /// Stopping the listener makes a pending AcceptSocket throw, which ends the thread when no
    /// client ever arrived.
    /// </summary>
    public void Dispose() { listener.Stop(); }
}

// Server stand-in for the web API that GarveTec.HttpTool calls: an HttpListener on 127.0.0.1 at a
// free port. /api/user answers with the credential it got, /files/ serves a text and a binary
// file, /api/echo answers what was posted; any other path is 404.
sealed class LoopbackHttp : IDisposable
{
    readonly HttpListener http = new HttpListener();
    public readonly string Url;
    public static readonly byte[] Logo = { 0x89, 0x50, 0x4e, 0x47, 0x00, 0xff };

    public LoopbackHttp()
    {
        // The probe binds port 0 only to learn a free number, then releases it so HttpListener can
        // claim that port through its prefix.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();
        http.Prefixes.Add(Url);
        http.Start();
        new Thread(() =>
        {
            try
            {
                while (true)
                {
                    // Serves one request at a time. The whole body is read first so /api/echo can
                    // send it back.
                    HttpListenerContext c = http.GetContext();
                    string body = new StreamReader(c.Request.InputStream, Encoding.UTF8).ReadToEnd();
                    string auth = c.Request.Headers["Authorization"], path = c.Request.Url.AbsolutePath;
                    // Routing looks only at AbsolutePath, so the query string is ignored.
                    // /api/echo reports the method, content type, Authorization header and body,
                    // joined with "|".
                    byte[] answer = path == "/api/user" ? Encoding.UTF8.GetBytes(auth)
                        : path == "/files/notes.txt" ? Encoding.UTF8.GetBytes("CuSO4·5H2O 蓝矾")
                        : path == "/files/logo.bin" ? Logo
                        : path == "/api/echo" ? Encoding.UTF8.GetBytes(c.Request.HttpMethod + "|" + c.Request.ContentType + "|" + auth + "|" + body)
                        : null;
                    // An unmatched path gets status 404 with a "not found" body.
                    // HttpToolReportsA404AsAnErrorWithoutData relies on this.
                    c.Response.StatusCode = answer == null ? 404 : 200;
                    answer = answer ?? Encoding.UTF8.GetBytes("not found");
                    c.Response.OutputStream.Write(answer, 0, answer.Length);
                    c.Response.Close();
                }
            }
            catch (Exception) { }
        }) { IsBackground = true }.Start();
    }

    /// <summary>
    /// Closing the listener makes GetContext throw; the catch ends the serving loop.
    /// </summary>
    public void Dispose() { http.Close(); }
}

/// <summary>
/// StartCoroutine needs a component, and this empty behaviour hosts HttpTool's coroutines.
/// </summary>
public class NetTestHost : MonoBehaviour { }

public class NetworkClientsTests
{
    /// <summary>
    /// The same key is used by Lock to seal the server's answer and is handed to each client
    /// through strPW so it can open that answer.
    /// </summary>
    const string Pw = "73915046";

    /// <summary>Waits (frames run with short real sleeps when asked) until done or 5 s.</summary>
    static bool Until(Func<bool> done, bool frames = true)
    {
        // With frames false the loop only sleeps. That fits waits on socket work done off the
        // frame loop, such as connecting.
        var sw = Stopwatch.StartNew();
        while (!done())
        {
            // Gives up after 5000 ms and returns false, so each Assert.True(Until(...)) fails
            // instead of hanging.
            if (sw.ElapsedMilliseconds > 5000) return false;
            if (frames) FrameLoop.Step();
            Thread.Sleep(5);
        }
        return true;
    }

    /// <summary>
    /// Reflection over public instance fields lets one loop drive both client types. A field that
    /// is missing or not public makes GetField return null, so the call fails with a
    /// NullReferenceException.
    /// </summary>
    static object Get(object o, string field) { return o.GetType().GetField(field).GetValue(o); }
    static void Set(object o, string field, object v) { o.GetType().GetField(field).SetValue(o, v); }
    static T Add<T>(string name, Transform parent = null) where T : Component
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        return go.AddComponent<T>();
    }

    // The server's lock: XOR with the password, then each group of three bytes turned one place left.
    static byte[] Lock(string text, string pw)
    {
        // Example: for a 10-byte text, every byte is XORed with the password byte at the same
        // index modulo its length. Then groups 0–2, 3–5 and 6–8 each rotate to (b1, b2, b0), and
        // byte 9, being in a group shorter than three, stays in place.
        byte[] d = Encoding.UTF8.GetBytes(text), p = Encoding.UTF8.GetBytes(pw);
        for (int i = 0; i < d.Length; i++) d[i] ^= p[i % p.Length];
        for (int i = 0; i + 2 < d.Length; i += 3) { byte b = d[i]; d[i] = d[i + 1]; d[i + 1] = d[i + 2]; d[i + 2] = b; }
        return d;
    }

    /// <summary>Points ApplicationData at a fresh folder holding the installed program's VRLab folder.</summary>
    static string SettingsFile(out string oldConfig)
    {
        // Saved so Restore can put back the caller's value, including null.
        oldConfig = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        string dir = Path.Combine(Path.GetTempPath(), "netcfg" + Guid.NewGuid().ToString("N"));
        // Only the VRLab folder is created, not the file. That lets the malformed-port test prove
        // nothing was saved by checking that the file does not exist.
        Directory.CreateDirectory(Path.Combine(dir, "VRLab"));
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", dir);
        return Path.Combine(dir, "VRLab", "服务器地址.txt");
    }
    static void Restore(string oldConfig, string file)
    {
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", oldConfig);
        // Two levels up from the file is the temporary root made above, so the whole tree goes.
        Directory.Delete(Path.GetDirectoryName(Path.GetDirectoryName(file)), true);
    }

    // The address dialog as its prefab holds it, opened on the scene's TcpClient_S.
    static _IP_Port_Setting_S AddressDialog(out TcpClient_S tcp)
    {
        FrameLoop.Reset();
        Lab3D.Init();
        tcp = Add<TcpClient_S>("TcpClient");
        var dialog = Add<_IP_Port_Setting_S>("IP_Port_Setting");
        dialog.InputFieldIP = Add<InputField>("InputFieldIP", dialog.transform);
        dialog.InputFieldPort = Add<InputField>("InputFieldPort", dialog.transform);
        dialog.gmeTcpClient = tcp.gameObject;
        // One frame runs the dialog's start-up. The test then expects the input fields to show
        // tcp's current address.
        FrameLoop.Step();
        return dialog;
    }

    [Fact]
    public void AddressDialogReconnectsTheClientThereSavesTheAddressAndReloadsTheScene()
    {
        using (var server = new LoopbackServer("welcome", null))
        {
            string file = SettingsFile(out string oldConfig);
            try
            {
                // The address an earlier session saved, longer than the new one.
                File.WriteAllLines(file, new[] { "192.168.100.200", "65000" });
                var dialog = AddressDialog(out TcpClient_S tcp);
                Assert.Equal(tcp.strIP + ":" + tcp.strPort, dialog.InputFieldIP.text + ":" + dialog.InputFieldPort.text);
                dialog.InputFieldIP.text = "127.0.0.1";
                dialog.InputFieldPort.text = server.Port;
                dialog.OnButtonOKClick();
                // Polled without stepping frames, because the connection completes off the frame
                // loop.
                Assert.True(Until(() => tcp.iState == 1, false));
                Assert.Equal(new[] { "127.0.0.1", server.Port }, File.ReadAllLines(file));

                // Counts sceneLoaded during half a second; exactly one reload is expected.
                int loads = 0;
                Action<Scene, LoadSceneMode> loaded = (s, m) => loads++;
                SceneManager.sceneLoaded += loaded;
                FrameLoop.RunSeconds(0.5f);
                SceneManager.sceneLoaded -= loaded;
                // The reload destroyed the dialog and the client, which closed its connection.
                Assert.True(loads == 1 && dialog == null && tcp == null);
                Assert.True(server.Closed.Wait(3000));
            }
            finally { FrameLoop.SendApplicationQuit(); Restore(oldConfig, file); }
        }
    }

    [Fact]
    public void AnEmptyOrMalformedPortConnectsNothingSavesNothingAndKeepsTheDialog()
    {
        using (var server = new LoopbackServer("welcome", null))
        {
            string file = SettingsFile(out string oldConfig);
            try
            {
                var dialog = AddressDialog(out TcpClient_S tcp);
                dialog.InputFieldIP.text = "127.0.0.1";
                // An empty port and one containing a letter both make OnButtonOKClick throw
                // FormatException before anything is saved or connected.
                foreach (string port in new[] { "", "66o6" })
                {
                    dialog.InputFieldPort.text = port;
                    Assert.Throws<FormatException>(() => dialog.OnButtonOKClick());
                }
                FrameLoop.RunSeconds(1f);
                Assert.True(dialog != null);
                Assert.False(File.Exists(file));
                // No client connects within 300 ms.
                Assert.False(server.Accepted.Wait(300));
                Assert.Equal(0, tcp.iState);
            }
            finally { FrameLoop.SendApplicationQuit(); Restore(oldConfig, file); }
        }
    }

    [Fact]
    public void UnlockClientsConnectAndARefusalLeavesTheProgramRunningAndLocked()
    {
        foreach (Type type in new[] { typeof(TcpClient_S), typeof(TcpClientForXWAndroid_S) })
        {
            FrameLoop.Reset();
            Lab3D.Init();
            // Cleared so that a pass left over from an earlier run can't hide the refusal.
            Lab3D.isNetPassed = false;
            var greeted = new ManualResetEventSlim();
            // The server's answer: the client's refusal branch, locked with the key, after the greeting was read.
            using (var server = new LoopbackServer("welcome", s => { greeted.Wait(3000); s.Send(Lock("NO,refused:-10002", Pw)); }))
            {
                var client = new GameObject(type.Name).AddComponent(type);
                // The scene sets the address and the key that opens the answers.
                Set(client, "strIP", "127.0.0.1");
                Set(client, "strPort", server.Port);
                Set(client, "strPW", Pw);
                try
                {
                    // Called through reflection because the concrete type changes on each pass of
                    // the loop.
                    type.GetMethod("InitSocket").Invoke(client, null);
                    Assert.True(Until(() => (bool)Get(client, "bSocketConnected"), false));
                    greeted.Set();
                    // The refusal is read (the key opens it) and its branch taken; the client stays locked.
                    Assert.True(Until(() => (int)Get(client, "iState") == 4));
                    FrameLoop.RunSeconds(0.5f);
                    // Half a second more of frames shows that no later step unlocks the program or
                    // moves the state.
                    Assert.False(Lab3D.isNetPassed || Lab3D.isUnlocked || (int)Get(client, "iState") != 4);
                }
                finally { FrameLoop.SendApplicationQuit(); }
                // After the quit, the server must see the client hang up.
                Assert.True(server.Closed.Wait(3000));
            }
        }
    }

    // The serial-number dialog ("Panel") and its activation client, as the prefab holds them.
    static _SN_User_Setting_S SerialDialog(string port, out _SN_TCPClient_S client)
    {
        FrameLoop.Reset();
        Lab3D.Init();
        Lab3D.isNetPassed = false;
        Lab3D.strUserSn = "";
        Add<RectTransform>("CanvasForm");
        var panel = Add<_SN_User_Setting_S>("Panel");
        panel.inputField_SN = Add<InputField>("InputField_SN", panel.transform);
        panel.inputField_Email = Add<InputField>("InputField_Email", panel.transform);
        panel.inputField_UserName = Add<InputField>("InputField_UserName", panel.transform);
        panel.inputField_UnitName = Add<InputField>("InputField_UnitName", panel.transform);
        panel.textNotes = Add<Text>("TextNotes", panel.transform);
        panel.textButtonQuit = Add<Text>("TextButtonQuit", panel.transform);
        panel.buttonJH = Add<Button>("ButtonJH", panel.transform);
        var clientObject = new GameObject("SNUserTCPClient");
        // The client is created inactive, so its Awake and Start don't run here. Its address is
        // filled in below before anything activates it.
        clientObject.SetActive(false);
        client = clientObject.AddComponent<_SN_TCPClient_S>();
        client.textNotes = panel.textNotes;
        panel.gmeSNUserTCPClient = clientObject;
        // The scene's setting points it at the stand-in.
        client.strIP = "127.0.0.1";
        client.strPort = port;
        FrameLoop.Step();
        // The e-mail pattern is hidden text: an address matching it comes from the same lookup.
        panel.inputField_Email.text = "lab." + vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(18260);
        return panel;
    }

    [Fact]
    public void SerialActivationSendsTheRequestWhichIsRefusedAndTheProgramStaysLocked()
    {
        byte[] request = null;
        // The stand-in reads the request and refuses by closing the connection.
        using (var server = new LoopbackServer("welcome", s =>
        {
            var b = new byte[4096];
            request = new byte[s.Receive(b)];
            Array.Copy(b, request, request.Length);
            // Closing both directions is the whole refusal: the client reads end-of-stream and
            // gets no answer.
            s.Shutdown(SocketShutdown.Both);
        }))
        {
            var panel = SerialDialog(server.Port, out _SN_TCPClient_S client);
            try
            {
                panel.inputField_SN.text = "A1B2C3D4E5F6G7H8";
                panel.OnButtonOKClick();
                // OnButtonOKClick stores the serial and e-mail in Lab3D straight away, before any
                // network reply.
                Assert.Equal("A1B2C3D4E5F6G7H8|" + panel.inputField_Email.text, Lab3D.strUserSn + "|" + Lab3D.strUserEmail);
                Assert.True(Until(() => request != null));
                // A 0 byte, the client's 8-digit password, then the request locked with it.
                byte[] pw = new byte[8], data = new byte[request.Length - 9];
                Array.Copy(request, 1, pw, 0, 8);
                Array.Copy(request, 9, data, 0, data.Length);
                // Unseals the body in place, using the eight password bytes taken from the
                // request.
                _SN_TCPClient_S.BytesUNLock(data, data.Length, pw, pw.Length);
                // The opened text has comma-separated fields: a message head, a device label, and
                // a third field holding a 32-character guid, one separator, then AES ciphertext
                // keyed by that guid.
                string[] head = Encoding.UTF8.GetString(data).Split(',');
                Assert.Equal(new[] { "0", "iMsgHead_SLab" + Lab3D.strUserType, "迷你电脑" }, new[] { request[0].ToString(), head[0], head[1] });
                string guid = head[2].Substring(0, 32);
                Assert.StartsWith("A1B2C3D4E5F6G7H8_" + Lab3D.strDeviceID + "_" + panel.inputField_Email.text,
                    _SN_TCPClient_S.AESDecrypt(head[2].Substring(33), guid, "32147896541203256987412036985236"));
                // 3.2 s lets the client react to the closed connection and the panel show textAJ.
                FrameLoop.RunSeconds(3.2f);
                Assert.Equal(_SN_User_Setting_S.textAJ, panel.textNotes.text);
                Assert.False(Lab3D.isUnlocked || Lab3D.isNetPassed);
                // The quit button's text has not switched to confirmText.
                Assert.NotEqual(_SN_User_Setting_S.confirmText, panel.textButtonQuit.text);
            }
            finally { FrameLoop.SendApplicationQuit(); }
        }
    }

    [Fact]
    public void A15CharacterSerialIsRefusedBeforeAnythingIsSent()
    {
        using (var server = new LoopbackServer("welcome", null))
        {
            var panel = SerialDialog(server.Port, out _SN_TCPClient_S client);
            try
            {
                panel.inputField_SN.text = "A1B2C3D4E5F6G7H";
                panel.OnButtonOKClick();
                // Instantiate appends "(Clone)", which is the name GameObject.Find looks for.
                var box = GameObject.Find("CanvasMessageBox(Clone)").GetComponent<_MessageBox_S>();
                Assert.Equal(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(18174), box.gmeMessage.GetComponent<Text>().text);
                // The 15-character serial is rejected before it is stored, so strUserSn keeps the
                // empty value set in SerialDialog.
                Assert.Equal("", Lab3D.strUserSn);
                // Ten frames give the client a chance to connect; the server must still see no
                // one.
                FrameLoop.Run(10);
                Assert.False(server.Accepted.Wait(300));
            }
            finally { FrameLoop.SendApplicationQuit(); }
        }
    }

    [Fact]
    public void AuthorisationClientAsksAfterServerReadyShowsAStopAnswerAndQuitsThreeSecondsLater()
    {
        FrameLoop.Reset();
        Lab3D.Init();
        // Both values are expected to appear verbatim in the request checked below.
        Lab3D.strEncryptType = "T1";
        Lab3D.strUserInfo = "school-7";
        string request = null;
        float answeredAt = 0;
        using (var server = new LoopbackServer("SERVER_READY", s =>
        {
            // Records the frame time of the answer so the delay before the quit can be measured.
            request = LoopbackServer.Read(s);
            answeredAt = Time.time;
            s.Send(Encoding.UTF8.GetBytes("StopThreadFromSever:licence withdrawn:"));
        }))
        {
            // Nothing in the code starts this client (see README); the scene sets its address.
            Add<RectTransform>("CanvasForm");
            var client = Add<SellaViaHomeServer_S>("SellaViaHomeServer");
            client.strIP = "127.0.0.1";
            client.strPort = server.Port;
            try
            {
                client.InitSocket();
                Assert.True(Until(() => FrameLoop.QuitRequested));
                // The request is checked in pieces: a leading NUL, a fixed 16-character token, the
                // device identifier and "MAC" at the start; the command with zero padding and the
                // encrypt type in the middle; and the user info at the end.
                Assert.StartsWith("\0" + "1a2b3c4d5e6f7g8h" + SystemInfo.deviceUniqueIdentifier + "MAC", request);
                Assert.Contains("GetAuthorizationInfo0000000000000000" + "0000000000000000T1MAC", request);
                Assert.EndsWith("fefdfededfdfabba" + "school-7", request);
                // The quit comes 3 to 3.5 s of game time after the answer was sent.
                Assert.InRange(Time.time - answeredAt, 3f, 3.5f);
                var box = GameObject.Find("CanvasMessageBox(Clone)").GetComponent<_MessageBox_S>();
                // The message is the text between the first two colons of the server's answer.
                Assert.Equal("授权提示|licence withdrawn", box.gmeTitle.GetComponent<Text>().text + "|" + box.gmeMessage.GetComponent<Text>().text);
            }
            finally { FrameLoop.SendApplicationQuit(); }
            Assert.True(server.Closed.Wait(3000));
        }
    }

    [Fact]
    public void HttpToolGetsWithTheBearerTokenGetsTextAndBytesAndPostsJson()
    {
        FrameLoop.Reset();
        // Four coroutines run at once against a listener that serves one request at a time.
        using (var web = new LoopbackHttp())
        {
            var host = Add<NetTestHost>("Net");
            var tool = new HttpTool();
            string user = null, text = null, posted = null, ok = null;
            byte[] bytes = null;
            // /api/user returns the Authorization header it received, so this shows GetWebData
            // adds "Bearer " before the token.
            host.StartCoroutine(tool.GetWebData(web.Url + "api/user", "tok-42", r => user = r));
            host.StartCoroutine(tool.GetWebFile_Str(web.Url + "files/notes.txt", r => text = r, null));
            host.StartCoroutine(tool.GetWebFile_Bytes(web.Url + "files/logo.bin", (b, r) => { bytes = b; ok = r; }));
            host.StartCoroutine(tool.PostWebData(web.Url + "api/echo", "tok-42", "{\"name\":\"硫酸\"}", r => posted = r));
            Assert.True(Until(() => user != null && text != null && ok != null && posted != null));
            Assert.Equal("Bearer tok-42", user);
            Assert.Equal("CuSO4·5H2O 蓝矾", text);
            Assert.Equal("ok", ok);
            Assert.Equal(LoopbackHttp.Logo, bytes);
            string[] post = posted.Split('|');
            // The Content-Type is parsed, so how the charset parameter is spelled and ordered
            // doesn't affect the comparison.
            var type = new System.Net.Mime.ContentType(post[1]);
            Assert.Equal(new[] { "POST", "application/json", "utf-8", "Bearer tok-42", "{\"name\":\"硫酸\"}" }, new[] { post[0], type.MediaType, type.CharSet, post[2], post[3] });
        }
    }

    [Fact]
    public void HttpToolReportsA404AsAnErrorWithoutData()
    {
        FrameLoop.Reset();
        using (var web = new LoopbackHttp())
        {
            var host = Add<NetTestHost>("Net");
            string text = null, result = null;
            // Starts non-null, so Assert.Null proves the callback passed null on a 404.
            byte[] bytes = { 1 };
            host.StartCoroutine(new HttpTool().GetWebData(web.Url + "api/missing", "tok-42", r => text = r));
            host.StartCoroutine(new HttpTool().GetWebFile_Bytes(web.Url + "files/missing.bin", (b, r) => { bytes = b; result = r; }));
            Assert.True(Until(() => text != null && result != null));
            Assert.StartsWith("请求接口错误code404-", text);
            Assert.StartsWith("请求接口错误code404-", result);
            Assert.Null(bytes);
        }
    }
}
