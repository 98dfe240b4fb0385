/*
 * Prepares one chemistry lab scene on start by setting the camera framing and scene name strings
 * in the shared Lab3D state. It then finds the two assigned container objects in Lab3D.labObjs and
 * fills their chemContainer. CXSY restarts the scene by clearing that state and reloading it.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

//这是一个 C# 脚本，用于在 Unity3D 中控制场景交互。
// 它包含了开始时的初始化方法 Start 和每帧执行的方法 Update。

public class chm_chu_066_S : MonoBehaviour
{
public GameObject gmeShiJiPing;

public GameObject gmeXiKouPing;

public GameObject gmeBoLiBang;

public GameObject gmeMuTiao;

private LabObjectChem labShiJiPing;

private LabObjectChem labXiKouPing;

[MethodImpl(MethodImplOptions.NoInlining)]
private void Start()
{
    Lab3D.labScene.initCameraPosition1 = new Vector3(0f, 0.13f, -0.65f);
    Lab3D.labScene.initLookAtPosition1 = new Vector3(0f, 0.1f, 0f);
    Lab3D.labScene.initfieldOfView1 = 60f;
    Lab3D.labScene.backGroundColor1 = new Color(0.3137255f, 0.3137255f,
        0.3137255f, 1f);
    // The view values above are set before initCamrea is called with this scene's camera.
    Lab3D.labScene.initCamrea(
        GameObject.Find(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(2522)).
            GetComponent<Camera>(), 1);
    Lab3D.currentSceneName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(93500);
    Lab3D.currentSceneTitleName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(93526);
    Lab3D.currentSceneNotesName = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(93548);
    Lab3D.titleNamePY = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(93634);
    foreach (LabObject labObj in Lab3D.labObjs)
        {
        // Objects are matched by GameObject reference, and each match must be a LabObjectChem for
        // the calls below.
        if (labObj.gmeObj == this.gmeXiKouPing)
            {
            this.labXiKouPing = labObj as LabObjectChem;
            // This container gets twice the amounts of the gmeShiJiPing one and is the only one
            // with its menu disabled.
            this.labXiKouPing.chemContainer.AddYP_By_ml(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), 100f);
            this.labXiKouPing.chemContainer.AddYP(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(92386), 20f);
            this.labXiKouPing.isMenuEnable = false;
        }
        else
            {
            if (labObj.gmeObj == this.gmeShiJiPing)
                {
                this.labShiJiPing = labObj as LabObjectChem;
                this.labShiJiPing.chemContainer.AddYP_By_ml(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698), 50f);
                this.labShiJiPing.chemContainer.AddYP(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(92386), 10f);
            }
        }
    }
    Lab3D.mouseState = MouseState.None;
}

[MethodImpl(MethodImplOptions.NoInlining)]
private void Update()
{
}

[MethodImpl(MethodImplOptions.NoInlining)]
public void CXSY()
{
    Lab3D.RemoveAllLinkeds();
    Lab3D.Init1();
    // The same key is stored as currentSceneName, so this reloads the current scene.
    SceneManager.LoadScene(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(93500));
}
}
