/*
 * Runs one staged chemistry-lab scene. Start pairs the inspector GameObjects with entries in
 * Lab3D.labObjs, fills the starting containers and sets up the camera. After that, Update moves an
 * integer step counter forward and shows a message at each stage. Every frame, Update also sets
 * the reaction speed of labZhengFaMin, handles the glass rods through CheckJiaoBan, and updates
 * each beaker's contents through AddK2CO3. The haveK and showTiShi fields link these parts:
 * AddK2CO3 writes haveK and step 1 reads it, while showTiShi makes a warning fire only once.
 * Update needs every lab field to have been bound in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class chm_gao_126_S : MonoBehaviour
{
    //gameObject
    public GameObject gmeGuangKouPing;
    public GameObject gmeShiJiPing;
    public GameObject gmeShaoBei1;
    public GameObject gmeShaoBei2;
    public GameObject gmeShaoBei3;
    public GameObject gmeZhengFaMin;
    public GameObject gmeBoLiBang;
    public GameObject gmeBoLiBang2;
    public GameObject gmeTieJiaTai;

    //Labobject
    private LabObjectChem labGuangKouPing;
    /// <summary>
    /// Start sets each of these when an entry's gmeObj is the matching GameObject field. A field
    /// with no matching entry stays null.
    /// </summary>
    private LabObjectChem labShiJiPing;
    private LabObjectChem labShaoBei1;
    private LabObjectChem labShaoBei2;
    private LabObjectChem labShaoBei3;
    private LabObjectChem labZhengFaMin;
    private LabObjectChem labBoLiBang;
    private LabObjectChem labBoLiBang2;
    private LabObject labTieJiaTai;

    /// <summary>
    /// AddK2CO3 sets this to true, and step 1 of Update reads it. Nothing here resets it to false.
    /// </summary>
    private bool haveK = false;
    /// <summary>
    /// Makes sure warning_6 appears only once for each scene load.
    /// </summary>
    private bool showTiShi = false;
    /// <summary>
    /// Steps 0 to 4 each wait for a condition. Step 5 has no case, so the sequence stops there.
    /// </summary>
    private int state = 0;

    private void Awake()
    {
        // Awake runs before this object's Start, so the languages are loaded before the first
        // ShowMessage.
        Lab3D.LoadLanguages(SceneManager.GetActiveScene().name);
    }

    // Start is called before the first frame update
    private void Start()
    {
        Lab3D.labScene.initCameraPosition1 = new Vector3(-0.01f, 0.21f, -0.53f); //摄像头的初始位置
        Lab3D.labScene.initLookAtPosition1 = new Vector3(-0.01f, 0.18f, 0f); //一个要查看的位置
        Lab3D.labScene.initfieldOfView1 = 60f; //摄像头的初始角度
        Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1f); //背景颜色
        // GameObject.Find returns null if no active object has this exact name, and then
        // GetComponent throws.
        Lab3D.labScene.initCamrea(GameObject.Find("uuuu_` j]h _0/действующий").GetComponent<Camera>(), 1);
        // CXSY reloads the scene with this value.
        Lab3D.currentSceneName = "Scenes_Chemistry_2/chm_gao_126_S"; //当前场景名字
        Lab3D.currentSceneTitleName = "R.chm_gao_126_S"; //显示在场景右下角的名称
        Lab3D.currentSceneNotesName = "R.chm_gao_126_S"; //这个场景的教程的名字
        Lab3D.titleNamePY = "chm_gao_126_S";
        //所有物体
        foreach (LabObject labObject in Lab3D.labObjs)
        {
            // Objects are matched by reference. Because the chain uses else-if, each entry binds
            // to at most one field.
            if (labObject.gmeObj == gmeGuangKouPing)
            {
                labGuangKouPing = labObject as LabObjectChem;
                // Uses AddYP, while the bottle below is filled with the per-ml variant.
                labGuangKouPing.chemContainer.AddYP(ChemKernel.水, 0.25f);
            }
            else if (labObject.gmeObj == gmeShiJiPing)
            {
                labShiJiPing = labObject as LabObjectChem;
                labShiJiPing.chemContainer.AddYP_By_ml(ChemKernel.NAHCO3, 60f);
                labShiJiPing.labRongQi.speedXiShuQD = 5f;
            }
            else if (labObject.gmeObj == gmeShaoBei1)
            {
                labShaoBei1 = labObject as LabObjectChem;
            }
            else if (labObject.gmeObj == gmeShaoBei2)
            {
                labShaoBei2 = labObject as LabObjectChem;
            }
            else if (labObject.gmeObj == gmeShaoBei3)
            {
                labShaoBei3 = labObject as LabObjectChem;
            }
            else if (labObject.gmeObj == gmeZhengFaMin)
            {
                labZhengFaMin = labObject as LabObjectChem;
                labZhengFaMin.chemContainer.rongJieSpeed = 1f;
            }
            else if (labObject.gmeObj == gmeBoLiBang)
            {
                labBoLiBang = labObject as LabObjectChem;
            }
            else if (labObject.gmeObj == gmeBoLiBang2)
            {
                labBoLiBang2 = labObject as LabObjectChem;
            }
            else if (labObject.gmeObj == gmeTieJiaTai)
            {
                labTieJiaTai = labObject;
                labTieJiaTai.intDates[0] = -1;
            }
        }
        // This is the opening prompt, shown before step 0 starts checking.
        _MessageTiShi_S._instance.ShowMessage("MTS_chm_gao_126_S", "Please_open_render");
        Lab3D.mouseState = MouseState.None;
    }

    // Update is called once per frame
    private void Update()
    {
        // Only one case runs per frame, so the state can advance by at most one step each frame.
        switch (state)
        {
            case 0:
                // The || stops at the first true result. CheckShaoBeiState1 moves and toggles
                // Core, so the beakers after that one are not touched this frame.
                if (CheckShaoBeiState1(labShaoBei1) || CheckShaoBeiState1(labShaoBei2) || CheckShaoBeiState1(labShaoBei3))
                {
                    state = 1;
                    _MessageTiShi_S._instance.ShowMessage("MTS_6_chm_gao_126_S", "Please_open_quicklime");
                }
                break;
            case 1:
                // AddK2CO3 runs after this switch, so a haveK set in one frame is first seen here
                // on the next frame.
                if (haveK)
                {
                    state = 2;
                    _MessageTiShi_S._instance.ShowMessage("MTS_7_chm_gao_126_S", "Useless_processing");
                }
                break;
            case 2:
                // Passes when any beaker has a 碳酸钾 entry but no 水 entry.
                if ((labShaoBei1.chemContainer.GetYPIndex(ChemKernel.碳酸钾) != -1 && labShaoBei1.chemContainer.GetYPIndex(ChemKernel.水) == -1)
                    || (labShaoBei2.chemContainer.GetYPIndex(ChemKernel.碳酸钾) != -1 && labShaoBei2.chemContainer.GetYPIndex(ChemKernel.水) == -1)
                    || (labShaoBei3.chemContainer.GetYPIndex(ChemKernel.碳酸钾) != -1 && labShaoBei3.chemContainer.GetYPIndex(ChemKernel.水) == -1))
                {
                    state = 3;
                    _MessageTiShi_S._instance.ShowMessage("MTS_80_chm_gao_126_S", "Collect_crystal");
                }
                break;
            case 3:
                // liquidV < 1 also lets through an empty container, as long as NaCl is still
                // listed.
                if (labZhengFaMin.chemContainer.wendu > 90f && labZhengFaMin.labRongQi.liquidV < 1f && labZhengFaMin.chemContainer.GetYPIndex(ChemKernel.NaCl) != -1)
                {
                    state = 4;
                    _MessageTiShi_S._instance.ShowMessage("ShowMessage18_chm_gao_126_S", "Please_add_Potassium_carbonate");
                }
                break;
            case 4:
                // The warning is shown one time only, because the state then moves to 5 and no
                // case handles it.
                if (labZhengFaMin.chemContainer.wendu < 30f)
                {
                    WaringMessage._instance.ShowWarningMesssage("warning_2_chm_gao_126_S", 0, 3f);
                    state = 5;
                }
                break;
        }

        // This check does not depend on state and runs every frame. For example, liquidV 0.5 at
        // 100 degrees with NaCl gives 0.01. Once liquidV reaches 0, the speed goes back to 10.
        if (labZhengFaMin.chemContainer.wendu >= 100f && labZhengFaMin.labRongQi.liquidV < 1f && labZhengFaMin.labRongQi.liquidV > 0f && labZhengFaMin.chemContainer.GetYPIndex(ChemKernel.NaCl) != -1)
        {
            labZhengFaMin.chemContainer.fanYingSpeed = 0.01f;
            if (!showTiShi)
            {
                // The flag is set before the call, so later frames skip the warning.
                showTiShi = true;
                WaringMessage._instance.ShowWarningMesssage("warning_6_chm_gao_126_S", 0, 4f);
            }
        }
        else
        {
            labZhengFaMin.chemContainer.fanYingSpeed = 10f;
        }
        CheckJiaoBan(labBoLiBang);
        CheckJiaoBan(labBoLiBang2);
        AddK2CO3(labShaoBei1);
        AddK2CO3(labShaoBei2);
        AddK2CO3(labShaoBei3);
    }

    /// <summary>
    /// When a rod on layer "BoLiBang" sits in a container that holds liquid and is not isTalmeRel,
    /// this turns on the container's Core child. It also hides the rod and starts a 4-second
    /// coroutine to bring it back. The !activeSelf check stops a second coroutine from starting
    /// while Core is still on.
    /// </summary>
    private void CheckJiaoBan(LabObjectChem labObject)
    {
        if (labObject.gmeObj.layer == UnityEngine.LayerMask.NameToLayer("BoLiBang") && labObject.chemContainer.parentLabObj != null)
        {
            if (labObject.chemContainer.parentLabObj.labRongQi.liquidV <= 0f || labObject.chemContainer.parentLabObj.labRongQi.isTalmeRel)
            {
                return;
            }
            GameObject realGameObject = Lab3D.GetChildGameObjectByName(labObject.chemContainer.parentLabObj.gmeObj, "Core");
            if (realGameObject != null && !realGameObject.activeSelf)
            {
                realGameObject.SetActive(value: true);
                // IsResUse is set only when ShowLine.UseObj is this script's own GameObject, not
                // the rod.
                if (ShowLine.UseObj == this.gameObject)
                {
                    ShowLine.IsResUse = true;
                }
                // Puts the rod at y = 100, far away from the bench, until PutBackBoLiBang moves it
                // back.
                labObject.gmeObj.transform.position = new Vector3(0f, 100f, 0f);
                StartCoroutine(PutBackBoLiBang(realGameObject, labObject));
            }
        }
    }

    /// <summary>
    /// Here the gameObject parameter hides the component's own gameObject property and refers to
    /// the Core child.
    /// </summary>
    private IEnumerator PutBackBoLiBang(GameObject gameObject, LabObjectChem labObject)
    {
        yield return new WaitForSeconds(4f);
        gameObject.SetActive(false);
        // Places the rod at Core's world position plus an offset of (0.035, 0.066, 0).
        labObject.gmeObj.transform.position = gameObject.transform.position + new Vector3(0.035f, 0.066f, 0f);
    }

    /// <summary>
    /// While the beaker holds 水 and liquid, this turns 水 into 碳酸钾 step by step until a limit is
    /// reached. Then it sets the chendian values for the beaker's particle system.
    /// </summary>
    private void AddK2CO3(LabObjectChem labShaoBei)
    {
        // Both parts of the method read activeSelf without a null check, so every beaker needs a
        // "Core" child.
        GameObject realGameObject = Lab3D.GetChildGameObjectByName(labShaoBei.gmeObj, "Core");
        if (labShaoBei.chemContainer.GetYPIndex(ChemKernel.水) != -1 && labShaoBei.labRongQi.liquidV > 0f)
        {
            int yPIndex = labShaoBei.chemContainer.GetYPIndex(ChemKernel.水);
            int yPIndex2 = labShaoBei.chemContainer.GetYPIndex(ChemKernel.碳酸钾);
            // The result is scaled by liquidV / 100. For example, 110 with liquidV 50 gives a cap
            // of 55.
            float total_MOL = ChemKernel.rongjieduByWenDu(labShaoBei.chemContainer, ChemKernel.碳酸钾, labShaoBei.chemContainer.wendu);
            if (yPIndex2 == -1)
            {
                // Adds a tiny amount so that the 碳酸钾 entry exists for the next frame's comparison.
                labShaoBei.chemContainer.AddYP(ChemKernel.碳酸钾, 0.00001f * Time.deltaTime);
            }
            else if (labShaoBei.chemContainer.yp_zhiliang[yPIndex2] < total_MOL * labShaoBei.labRongQi.liquidV / 100f
                && labShaoBei.chemContainer.yp_zhiliang[yPIndex2] < labShaoBei.chemContainer.yp_zhiliang[yPIndex])
            {
                // With Core active, the transfer is 50 times faster: 0.005 instead of 0.0001 per
                // second. At deltaTime 0.02, that is 0.0001 per frame.
                if (realGameObject.activeSelf)
                {
                    labShaoBei.chemContainer.AddYP(ChemKernel.碳酸钾, 0.005f * Time.deltaTime);
                    labShaoBei.chemContainer.AddYP(ChemKernel.水, -0.005f * Time.deltaTime);
                }
                else
                {
                    labShaoBei.chemContainer.AddYP(ChemKernel.碳酸钾, 0.0001f * Time.deltaTime);
                    labShaoBei.chemContainer.AddYP(ChemKernel.水, -0.0001f * Time.deltaTime);
                }
            }
            else if (labShaoBei.chemContainer.wendu > 98f)
            {
                haveK = true;
            }
        }
        ParticleSystem componentInChildren = Lab3D.GetChildGameObjectByName(labShaoBei.gmeObj, "BuHang").GetComponent<ParticleSystem>();
        // Applies when Core is active or the beaker is at 100 degrees or more, unless it is
        // isTalmeRel.
        if ((realGameObject.activeSelf || labShaoBei.chemContainer.wendu >= 100f) && !labShaoBei.labRongQi.isTalmeRel)
        {
            // This is the last statement, so returning here only skips the chendian writes.
            if (labShaoBei.chemContainer.GetYPIndex(ChemKernel.水) == -1 || !(labShaoBei.labRongQi.liquidV > 0f))
            {
                return;
            }
            // At 500 particles, the write switches from chendian_mol_add to chendian_mol_reduce.
            if (componentInChildren.particleCount >= 500)
            {
                labShaoBei.chemContainer.chendian_mol_reduce[labShaoBei.chemContainer.GetYPIndex(ChemKernel.水)] = 0.0001f;
            }
            else
            {
                labShaoBei.chemContainer.chendian_mol_add[labShaoBei.chemContainer.GetYPIndex(ChemKernel.水)] = 0.0002f;
            }
        }
        else if (componentInChildren.particleCount > 0 && labShaoBei.chemContainer.GetYPIndex(ChemKernel.水) != -1)
        {
            // Only reached while the beaker still holds a water entry, so the index is valid.
            labShaoBei.chemContainer.chendian_mol_reduce[labShaoBei.chemContainer.GetYPIndex(ChemKernel.水)] = 0.0008f;
        }
    }

    /// <summary>
    /// Places Core at fInitHeight + 0.02 in local y and compares that with cutPlanePosition.y. For
    /// example, with fInitHeight 0.05, Core sits at 0.07. A cut plane at 0.06 turns Core on and
    /// returns false, while one at 0.08 turns it off and returns true.
    /// </summary>
    private bool CheckShaoBeiState1(LabObjectChem labShaoBei)
    {
        GameObject realGameObject = Lab3D.GetChildGameObjectByName(labShaoBei.gmeObj, "Core");
        if (labShaoBei.chemContainer.GetYPIndex(ChemKernel.水) == -1)
        {
            // Returns before Core is moved, so a beaker with no 水 entry is left unchanged.
            return false;
        }
        realGameObject.transform.localPosition = new Vector3(0f, labShaoBei.labRongQi.fInitHeight + 0.02f, realGameObject.transform.localPosition.z);
        if (labShaoBei.labRongQi.cutPlanePosition.y < realGameObject.transform.localPosition.y)
        {
            realGameObject.SetActive(true);
            return false;
        }
        realGameObject.SetActive(false);
        return true;
    }

    /// <summary>
    /// Unloads unused assets and clears the Lab3D links and state. It then reloads the scene name
    /// that Start stored, so the scene restarts from step 0.
    /// </summary>
    public void CXSY()
    {
        Resources.UnloadUnusedAssets();
        Lab3D.RemoveAllLinkeds();
        Lab3D.Init1();
        SceneManager.LoadScene(Lab3D.currentSceneName);
    }
}
