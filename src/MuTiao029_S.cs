/*
 * Runs a lab wick-and-flame object: Awake registers it as a free desktop object with a menu, and
 * Start fills its sealed container with 0.1 of "qi". Each frame, Update moves a match to the wick,
 * lights the fire and then, while iDianRanState is 2, scales the body by the remaining qi. It also
 * looks for an open container around the flame and derives a ratio tgc from it, which either
 * enlarges the flame, keeps it normal or puts it out. _ShakeGame and ZhengDangXiMie both lower
 * _KongQiStartSize, the size Update gives the flame in the normal range, and Update maps
 * iHeatingType_HC onto the container's heating type.
 */
using UnityEngine;


public partial class MuTiao029_S : MonoBehaviour{


    //media

    public Material Huox;



    //public variable
    public GameObject gmeHuoXin;
    public GameObject gmeBodyCube;
    public GameObject gmeFire;
    private GameObject gmeSmoke;
    public GameObject gmeHuoChai;
    public int iDianRanState = 0;
    public LabObjectChem labObj;
    /// <summary>
    /// Update sets this to 3 on every burning frame, then clears it when the flame size is zero,
    /// the qi is used up or tgc is too low.
    /// </summary>
    private float iHeatingType_HC = 0;//0:无热,3:加热
    /// <summary>
    /// Time of the last match tween, so an unfinished tween is reissued at most once a second.
    /// </summary>
    private float _addiTween= 0;

    /// <summary>
    /// Flame size used when tgc is in the normal range. Lighting sets it to 0.03, shaking makes it
    /// decay, and moving fast makes ZhengDangXiMie zero it.
    /// </summary>
    private float _KongQiStartSize = 0;
    /// <summary>
    /// Last fire position. Vector3.zero means none is recorded yet, so the first speed check
    /// measures a distance of 0.
    /// </summary>
    private Vector3 OldPos;
    /// <summary>
    /// Pose saved when a shake starts and restored when it ends.
    /// </summary>
    private Vector3 backupPosition;
    private Vector3 backupeulerAngles;


    /* data*/
    GameObject parentObj;
    /// <summary>
    /// Container that the flame was found inside this frame, or null. It is recomputed every frame.
    /// </summary>
    LabObjectChem parentLabObjChem = null;


    void Awake()
    {
        // The name takes the current counter before it is incremented, so showName's ObjNameNO-1
        // gives the same number. With a counter of 5, both end in 5 and the counter becomes 6.
        gameObject.name = "TcTiaoShiYiQi2"+ Lab3D.ObjNameNO++;
        gmeHuoChai.SetActive(false);
        labObj = new LabObjectChem();
        labObj.gmeObj = gameObject;
        labObj.name = gameObject.name;
        labObj.showName = "TcTiaoShiYiQi2"+(Lab3D.ObjNameNO -1);
        labObj.parentName = "";
        labObj.isFreeObject = true;
        labObj.position0= transform.position;
        labObj.eulerAngles0= transform.eulerAngles;
        labObj.scale0 = this.transform.localScale;
        labObj.isCastShadows = true;
        labObj.isRigidbody = false;
        labObj.isUseGravity = false;
        labObj.isKinematic = false;
        labObj.limitPXType=ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType=ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        // Position is held inside the desktop box. Update later raises the minimum y by 0.2.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x+0, Lab3D.labScene.desktopMin.y , Lab3D.labScene.desktopMin.z+0);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x-0, Lab3D.labScene.desktopMax.y , Lab3D.labScene.desktopMax.z-0);
        // Rotation is fixed for the limit system. Update and the shake set transform angles
        // directly.
        labObj.limitEXType =ConstLimit.LIMIT_FIXED;
        labObj.limitEYType =ConstLimit.LIMIT_FIXED;
        labObj.limitEZType =ConstLimit.LIMIT_FIXED;
        labObj.limitMinEulerAngles =new Vector3(0,0,0);
        Lab3D.AddTCBoxA(labObj,"TcTiaoShiYiQi2");
        labObj.isMenuEnable=true;
        labObj.labMenu = new LabMenu();
        labObj.labMenu.menuPosition = new Vector3(35,0,0);
        // Two menu slots are allocated, but only the first gets text and a state here.
        labObj.labMenu.iCount =2;
        labObj.labMenu.strMenu = new string[2];
        labObj.labMenu.strMenu[0] = "设为家";
        labObj.labMenu.iMenuState =new int[2];
        labObj.labMenu.iMenuState[0] = LabMenu.MENU_STATE_ENABLE;
        Lab3D.labObjs.Add(labObj);
    }




