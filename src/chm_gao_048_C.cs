/*
 * Registers its object as a lab object and, each frame, makes it follow its links and stay inside
 * its position limits, with rotation left free. Its trigger also takes in touching objects. A
 * Bonds object switches on the Bonds child and sets a flag. Only after that does an hs object
 * switch on the hs child. Each accepted object is moved to a fixed far-off point, and the minimum
 * height is raised a step.
 */
using DG.Tweening;
using UnityEngine;
using Valve.VR;

public class chm_gao_048_C : MonoBehaviour
{
    private LabObject labObj;
    private GameObject bonds;
    private GameObject hs;

    /// <summary>
    /// Set once a Bonds object has been taken in, and never cleared here; it gates the hs branch of
    /// OnTriggerEnter.
    /// </summary>
    private bool isLinkBonds;

    private void Awake()
    {
        // The children are looked up before the object is renamed and kept, so the trigger can
        // activate them later.
        bonds = Lab3D.GetChildGameObjectByName(gameObject, "Bonds");
        hs = Lab3D.GetChildGameObjectByName(gameObject, "hs");

        // The name and showName share one counter value through the post-increment: a counter of 7
        // gives C7 and a display suffix of 8 - 1 = 7.
        gameObject.name = "C" + Lab3D.ObjNameNO++;
        labObj = new LabObjectChem();

        labObj.gmeObj = gameObject;
        labObj.name = gameObject.name;
        labObj.showName = "单键面" + (Lab3D.ObjNameNO - 1);
        labObj.parentName = "";

        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;

        labObj.isRigidbody = false;
        labObj.isKinematic = false;
        labObj.isUseGravity = false;
        labObj.isCastShadows = true;

        // The minimum height starts at desktop + 0.02. It is raised to + 0.028 after a Bonds
        // object and to + 0.038 after an hs object, so each accepted piece lifts the floor.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.005f,
                                              Lab3D.labScene.desktopMin.y + 0.02f,
                                              Lab3D.labScene.desktopMin.z + 0.005f);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.005f,
                                              Lab3D.labScene.desktopMax.y,
                                              Lab3D.labScene.desktopMax.z - 0.005f);

        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);

        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;

        labObj.limitEXType = ConstLimit.LIMIT_NONE;
        labObj.limitEYType = ConstLimit.LIMIT_NONE;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;

        Lab3D.AddTCBoxA(labObj, "C");

        Lab3D.labObjs.Add(labObj);
    }

    private void Start()
    {
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
        labObj.gmeObj.transform.localScale = labObj.scale0;
        if (labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }

        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        // Runs the per-frame logic once, so links and the position fixes take effect before the
        // first frame.
        Update();
    }

    private void LateUpdate()
    {

    }

    private void Update()
    {
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        Lab3D.UpdateLinkTos(labObj);

        UpdateTransFormForLink();

        Lab3D.FixPosition(labObj);
        Lab3D.FixVelocity(labObj);
    }

    //通过属性更新
    public void UpdateLinkByPropertys()
    {

    }
    //通过属性更新其他
    public void UpdateLinkToPropertys()
    {
        foreach (var p in labObj.linkToPropertys)
        {
            p.position = labObj.gmeObj.transform.position;
        }
    }
    //通过更新其他
    public void UpdateTransFormForLink()
    {
        if (gameObject.layer == LayerMask.NameToLayer("Prohibition"))
        {
            if (Lab3D.mouseState == MouseState.MouseDown)
            {
                return;
            }
        }

        // The link rules match the Bonds object. Links that are not chm_Data snap the position to
        // the property plus its offset, and the last one wins. chm_Data links copy only z, and
        // only on the Prohibition layer or with exactly one link.
        foreach (var p in labObj.linkedTos)
        {
            if (p.linkType != "chm_Data")
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
                labObj.gmeObj.transform.position = p.linkByProperty.position + p.relativePosition;
                continue;
            }
            if (labObj.gmeObj.layer != LayerMask.NameToLayer("Prohibition") && labObj.linkedTos.Count != 1)
            {
                continue;
            }

            GameObject linkGme = Lab3D.FindLabObjectByGuid(p.guid).gmeObj;
            labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x,
            labObj.gmeObj.transform.position.y,
            linkGme.transform.position.z);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // This check comes first and returns, so a name starting with Bonds never reaches the hs
        // branch.
        if (other.name.StartsWith("Bonds"))
        {
            if (ShowLine.UseObj == other.gameObject)
            {
                ShowLine.IsResUse = true;
            }
            // The touching object is moved to a fixed far-off point, not destroyed; if it is
            // ShowLine's current object, IsResUse is set first.
            other.transform.position = new Vector3(1001, 1000, 0);
            isLinkBonds = true;
            bonds.SetActive(true);
            labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.005f,
                                              Lab3D.labScene.desktopMin.y + 0.028f,
                                              Lab3D.labScene.desktopMin.z + 0.005f);
            return;
        }

        if (other.name.StartsWith("hs"))
        {
            // An hs object is ignored until a Bonds object has been taken in.
            if (!isLinkBonds)
            {
                return;
            }
            if (ShowLine.UseObj == other.gameObject)
            {
                ShowLine.IsResUse = true;
            }
            other.transform.position = new Vector3(1001, 1000, 0);
            hs.SetActive(true);
            labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.005f,
                                              Lab3D.labScene.desktopMin.y + 0.038f,
                                              Lab3D.labScene.desktopMin.z + 0.005f);

            return;
        }
    }
}
