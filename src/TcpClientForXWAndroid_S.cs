/*
 * Runs a background TCP client that connects to the server at strIP and strPort. It reads replies
 * in an endless loop, undoes a byte scrambling keyed by strPW, and checks each reply to set shared
 * unlock flags on Lab3D. InitSocket parses the endpoint and starts a thread that first calls
 * SocketConnet and then blocks on Receive. Fields such as iState, recvStr and the Lab3D flags are
 * therefore written from that thread. Start builds a settings panel from a resource and hands it
 * this GameObject, and OnApplicationQuit stops the thread and socket through SocketQuit.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Net.Sockets;
using System.Net;
using System.Threading;
using System;

public class TcpClientForXWAndroid_S : MonoBehaviour 
{
    #region private members             
    /// <summary>             
    /// 客户端Socket对象
    /// </summary> 
    private Socket clientSocket;
    /// <summary>    
    /// 远程IP对象    
    /// </summary>    
    private IPAddress ip;
    /// <summary>    
    /// 远程主机端信息    
    /// </summary>   
    private IPEndPoint ipEnd;
    /// <summary>    
    /// 用于服务端返回的最新消息  
    /// </summary>       
    private string recvStr;
    /// <summary>    
    /// 用于向服务端发送的最新消息
    /// </summary>
    private string sendStr;
    /// <summary>    
    /// 用于接收指示    
    /// </summary>
    private byte[] recvData = new byte[1024];
    /// <summary>    
    /// 用于发送的指示    
    /// </summary>
    private byte[] sendData;
    /// <summary>
    /// Key text for unscrambling replies; its UTF-8 bytes are the XOR key, so an empty key makes
    /// the first XOR index out of range.
    /// </summary>
    public string strPW;
    /// <summary>
    /// Byte count from the last Receive; only that many bytes of recvData are decoded.
    /// </summary>
    private int recvLen;

    private Thread connectThread;

    #endregion

    #region public members

    /// <summary>      
    /// 服务器端充当Server的IP    
    /// </summary>    
    public string strIP;
    /// <summary>
    /// Parsed with int.Parse in InitSocket, so non-numeric text throws there before any thread
    /// starts.
    /// </summary>
    public string strPort;
    //call how time
    public float fTimeInitSocket;
    public float fTimeSocketConneted;
    /// <summary>
    /// Set true only after the connect and the first Receive both return.
    /// </summary>
    public bool bSocketConnected;
    /// <summary>
    /// In this class SocketConnet sets 1, a passing reply 3, a reply without the first marker 4,
    /// and SocketQuit 0.
    /// </summary>
    public int iState;//state 0 disconnected, 1 connecting, 2 connected, 3 worked, 4 faile
    /// <summary>
    /// Scales the hour figure inside the sine check in SocketReceive.
    /// </summary>
    private float fSource;
    private bool isModuleOpened;
    private bool isCloseQJX;
    private bool isLoadingMessage;
    /// <summary>    
    /// 链接服务端
    /// </summary>   
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void InitSocket()
    {
        // Puts a sentinel debug text that SocketConnet compares against, so its progress message
        // only replaces the text if nothing changed it meanwhile.
        Lab3D.strDebug = "七激惩一月骠尕全料我LK陋僢较噘JBP噸日计誻戟曨";
        fTimeInitSocket = Time.time;
        //define the remote information
        ip = IPAddress.Parse(strIP);
        // An invalid IP or port throws here on the calling thread, and no connection thread is
        // then started.
        ipEnd = new IPEndPoint(ip, int.Parse(strPort));

        //起线程来连接服务器    
        connectThread = new Thread(new ThreadStart(SocketReceive));
        // Connect and Receive block, so they run on this thread instead of Unity's main thread.
        connectThread.Start();
    }

    /// <summary>          /// 用于连接远程服务端          /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void SocketConnet()
    {
        // An earlier socket is closed before replacement so repeated connects don't leave the old
        // connection open.
        if (clientSocket != null)
        {
            clientSocket.Close();
        }
        //define the socket object
        clientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        //connect to remote host
        clientSocket.Connect(ipEnd);

        // Blocks until the server sends a first message; this greeting is decoded without
        // unscrambling, and the loop later overwrites it.
        recvLen = clientSocket.Receive(recvData);
        recvStr = System.Text.Encoding.UTF8.GetString(recvData, 0, recvLen);

        bSocketConnected = true;
        iState = 1;//连接中...

        if (Lab3D.strDebug == "七激惩一月骠尕全料我LK陋僢较噘JBP噸日计誻戟曨")
        {
            Lab3D.strDebug = "连接成功 step 1";
        }
    }

    #region send msg           
    /// <summary>        
    /// 向服务端发送字符信息        
    /// </summary>   
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void SocketSend(string sendStr)
    {
        // Sends trimmed UTF-8 text behind one leading zero byte, unscrambled. For example "ab"
        // becomes the 3 bytes {0,'a','b'}, and an empty string still sends one byte.
        sendStr = sendStr.Trim();
        byte[] data = System.Text.Encoding.UTF8.GetBytes(sendStr);
        byte[] packet = new byte[data.Length + 1];
        //1.send data          
        //2.alert for at least one byte          
        packet[0] = 0;
        Buffer.BlockCopy(data, 0, packet, 1, data.Length);
        // Needs a connected clientSocket, which exists only after SocketConnet has run.
        clientSocket.Send(packet);
    }
    #endregion

    #region Receive           
    /// <summary>   
    /// 服务端接收字符信息  
    /// </summary> 
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void SocketReceive()
    {
        byte[] pw;
        string str, strValue;
        float fValue, fHours;
        DateTime now;

        SocketConnet();
        // The loop has no exit; it ends only when the thread is stopped or a socket call throws.
        while (true)
        {
            // A fresh buffer each pass keeps bytes from an earlier, longer reply out of the data.
            recvData = new byte[1024];
            recvLen = clientSocket.Receive(recvData);
            if (recvLen == 0) continue;

            pw = new byte[1024];
            // The key is rebuilt each pass, so a change to strPW takes effect on the next reply.
            pw = System.Text.Encoding.UTF8.GetBytes(strPW);

            //BytesLock
            BytesUNLock(recvData, recvLen, pw, pw.Length);
            recvStr = System.Text.Encoding.UTF8.GetString(recvData, 0, recvLen);

            // A reply without this marker sets state 4, clears the unlock flags and asks for the
            // module to close.
            if (!recvStr.Contains("秙秦FIM秇秆秸犊捕库呕射呿"))
            {
                iState = 4;
                Lab3D.strDebug = "";
                isModuleOpened = false;
                Lab3D.isUnlocked = false;
                isCloseQJX = true;
                continue;
            }

            iState = 3;
            Lab3D.isUnlocked = true;
            // The text after the last separator match is the value that must parse as a float
            // below.
            strValue = recvStr.Substring(recvStr.LastIndexOf("") + 1, recvStr.Length - recvStr.LastIndexOf("") - 1);
            fValue = 0f;

            now = DateTime.Now;
            // Two characters at offset 8 of the formatted local time serve as the hour figure; a
            // formatted string shorter than 10 characters makes Substring throw.
            str = now.ToString("猵盶構呹復問呌讻?").Substring(8, 2);

            fHours = 0;
            // If either figure fails to parse, the reply is treated as failed.
            if (!float.TryParse(str, out fHours) || !float.TryParse(strValue, out fValue))
            {
                Lab3D.strDebug = "";
                isModuleOpened = false;
                Lab3D.isUnlocked = false;
                isCloseQJX = true;
                continue;
            }

            // A reply passes when its value matches sin(fHours / 38 * fSource) within 0.00001.
            // With fHours 19 and fSource 2 that is sin(1) ≈ 0.8414710, so "0.84147" passes.
            if (Mathf.Abs(fValue - Mathf.Sin(fHours / 38f * fSource)) < 0.00001)
            {
                // isUnlocked stays true from above; this second marker decides whether the module
                // opens and isNetPassed is set.
                if (recvStr.Contains("秙秜I_T秆秷秠秣众秚秚秓秊秉"))
                {
                    isModuleOpened = true;
                    Lab3D.isNetPassed = true;
                    Lab3D.strDebug = "";
                }
                else
                {
                    isModuleOpened = false;
                    Lab3D.isUnlocked = false;
                    isCloseQJX = true;
                    Lab3D.strDebug = "";
                }
            }
            else
            {
                Lab3D.strDebug = "";
                isModuleOpened = false;
                Lab3D.isUnlocked = false;
                isCloseQJX = true;
            }
        }
    }
    #endregion

    /// <summary>         
    /// 连接关闭         
    /// </summary>      
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void SocketQuit()
    {
        // Stops the worker before closing the socket, then resets iState to 0.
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
    #endregion

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void Awake()
    {
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void Start()
    {
        GameObject canvasAPP;

        if (Lab3D.strLoadingMessage == "")
        {
            isLoadingMessage = false;
            canvasAPP = GameObject.Find("");
            // Skips creation if a child with this name already exists; the name set below is what
            // this check finds, so no duplicate panel is made.
            if (Lab3D.GetChildGameObjectByName(canvasAPP, "噐嗑嗔喴昅哆喱嘍") == null)
            {
                //load prefab
                GameObject gmeGMESetting = Instantiate(Resources.Load("嗀嘙喓喻嗉哑咃嘗" + "嘏喘嘙喐唀喕唀喕喈唀嗋嗊呵昙嗉哑" + "唀咂哔嗘嗂嗃哚哃嘉嘈呵嘑嘎嗊嗊咘咄哐哓咈嗖唀咂哕嗉哑嗀嘙喓喻咖嗊哖哐哏哎咏呿咜呑昂哊啄噐咂哅哆哕昆呏咜咜咋呅啖喠嘂噐嗆嗋哆哇呾啄噐咑嗋哋嘡噐岕噐咋嗊哓咅咅嘤咰哙呹啖啳噐嗀嘙喓喻咖嗊哖哐哏哎咏呿咜呑昂哊啄噐咂哅哆哕昆哌呀咠哔嘪啖喠喗噐啳噐嗀嘙喓喻咖嗊哖哐哏哎咏呿咜呑昂哊啄噐咑哙哆哂哎咜咂啖啳噐喙喔嘨嗇嘖喖嘑嘑嗆嘈唁唁嗙喖嗘嗕嗗啫啒噐嗀嘙喓喻咖嗊哖哐哏哎咏呿咜呑昂哊啄噐啳啳唀啳啳啳啳啳啳啳啳咵呅哑咅唀㔲啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳噌啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳唄啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳圐啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳嘏咠呉咝呀唀唀唀\"啖唀唀伄咝唀哐唂唀唑唀嘏唀唀唀唀咠呉咝呀唀唀唀\"啖唀唀伄咝唀哐唂唀唑唀嘏唀唀嘏唀唀唀嘏唀唀唀嘏嘏嘏嘏嘏嘏唀唀啖啖啖啖啖唀唀唀唀唀唀唀唀唀唀\"啖\"啖啖啖啖啖啖啖啖啖啖啖啖啖啖唀啳圐啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳圐啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳嘏咠呉咝呀唀唀唀\"啖唀唀伄咝唀哐唂唀唑唀嘏唀唀唀唀咠呉咝呀唀唀唀\"啖唀唀伄咝唀哐唂唀唑唀嘏唀唀嘏唀唀唀嘏唀唀唀嘏嘏嘏嘏嘏嘏唀唀啖啖啖啖啖唀唀唀唀唀唀唀唀唀唀\"啖\"啖啖啖啖啖啖啖啖啖啖啖啖啖啖唀啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳圐啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳噌啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳唀" +
                    "咖啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳圐啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳圐Ȁ圐啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳圐啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳啳圐\"困\"圐"), new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;

                //parent on canvas
                gmeGMESetting.transform.SetParent(canvasAPP.transform);
                gmeGMESetting.name = "噐嗑嗔喴昅哆喱嘍";
                //defind scale

                gmeGMESetting.transform.localScale = new Vector3(Lab3D.PanelFormScaleBase / Lab3D.PanelFormScale, Lab3D.PanelFormScaleBase / Lab3D.PanelFormScale, Lab3D.PanelFormScaleBase / Lab3D.PanelFormScale);
                // Moves the panel left by half the canvas width, e.g. -960 for a 1920-wide canvas.
                gmeGMESetting.GetComponent<RectTransform>().anchoredPosition = new Vector2(-canvasAPP.GetComponent<RectTransform>().rect.width / 2f, 0);
                // Gives the settings component a reference back to this client's GameObject.
                gmeGMESetting.GetComponent<_IP_Port_Setting_S>().gmeTcpClient = this.gameObject;

                Lab3D.GetChildGameObjectByName(gmeGMESetting, "噐喙噓噔嗇嚅").GetComponent<Text>().text = "嗏嘙噐嗀嘙喓喻嗉哑圐呛哘哎哌咝哎哘哱嗎責嗃嘙嘍";
                Lab3D.isMouseCtrlButton = true;
            }
        }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void Update()
    {
        if (isLoadingMessage) return;
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void OnApplicationQuit()
    {
        SocketQuit();
    }

    #region
    /// <summary>
    /// XORs each byte with the key, cycling through it, then rotates each full triple left. (a,b,c)
    /// becomes (b,c,a), and BytesUNLock reverses both steps.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static void BytesLock(
        byte[] _data,
        int _len,
        byte[] _pw,
        int _pwLen)
    {
        byte hold;
        int j = 0;
        for (int i = 0; i < _len; i++)
        {
            // Wraps the key index, e.g. a 3-byte key over 7 bytes uses key positions
            // 0,1,2,0,1,2,0.
            if (j >= _pwLen) j = 0;
            _data[i] ^= _pw[j++];
        }

        // Only whole triples are rotated; with _len 5 only bytes 0-2 move, and bytes 3 and 4 are
        // just XORed.
        for (int i = 0; i < _len - 2; i += 3)
        {
            hold = _data[i];
            _data[i] = _data[i + 1];
            _data[i + 1] = _data[i + 2];
            _data[i + 2] = hold;
        }
    }

    /// <summary>
    /// Undoes BytesLock in reverse order: it first rotates each triple right, (b,c,a) back to
    /// (a,b,c), and then XORs. That order puts each byte back at the index its key byte was applied
    /// to.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static void BytesUNLock(
        byte[] _data,
        int _len,
        byte[] _pw,
        int _pwLen)
    {
        byte hold;
        for (int i = 0; i < _len - 2; i += 3)
        {
            hold = _data[i];
            _data[i] = _data[i + 2];
            _data[i + 2] = _data[i + 1];
            _data[i + 1] = hold;
        }

        int j = 0;
        for (int i = 0; i < _len; i++)
        {
            if (j >= _pwLen) j = 0;
            _data[i] ^= _pw[j++];
        }
    }
    #endregion
}
