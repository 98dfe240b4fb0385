/*
 * Activates a license by talking to a server over TCP on a background thread, while Unity's Update
 * loop drives a small state machine through iState. InitSocket records a start time and starts the
 * thread, which connects, reads a greeting and sets state 1. Update sees state 1, builds a request
 * of AES-encrypted user fields behind a header carrying a fresh GUID, scrambles it with a random
 * numeric password and sends it, moving to state 2. The thread gathers reply bytes, unscrambles
 * them with that password, parses framed replies and sets isUnLocked or state 4 with a message.
 * Update then shows the result and deactivates the object; on success CreatSNFile has already
 * written an encrypted, scrambled record under the application-data folder.
 */
using System;
using System.Linq;
using System.IO;
using System.Security.Cryptography;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Text;

using UnityEngine;
using UnityEngine.UI;

public class _SN_TCPClient_S : MonoBehaviour
{
    /// <summary>
    /// When true, InitSocket and the timeout, reject, connect and unlock branches of Update leave
    /// the UI alone; the waiting branch for state 2 still writes textNotes.
    /// </summary>
    public bool isInBackground;

    private Socket clientSocket; //客户端Socket
    private IPAddress ip;
    private IPEndPoint ipEnd;
    private string recvStr; //接收的字符串
    private string sendStr; //发送的字符串
    private byte[] recvData = new byte[4096]; //接收的数据，必须为字节
    private byte[] sendData = new byte[4096]; //发送的数据，必须为字节

    /// <summary>
    /// Eight-digit password made in Update for each request; SocketReceive reads it every time it
    /// unscrambles the gathered reply bytes.
    /// </summary>
    private string strPW;
    private int recvLen;
    private Thread connectThread; //连接线程
    public string strIP;
    public string strPort;

    /// <summary>
    /// Set in InitSocket; Update gives up if no connection exists 5 seconds later.
    /// </summary>
    public float fTimeInitSocket;
    /// <summary>
    /// Grows by frame time while in state 2; after 3 seconds the waiting text changes.
    /// </summary>
    public float fTimeSocketConneted;
    public bool bSocketConnected;
    public int iState; // 0-未连接，1-已连接，2-请求已发送，3-已解锁，4-被拒绝
    public Text textNotes;

    private float fSource;
    private bool isModuleOpened;
    /// <summary>
    /// When set, the next Update hides a panel on CameraMain_S and clears the flag.
    /// </summary>
    private bool isCloseQJX;
    /// <summary>
    /// Set by the receive thread on a success reply; Update moves from state 2 to 3 when it sees
    /// it.
    /// </summary>
    private bool isUnLocked;
    /// <summary>
    /// Rejection text chosen by the receive thread and shown by Update in state 4.
    /// </summary>
    private string strTextTiShi;

    /// <summary>
    /// Holds every chunk of the current reply until one ends with &lt;EOF&gt;; iLength counts its
    /// bytes, and recvData_tmp is the copy that gets unscrambled so these stay untouched.
    /// </summary>
    private byte[] recvData_all = new byte[4096];
    private byte[] recvData_tmp = new byte[4096];
    private int iLength;

    public void InitSocket()
    {
        if (!isInBackground)
        {
            textNotes.text = _SN_User_Setting_S.textCN;
        }

        // Starts the 5-second connection timeout checked in Update.
        fTimeInitSocket = Time.realtimeSinceStartup;
        ip = IPAddress.Parse(strIP); //解析IP
        ipEnd = new IPEndPoint(ip, int.Parse(strPort)); //服务器IP 端口
        // The thread connects before reading, so the blocking Connect and Receive never stall the
        // frame loop.
        connectThread = new Thread(new ThreadStart(SocketReceive)); //创建线程
        connectThread.Start();
    }

    void SocketConnet()
    {
        // Closing any earlier socket lets SocketReceive call this again to reconnect after the
        // server closes the stream.
        if (clientSocket != null)
            clientSocket.Close();

        clientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp); //创建一个SOCKET对象