    void Start()
    {
        // Start runs after Awake, so labObj exists by now. The 0.1 of qi is the reference amount
        // Update divides by to scale the body.
        labObj.chemContainer.isMiFeng =true;
        labObj.chemContainer.AddYP("qi",0.1f);
        labObj.chemContainer.fMaxV=1;
        labObj.chemContainer.iType[labObj.chemContainer.GetYPIndex("qi")] =1;
        labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
        // The smoke is stopped here so that it plays only when the flame goes out while heating.
        gmeSmoke = Lab3D.GetChildGameObjectStartsWith(this.gameObject,"ParticleSystem_Smoke_S021");
        gmeSmoke.GetComponent<ParticleSystem>().Stop();
    }

    void Update()
    {
        // While this is dragged on solidLayer below y 0.2, it is lifted to 0.21 over one second.
        if(this.gameObject.layer == LayerMask.NameToLayer("solidLayer") && Lab3D.mouseState == MouseState.MouseDown && transform.position.y < 0.2f)
        {
            iTween.MoveTo(gameObject,new Vector3(transform.position.x,0.21f,transform.position.z),1f);
        }
        // Once above 0.2, the rotation is reset and the minimum y limit is raised by 0.2.
        if(transform.position.y > 0.2f)
        {
            transform.eulerAngles = Vector3.zero;
            labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x+0, Lab3D.labScene.desktopMin.y+0.2f , Lab3D.labScene.desktopMin.z+0);
        }

        if(labObj.isDianRaning ==true){
            // Lighting is cancelled when exactly one object links to this one.
            if(labObj.linkedBys.Count==1)
            {
                labObj.isDianRaning = false;
                iDianRanState = 0;
            }
            else
            {
                if(iDianRanState ==0)
                {
                    // The match is reset to its local start, then tweened to a world point offset
                    // from this object, and state 1 waits for it to arrive.
                    gmeHuoChai.transform.localPosition = new Vector3(0.0148f,-0.1976f,0);
                    gmeHuoChai.SetActive(true);
                    iTween.MoveTo(gmeHuoChai,this.gameObject.transform.position + new Vector3(-0.03f,-0.1971936f,0),1f);
                    iDianRanState = 1;
                }
                if(iDianRanState ==1)
                {
                    // Arrival within 0.001 lights the fire. The flame size becomes 0.03, the state
                    // becomes 2, and the match is hidden and reset.
                    if(Vector3.Distance(gmeHuoChai.transform.position,this.gameObject.transform.position + new Vector3(-0.03f,-0.1971936f,0))<0.001f){
                        labObj.isDianRaning = false;
                        gmeHuoChai.SetActive(false);
                        gmeFire.SetActive(true);
                        gmeHuoXin.GetComponent<MeshRenderer>().material = Huox;
                        if(!gmeFire.GetComponent<ParticleSystem>().isPlaying)
                        {
                            gmeFire.GetComponent<ParticleSystem>().Play();
                        }
                        _KongQiStartSize = 0.03f;
                        gmeFire.GetComponent<ParticleSystem>().startSize = _KongQiStartSize;
                        iDianRanState = 2;
                        iTween.Stop(gmeHuoChai);
                        gmeHuoChai.transform.localPosition = new Vector3(0.0148f,-0.1976f,0);
                    }
                    else if(Time.time - _addiTween >1)//1秒钟
                    {
                        iTween.MoveTo(gmeHuoChai,this.gameObject.transform.position + new Vector3(-0.03f,-0.1971936f,0),1f);
                        _addiTween = Time.time;
                    }
                }
            }
        }

