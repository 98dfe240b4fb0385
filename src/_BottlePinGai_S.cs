/*
 * Sets up a small physics-driven lab object and registers it with the shared Lab3D registry. Awake
 * builds a LabObject that describes its movement limits, rigidbody settings and one
 * "SolderCollider" link, then adds it to Lab3D. Start applies the stored pose and physics flags
 * and runs Update once. Each frame, Update turns and lifts the object by height, freezes the
 * rigidbody while the object is on the "ObjNoLink" layer with the mouse down, sets shadows, and
 * lets Lab3D refresh links and clamp position and velocity.
 */
using UnityEngine;
public class _BottlePinGai_S : MonoBehaviour
{
    private GameObject gmeObjMain;

    private GameObject gmeBody;
    private string mlType;
	private LabObject labObj;
    void Awake()
    {
		{
			gmeObjMain = gameObject;
			
			gmeBody = Lab3D.GetChildGameObjectStartsWith(gmeObjMain , "Body");
			
			// The name is ";;" plus a counter that increases on each Awake, so every instance gets
			// a distinct name, and labObj.name copies it.
			gmeObjMain.name = ";;" + Lab3D.ObjNameNO++;
			
			labObj = new LabObject();
			labObj.gmeObj = gmeObjMain;
			labObj.name = gmeObjMain.name;
			labObj.type = "SolderCollider";
			labObj.position0 = transform.position;
			labObj.scale0 = transform.localScale;
			labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
			labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
			labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
			// The object stays 0.005 inside the desktop bounds on x and z and 0.006 above the
			// desktop floor; for example, a desktopMin.y of 0 gives a minimum y of 0.006.
			labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.005f, Lab3D.labScene.desktopMax.y - 0.000f, Lab3D.labScene.desktopMax.z - 0.005f);
			labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.005f, Lab3D.labScene.desktopMin.y + 0.006f, Lab3D.labScene.desktopMin.z + 0.005f);
			// Only rotation about Z is free; X and Y rotation are fixed.
			labObj.limitEZType = ConstLimit.LIMIT_NONE;
			labObj.limitEYType = ConstLimit.LIMIT_FIXED;
			labObj.limitEXType = ConstLimit.LIMIT_FIXED;
			labObj.limitMinEulerAngles = new Vector3(0, 0, 0);
			Lab3D.LinkToProperty linkToProperty = new Lab3D.LinkToProperty();
			linkToProperty.xRevType = Lab3D.RevType.DingDian;
			linkToProperty.yRevType = Lab3D.RevType.DingDian;
			linkToProperty.zRevType = Lab3D.RevType.DingDian;
			linkToProperty.linkNameSW = "SolderCollider";
			linkToProperty.linkType = "Rigidbody";
			linkToProperty.isStrong = true;
			linkToProperty.position = new Vector3(0, 0, 0);
		    linkToProperty.rangeMin.x = 0;
		    linkToProperty.rangeMin.y = 0;
		    linkToProperty.rangeMin.z = 0;
			labObj.linkToPropertys.Add(linkToProperty);
			labObj.isKinematic = false;
			labObj.isRigidbody = true;
			labObj.isUseGravity = true;
			labObj.mass = 0.02f;
			labObj.isCastShadows = true;
			labObj.parentName = "";
			labObj.eulerAngles0 = this.transform.eulerAngles;

			// labObj must be fully set up before it is handed to AddTCBoxA and added to labObjs.
			Lab3D.AddTCBoxA(labObj , "SolderCollider");
			Lab3D.labObjs.Add(labObj);
		}
    }
    void Start()
    {
        // Starts again from the pose stored in Awake: position, then rotation from identity plus
        // the stored Euler angles, then scale.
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

	    // Runs the per-frame logic once now, so the first frame already has clamping and link
	    // alignment.
	    Update();
    }
	public void UpdateLinkByPropertys()
    {
	;	
	}
	
	public void UpdateLinkToPropertys()
    {
	        // Both index 0 and index 1 of linkToPropertys are written here, while Awake adds only
	        // one entry itself.
	        labObj.linkToPropertys[0].position = gameObject.transform.position;
	        labObj.linkToPropertys[1].position = gameObject.transform.position;
	}
	
	public void UpdateTransFormForLink()
    {
		// Link snapping is skipped while the object is on the "ObjNoLink" layer and the mouse is
		// held down.
		if (gmeObjMain.layer == LayerMask.NameToLayer("ObjNoLink") && Lab3D.mouseState == MouseState.MouseDown)
		{
			return;
		}
		
		for (int i = 0; i < labObj.linkedTos.Count; i++)
		{
			var linkedTo = labObj.linkedTos[i];
			// Links other than "TCBoxA" make the body kinematic and set its position to the linked
			// position plus the stored offset.
			if (linkedTo.linkType != "TCBoxA")
			{
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;
				labObj.gmeObj.transform.position = linkedTo.linkByProperty.position +linkedTo.relativePosition;
				continue;
			}
			
			// For a "TCBoxA" link, only z is aligned with the linked object, and only on the
			// "ObjNoLink" layer or when this is the only link.
			if (labObj.gmeObj.layer == LayerMask.NameToLayer("ObjNoLink") || labObj.linkedTos.Count == 1)
			{
				if (Lab3D.FindLabObjectByGuid(linkedTo.guid) != null)
				{
					var linkGmeObj = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
					labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x , labObj.gmeObj.transform.position.y , linkGmeObj.transform.position.z);
				}
			}
		}
	}
	
	

    void Update()
    {
        // Below a height of 0.04 the angles head toward a Z of 180. Until Z reaches 179 the height
        // is held at 0.04.
        if (gameObject.transform.position.y < 0.04f)
        {
            transform.eulerAngles = Vector3.RotateTowards(gameObject.transform.eulerAngles, new Vector3(0, 0, 180), 0, 10.0f);

            if (gameObject.transform.eulerAngles.z < 179f)
            {
                transform.position = new Vector3(transform.position.x, 0.04f, transform.position.z);
            }
        }
        else
        {
            transform.eulerAngles = Vector3.RotateTowards(gameObject.transform.eulerAngles, new Vector3(0, 0, 0), 0, 10.0f);
        }

        // While the object is on the "ObjNoLink" layer with the mouse down, gravity is turned off,
        // the rigidbody sleeps and its velocity is cleared.
        if (gmeObjMain.layer == LayerMask.NameToLayer("ObjNoLink") && Lab3D.mouseState == MouseState.MouseDown)
        {
            if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;

                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;

                labObj.gmeObj.GetComponent<Rigidbody>().Sleep();

                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0,0,0);
            }
        }
        else if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;

            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;

            labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();

            // Clears horizontal velocity and keeps the vertical part, so the object can still fall
            // but does not slide.
            labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0 , labObj.gmeObj.GetComponent<Rigidbody>().velocity.y , 0);
        }

        if (Lab3D.isAlwaysShowShadow == true)
        {
            // Shadows are on when Lab3D forces them or the object is on the "ObjNoLink" layer, and
            // off otherwise.
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        }
        else if (gmeObjMain.layer != LayerMask.NameToLayer("ObjNoLink"))
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        }
        else
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        }

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();

        // Links are refreshed, then snapped, then clamped, and the link data is updated again
        // afterwards so it holds the final position.
        Lab3D.UpdateLinkTos(labObj);

        UpdateTransFormForLink();

        Lab3D.FixPosition(labObj);

        Lab3D.FixVelocity(labObj);

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }
	
}
