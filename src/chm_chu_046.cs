/*
 * Sets up one chemistry lab scene and keeps it in a set state every frame. Start records the scene
 * name, title and notes in Lab3D and sets up the camera. It then matches each entry of
 * Lab3D.labObjs against the inspector GameObjects, keeping typed references and filling the
 * containers. Update depends on every one of those matches having been found; an unmatched field
 * stays null and fails on the first frame. Each frame it turns the bottle's label, resets tube
 * heights, switches tube B's menu item by its links, holds tube B upside down, and empties its
 * water when it stands upright.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class chm_chu_046 : MonoBehaviour
{
    public GameObject gameTieJiaTai, gameShiGuanA, gameShiGuanB, gameShiJiPing;

    private LabObject LabTieJiaTai;
    private LabObjectChem LabShiGuanA, LabShiGuanB, LanShuiCao, LabShiJiPing;
    private GameObject BiaoQian;

    // Start is called before the first frame update
    void Start()
    {
        Lab3D.currentSceneName = "chm_chu_046";
        Lab3D.currentSceneTitleName = "钛的强耐蚀性实验探究";
        Lab3D.currentSceneNotesName = "结论：钛的抗蚀能力远比铁、铝等金属强，在盐酸、王水、氢氟酸、浓硫酸、沸腾硝酸中这些金属虽被迅速腐蚀，但在钛上几乎没有变化。";
        //Start of init --------------

        Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1.0f);
        Lab3D.labScene.initCameraPosition1 = new Vector3(0, 0.13f, -0.65f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0, 0.1f, 0);
        Lab3D.labScene.initCamrea(GameObject.Find("Camera").GetComponent<Camera>(), 1);
        Lab3D.titleNamePY = "NaOH,NaOH,KOH,KOH,钛的强耐蚀性实验探究";
        Lab3D.labScene.initfieldOfView1 = 60f;

        //init

        foreach (LabObject obj in Lab3D.labObjs)
        {
            if (obj.gmeObj == gameTieJiaTai)
            {
                LabTieJiaTai = obj;
                // Seeds the first three intDates slots and sets menu entry 1 to state 0, unlike
                // entry 9 of tube B, which uses MENU_STATE_ENABLE.
                LabTieJiaTai.intDates[0] = 1;
                LabTieJiaTai.intDates[1] = 0;
                LabTieJiaTai.intDates[2] = 0;
                LabTieJiaTai.labMenu.iMenuState[1] = 0;
            }
            else if (obj.gmeObj == gameShiJiPing)
            {
                LabShiJiPing = obj as LabObjectChem;
                LabShiJiPing.chemContainer.AddYP_By_g("H2O", 56);
                LabShiJiPing.chemContainer.AddYP_By_g("浓硫酸", 24f);
            }

            else if (obj.gmeObj == gameShiGuanA)
            {
                LabShiGuanA = obj as LabObjectChem;
                // Uses AddYP rather than the gram-based AddYP_By_g used for the bottle above.
                LabShiGuanA.chemContainer.AddYP("HF", 0.25f);

            }
            else if (obj.gmeObj == gameShiGuanB)
            {
                LabShiGuanB = obj as LabObjectChem;
                // Adds a ninth-slot menu action to tube B; Update below switches its state every
                // frame.
                LabShiGuanB.labMenu.strMenu[9] = "粉碎";
                LabShiGuanB.labMenu.iMenuState[9] = LabMenu.MENU_STATE_ENABLE;
            }
        }

        // Found once by name prefix; Update uses it without a null check.
        BiaoQian = Lab3D.GetChildGameObjectStartsWith(gameShiJiPing, "BiaoQian");

    }

    // Update is called once per frame
    void Update()
    {
        if (LabShiJiPing.labRongQi.isTalmeRel)
        {
            this.BiaoQian.transform.localEulerAngles = new Vector3(0, 270, 0);
        }
        else
        {
            this.BiaoQian.transform.localEulerAngles = new Vector3(0, 0, 0);
        }

        // Rewritten every frame, so a value set elsewhere for these tubes lasts at most one frame.
        LabShiGuanA.labRongQi.maxHeightQD = 0.1788133f;
        LabShiGuanB.labRongQi.maxHeightQD = 0.1788133f;

        // With two or more links (for example Count 2) entry 9 is set to 0; with 0 or 1 it is
        // enabled again.
        if (LabShiGuanB.linkedTos.Count > 1)
        {
            LabShiGuanB.labMenu.iMenuState[9] = 0;
        }
        else
        {
            LabShiGuanB.labMenu.iMenuState[9] = LabMenu.MENU_STATE_ENABLE;
        }

        if (LabShiGuanB.labRongQi.isDaoZhi && !LabShiGuanB.labRongQi.isTalmeRel)
        {
            // Snaps the tube to exactly 180° on z, which the inverted check below then matches.
            LabShiGuanB.labRongQi.isForceDeg = true;
            gameShiGuanB.transform.localEulerAngles = new Vector3(0, 0, 180);
        }

        // Within 1° of 180° counts as inverted. The tube is then kept no lower than
        // talmeRelPoint.y.
        if (Mathf.Abs(gameShiGuanB.transform.localEulerAngles.z - 180) <= 1.0f)
        {
            if (gameShiGuanB.transform.position.y < LabShiGuanB.labRongQi.talmeRelPoint.y)
            {
                // Only y is replaced, so the tube keeps its x and z position.
                gameShiGuanB.transform.position = new Vector3(gameShiGuanB.transform.position.x, LabShiGuanB.labRongQi.talmeRelPoint.y, gameShiGuanB.transform.position.z);
            }
        }

        // An exact float test: Unity reports this angle in 0–360, so 360 reads as 0, but a tilt of
        // 0.01° does not match.
        if (gameShiGuanB.transform.localEulerAngles.z == 0)
        {
            for (int i = 0; i < LabShiGuanB.chemContainer.yp.Count; i++)
            {
                if (LabShiGuanB.chemContainer.yp[i].symbol != "H2O")
                {
                    continue;
                }
                // Each H2O entry's moles go to zero and the container is refreshed, on every frame
                // the tube stays upright.
                LabShiGuanB.chemContainer.yp_mol[i] = 0;
                LabShiGuanB.chemContainer.isMiFeng = false;
                LabRongQi.UpdateChemContainer(LabShiGuanB.chemContainer, 0);
            }
        }

    }
    public void CXSY()
    {
        SceneManager.LoadScene("chm_chu_046");
        // LoadScene finishes on the next frame, so Init1 runs before the reloaded scene starts;
        // chm_chu_049 calls these in the reverse order.
        Lab3D.Init1();
    }
}