        if(iDianRanState == 2){
            iHeatingType_HC = 3;
            // Qi is measured against the initial 0.1. For example, 0.05 mol gives a body y scale
            // of 0.5 and a wick y of -0.2*0.5+0.0025 = -0.0975.
            float qi_mol = labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("qi")];
            gmeBodyCube.transform.localScale = new Vector3(1,qi_mol/0.1f,1);
            gmeHuoXin.transform.localPosition = new Vector3(0,-0.2f*(qi_mol/0.1f)+0.0025f,0);
            gmeFire.transform.position = gmeHuoXin.transform.position;

            // The old parent name is kept so a change can be detected at the end of this block.
            parentObj = null;
            parentLabObjChem = null;
            string oldParentName = labObj.parentName;
            if(gmeFire.activeInHierarchy)
            {
                // A 0.01 sphere at the flame is searched, and the first collider named
                // LinkCollider is resolved through Lab3D to a lab object.
                Collider[] colliders = Physics.OverlapSphere(gmeFire.transform.position,0.01f);
                for(int k = 0; k < colliders.Length; k++)
                {
                    if(colliders[k].name == "LinkCollider")
                    {
                        parentObj = Lab3D.GetRootGameObjectFormChild(colliders[k].gameObject,2);
                        parentLabObjChem = Lab3D.FindLabObjectByGameObject(parentObj) as LabObjectChem;
                        break;
                    }
                }
            }

            float tgc = 0;
            // Inside an open container, tgc = rq023 mol / all gas mol. For example, 0.004/0.01 =
            // 0.4. A container with less than 0.00005 gas counts as 0.21, and a ratio below 0.03
            // is clamped to 0.031.
            if(parentLabObjChem != null && parentLabObjChem.labRongQi.isFaMenOpen == true)
            {
                labObj.parentName = parentLabObjChem.name;
                labObj.chemContainer.parentLabObj = parentLabObjChem;
                float yansuan = 0;
                int yansuan_index = parentLabObjChem.chemContainer.GetYPIndex("rq023");
                if(yansuan_index != -1)
                {
                    yansuan = parentLabObjChem.chemContainer.yp_mol[yansuan_index];
                }
                if(parentLabObjChem.chemContainer.all_qiti_mol<0.00005f){
                    tgc = 0.21f;
                }
                else
                {
                    tgc = yansuan / parentLabObjChem.chemContainer.all_qiti_mol;
                    if(tgc < 0.03f)
                    {
                        tgc = 0.031f;
                    }
                }
            }
            else
            {
                // In open air tgc is 0.21. Qi burns at 0.0005 per second, but only while heating
                // is still on after the size and playing check.
                tgc = 0.21f;
                labObj.parentName = "";
                labObj.chemContainer.parentLabObj = null;
                if(gmeFire.GetComponent<ParticleSystem>().startSize == 0 || !gmeFire.GetComponent<ParticleSystem>().isPlaying)
                {
                    iHeatingType_HC = 0;
                }
                if(iHeatingType_HC == 3)
                {
                    int qiKy_index = labObj.chemContainer.GetYPIndex("qi");
                    if(labObj.chemContainer.yp_mol[qiKy_index] > 0)
                    {
                        labObj.chemContainer.yp_mol[qiKy_index] -= 0.0005f * Time.deltaTime;
                    }
                }
            }

            // A parent change flags the container so its reactions are recalculated.
            if(oldParentName != labObj.parentName)
            {
                labObj.chemContainer.isAutoFanYingNeedUpdate = true;
            }

