/*
 * Registers the object as a free lab item that is kept above the desktop, and seeds its chemistry
 * container with 0.2 of "MNO2". Each frame, Update sizes and colours two cubes from the remaining
 * amount and the temperature. It then looks for another lab object whose tube axis holds the flare
 * point, reads that container's oxygen share (0.21 outside any tube) and starts or stops the flare
 * and sparks. Update stores the tube's name in labObj.parentName. LateUpdate uses that name to
 * spread spark particles outward and to remove any that pass the tube's floor or wall. Start
 * relies on the labObj built in Awake.
 */
using UnityEngine;

public class _MuTan_S : MonoBehaviour
{
    public GameObject gmeFlare;
    public GameObject gmeSparks;

    public GameObject gmeCubeMuTan1;
    public GameObject gmeCubeMuTan2;

    _MuTiaoDuan_S scriptMuTiaoDuan;

    ParticleSystem psFlare;
    ParticleSystem psSparks;

    LabObjectChem labObj;

    private void Awake()
    {
        labObj = new LabObjectChem();
        labObj.isUseGravity = false; //指定物体不受重力影响
        labObj.isRigidbody = false;
        labObj.isKinematic = false;
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_FIXED;

        labObj.isCastShadows = true; //指定物体投射阴影
        labObj.isFreeObject = true; //指定物体为自由物体

        labObj.parentName = ""; //指定物体没有父物体
        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        // The floor sits 0.005 above desktopMin.y so the item rests slightly above the desk
        // surface.
        labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.000f, Lab3D.labScene.desktopMin.y + 0.005f, Lab3D.labScene.desktopMin.z + 0.000f);
        labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.000f, Lab3D.labScene.desktopMax.y + 0.000f, Lab3D.labScene.desktopMax.z - 0.000f);
        labObj.limitMinEulerAngles = new Vector3(0, 0, 0);

        // The counter is post-incremented, so showName's ObjNameNO - 1 gives the same number. For
        // example, a counter of 7 yields "仪器-7" for both and leaves the counter at 8.
        gameObject.name = "仪器-" + Lab3D.ObjNameNO++;
        labObj.name = gameObject.name;
        labObj.showName = "仪器-" + (Lab3D.ObjNameNO - 1);

        labObj.gmeObj = gameObject;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.position0 = transform.position;
        labObj.scale0 = transform.localScale;
        Lab3D.AddTCBoxA(labObj, "仪器");
        Lab3D.labObjs.Add(labObj);
    }

    void Start()
    {
        psFlare = gmeFlare.GetComponent<ParticleSystem>();
        psSparks = gmeSparks.GetComponent<ParticleSystem>();
        labObj.chemContainer.isMiFeng = true;
        labObj.chemContainer.AddYP("MNO2", 0.2f);
        labObj.chemContainer.iType[labObj.chemContainer.GetYPIndex("MNO2")] = 1;
        labObj.chemContainer.fanYingSpeed = 3;
        labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
        psFlare.Stop();
        psSparks.Stop();
    }

    private void LateUpdate()
    {
        // Sparks are only reshaped while they play and Update has found an enclosing tube.
        if (!psSparks.isPlaying) return;
        if (labObj.parentName == "") return;

        //找到火花所在的容器
        ParticleSystem ps = psSparks;
        LabObjectChem daoGuan = null;
        foreach (LabObject obj in Lab3D.labObjs)
        {
            if (obj.name == labObj.parentName)
            {
                daoGuan = obj as LabObjectChem;
                break;
            }
        }
        // The emitter position, in the tube's local frame, is the centre of the radial spread.
        Vector3 ptCenter = daoGuan.gmeObj.transform.InverseTransformPoint(ps.transform.position);

        ParticleSystem.Particle[] particles = new ParticleSystem.Particle[ps.particleCount];
        // GetParticles returns how many particles were copied, and only that many are edited and
        // written back.
        int count = ps.GetParticles(particles);
        for (int i = 0; i < count; ++i)
        {
            Vector3 ptDaoGuanPosition = daoGuan.gmeObj.transform.InverseTransformPoint(particles[i].position);
            float ptDaoGuanX = ptDaoGuanPosition.x;
            float ptDaoGuanY = ptDaoGuanPosition.y;
            float ptDaoGuanZ = ptDaoGuanPosition.z;
            float wallOffset = 0.001f;

            //以发射点为中心，向外缓慢扩散
            float dx = ptDaoGuanX - ptCenter.x;
            float dz = ptDaoGuanZ - ptCenter.z;
            // The particle is turned into a horizontal radius and angle around the emitter. The
            // angle is fed to Cos/Sin as radians.
            float voR = Mathf.Sqrt(dx * dx + dz * dz); //水平方向半径
            float voDeg = Math3D.XYToRad(dx, dz); //水平方向角，弧度制
            // The radius grows by 0.01 units per second. For example, r = 0.02 with deltaTime 0.02
            // becomes 0.0202, then it is converted back to local X/Z.
            voR += 0.01f * Time.deltaTime;
            ptDaoGuanX = ptCenter.x + voR * Mathf.Cos(voDeg);
            ptDaoGuanZ = ptCenter.z + voR * Mathf.Sin(voDeg);

            bool isRemoved = false;
            // Each HRStep row is read as a height in column 0 and a radius in column 1. Row 0's
            // height plus the offset is the floor.
            if (ptDaoGuanY < daoGuan.labRongQi.HRStep[0, 0] + wallOffset)
            {
                //低于容器底部，删除
                isRemoved = true;
            }
            else
            {
                //碰到容器壁，删除
                float ptDaoGuanR = Mathf.Sqrt(ptDaoGuanX * ptDaoGuanX + ptDaoGuanZ * ptDaoGuanZ);
                for (int j = 0; j < daoGuan.labRongQi.HRCount - 1; j++)
                {
                    // A particle above the last row's height matches no band and is kept.
                    if ((ptDaoGuanY >= daoGuan.labRongQi.HRStep[j, 0]) && (ptDaoGuanY < daoGuan.labRongQi.HRStep[j + 1, 0]))
                    {
                        // The wall radius is interpolated linearly between two rows and then
                        // pulled in by the offset. For example, heights 0 and 0.1 with radii 0.01
                        // and 0.02 at y = 0.05 give 0.015 - 0.001 = 0.014.
                        float wallR = daoGuan.labRongQi.HRStep[j, 1] + (1 - (daoGuan.labRongQi.HRStep[j + 1, 0] - ptDaoGuanY) / (daoGuan.labRongQi.HRStep[j + 1, 0] - daoGuan.labRongQi.HRStep[j, 0])) * (daoGuan.labRongQi.HRStep[j + 1, 1] - daoGuan.labRongQi.HRStep[j, 1]) - wallOffset;
                        if (ptDaoGuanR > wallR)
                        {
                            isRemoved = true;
                        }
                        break;
                    }
                }
            }

            if (isRemoved)
            {
                // With zero lifetime the particle is discarded, and moving it far away keeps it
                // out of sight until then.
                particles[i].position = new Vector3(0, 1e30f, 0);
                particles[i].remainingLifetime = 0;
            }
            else
            {
                particles[i].position = daoGuan.gmeObj.transform.TransformPoint(new Vector3(ptDaoGuanX, ptDaoGuanY, ptDaoGuanZ));
            }
        }
        // The edited particles must be written back, or the changes are lost.
        ps.SetParticles(particles, count);
    }

    private void Update()
    {
        // d is the remaining amount as a share of the starting 0.2. For example, 0.1 left halves
        // each scale axis, giving 0.006, 0.009 and 0.004.
        float F = labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("MNO2")];
        float d = F / 0.2f;
        gmeCubeMuTan1.transform.localScale = new Vector3(0.012f * d, 0.018f * d, 0.008f * d);

        if (labObj.chemContainer.wendu > 300)
        {
            // The item turns hot above 400 while some amount remains. Once hot, its temperature is
            // not allowed to fall below 400 while it is still above 300.
            if (F > 0.001f && labObj.chemContainer.wendu > 400)
            {
                labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_HOT;
            }
            if (labObj.chemContainer.iHeatingType == LabChem.HEATING_TYPE_HOT && labObj.chemContainer.wendu < 400)
            {
                labObj.chemContainer.wendu = 400;
            }

            //从暗到红
            float g = (labObj.chemContainer.wendu - 300) / 200;
            if (g > 1) g = 1;
            float r = (117 * g + 18) / 255.0f;
            float b = (29 * g + 18) / 255.0f;
            gmeCubeMuTan1.GetComponent<MeshRenderer>().material.color = new Color(r, b, 0);
            gmeCubeMuTan2.GetComponent<MeshRenderer>().material.color = new Color(r, b, 0);
        }
        else if (labObj.chemContainer.iHeatingType != LabChem.HEATING_TYPE_HOT)
        {
            gmeCubeMuTan1.GetComponent<MeshRenderer>().material.color = new Color(0.0706f, 0.0706f, 0.0706f);
            gmeCubeMuTan2.GetComponent<MeshRenderer>().material.color = new Color(0.0706f, 0.0706f, 0.0706f);
        }

        //查找火焰所在的容器
        Vector3 ptFlare = gmeFlare.transform.position;
        LabObjectChem daoGuan = null;
        // parentName is cleared after every chemistry object that misses, so it ends empty unless
        // one matches. Non-chemistry objects are skipped without touching it.
        foreach (LabObject obj in Lab3D.labObjs)
        {
            if (obj.name == labObj.name) continue;
            daoGuan = obj as LabObjectChem;
            if (daoGuan == null) continue;

            Vector3 point = daoGuan.gmeObj.transform.InverseTransformPoint(ptFlare);
            // The flare must lie inside the tube's axis cylinder, between the axis minimum height
            // and 0.02 below its maximum, within radius daoGuanAxisR.
            if ((point.y >= daoGuan.labRongQi.daoGuanAxisMin.y)
                && (point.y <= daoGuan.labRongQi.daoGuanAxisMax.y - 0.02f)
                && (point.x * point.x + point.z * point.z <= daoGuan.labRongQi.daoGuanAxisR * daoGuan.labRongQi.daoGuanAxisR))
            {
                labObj.parentName = daoGuan.name;
                break;
            }
            labObj.parentName = "";
            daoGuan = null;
        }

        //容器内氧气的比例，不在容器内时按空气计算
        float O2MolRate = 0.21f;
        if (daoGuan != null)
        {
            float O2Mol = 0;
            int iYPO2Index = daoGuan.chemContainer.GetYPIndex("O2");
            if (iYPO2Index != -1)
            {
                O2Mol = daoGuan.chemContainer.yp_mol[iYPO2Index];
            }
            // An almost empty gas total gives a share of zero instead of dividing by a near-zero
            // number.
            if (daoGuan.chemContainer.all_qiti_mol < 1e-10)
            {
                O2MolRate = 0;
            }
            else
            {
                O2MolRate = O2Mol / daoGuan.chemContainer.all_qiti_mol;
            }
        }

        // Above 0.3 a hot item ignites. From 0.1 to 0.3 the flame stops but the item stays hot. At
        // 0.1 or less it also stops being hot. Plain air at 0.21 therefore never lights the flame.
        if (O2MolRate > 0.3f)
        {
            if (labObj.chemContainer.iHeatingType == LabChem.HEATING_TYPE_HOT && psFlare.isPlaying == false)
            {
                psFlare.Play();
                psSparks.Play();
            }
        }
        else if (O2MolRate > 0.1f)
        {
            if (labObj.chemContainer.iHeatingType == LabChem.HEATING_TYPE_HOT)
            {
                psFlare.Stop();
                psSparks.Stop();
            }
        }
        else
        {
            if (labObj.chemContainer.iHeatingType == LabChem.HEATING_TYPE_HOT)
            {
                psFlare.Stop();
                psSparks.Stop();
            }
            labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
        }

        //燃尽
        if (labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("MNO2")] <= 0.0002f)
        {
            labObj.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex("MNO2")] = 0.0002f;
            labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
            psFlare.Stop();
            psSparks.Stop();
        }
    }

    /// <summary>
    /// 根据链接关系，实时更改物体的坐标
    /// </summary>
    public void UpdateTransFormForLink()
    {
        // On the "Channel" layer, nothing follows links while the mouse is held down.
        if (gameObject.layer == UnityEngine.LayerMask.NameToLayer("Channel") && Lab3D.mouseState == MouseState.MouseDown) return;

        foreach (var linkedTo in labObj.linkedTos)
        {
            // Any link other than "自由" pins the object to the linked property's position plus the
            // stored offset. It also sets the Rigidbody to kinematic, so a Rigidbody component is
            // required.
            if (linkedTo.linkType != "自由")
            {
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = true;

                //改变该交互物的坐标
                Vector3 point1;
                Transform trans = labObj.gmeObj.transform;
                labObj.gmeObj.transform.position = point1 = linkedTo.linkByProperty.position + linkedTo.relativePosition;
                trans.position = point1;
                continue;
            }

            // For "自由" links, only z follows the linked object, and only on the "Channel" layer or
            // when this is the sole link.
            if (labObj.gmeObj.layer == UnityEngine.LayerMask.NameToLayer("Channel") || labObj.linkedTos.Count == 1)
            {
                GameObject linkedObj = Lab3D.FindLabObjectByGuid(linkedTo.guid).gmeObj;
                labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, linkedObj.transform.position.z);
            }
        }
    }
}