        clientSocket.Connect(ipEnd); //同步连接服务器
        // The first read after connecting is a greeting; it is only logged, then state 1 tells
        // Update to send the request.
        recvLen = clientSocket.Receive(recvData); //获取接收数据的长度
        recvStr = Encoding.UTF8.GetString(recvData, 0, recvLen);
        Debug.Log(recvStr);
        bSocketConnected = true;
        iState = 1;
        recvStr = "";
    }

    private void SocketSend(string sendStr)
    {
        // Frames the trimmed UTF-8 text behind one zero byte, the same prefix Update uses: "ab"
        // goes out as 00 61 62.
        string str = sendStr.Trim();
        byte[] data = Encoding.UTF8.GetBytes(str);
        byte[] buff = new byte[data.Length + 1];
        buff[0] = 0;
        Buffer.BlockCopy(data, 0, buff, 1, data.Length);
        clientSocket.Send(buff);
    }

    void CreatSNFile(string strAnswer, string strGuid)
    {
        string str2;
        string strData;
        string strType;
        int days;
        int seconds;

        // 序列号类型
        if (int.Parse(strAnswer.Substring(strAnswer.LastIndexOf("_") + 1, strAnswer.Length - strAnswer.LastIndexOf("_") - 1)) % 2 == 0)
            Lab3D.intUserSnType = 6;
        else
            Lab3D.intUserSnType = 3;

        // 序列号
        str2 = strAnswer.Substring(strAnswer.IndexOf("_") + 1, strAnswer.Length - strAnswer.IndexOf("_") - 1); // 加密序列号
        // str2 is everything after the first underscore and str1 the part after the last; for
        // "SerNum_ABC_30" they are "ABC_30" and "30". That last segment also chose intUserSnType
        // above: 30 is even, so 6.
        string str1 = str2.Substring(str2.LastIndexOf("_") + 1, str2.Length - str2.LastIndexOf("_") - 1); // 使用天数
        // The key is the GUID reversed character by character; 32 ASCII characters give a 32-byte
        // key.
        str2 = AESEncrypt(str2, new string(strGuid.ToArray().ToArray().Reverse().ToArray()), "32147896541203256987412036985236"); // Source方式加密序列号
        strType = "";
        days = int.Parse(str1); // 到期天数
        strType = "S";

        TimeSpan ts = (System.DateTime.Now - new System.DateTime(2016, 3, 8, 8, 0, 0));
        // Whole seconds since a fixed reference moment; Convert.ToInt32 rounds and throws
        // OverflowException outside the Int32 range.
        seconds = System.Convert.ToInt32(ts.TotalSeconds); // 加入日期

        // 数据
        strData = (str2.Length * 3).ToString() + "_" + str2 + "_" + seconds.ToString() + "_" + Lab3D.strUserSn + "_" + System.DateTime.Now.AddDays(days).ToString("yyyy-MM-dd") + "_" + strType + "_" + Lab3D.strDeviceID;
        // Fields joined by underscores: three times the encrypted serial's length, the encrypted
        // serial, the seconds, the user serial, today plus days as yyyy-MM-dd, the type and the
        // device ID.
        strData = AESEncrypt(strData, strGuid, "32147896541203256987412036985236");
        // The GUID used as key is appended in clear after the ciphertext.
        strData += strGuid;

        // 加密
        byte[] file = new byte[4096];
        // GetBytes replaces the 4096-byte array, so the array is exactly as long as the record.
        file = System.Text.Encoding.UTF8.GetBytes(strData);
        byte[] strGuidByte = new byte[4096];
        strGuidByte = System.Text.Encoding.UTF8.GetBytes(Lab3D.strDeviceID);
        // Scrambled with the device ID bytes as password; BytesUNLock with the same ID reverses
        // it.
        BytesLock(file, file.Length, strGuidByte, strGuidByte.Length);

        //创建用户文件
        FileStream fileStream = null;
        BinaryWriter fileWriter = null;
        try
        {
            fileStream = new FileStream(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\Lab3Data_SNData.rainy", FileMode.OpenOrCreate);
            fileWriter = new BinaryWriter(fileStream);
            // BinaryWriter.Write(string) writes a length prefix followed by the string's UTF-8
            // bytes.
            string str = new string(Encoding.ASCII.GetChars(file));
            fileWriter.Write(str);
            fileWriter.Flush();
        }
        catch (Exception)
        {
            // Failures are only logged; the caller still sets isUnLocked afterwards.
            Debug.Log("保存用户文件错误");
        }
        finally
        {
            if (fileWriter != null) fileWriter.Close();
            if (fileStream != null) fileStream.Close();
        }
    }

    void SocketReceive() //Socket接收数据的函数
    {
        byte[] pwBytes;
        int i, j;
        string guid = "";
        string str;

        SocketConnet(); //连接服务器

        while (true)
        {
            recvData = new byte[4096]; //必须清空，否则数据会被覆盖
            recvLen = clientSocket.Receive(recvData); //获取接收数据的长度

            // A zero-length read means the server closed the stream; SocketConnet reconnects and
            // sets iState back to 1, so Update sends the request again.
            if (recvLen == 0)
            {
                SocketConnet(); //重新连接服务器
                continue;
            }

            // If this chunk would overflow the 4096-byte store, what has gathered is dropped and
            // the chunk starts a new message.
            if (iLength + recvLen > recvData_all.Length)
            {
                iLength = 0;
                recvStr = "";
            }

            for (j = 0; j < recvLen; j++)
            {
                recvData_all[j + iLength] = recvData[j];
            }
            iLength += recvLen;

            // The whole message is unscrambled again from a fresh copy each pass, since the
            // password position and the 3-byte groups count from the message start and a later
            // chunk cannot be unscrambled alone.
            pwBytes = Encoding.UTF8.GetBytes(strPW);
            for (i = 0; i < iLength; i++)
            {
                recvData_tmp[i] = recvData_all[i];
            }
            BytesUNLock(recvData_tmp, iLength, pwBytes, pwBytes.Length);
            recvStr = Encoding.UTF8.GetString(recvData_tmp, 0, iLength);

            if (recvStr.StartsWith("iMsgHead_") && recvStr.EndsWith("<EOF>"))
            {
                // Takes the 32 characters from offset 6 as the AES key.
                guid = recvStr.Substring(6, 32);
                // Length is total minus 43, so the slice runs from offset 39 to four characters
                // before the end: a 100-character reply gives characters 39 through 95. AESDecrypt
                // throws if this is not Base64.
                str = recvStr.Substring(39, recvStr.Length - 36 - 3 - 4);
                str = AESDecrypt(str, guid, "32147896541203256987412036985236");

                // Each of the four success prefixes writes the license file and flags the unlock;
                // Update finishes on its next frame.
                if (str.StartsWith("SerNum"))
                {
                    CreatSNFile(str, guid);
                    isUnLocked = true;
                }
                else if (str.StartsWith("iWSN"))
                {
                    CreatSNFile(str, guid);
                    isUnLocked = true;
                }
                else if (str.StartsWith("iOpened"))
                {
                    CreatSNFile(str, guid);
                    isUnLocked = true;
                }
                else if (str.StartsWith("iGUID"))
                {
                    CreatSNFile(str, guid);
                    isUnLocked = true;
                }
                else if (str.StartsWith("iLock"))
                {
                    // Every rejection branch sets state 4 with a message; Update shows it, closes
                    // the socket and hides the object.
                    isUnLocked = false;
                    iState = 4;
                    strTextTiShi = _SN_User_Setting_S.textJH;
                }
                else if (str.StartsWith("iNotActivated"))
                {
                    isUnLocked = false;
                    iState = 4;
                    strTextTiShi = "未激活";
                }
                else if (str.StartsWith("iTerminated"))
                {
                    isUnLocked = false;
                    iState = 4;
                    strTextTiShi = "已终止";
                }
                else if (str.StartsWith("iOther"))
                {
                    isUnLocked = false;
                    iState = 4;
                    strTextTiShi = _SN_User_Setting_S.textYD;
                }
                else if (str.StartsWith("iCDayLimit"))
                {
                    isUnLocked = false;
                    iState = 4;
                    strTextTiShi = "超出使用天数限制";
                }
                else if (str.StartsWith("iLED_"))
                {
                    isUnLocked = false;
                    iState = 4;
                    strTextTiShi = _SN_User_Setting_S.textLS;
                }
                else
                {
                    // An unknown reply also rejects, but leaves strTextTiShi as it was.
                    isUnLocked = false;
                    iState = 4;
                }
            }

            // Any reply ending in <EOF>, framed or not, clears the store; otherwise the bytes wait
            // for the next chunk.
            if (recvStr.EndsWith("<EOF>"))
            {
                iLength = 0;
                recvStr = "";
            }
        }
    }

    private void SocketQuit()
    {
        //关闭线程
        if (connectThread != null)
        {
            // Stops the receive thread, which may be blocked in Receive, before its socket is
            // closed.
            connectThread.Interrupt();
            connectThread.Abort();
        }

        //最后关闭服务器

        if (clientSocket != null)
        {
            clientSocket.Close();
            clientSocket = null;
        }


        iState = 0;
    }

    void Awake()
    {
        // Fills in a default server address and port when the inspector leaves them empty.
        if (string.IsNullOrEmpty(strIP)) strIP = "203.0.113.10";
        if (string.IsNullOrEmpty(strPort)) strPort = "8002";
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        byte[] pwBytes;
        byte[] dataBytes;
        byte[] buff;
        byte[] sendBuff;
        string str;
        string strGuid;
        System.DateTime dt;
        Guid guid;

        // 与SERVER连接超时
        if (!bSocketConnected && Time.realtimeSinceStartup - fTimeInitSocket > 5d)
        {
            // Before InitSocket runs, fTimeInitSocket is 0, so this counts from application start.
            if (clientSocket != null)
                SocketQuit();

            if (!isInBackground)
                textNotes.text = _SN_User_Setting_S.textUC;

            base.gameObject.SetActive(false);
        }

        // 等待回应
        if (iState == 2)
        {
            fTimeSocketConneted += Time.deltaTime;
            if (fTimeSocketConneted > 3f)
                textNotes.text = _SN_User_Setting_S.textAJ;
            else
                textNotes.text = _SN_User_Setting_S.textCC;
        }

        // 被拒绝
        if (iState == 4)
        {
            isUnLocked = false;
            if (clientSocket != null)
                SocketQuit();

            if (!isInBackground)
                textNotes.text = strTextTiShi;

            base.gameObject.SetActive(false);
        }

        /////////////////////////
        //// 已连接服务器，构造消息
        if (bSocketConnected && iState == 1)
        {
            if (!isInBackground)
                textNotes.text = _SN_User_Setting_S.textCC;

            // Moving to state 2 at once means the request is sent only once per connection.
            iState = 2;

            byte[] rndBytes = new byte[4];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(rndBytes);
            }
            // The uint modulo 89999999 gives 0 to 89999998, so adding 10000000 yields 10000000 to
            // 99999998: always eight digits, so pwBytes is 8 bytes.
            strPW = (10000000 + (int)(BitConverter.ToUInt32(rndBytes, 0) % 89999999u)).ToString();
            pwBytes = System.Text.Encoding.UTF8.GetBytes(strPW);

            dt = System.DateTime.Now;
            // Seeds Unity's global random generator with the current millisecond (0 to 999), which
            // affects every other use of UnityEngine.Random.
            UnityEngine.Random.seed = dt.Millisecond;
            fSource = UnityEngine.Random.value;

            str = Lab3D.strUserSn + "_" + Lab3D.strDeviceID + "_" + Lab3D.strUserEmail + "_" + Lab3D.strUserName + "_" + Lab3D.strUserUnitName;
            guid = Guid.NewGuid();
            // The default GUID text has 36 characters with hyphens; the first 32 include four
            // hyphens and make a 32-byte key.
            strGuid = guid.ToString().Substring(0, 32); // 随机生成Guid
            str = "iMsgHead_" + "S" + "Lab" + Lab3D.strUserType + "," + "迷你电脑," + strGuid + "_" + AESEncrypt(str, strGuid, "32147896541203256987412036985236");

            dataBytes = System.Text.Encoding.UTF8.GetBytes(str);
            // Only the payload is scrambled; the password goes in clear in front of it.
            BytesLock(dataBytes, dataBytes.Length, pwBytes, pwBytes.Length);
            buff = new byte[pwBytes.Length + dataBytes.Length];
            Buffer.BlockCopy(pwBytes, 0, buff, 0, pwBytes.Length);
            Buffer.BlockCopy(dataBytes, 0, buff, pwBytes.Length, dataBytes.Length);

            // The packet is a zero byte, the eight password digits, then the scrambled payload.
            sendBuff = new byte[buff.Length + 1];
            sendBuff[0] = 0;
            Buffer.BlockCopy(buff, 0, sendBuff, 1, buff.Length);
            clientSocket.Send(sendBuff);
        }

        /////////////////////////////
        //// 已解锁
        if (iState == 2 && isUnLocked)
        {
            // State 3 stops this branch from running again; the settings panel found by name gets
            // the result text.
            iState = 3;
            if (!isInBackground)
            {
                GameObject guiTabPanel = GameObject.Find("Panel");
                guiTabPanel.GetComponent<_SN_User_Setting_S>().textNotes.text = _SN_User_Setting_S.textJC;
                guiTabPanel.GetComponent<_SN_User_Setting_S>().textButtonQuit.text = _SN_User_Setting_S.confirmText;
                guiTabPanel.GetComponent<_SN_User_Setting_S>().buttonJH.gameObject.SetActive(false);
            }

            base.gameObject.SetActive(false);
        }

        // 关闭QJX
        if (isCloseQJX)
        {
            // Cleared first so the panel is hidden only once per request.
            isCloseQJX = false;

            if (GameObject.Find("System").GetComponent<CameraMain_S>().gmePanelQiJianXiang != null)
            {
                GameObject.Find("System").GetComponent<CameraMain_S>().gmePanelQiJianXiang.SetActive(false);
            }
        }
    }



    void OnDestroy()
    {
        // Stops the thread so its blocking Receive does not outlive the component.
        SocketQuit();
    }

    void OnApplicationQuit()
    {
        SocketQuit();
    }

    /// <summary>
    /// XORs each byte with the password, cycling through it, then rotates each full 3-byte group
    /// left by one: A B C becomes B C A. The password must not be empty.
    /// </summary>
    public static void BytesLock(byte[] _data, int _len, byte[] _pw, int _pwLen)
    {
        int i;
        byte b18 = 0;
        int j;

        for (i = 0, j = 0; j < _len; j++)
        {
            if (i >= _pwLen)
                i = 0;
            _data[j] = (byte)(_data[j] ^ _pw[i++]);
        }

        // Groups run only while three bytes remain: for seven bytes, groups start at 0 and 3 and
        // byte 6 stays in place.
        for (j = 0; j < _len - 2; j = (j + 3))
        {
            b18 = _data[j];

            _data[j] = _data[j + 1];
            _data[j + 1] = _data[j + 2];
            _data[j + 2] = b18;
        }
    }

    /// <summary>
    /// Undoes BytesLock in reverse order, rotating each group right (B C A back to A B C) and then
    /// XORing, so the same password and length restore the input.
    /// </summary>
    public static void BytesUNLock(byte[] _data, int _len, byte[] _pw, int _pwLen)
    {
        int i = 0;
        byte b18 = 0;
        int j;

        for (j = 0; j < _len - 2; j = (j + 3))
        {
            b18 = _data[j];

            _data[j] = _data[j + 2];
            _data[j + 2] = _data[j + 1];
            _data[j + 1] = b18;
        }

        for (i = 0, j = 0; j < _len; j++)
        {
            if (i >= _pwLen)
                i = 0;
            _data[j] = (byte)(_data[j] ^ _pw[i++]);
        }
    }

    //DES加密
    public static string DESEncrypt(string sourceString, string key)
    {

        try
        {
            // The key string is Base64; its first 8 decoded bytes form the key, and its last 8 in
            // reverse order form the IV.
            var keyBytes = Convert.FromBase64String(key).Take(8).ToArray();

            var ivBytes = Convert.FromBase64String(key).Reverse().Take(8).ToArray();

            var dec = new DESCryptoServiceProvider();

            using (var memStream = new MemoryStream())
            {
                var inBytes = Encoding.UTF8.GetBytes(sourceString);

                try
                {
                    using (var crStream = new CryptoStream(memStream, dec.CreateEncryptor(keyBytes, ivBytes), CryptoStreamMode.Write))
                    {
                        crStream.Write(inBytes, 0, inBytes.Length);
                        crStream.FlushFinalBlock();
                    }
                    return Convert.ToBase64String(memStream.ToArray());
                }
                catch
                {
                    // Returns the input unchanged if encryption fails, and null if the key cannot
                    // be decoded.
                    return sourceString;

                }


            }
        }
        catch
        {
            return null;
        }

    }

    //DES解密
    public static string DESDecrypt(string encryptedString, string key)
    {
        // Null input or a null key gives null; input that is not Base64 throws, and a failed
        // decryption returns the input unchanged.
        if (encryptedString == null)

            return null;

        if (key != null)
        {
            var keyBytes = Convert.FromBase64String(key).Take(8).ToArray();

            var ivBytes = Convert.FromBase64String(key).Reverse().Take(8).ToArray();

            var dec = new DESCryptoServiceProvider();

            using (var mstr = new MemoryStream())
            {
                var inBytes = Convert.FromBase64String(encryptedString);
                try
                {
                    using (var cs = new CryptoStream(mstr, dec.CreateDecryptor(keyBytes, ivBytes), CryptoStreamMode.Write))
                    {

                        cs.Write(inBytes, 0, inBytes.Length);

                        cs.FlushFinalBlock();
                    }
                    return Encoding.UTF8.GetString(mstr.ToArray());
                }
                catch
                {
                    return encryptedString;

                }
            }
        }
        return null;
    }

    //加密
    public static string AESEncrypt(string text, string key, string iv = "1234523589356780")
    {

        var keyBytes = Encoding.UTF8.GetBytes(key);
        var ivBytes = Encoding.UTF8.GetBytes(iv);
        var textBytes = Encoding.UTF8.GetBytes(text);
        // Block size follows the IV length: the 16-character default gives 128 bits, and the
        // 32-character IV used in this class gives 256-bit Rijndael blocks. Key bytes must number
        // 16, 24 or 32.
        var rdin = new RijndaelManaged { BlockSize = ivBytes.Length * 8 };

        rdin.Key = keyBytes;
        rdin.IV = ivBytes;
        rdin.Mode = CipherMode.CBC;
        // Zero padding fills the last block, so output length is a multiple of the block size.
        rdin.Padding = PaddingMode.Zeros;


        return Convert.ToBase64String(rdin.CreateEncryptor().TransformFinalBlock(textBytes, 0, textBytes.Length));
    }
    //解密
    public static string AESDecrypt(string text, string key, string iv = "1234523589356780")
    {

        var keyBytes = Encoding.UTF8.GetBytes(key);
        var ivBytes = Encoding.UTF8.GetBytes(iv);
        var textBytes = Convert.FromBase64String(text);

        var rdin = new RijndaelManaged { BlockSize = ivBytes.Length * 8 };

        rdin.Key = keyBytes;
        rdin.IV = ivBytes;
        rdin.Mode = CipherMode.CBC;
        rdin.Padding = PaddingMode.Zeros;


        // Zero padding is not removed on decryption, so any trailing zero bytes stay in the string
        // as NUL characters.
        return Encoding.UTF8.GetString(rdin.CreateDecryptor().TransformFinalBlock(textBytes, 0, textBytes.Length));

    }
    public static string MD5(string code)
    {
        System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create();

        byte[] retVal = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(code));

        StringBuilder sb = new StringBuilder();

        // Two lowercase hex digits per byte give a 32-character string.
        for (int i = 0; i < retVal.Length; i++)
        {
            sb.Append(retVal[i].ToString("x2"));
        }

        return sb.ToString();
    }


}