            // A tgc above 0.22 enlarges the flame and forces heating on. For example, 0.4 gives
            // 0.05*0.19+0.03 = 0.0395, and _KongQiStartSize is restored to 0.03.
            if(tgc > 0.22)
            {
                gmeFire.GetComponent<ParticleSystem>().startSize = 0.05f*(tgc -0.21f)+0.03f;
                iHeatingType_HC = 3;
                _KongQiStartSize = 0.03f;
            }
            else
            {
                // From just above 0.03 up to 0.22 (open air included), the flame takes
                // _KongQiStartSize and the motion check runs. At 0.03 or below, the flame goes out
                // with smoke, a darkened wick and state -1.
                if(tgc >0.03)
                {
                    gmeFire.GetComponent<ParticleSystem>().startSize= _KongQiStartSize ;
                    ZhengDangXiMie();
                }
                else
                {
                    if(iHeatingType_HC == 3)
                    {
                        gmeSmoke.GetComponent<ParticleSystem>().Play();
                    }
                    iDianRanState = -1;
                    iHeatingType_HC = 0;
                    gmeHuoXin.GetComponent<MeshRenderer>().material.color = new Color(0.1f,0.1f,0.1f);
                    gmeFire.GetComponent<ParticleSystem>().Stop();
                }
            }

            int qi_index = labObj.chemContainer.GetYPIndex("qi");
            // Written as !(x > 0) so that zero, negative and NaN amounts all count as used up. The
            // amount is clamped to 0 and the fire is hidden.
            if(!(labObj.chemContainer.yp_mol[qi_index] > 0))
            {
                labObj.chemContainer.yp_mol[qi_index] = 0;
                if(iHeatingType_HC == 3)
                {
                    gmeSmoke.GetComponent<ParticleSystem>().Play();
                }
                iHeatingType_HC = 0;
                gmeFire.SetActive(false);
                gmeHuoXin.GetComponent<MeshRenderer>().material.color = new Color(0.1f,0.1f,0.1f);
            }

