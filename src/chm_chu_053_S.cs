/*
 * Sets up a chemistry scene on start. It assigns Lab3D's shared scene name, title, background,
 * camera and notes settings. It then walks Lab3D.labObjs to find the entries whose gmeObj matches
 * the two inspector-assigned objects, fills them with MgCl2 and Na2CO3 by mass, and turns off
 * their menus. CSXY resets Lab3D and loads CHM_CHU_053.
 */
using UnityEngine;

using System.Runtime.CompilerServices;

public class chm_chu_053_S : MonoBehaviour
{
    public GameObject gmeShaoBei;
    public GameObject gmeTang;
    private LabObjectChem LabShaoBei;
    private LabObjectChem LabZheTang;
    // Start is called before the first frame update
    [MethodImpl(MethodImplOptions.NoInlining)]
    void Start()
    {
        Lab3D.currentSceneName = "chm_chu_053_S";
        Lab3D.labScene.backGroundColor1 = new Color(80/255f,80/255f,80/255f,1);
        Lab3D.labScene.initfieldOfView1 = 60;
        Lab3D.currentSceneTitleName = "氯化镁溶液与碳酸钠溶液混合";

        Lab3D.labScene.initCameraPosition1 = new Vector3(0, 0.13f, -0.65f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0, 0.1f, 0);
        Lab3D.labScene.initCamrea(GameObject.Find("CameraRig").GetComponent<Camera>(), 1);
        
        Lab3D.currentSceneNotesName = "CHM_CHU_053_NOTES";
        Lab3D.titleNamePY = "ljh_haixi_01";
        foreach (LabObject LO in Lab3D.labObjs)
        {
            // Matching is by GameObject reference, so an entry that matches neither field is left
            // untouched, and a field with no matching entry leaves its Lab reference null.
            if (LO.gmeObj == gmeShaoBei)
            {
                LabShaoBei = LO as LabObjectChem;
                // Only the gmeShaoBei container is set to dissolve and given a rate; the gmeTang
                // container gets Na2CO3 with no such settings.
                LabShaoBei.chemContainer.isDissolving = true;
                LabShaoBei.chemContainer.rongJieSpeed = 0.0003f;
                LabShaoBei.chemContainer.AddYP_By_g("MgCl2", 20);
                LabShaoBei.isMenuEnable = false;
            }
            else if (LO.gmeObj == gmeTang)
            {
                LabZheTang = LO as LabObjectChem;
                LabZheTang.chemContainer.AddYP_By_g("Na2CO3", 50);
                LabZheTang.isMenuEnable = false;
            }
        }

    }

    // Update is called once per frame
    [MethodImpl(MethodImplOptions.NoInlining)]
    void Update()
    {
        
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void CSXY()
    {
        // Lab3D is used through its type, so its static state outlives the scene load; Init1 runs
        // before LoadScene.
        Lab3D.Init1();
        UnityEngine.SceneManagement.SceneManager.LoadScene("CHM_CHU_053");
        return;
    }
}
