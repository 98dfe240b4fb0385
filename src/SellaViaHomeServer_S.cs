/*
 * Connects to an authorization server over TCP on a background thread and reacts to its replies
 * from Unity's main loop. InitSocket starts a thread running SocketReceive, which connects, keeps
 * the server's first reply, then loops reading messages and turning them into flags and texts.
 * Update, on the main thread, sends one authorization request once that greeting has arrived,
 * applies connect and reply timeouts, shows any pending message box through Lab3D, and quits the
 * application a few seconds after a stop command. The thread and Update share recvStr, iState and
 * the message and quit fields.
 */
using UnityEngine;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System;
using System.Security.Cryptography;
using System.IO;
using System.Runtime.InteropServices;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using System.Globalization;

public class SellaViaHomeServer_S : MonoBehaviour
{   
    public string strIP;
    public string strPort;

    private Socket clientSocket;
    private IPAddress ip;
    private IPEndPoint ipEnd;
    private string recvStr;
    private string sendStr;
    private byte[] recvData = new byte[1024];
    private byte[] sendData = new byte[1024];
    private int recvLen;
    private Thread connectThread = null;

    public float fTimeInitSocket = 0;
    public float fTimeSocketConneted = 0;
    public bool bSocketConnected = false;
    /// <summary>
    /// Handshake stage: 0 means no live connection, 1 means the greeting is in recvStr, 2 means
    /// Update has run its request step.
    /// </summary>
    public int iState = 0;
    string strTitle = "授权提示";
    string strMessage = "";
    /// <summary>
    /// Set by the receive thread and consumed by Update, which shows the box once and clears the
    /// flag.
    /// </summary>
    bool isShowMessage = false;
    bool isQuit = false;
    /// <summary>
    /// Zero tells Update to start the quit countdown on its next frame; otherwise it holds the time
    /// the countdown began.
    /// </summary>
    float fQuitTime = 0;
    bool isDestroyDog = false;



    [DllImport("SmartX1App")]
    public static extern int SmartX1PageLogin(int keyHandle, int pageNo, byte[] password, int length);
    [DllImport("SmartX1App")]
    public static extern int SmartX1PageGetProperty(int keyHandle, int pageNo, int propId, int[] propValue);
    [DllImport("SmartX1App")]
    public static extern int SmartX1ReadPage(int keyHandle, int pageNo, int startAddr, ref int length, byte[] pBuffer);
    [DllImport("SmartX1App")]
    public static extern int SmartX1WritePage(int keyHandle, int pageNo, int startAddr, int length, byte[] pBuffer);
    [DllImport("SmartX1App")]
    public static extern int SmartX1PageLogout(int keyHandle, int pageNo);




    /// <summary>
    /// 初始化socket连接，方便断线重用
    /// </summary>
    public void InitSocket()
    {
        // This start time drives Update's timeouts: 5 s to connect, 1 s before the request, 9 s
        // before closing.
        fTimeInitSocket = Time.realtimeSinceStartup;
        // Parsing throws if strIP or strPort is not a valid address or number.
        ip = IPAddress.Parse(strIP);
        ipEnd = new IPEndPoint(ip, int.Parse(strPort));
        // Connecting and receiving block, so they run on this thread instead of inside Update.
        connectThread = new Thread(new ThreadStart(SocketReceive));
        connectThread.Start();
    }

    void SocketConnet()
    {
        // An earlier socket is closed first, so a reconnect after the server hangs up replaces it.
        if (clientSocket != null)
        {
            clientSocket.Close();
        }
        clientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        clientSocket.Connect(ipEnd);
        // The first reply is kept in recvStr as the greeting that Update compares with
        // SERVER_READY.
        recvLen = clientSocket.Receive(recvData);
        recvStr = Encoding.UTF8.GetString(recvData, 0, recvLen);
        bSocketConnected = true;
        iState = 1;
    }

    void SocketSend(string sendStr)
    {
        string s = sendStr.Trim();
        byte[] data = Encoding.UTF8.GetBytes(s);
        byte[] newData = new byte[data.Length + 1];
        // Outgoing text is framed with one leading zero byte before the UTF-8 bytes; Update builds
        // its request the same way.
        newData[0] = 0;
        Buffer.BlockCopy(data, 0, newData, 1, data.Length);
        clientSocket.Send(newData);
    }

