/*
 * Lets the user edit the server IP and port held by a TcpClient_S, reconnects it, and saves both
 * values to a text file in the application data folder. After OK, Update waits 0.3 seconds of real
 * time, then destroys the panel, resets Lab3D and reloads the active scene. The quit button exits
 * the application.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class _IP_Port_Setting_S : MonoBehaviour
{
    public GameObject gmeTcpClient;
    public InputField InputFieldIP;
    public InputField InputFieldPort;
    bool isButtonOKClick = false;
    float fTime;
    void Start()
    {
        InputFieldIP.text = gmeTcpClient.GetComponent<TcpClient_S>().strIP;
        InputFieldPort.text = gmeTcpClient.GetComponent<TcpClient_S>().strPort;
    }

    public void OnButtonOKClick()
    {
        gmeTcpClient.GetComponent<TcpClient_S>().strIP = InputFieldIP.text;
        gmeTcpClient.GetComponent<TcpClient_S>().strPort = InputFieldPort.text;
        gmeTcpClient.GetComponent<TcpClient_S>().InitSocket();

        FileStream fs = null;
        StreamWriter sw = null;
        try
        {
            // FileMode.Create overwrites any earlier file, with the IP on the first line and the
            // port on the second. Failures such as a missing VRLab folder show a message box
            // instead of throwing, and the scene reload still follows.
            fs = new FileStream(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "//VRLab//服务器地址.txt", FileMode.Create);
            sw = new StreamWriter(fs);
            sw.WriteLine(gmeTcpClient.GetComponent<TcpClient_S>().strIP);
            sw.WriteLine(gmeTcpClient.GetComponent<TcpClient_S>().strPort);
            sw.Flush();
        }
        catch
        {
            Lab3D.ShowMessageBox("服务器端口保存失败", "失败", 0, null);
        }
        finally
        {
            if (sw != null) sw.Close();
            if (fs != null) fs.Close();
        }

        isButtonOKClick = true;
        // realtimeSinceStartup ignores Time.timeScale, so the delay runs even while the game is
        // paused.
        fTime = Time.realtimeSinceStartup;
    }

    void Update()
    {
        if (isButtonOKClick)
        {
            // For example, if OK is pressed at 10.0 s, the reload runs on the first frame after
            // 10.3 s.
            if (Time.realtimeSinceStartup - fTime > 0.3f)
            {
                Destroy(gameObject);
                Lab3D.RemoveAllLinkeds();
                Lab3D.Init1();
                Scene scene = SceneManager.GetActiveScene();
                SceneManager.LoadScene(scene.name);
            }
        }
    }

    public void OnButtonQuitClick()
    {
        Application.Quit();
    }
}
