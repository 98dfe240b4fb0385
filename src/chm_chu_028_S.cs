/*
 * Sets up the volumetric flask scene and finds the Water particle child of the beaker, then slows
 * its playback to one tenth of normal speed. While the beaker is dragged, Update turns gravity
 * off, holds it at a 130-degree tilt and keeps it from dropping below a height of 0.1. CSXY
 * reloads the scene.
 */
using System; // DateTime
using System.Collections; // Coroutine
using System.Collections.Generic; // List<T>
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class chm_chu_028_S : MonoBehaviour {
    public GameObject gmeShaoBei;
    private LabObjectChem LabShaoBei;
    private GameObject ShuiDi;
    private ParticleSystem PsShuiDi;

	// Use this for initialization
	void Start () {
        #region labscene
        Lab3D.labScene.initfieldOfView1 = 60;
        Lab3D.labScene.backGroundColor1 = new Color(80 / 255f, 80 / 255f, 80 / 255f, 1);
        Lab3D.currentSceneTitleName = "容量瓶";
        Lab3D.labScene.initCameraPosition1 = new Vector3(0, 0.13f, -0.65f);
        Lab3D.labScene.initLookAtPosition1 = new Vector3(0, 0.1f, 0);
        Lab3D.labScene.initCamrea(GameObject.Find("CameraP1").GetComponent<Camera>(), 1);
        Lab3D.titleNamePY = "chm_chu_rlp";
        Lab3D.currentSceneNotesName = "chm_chu_csyxjd";
        #endregion
        Lab3D.currentSceneName = "chm_chu_028";
        foreach (LabObject obj in Lab3D.labObjs)
        {
            if (obj.gmeObj == gmeShaoBei)
            {
                // The LabObjectChem found here is used in Update, so the beaker must be registered
                // in Lab3D.labObjs.
                LabShaoBei = obj as LabObjectChem;
                LabShaoBei.isMenuEnable = false;
            }
        }
       ShuiDi = Lab3D.GetChildGameObjectStartsWith(gmeShaoBei, "Water");
        PsShuiDi = ShuiDi.GetComponent<ParticleSystem>();
        PsShuiDi.playbackSpeed = 0.1f;
	}
	
	// Update is called once per frame
	void Update () {
        if (gmeShaoBei.layer == LayerMask.NameToLayer("Default"))
        {
            if (Lab3D.mouseState == MouseState.MouseDown)
            {
                // Turning gravity off stops the tilted beaker from falling while it is held.
                LabShaoBei.isUseGravity = false;
                gmeShaoBei.transform.localEulerAngles = new Vector3(0, 0, 130);
                if (gmeShaoBei.transform.position.y < 0.1f)
                {
                    gmeShaoBei.transform.position = new Vector3(gmeShaoBei.transform.position.x, 0.1f, gmeShaoBei.transform.position.z);
                }
            }
        }
	}
    public void CSXY() {
        SceneManager.LoadScene("chm_chu_028");
        Lab3D.Init1();
    }


}
