/*
 * Lets a glass rod stir a beaker that holds solid. Touching a "shaobei" beaker while the rod is
 * clickable switches on the beaker's own stirring-rod child, parks this rod far away and starts a
 * timer. After 4 s Update hides that child and returns the rod beside the beaker.
 */
using UnityEngine;

public class chm_gao_JiaoBanTest : MonoBehaviour {
    GameObject gmeBoLiBangJiaoBan;
    LabObjectChem labShaoBei;
    bool startJiaoBan = false;
	float timer;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // The timer only accumulates during a stir; at 60 frames per second it passes 4 after
        // about 241 frames.
        if (startJiaoBan)
        {
			timer += Time.deltaTime;
            if (timer > 4 && gmeBoLiBangJiaoBan != null)
            {
                gmeBoLiBangJiaoBan.SetActive(false);
                // Puts the rod back 0.05 to the side of the beaker's x position, at the beaker's
                // y and z.
                transform.position = new Vector3(labShaoBei.gmeObj.transform.position.x + 0.05f, labShaoBei.gmeObj.transform.position.y, labShaoBei.gmeObj.transform.position.z);
                // Reset so the next stir counts its 4 s from zero.
                timer=0;
                startJiaoBan = false;
            }

        }
    }
    void OnTriggerEnter(Collider other)
    {
        // Contact has no effect unless this rod is on the Clickable layer.
        if (gameObject.layer == LayerMask.NameToLayer("Clickable"))
        {
            GameObject gme = Lab3D.GetRootGameObjectFormChild(other.gameObject, 1);

            if (gme.name.StartsWith("shaobei"))
            {
                //统一烧杯的命名
                labShaoBei = Lab3D.FindLabObjectByGameObject(gme) as LabObjectChem;

                if (labShaoBei != null)
                {
                    //如果容器内有固体颗粒
                    if (labShaoBei.chemContainer.all_guti_tiji > 0)
                    {
                        gmeBoLiBangJiaoBan = Lab3D.GetChildGameObjectByName(labShaoBei.gmeObj, "boLiBangJiaoBan");
                        gmeBoLiBangJiaoBan.SetActive(true);
                        if (ShowLine.UseObj == transform.gameObject)
                        {
                            ShowLine.UseObj = null;
                        }
                        // Parks the rod far from the bench while the beaker's child rod shows the
                        // stirring.
                        transform.position = new Vector3(100, 0, 0);
                        startJiaoBan = true;
                        labShaoBei.labRongQi.isJiaoBan = true;
                        // Both container flags are set, so the beaker's container sees the stir
                        // and redraws its solid.
                        labShaoBei.labRongQi.isReDrawSolid = true;
                    }
                }
            }
            else
            {
                return;
            }
        }
    }
}
