/*
 * Drives a dropper: pressing the button takes the selected chemistry object and starts the press
 * animation and flags. It then casts one short ray down from the object to find a registered
 * vessel beneath it, and pours the dropper's whole remaining liquid into that vessel while playing
 * a particle effect. Releasing the button clears the press flag and the animation. OnPointDown
 * depends on Lab3D.lastSelectedGmeObjName being set first.
 */
using UnityEngine;
using UnityEngine.UI;

public class PMBDiJia_S : MonoBehaviour
{
    private bool _InDianDi = false;
    private float fDianDiTime;		//滴的持续时间
    private float fDianDiStep;		//滴的步长。
    //分步进入溶器时间
    private float startTime;
    private GameObject GmeTmpYiqi;
    GameObject Tishi; 	 //提示信息 

    private GameObject Canvas;
    private LabObjectChem labObj;
    private LabObjectChem tmpLabObj;
    private ParticleSystem ps;
	 private Animator animatorJiaoTou;

    void Awake()
    {

    }
	// Use this for initialization
	void Start () {
        Canvas = GameObject.Find ("PanelCanvas");        
    }

    public void OnPointDown()
    {
		// The dropper is resolved from the last selected name, so a selection must exist before
		// the button is pressed.
		labObj = Lab3D.FindLabObjectByName (Lab3D.lastSelectedGmeObjName) as LabObjectChem;
		ps = Lab3D.GetChildGameObjectByName(labObj.gmeObj, "DiJiaQuan").GetComponent<ParticleSystem >();
		animatorJiaoTou = Lab3D.GetChildGameObjectByName (labObj.gmeObj, "JiaoTou").GetComponent<Animator> ();
		startTime = Time.time; 		
        _InDianDi = true;
        Lab3D.isMouseCtrlButton = true;
        if (animatorJiaoTou != null)
        {
			// The Animator's "pressed" parameter is set true here and set false again in
			// OnPointUp.
			animatorJiaoTou.SetBool ("pressed", true);
        }
        // The transfer runs once for each press, not every frame while the button is held.
        OnDianDi();
    }
	public void OnPointUp(){
		_InDianDi = false;
		if (animatorJiaoTou != null)
		{
			animatorJiaoTou.SetBool ("pressed", false); 
		}
	}

    //开始滴加溶液
    void OnDianDi()
    {
        // An open dialog stops the transfer, but the press flags and animation above are already
        // set.
        if (Lab3D.isShowingDialog)
        {
            return;
        }
        Lab3D.isMouseCtrlButton = true;

        Vector3 worldPos = labObj.gmeObj.transform.position;

		// Each layer gives one bit, and OR-ing them lets the ray hit both opaque and transparent
		// chemistry boxes.
		int layerMask = 1<<LayerMask.NameToLayer("Chem3DBox");
        int layerMaskTransparent = 1<<LayerMask.NameToLayer("Chem3DBoxTransparent");
        layerMask = layerMask | layerMaskTransparent;
        // The ray starts at the dropper's origin and runs opposite its local up axis, reaching at
        // most 0.5 units.
        Ray ray = new Ray(worldPos, -labObj.gmeObj.transform.up);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, 0.5f, layerMask))
        {
            Transform tShiKuai = hit.transform;

            //rootGameObject对应的标准名字
            GameObject gmeShiKuai = Lab3D.GetRootGameObjectFormChild(tShiKuai.gameObject, 1);				//找化学物体物体
            tmpLabObj = Lab3D.FindLabObjectByGameObject(gmeShiKuai) as LabObjectChem;
            
            if (tmpLabObj != null)
            {
				GmeTmpYiqi = gmeShiKuai;												//保存滴管
                float fStep = 0f;
                LabRongQi.WorldPositionInWitchRongQiByHRStep(labObj, worldPos, out fStep);

				//执行溶解动作
				if (labObj.chemContainer.all_yeti_tiji <= 0.01f)    //如果溶液已经滴完了
					return;

                //粒子播放
                if (ps != null)
                {
                    ps.Play();
                }
				// The whole remaining volume moves in one call, from the dropper's container into
				// the target's container.
				LabRongQi.SendYaoPin ("r", labObj.chemContainer, tmpLabObj.chemContainer, labObj.chemContainer.all_yeti_tiji);	//以桥连接各自的rongqi				
            }
        }
    }
}