    void SocketReceive()
    {
        SocketConnet();
        while (true)
        {
            // Each Receive reads at most 1024 bytes and is handled as one whole message.
            recvData = new byte[1024];
            recvLen = clientSocket.Receive(recvData);
            // Zero bytes means the server closed the connection; reconnecting also overwrites
            // recvStr with the new greeting.
            if (recvLen == 0)
            {
                SocketConnet();
                continue;
            }
            recvStr = Encoding.UTF8.GetString(recvData, 0, recvLen);

            if (recvStr.StartsWith(",30"))
            {
                isShowMessage = true;
                // The message is the text between the first and last colon, e.g. ",30:abc:" gives
                // indexes 3 and 7, length 7-3-1=3, so "abc".
                string strInfo = recvStr.Substring(recvStr.IndexOf(":") + 1, recvStr.LastIndexOf(":") - recvStr.IndexOf(":") - 1);
                strTitle = "软件更新提示";
                strMessage = strInfo;
            }
            else if (recvStr.StartsWith(",DE"))
            {
                DateTimeFormatInfo dtFormat = new DateTimeFormatInfo();
                dtFormat.ShortDatePattern = "yyyy-MM-dd";
                DateTime d = Convert.ToDateTime(Lab3D.strVersionDate, dtFormat);
                // The last 11 characters are parsed with the yyyy-MM-dd pattern; the notice is
                // shown only when that date is later than Lab3D.strVersionDate.
                if (Convert.ToDateTime(recvStr.Substring(recvStr.Length - 11, 11), dtFormat) > d)
                {
                    isShowMessage = true;
                    string strInfo = recvStr.Substring(recvStr.IndexOf(":") + 1, recvStr.LastIndexOf(":") - recvStr.IndexOf(":") - 1);
                    strTitle = "软件更新提示";
                    strMessage = strInfo;
                }
            }

            // These checks are separate ifs, so they run whatever the branches above matched.
            if (recvStr.StartsWith(@"StopThreadFromSever"))
            {
                string strInfo = recvStr.Substring(recvStr.IndexOf(":") + 1, recvStr.LastIndexOf(":") - recvStr.IndexOf(":") - 1);
                strTitle = "授权提示";
                strMessage = strInfo;
                if (strInfo != "")
                {
                    isShowMessage = true;
                }
                // The countdown starts now, so Update quits about 3 s after this message.
                fQuitTime = Time.time;
                isQuit = true;
            }

            if (recvStr.StartsWith(",1"))
            {
                string strInfo = recvStr.Substring(recvStr.IndexOf(":") + 1, recvStr.LastIndexOf(":") - recvStr.IndexOf(":") - 1);
                strTitle = "授权提示";
                strMessage = strInfo;
                if (strInfo != "")
                {
                    isShowMessage = true;
                }
                isDestroyDog = true;
                // Zero makes Update start the countdown on its next frame.
                fQuitTime = 0;
                isQuit = true;
            }
        }
    }

    /// <summary>
    /// 退出连接，释放资源
    /// </summary>
    void SocketQuit()
    {
        if (connectThread != null)
        {
            // Stops the receive thread before closing the socket; bSocketConnected keeps its
            // value.
            connectThread.Interrupt();
            connectThread.Abort();
        }
        if (clientSocket != null)
        {
            clientSocket.Close();
            clientSocket = null;
        }
        iState = 0;
    }

    void Awake()
    {
    }

    void Start()
    {
    }

    void TextBytes(byte[] _data, int _len, byte[] _pw, int _pwLen)
    {
        int i = 0, j = 0, k = 0;
        byte b;
        // Swaps the first and third byte of each full 3-byte group, then XORs every byte with the
        // repeating key; with _len 7 and a 3-byte key, groups start at 0 and 3, byte 6 is not
        // swapped, and key bytes 0,1,2,0,1,2,0 are used.
        for (i = 0; i < _len - 2; i += 3)
        {
            b = _data[i];
            _data[i] = _data[i + 2];
            _data[i + 2] = b;
        }
        for (j = 0, k = 0; k < _len; ++k)
        {
            if (j >= _pwLen)
            {
                j = 0;
            }
            _data[k] ^= _pw[j++];
        }
    }

    public static string TridesDecEncrypt(byte[] data, string key, Encoding encoding)
    {

        TripleDESCryptoServiceProvider TripsDES = new TripleDESCryptoServiceProvider();
        // Key bytes come from Encoding.Default, and TripleDES accepts only 16- or 24-byte keys.
        TripsDES.Key = Encoding.Default.GetBytes(key);
        TripsDES.Padding = PaddingMode.PKCS7;
        TripsDES.Mode = CipherMode.ECB;
        byte[] result = TripsDES.CreateDecryptor().TransformFinalBlock(data, 0, data.Length);
        return encoding.GetString(result);
    }


    void Update()
    {
        string request = "";
        string command;
        byte[] data;
        byte[] newData;

        // Not connected 5 s after InitSocket while a socket exists: the attempt is abandoned.
        if (!bSocketConnected && Time.realtimeSinceStartup - fTimeInitSocket > 5 && clientSocket != null)
        {
            SocketQuit();
        }

        if (bSocketConnected && iState == 1 && Time.realtimeSinceStartup - fTimeInitSocket > 1)
        {
            iState = 2;
            command = "GetAuthorizationInfo";
            // iState becomes 2 whether or not the greeting matches, so the request is attempted
            // only once per connection.
            if (recvStr == "SERVER_READY")
            {
                // The request joins fixed literal separators with the device identifier, the
                // command, Lab3D.strEncryptType and Lab3D.strUserInfo.
                request = request + "1a2b3c4d5e6f7g8h" + SystemInfo.deviceUniqueIdentifier + "MAC1l2i3a4n5g6o789";
                request = request + "0000000000000000" + command + "0000000000000000";
                request = request + "0000000000000000" + Lab3D.strEncryptType + "MAC1l2i3a4n5g6o789";
                request = request + "fefdfededfdfabba" + Lab3D.strUserInfo;

                data = Encoding.UTF8.GetBytes(request);
                newData = new byte[data.Length + 1];
                newData[0] = 0;
                Buffer.BlockCopy(data, 0, newData, 1, data.Length);
                clientSocket.Send(newData);
            }
        }
        else if (iState == 2 && Time.realtimeSinceStartup - fTimeInitSocket > 9)
        {
            // In stage 2, once 9 s have passed since InitSocket, the socket is closed.
            clientSocket.Close();
        }

        if (isShowMessage)
        {
            isShowMessage = false;
            // The box is opened here on the main thread, not by the receive thread that filled in
            // the texts.
            Lab3D.ShowMessageBox(strTitle, strMessage, 0, null);
        }

        if (isQuit)
        {
            if (fQuitTime == 0)
            {
                fQuitTime = Time.time;
            }
            else if (Time.time - fQuitTime > 3)
            {
                Application.Quit();
            }
        }
    }

    void OnApplicationQuit()
    {
        // Stops the thread and closes the socket when the application exits.
        SocketQuit();
    }
}