            if(iHeatingType_HC == 3)
            {
                labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_HOT;
            }
            else
            {
                labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
            }
        }

        // This runs in every state. A live flame of size 0.03 or less gets the motion check, and a
        // size of 0 resets the local rotation.
        if(gmeFire.activeSelf && gmeFire.GetComponent<ParticleSystem>().startSize <= 0.03f && gmeFire.GetComponent<ParticleSystem>().startSize > 0)
        {
            ZhengDangXiMie();
        }
        else if(gmeFire.GetComponent<ParticleSystem>().startSize == 0)
        {
            this.gameObject.transform.localEulerAngles = new Vector3(0f,0f,0);
        }

        if(labObj.labRongQi.isZhenDang){//抖动
            _ShakeGame();
        }
    }



    /// <summary>
    /// Skipped while dragging on solidLayer. A link that is not "down" snaps this object to the
    /// linking object's position plus the offset and needs a Rigidbody here. A "down" link copies
    /// only the z of the linked object, and only when this is on solidLayer or has exactly one
    /// link.
    /// </summary>
    public void UpdateTransFormForLink()
    {
        if(this.gameObject.layer == LayerMask.NameToLayer("solidLayer") && Lab3D.mouseState == MouseState.MouseDown)
        {
            return;
        }

        foreach (Lab3D.LinkedTo item in labObj.linkedTos)
        {
            if(item.linkType != "down")
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic=true;
                labObj.gmeObj.transform.position =item.linkByProperty.position +  item.relativePosition ;
                continue;
            }
            if(labObj.gmeObj.layer != LayerMask.NameToLayer("solidLayer") && labObj.linkedTos.Count != 1)
            {
                continue;
            }
            if(Lab3D.FindLabObjectByGuid(item.guid) ==null)
            {
                continue;
            }
            GameObject inParentTo =Lab3D.FindLabObjectByGuid(item.guid).gmeObj;

            labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x,
                    labObj.gmeObj.transform.position.y,
                    inParentTo.transform.position.z);
        }
    }
    
    /// <summary>
    /// Acts only when the flame size is exactly 0.03. Speed is distance over deltaTime, so moving
    /// 0.1 in 0.016 s gives 6.25, which is above 5 and zeroes _KongQiStartSize. The next frame in
    /// the normal range then applies a flame size of 0.
    /// </summary>
    private void ZhengDangXiMie()
    {
        if(gmeFire.GetComponent<ParticleSystem>().startSize != 0.03f)
        {
            return;
        }
        Vector3 ps = gmeFire.transform.position;
        float juli = 0;
        if(OldPos != Vector3.zero)
        {
            juli = Vector3.Distance(ps,OldPos);
        }
        OldPos = ps;
        if(juli/Time.deltaTime > 5){
            _KongQiStartSize = 0;
        }
    }
    /// <summary>
    /// Start time of the shake. isShaking and _zhenDang let only one shake run at a time.
    /// </summary>
    float startTimeZD = 0;
    bool isShaking = false;
    bool _zhenDang = true;
    void _ShakeGame(){
        // A shake starts only when nothing links to this object and it has no links out, or just
        // one "down" link. Otherwise the shake request is cleared.
        if(!isShaking && _zhenDang){
            if(labObj.linkedBys.Count == 0 &&
                (labObj.linkedTos.Count == 0 || (labObj.linkedTos.Count == 1 && labObj.linkedTos[0].linkType == "down"))){
                backupPosition = transform.position;
                backupeulerAngles = transform.eulerAngles;
                isShaking = true;
                startTimeZD = Time.time;
                _zhenDang = false;
            }
            else{
                labObj.labRongQi.isZhenDang = false;
                isShaking = false;
            }
        }

        if(!isShaking){
            return;
        }

        // After 2 seconds the saved pose is restored, the request is cleared and the flame size is
        // zeroed.
        if(Time.time - startTimeZD >2)
        {
            isShaking = false;
            _zhenDang = true;
            transform.position = backupPosition;
            transform.eulerAngles = backupeulerAngles;
            labObj.labRongQi.isZhenDang = false;
            _KongQiStartSize = 0;
            return;
        }

        // boolZD sets the direction. The z angle moves at speedZD per second between minRadZD and
        // maxRadZD and reverses at each bound.
        if(labObj.labRongQi.boolZD){
            if(labObj.labRongQi.currentRadZD > 180){
                labObj.labRongQi.currentRadZD = -labObj.labRongQi.currentRadZD;
            }
            if(labObj.labRongQi.currentRadZD < labObj.labRongQi.maxRadZD){
                labObj.labRongQi.currentRadZD+=labObj.labRongQi.speedZD * Time.deltaTime;
                transform.eulerAngles = new Vector3(0,0,labObj.labRongQi.currentRadZD);
            }
            else{
                labObj.labRongQi.boolZD = false;
                labObj.labRongQi.currentRadZD-=labObj.labRongQi.speedZD * Time.deltaTime;
                transform.eulerAngles = new Vector3(0,0,labObj.labRongQi.currentRadZD);
            }
        }
        else{
            if(labObj.labRongQi.currentRadZD > labObj.labRongQi.minRadZD){
                labObj.labRongQi.currentRadZD-=labObj.labRongQi.speedZD * Time.deltaTime;
                transform.eulerAngles = new Vector3(0,0,labObj.labRongQi.currentRadZD);
            }
            else{
                labObj.labRongQi.boolZD = true;
                labObj.labRongQi.currentRadZD+=labObj.labRongQi.speedZD * Time.deltaTime;
                transform.eulerAngles = new Vector3(0,0,labObj.labRongQi.currentRadZD);
            }
        }

        // The object is detached from any parent so the shake rotation applies to it alone.
        transform.parent = null;

        // isZhenDang stays true until the shake ends, so during a shake all incoming links are
        // disabled, and so are outgoing links other than "down".
        if(labObj.labRongQi.isTalmeRel || labObj.labRongQi.isZhenDang){
            foreach(Lab3D.LinkByProperty item in labObj.linkByPropertys){
                item.isEnable = false;
            }

            foreach(Lab3D.LinkToProperty item in labObj.linkToPropertys){
                if(item.linkType != "down"){
                    item.isEnable = false;
                }
            }
        }
        else{
            foreach(Lab3D.LinkByProperty item in labObj.linkByPropertys){
                item.isEnable = true;
            }

            foreach(Lab3D.LinkToProperty item in labObj.linkToPropertys){
                item.isEnable = true;
            }
        }

        // The flame size decays by 0.015 per second, so 0.03 reaches 0 after about two seconds. A
        // negative value is reset to 0.
        if(_KongQiStartSize>=0){
            _KongQiStartSize -= 0.015f*Time.deltaTime;
        }
        else{
            _KongQiStartSize = 0;
        }
    }

}
