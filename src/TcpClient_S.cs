/*
 * A MonoBehaviour that opens a TCP connection on a background thread, reads messages, unscrambles
 * them with the password in strPW, and sets unlock flags on Lab3D. InitSocket builds the endpoint
 * and starts the thread. The thread connects through SocketConnet and then loops over Receive. A
 * message passes only if it contains "OK,dear" and its text after the last colon matches a sine of
 * the current time; otherwise the flags are cleared. iState, bSocketConnected and the flags are
 * written by the worker thread and read by other code without locking.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;

public class TcpClient_S : MonoBehaviour
{
    public delegate void Fun();
    private Socket clientSocket;
    private IPAddress ip;
    private IPEndPoint ipEnd;
    private string recvStr;
    private string sendStr;
    private byte[] recvData = new byte[1024];
    private byte[] sendData = new byte[1024];
    public string strPW;
    private int recvLen = 0;
    private Thread connectThread;
    public string strIP = "203.0.113.10";
    public string strPort = "6666";
    public float fTimeInitSocket = 0;
    public float fTimeSocketConneted = 0;
    public bool bSocketConnected = false;
    public int iState = 0;//0,start;1,connected;3,unlocked;4,refused
    private float fSource;
    private bool isModuleOpened;
    private bool isCloseQJX;

    public event Fun evt_CreateDialog;

    /// <summary>
    /// Parsing strIP and strPort happens here on the calling thread, so a malformed value throws
    /// before any thread starts; the connect itself blocks only the worker thread.
    /// </summary>
    public void InitSocket()//initial the connection
    {
        Lab3D.strDebug = "here1";
        fTimeInitSocket = Time.realtimeSinceStartup;
        ip = IPAddress.Parse(strIP);
        ipEnd = new IPEndPoint(ip, int.Parse(strPort));
        //定义线程并执行
        connectThread = new Thread(new ThreadStart(SocketReceive));
        //启动线程
        connectThread.Start();
    }

    /// <summary>
    /// Closes any earlier socket and connects again. The first message after a connect is stored as
    /// plain text and is never unscrambled or checked.
    /// </summary>
    private void SocketConnet()//init socket
    {
        if (clientSocket != null)
            clientSocket.Close();
        //定义socket类型
        clientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        clientSocket.Connect(ipEnd);
        recvLen = clientSocket.Receive(recvData);
        recvStr = Encoding.UTF8.GetString(recvData,0,recvLen);
        bSocketConnected = true;
        iState = 1;
    }

    /// <summary>
    /// Sends one zero byte followed by the UTF-8 bytes of the trimmed string; for example "ab" is
    /// sent as {0, 0x61, 0x62}.
    /// </summary>
    private void SocketSend(string sendStr)
    {
        byte[] b = Encoding.UTF8.GetBytes(sendStr.Trim());
        byte[] _data= new byte[b.Length+1];
        _data[0] = 0;
        System.Buffer.BlockCopy(b, 0, _data, 1, b.Length);
        clientSocket.Send(_data);
    }

    private void SocketReceive()
    {
        byte[] bPassword;
        float fTemp, fTime;
        string strTemp,strT;
        System.DateTime dt;
        SocketConnet();
        while (true)
        {
            recvData = new byte[1024];
            recvLen = clientSocket.Receive(recvData);
            // A zero-byte read means the peer closed the connection, so the loop reconnects
            // instead of checking the message.
            if (recvLen == 0)
            {
                SocketConnet();
                continue;
            }

            // strPW is read again for every message, so a change to it affects the next message.
            bPassword = Encoding.UTF8.GetBytes(strPW);
            BytesUNLock(recvData, recvLen, bPassword, bPassword.Length);
            recvStr = Encoding.UTF8.GetString(recvData, 0, recvLen);

            if (recvStr.Contains("OK,dear"))
            {
                iState = 3;
                Lab3D.isUnlocked = true;
            }
            else
            {
                iState = 4;
                Lab3D.strDebug = "here1";
                isModuleOpened = false;
                Lab3D.isUnlocked = false;
                isCloseQJX = true;
                continue;
            }

            // Takes the text after the last colon, or the whole string when there is no colon; for
            // example "OK,dear:0.5" gives "0.5".
            strTemp = recvStr.Substring(recvStr.LastIndexOf(":") + 1, recvStr.Length - recvStr.LastIndexOf(":") - 1);
            fTemp = 0;
            dt = System.DateTime.Now;
            strT = dt.ToString("ss");
            strT = strT.Substring(7, 2);
            fTime = 0;
            if (!float.TryParse(strT, out fTime) || !float.TryParse(strTemp, out fTemp))
            {
                Lab3D.strDebug = "here2";
                isModuleOpened = false;
                Lab3D.isUnlocked = false;
                isCloseQJX = true;
                continue;
            }

            // The value passes if it lies within 0.00001 of sin(seconds / 38 * fSource); for
            // example 19 seconds with fSource 2 gives sin(1) ≈ 0.841471.
            if (Mathf.Abs(fTemp - Mathf.Sin(fTime / 38f * fSource)) < 0.00001)
            {
                isModuleOpened = true;
                Lab3D.isNetPassed = true;
            }
            else
            {
                // The value -10002 only changes the debug text; the flags are cleared either way.
                if (fTemp == -10002f)
                    Lab3D.strDebug = "here3";
                else
                    Lab3D.strDebug = "here1";
                isModuleOpened = false;
                Lab3D.isUnlocked = false;
                isCloseQJX = true;
            }
        }
    }

    //断开连接
    private void SocketQuit()
    {
        // Stops the worker thread before closing the socket, and resets iState to 0.
        if (connectThread != null)
        {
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

    /// <summary>
    /// XORs each byte with the password, which repeats from its start, then rotates each full group
    /// of three bytes left ([a,b,c] becomes [b,c,a]). With _len 5, only bytes 0 to 2 are rotated.
    /// </summary>
    public static void BytesLock(byte[] _data, int _len, byte[] _pw, int _pwLen)
    {
        int i=0;int j = 0;
        for (i = 0; i < _len; i++)
        {
            _data[i] ^= _pw[j++];
            if (j >= _pwLen)
                j = 0;
        }

        i =0;
        while (i < _len-2)
        {
            byte b = _data[i];
            _data[i] = _data[i + 1];
            _data[i + 1] = _data[i + 2];
            _data[i + 2] = b;
            i += 3;
        }
    }

    /// <summary>
    /// Undoes BytesLock in reverse order: it first rotates each full group of three bytes right,
    /// then applies the same repeating XOR.
    /// </summary>
    public static void BytesUNLock(byte[] _data, int _len, byte[] _pw, int _pwLen)
    {
        int j=0;
        int i=0;
        while (i < _len-2)
        {
            byte b = _data[i];
            _data[i] = _data[i + 2];
            _data[i + 2] = _data[i + 1];
            _data[i + 1] = b;
            i += 3;
        }

        for (i = 0; i < _len; i++)
        {
            _data[i] ^=_pw[j++];
            if (j >= _pwLen)
                j = 0;
        }
    }

    #region Unity
    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// SocketQuit runs on both quit and destroy, so it may run twice.
    /// </summary>
    void OnApplicationQuit()
    {
        SocketQuit();
    }

    void OnDestroy()
    {
        SocketQuit();
    }
    #endregion
}
