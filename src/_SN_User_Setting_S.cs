/*
 * Collects a serial key, email, user name and unit name from four input fields. Awake loads the
 * display strings, and Start lists the fields in Tab order for Update. On OK, the key length and
 * email format are checked before the values are copied into Lab3D statics and the TCP client
 * object is started. The quit button either quits the application or, when its label matches
 * confirmText, sets Lab3D's unlock flags, marks the main canvas module opened and destroys this
 * dialog.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class _SN_User_Setting_S : MonoBehaviour
{
  public GameObject title;
  public GameObject info;
  public GameObject key;
  public GameObject email;
  public GameObject userName;
  public GameObject unitName;
  public GameObject message;
  public GameObject btnOKText;
  public GameObject btnQuitText;
  private string quitText;
  public static string confirmText;
  private string tiShiTextSN;
  private string tiShiTextEmail;
  private string tiShiText;
  public static string textSC;
  public static string textUC;
  public static string textCS;
  public static string textCN;
  public static string textJC;
  public static string textCC;
  public static string textAJ;
  public static string textJH;
  public static string textYD;
  public static string textLS;
  public GameObject keyText;
  public GameObject emailText;
  public GameObject userText;
  public GameObject unitText;
  public Font arialFort;
  public InputField inputField_SN;
  public InputField inputField_Email;
  public InputField inputField_UserName;
  public InputField inputField_UnitName;
  public Button buttonJH;
  public Text textNotes;
  public Text textButtonQuit;
  public GameObject gmeSNUserTCPClient;
  private EventSystem system;
  /// <summary>
  /// Maps Tab positions 0 to 3 to the input field objects. Update relies on the keys running from 0
  /// without gaps, so Count marks where focus wraps.
  /// </summary>
  private Dictionary<int, GameObject> dicobj = new Dictionary<int, GameObject>();
  /// <summary>
  /// Kept between Tab presses, so if the selected object is not one of the four fields, the
  /// previous index is selected again.
  /// </summary>
  private int index;
  private bool isButtonOKClick;
  private float fTime;

  [MethodImpl(MethodImplOptions.NoInlining)]
  private void Awake()
  {
    // Each static or private text comes from KX0HrYNeb with a fixed key. Awake runs before Start,
    // so these are set before any button handler can read confirmText or textCC.
    textCN = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(7546);
    textSC = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(17856);
    textUC = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(17898);
    textCS = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(17982);
    textJC = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(18052);
    textCC = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(18110);
    textAJ = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(18132);
    quitText = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(15270);
    confirmText = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(18166);
    tiShiTextSN = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(18174);
    tiShiTextEmail = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(18200);
    tiShiText = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(14996);
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  private void OptimizedText(string Mess_text)
  {
    // Replace removes every occurrence in one pass. The loop repeats only if replacing creates new
    // matches, and the counter caps the number of passes at the string's length.
    int index1 = 0;
    while (Mess_text.Contains(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(18232)) && index1 < Mess_text.Length)
    {
      Mess_text = Mess_text.Replace(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(18232), vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(1916));
      ++index1;
    }
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  private void Start()
  {
    this.system = UnityEngine.EventSystems.EventSystem.current;
    // The order of these keys gives the Tab order: SN, Email, UserName, UnitName.
    this.dicobj.Add(0, this.inputField_SN.transform.gameObject);
    this.dicobj.Add(1, this.inputField_Email.transform.gameObject);
    this.dicobj.Add(2, this.inputField_UserName.transform.gameObject);
    this.dicobj.Add(3, this.inputField_UnitName.transform.gameObject);
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  public void OnButtonOKClick()
  {
    // The key must be exactly 16 characters. A 15-character key shows the SN prompt and returns
    // before the email check, so only one message appears per click.
    if (this.inputField_SN.text.Length != 16)
    {
      Lab3D.ShowMessageBox(this.tiShiText, this.tiShiTextSN, 0, this.inputField_SN);
      this.ChangFont();
      return;
    }
    this.IsNumber(this.inputField_SN.text);
    if (!this.IsEmail(this.inputField_Email.text))
    {
      Lab3D.ShowMessageBox(this.tiShiText, this.tiShiTextEmail, 0, this.inputField_Email);
      this.ChangFont();
      return;
    }
    // These values reach Lab3D only after both checks pass, and before the client object is
    // started.
    Lab3D.strUserSn = this.inputField_SN.text;
    Lab3D.strUserEmail = this.inputField_Email.text;
    Lab3D.strUserName = this.inputField_UserName.text;
    Lab3D.strUserUnitName = this.inputField_UnitName.text;
    // The client is activated, InitSocket is called, and then its fTimeSocketConneted is reset to
    // 0 and its notes show textCC.
    this.gmeSNUserTCPClient.SetActive(true);
    this.gmeSNUserTCPClient.GetComponent<_SN_TCPClient_S>().InitSocket();
    this.gmeSNUserTCPClient.GetComponent<_SN_TCPClient_S>().fTimeSocketConneted = 0.0f;
    this.gmeSNUserTCPClient.GetComponent<_SN_TCPClient_S>().textNotes.text = _SN_User_Setting_S.textCC;
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  private void Update()
  {
    // Acts only on the frame Tab is pressed, and only while some object holds focus.
    if (!UnityEngine.Input.GetKeyDown(KeyCode.Tab))
      return;
    if (this.system.currentSelectedGameObject == null)
      return;
    // With UserName selected (key 2), index becomes 3. With UnitName selected (key 3), index
    // becomes 4, which equals Count, so it wraps to 0.
    foreach (KeyValuePair<int, GameObject> current in this.dicobj)
    {
      if (current.Value == this.system.currentSelectedGameObject)
      {
        this.index = current.Key + 1;
        if (this.index == this.dicobj.Count)
          this.index = 0;
        break;
      }
    }
    GameObject gameObject;
    // Index is always 0 to 3 here, so the lookup finds a field.
    this.dicobj.TryGetValue(this.index, out gameObject);
    this.system.SetSelectedGameObject(gameObject, new BaseEventData(this.system));
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  private void ChangFont()
  {
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  public void OnButtonQuitClick()
  {
    // The button's current label chooses the action. Any other label makes the click do nothing.
    if (this.textButtonQuit.text == this.quitText)
    {
      Application.Quit();
      return;
    }
    if (!(this.textButtonQuit.text == _SN_User_Setting_S.confirmText))
      return;
    // Both flags are set before the dialog is destroyed. GameObject.Find returns only active
    // objects, so the canvas flag is skipped when that object is absent.
    Lab3D.isUnlocked = true;
    Lab3D.isNetPassed = true;
    GameObject gameObject = GameObject.Find(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(7782));
    if ((UnityEngine.Object) gameObject != (UnityEngine.Object) null)
      gameObject.GetComponent<_CanvasMain_S>().isModuleOpened = true;
    UnityEngine.Object.Destroy((UnityEngine.Object) this.gameObject);
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  public bool IsNumber(string strInput)
  {
    // A new Regex is built on each call. IsMatch is true if the pattern matches anywhere in the
    // input, unless the pattern itself is anchored.
    string str = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(18240);
    return new Regex(str).IsMatch(strInput);
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  public bool IsEmail(string strInput)
  {
    string str = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(18260);
    return new Regex(str).IsMatch(strInput);
  }
}
