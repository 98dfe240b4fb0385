/*
 * Runs one frame of pouring liquid from a lab object's spout into whatever lies below it.
 * DealTalmeRel makes sure the pourer has a hidden stream object. It casts a short ray from the
 * spout to find a receiver and sorts the receiver into one of three cases: an object whose name
 * starts with QD_PREFIX_YL_BEI or QD_PREFIX_C_BEI, a receiver that cannot take liquid, or an
 * upright open container. For a receiver that accepts liquid, it moves a clamped,
 * frame-time-scaled volume through SendYaoPin and stretches the stream mesh to the landing point.
 * This instance's isTalmeRelYeTi and labTalmeRelToObj carry state across frames, so the closing
 * block can untilt a receiver once pouring into it stops.
 */
using DG.Tweening;
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

public partial class LabRongQi : MonoBehaviour {

    /// <summary>
    /// These keys are the Resources path of the stream prefab, the name prefixes that classify
    /// pourer and receiver, the link name that redirects liquid, and the kind key sent when the
    /// pourer is nearly dry.
    /// </summary>
    private const string QD_LIUSHUI_PREFAB = "QD_LIUSHUI_PREFAB";
    private const string QD_PREFIX_YL_BEI = "QD_PREFIX_YL_BEI";
    private const string QD_PREFIX_C_BEI = "QD_PREFIX_C_BEI";
    private const string QD_PREFIX_ZI_DONG_QING = "QD_PREFIX_ZI_DONG_QING";
    private const string QD_LINK_NAME_SW = "QD_LINK_NAME_SW";
    private const string QD_YAO_PIN_DI = "QD_YAO_PIN_DI";

    /// <summary>
    /// Meant to be called once per frame for the pouring object labObj. fLeftLiquid is the volume
    /// the pourer must keep, so a frame never sends its all_yeti_tiji below that floor. NoInlining
    /// stops the JIT from inlining this method into its callers.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void DealTalmeRel(LabObjectChem labObj, float fLeftLiquid = 0)
    {
        // The stream object is created lazily and kept on labObj, so later frames reuse it. It
        // starts inactive and is shown only when a pour is actually drawn.
        if (labObj.gmeLiuShui == null)
        {
            labObj.gmeLiuShui = UnityEngine.Object.Instantiate(Resources.Load(QD_LIUSHUI_PREFAB), new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
            labObj.gmeLiuShui.SetActive(false);
        }
        // This flag is cleared at the start of every call and set back to 1 further down only
        // while this pourer is pouring into an upright receiver.
        if (labObj.name.StartsWith(QD_PREFIX_YL_BEI))
            labObj.intDates[0] = 0;

        // These stay at their defaults when no valid receiver is found, and hitedLabObj == null
        // then skips all the transfer code.
        Vector3 talmeRelGlobalPos = Vector3.zero;
        RaycastHit hitedRay = default(RaycastHit);
        GameObject hitedRootObj = null;
        LabObjectChem hitedLabObj = null;

        // Pouring needs play mode 1, the pourer's isTalmeRel flag, and an unsealed container;
        // otherwise the stream is hidden at once.
        if (Lab3D.iPlayStation == 1 && labObj.labRongQi.isTalmeRel && !labObj.chemContainer.isMiFeng)
        {
            labObj.labRongQi.isTalmeRel = true;
            // talmeRelPoint is local to the pourer, so it is converted to world space before being
            // used as the ray origin and the top of the stream.
            talmeRelGlobalPos = labObj.gmeObj.transform.TransformPoint(labObj.labRongQi.talmeRelPoint);
            Ray ray = new Ray(talmeRelGlobalPos, Vector3.down);
            // With isTalmeRelYeTi set on the pourer's labRongQi, the ray leaves along a fixed
            // direction pointing left and downward instead of straight down.
            if (labObj.labRongQi.isTalmeRelYeTi)
                ray = new Ray(talmeRelGlobalPos, new Vector3(-1f, -Mathf.Tan(1.3603096f)));
            // Only colliders on the labQDZJT layer can be hit, and only within 0.5 units of the
            // spout.
            int layerMask = 1 << LayerMask.NameToLayer("labQDZJT");
            if (UnityEngine.Physics.Raycast(ray, out hitedRay, 0.5f, layerMask))
            {
                hitedRootObj = Lab3D.GetRootGameObjectFormChild(hitedRay.transform.gameObject, 1);
                // A hit on the pourer's own collider counts as no target.
                if (hitedRootObj.name != labObj.name)
                {
                    hitedLabObj = Lab3D.FindLabObjectByGameObject(hitedRootObj) as LabObjectChem;
                    // This early return also skips the closing reset block, so a tilted receiver
                    // stays tilted for this frame.
                    if (hitedLabObj == null)
                        return;
                }
                else
                {
                    labObj.gmeLiuShui.SetActive(false);
                    isTalmeRelYeTi = false;
                }
            }
            else
            {
                labObj.gmeLiuShui.SetActive(false);
                isTalmeRelYeTi = false;
            }
        }
        else
        {
            labObj.gmeLiuShui.SetActive(false);
            isTalmeRelYeTi = false;
        }

        if (hitedLabObj != null)
        {
            // This case covers a receiver whose name starts with QD_PREFIX_YL_BEI or
            // QD_PREFIX_C_BEI. Each such object carries its own stream, found through whichever of
            // the three components it has.
            if (hitedLabObj.name.StartsWith(QD_PREFIX_YL_BEI) || hitedLabObj.name.StartsWith(QD_PREFIX_C_BEI))
            {
                _BoLiBangYL_S hitedYlS = null;
                chm_gao_006_BoLiBang hitedGaoBoLiBG = null;
                _BoLiBangC_S hitedCS = null;
                if (hitedLabObj.name.StartsWith(QD_PREFIX_YL_BEI))
                {
                    hitedYlS = hitedLabObj.gmeObj.GetComponent<_BoLiBangYL_S>();
                    hitedGaoBoLiBG = hitedLabObj.gmeObj.GetComponent<chm_gao_006_BoLiBang>();
                }
                else
                {
                    hitedGaoBoLiBG = hitedLabObj.gmeObj.GetComponent<chm_gao_006_BoLiBang>();
                    hitedCS = hitedLabObj.gmeObj.GetComponent<_BoLiBangC_S>();
                }

                // Liquid passes only when the receiver's intDates[0] is 1 and the spout is within
                // 0.02 units of the hit point.
                if (hitedLabObj.intDates[0] != 1 || !(Vector3.Distance(talmeRelGlobalPos, hitedRay.point) < 0.02))
                {
                    labObj.gmeLiuShui.SetActive(false);
                    if (hitedYlS != null)
                        hitedYlS.gmeLiuShui.SetActive(false);
                    else if (hitedGaoBoLiBG != null)
                        hitedGaoBoLiBG.gmeLiuShui.SetActive(false);
                }
                else
                {
                    // liquidV is read before any transfer, so the near-empty test below uses the
                    // volume at the start of the frame.
                    float liquidV = labObj.labRongQi.liquidV;
                    float movedLiquidV = Time.deltaTime * labObj.labRongQi.speedXiShuQD;
                    // For example, with all_yeti_tiji 5, fLeftLiquid 4.9 and a frame amount of
                    // 0.3, the else branch sends only 0.1. If all_yeti_tiji is already at or below
                    // the floor, nothing is sent.
                    if (labObj.chemContainer.all_yeti_tiji - movedLiquidV >= fLeftLiquid)
                    {
                        SendYaoPin(LabChemContainer.YAO_PING_YE_TI, labObj.chemContainer, hitedLabObj.chemContainer, movedLiquidV);
                    }
                    else
                    {
                        movedLiquidV = labObj.chemContainer.all_yeti_tiji - fLeftLiquid;
                        if (movedLiquidV > 0)
                            SendYaoPin(LabChemContainer.YAO_PING_YE_TI, labObj.chemContainer, hitedLabObj.chemContainer, movedLiquidV);
                    }

                    // Under 0.0501, the stream is hidden and a small QD_YAO_PIN_DI amount is sent
                    // instead. That amount scales to 0.1 of the frame rate in LabSmallMap and 0.5
                    // elsewhere.
                    if (liquidV < 0.0501)
                    {
                        labObj.gmeLiuShui.SetActive(false);
                        if (Lab3D.currentSceneName == "LabSmallMap")
                            SendYaoPin(QD_YAO_PIN_DI, labObj.chemContainer, hitedLabObj.chemContainer, 0.1f * Time.deltaTime * labObj.labRongQi.speedXiShuQD);
                        else
                            SendYaoPin(QD_YAO_PIN_DI, labObj.chemContainer, hitedLabObj.chemContainer, 0.5f * Time.deltaTime * labObj.labRongQi.speedXiShuQD);
                        hitedLabObj.labRongQi.isNeedInitSolid = true;

                        if (hitedYlS != null)
                            hitedYlS.gmeLiuShui.SetActive(false);
                        else if (hitedGaoBoLiBG != null)
                            hitedGaoBoLiBG.gmeLiuShui.SetActive(false);
                        else if (hitedCS != null)
                            hitedCS.gmeLiuShui.SetActive(false);
                    }
                    else
                    {
                        // The stream is centred halfway between the spout and the hit point, and
                        // its y scale is half that drop. The x and z scales keep it thin.
                        labObj.gmeLiuShui.transform.position = new Vector3(talmeRelGlobalPos.x, (talmeRelGlobalPos.y + hitedRay.point.y) / 2, talmeRelGlobalPos.z);
                        labObj.gmeLiuShui.transform.localScale = new Vector3(0.005f, (talmeRelGlobalPos.y - hitedRay.point.y) / 2, 0.005f);
                        labObj.gmeLiuShui.GetComponent<MeshRenderer>().material.color = labObj.labRongQi.liquidColor;
                        if (labObj.gmeLiuShui.activeSelf == false)
                            labObj.gmeLiuShui.SetActive(true);

                        if (hitedYlS != null)
                        {
                            // The receiver's own stream runs from the hit point to the receiver's
                            // origin and is lifted 0.001 units, using the same half-distance
                            // scaling.
                            hitedYlS.gmeLiuShui.transform.position = (hitedRay.point + hitedLabObj.gmeObj.transform.position) / 2 + new Vector3(0, 0.001f, 0);
                            hitedYlS.gmeLiuShui.transform.localScale = new Vector3(0.006f, Vector3.Distance(hitedRay.point, hitedLabObj.gmeObj.transform.position) / 2, 0.006f);
                            hitedYlS.gmeLiuShui.GetComponent<MeshRenderer>().material.color = labObj.labRongQi.liquidColor;
                            if (hitedYlS.gmeLiuShui.activeSelf == false)
                                hitedYlS.gmeLiuShui.SetActive(true);
                        }
                        else if (hitedGaoBoLiBG != null)
                        {
                            // This stream is not moved. Only its z scale grows with the distance
                            // from the hit point to the receiver origin, 0.006 per 0.2 units.
                            hitedGaoBoLiBG.gmeLiuShui.transform.localScale = new Vector3(0.006f, 0.1f, 0.006f * Vector3.Distance(hitedRay.point, hitedLabObj.gmeObj.transform.position) / 0.2f);
                            hitedGaoBoLiBG.gmeLiuShui.GetComponentInChildren<MeshRenderer>().material.color = labObj.labRongQi.liquidColor;
                            if (hitedGaoBoLiBG.gmeLiuShui.activeSelf == false)
                                hitedGaoBoLiBG.gmeLiuShui.SetActive(true);
                        }
                        else if (hitedCS != null)
                        {
                            hitedCS.gmeLiuShui.transform.position = (hitedRay.point + hitedLabObj.gmeObj.transform.position) / 2 + new Vector3(0, 0.001f, 0);
                            hitedCS.gmeLiuShui.transform.localScale = new Vector3(0.006f, Vector3.Distance(hitedRay.point, hitedLabObj.gmeObj.transform.position) / 2, 0.006f);
                            hitedCS.gmeLiuShui.GetComponent<MeshRenderer>().material.color = labObj.labRongQi.liquidColor;
                            if (hitedCS.gmeLiuShui.activeSelf == false)
                                hitedCS.gmeLiuShui.SetActive(true);
                        }
                    }
                }
            }
            else if (hitedLabObj.labRongQi.isTalmeRel || hitedLabObj.chemContainer.isMiFeng
                || !(Mathf.Abs(hitedRootObj.transform.eulerAngles.z) < 1f || Mathf.Abs(hitedRootObj.transform.eulerAngles.z - 360f) < 11f))
            {
                labObj.gmeLiuShui.SetActive(false);
                isTalmeRelYeTi = false;
            }
            else
            {
                // This is the world height of the receiver's pouring bottom. The spout must sit
                // less than maxHeightQD above it for the pour to continue.
                float mLocalHi = hitedRootObj.transform.TransformPoint(0f, hitedLabObj.labRongQi.yBottomQD, 0f).y;
                if (!(talmeRelGlobalPos.y - mLocalHi < hitedLabObj.labRongQi.maxHeightQD))
                {
                    labObj.gmeLiuShui.SetActive(false);
                    isTalmeRelYeTi = false;
                }
                else
                {
                    // Setting this to 1 is what lets a QD_PREFIX_YL_BEI object act as a receiver
                    // in the first case on a later frame.
                    if (labObj.name.StartsWith(QD_PREFIX_YL_BEI))
                    {
                        labObj.intDates[0] = 1;
                    }
                    else if (hitedRootObj.name.StartsWith(QD_PREFIX_ZI_DONG_QING) && hitedLabObj.linkedTos.Count <= 1
                        && hitedLabObj.chemContainer.parentLabObj == null && !isTalmeRelYeTi)
                    {
                        // Snap an automatically tilted receiver so that its last profile row sits
                        // at the spout, then rotate it -10 degrees about the spout. This happens
                        // only once, while isTalmeRelYeTi is false, so later frames do not re-snap
                        // it.
                        hitedRootObj.transform.position = talmeRelGlobalPos - new Vector3(hitedLabObj.labRongQi.HRStep[hitedLabObj.labRongQi.HRCount - 1, 1], hitedLabObj.labRongQi.HVStep[hitedLabObj.labRongQi.HVCount - 1, 0], 0f);
                        hitedRootObj.transform.eulerAngles = Vector3.zero;
                        hitedRootObj.transform.RotateAround(talmeRelGlobalPos, Vector3.forward, -10f);
                        // Recording the receiver lets the closing block find and untilt it. The
                        // intDates[0] and forceDeg values of -10 match the rotation just applied.
                        labTalmeRelToObj = hitedLabObj;
                        hitedLabObj.labRongQi.isBeingQD = true;
                        isTalmeRelYeTi = true;
                        hitedLabObj.intDates[0] = -10;
                        hitedLabObj.labRongQi.forceDeg = -10f;
                        hitedLabObj.labRongQi.isForceDeg = true;
                    }

                    float liquidV = labObj.labRongQi.liquidV;
                    float movedLiquidV = Time.deltaTime * labObj.labRongQi.speedXiShuQD;
                    // The clamp is the same as in the first case, but canSend also blocks the call
                    // when the floor is already reached.
                    bool canSend = true;
                    if (labObj.chemContainer.all_yeti_tiji - movedLiquidV < fLeftLiquid)
                    {
                        movedLiquidV = labObj.chemContainer.all_yeti_tiji - fLeftLiquid;
                        canSend = movedLiquidV > 0;
                    }
                    if (canSend)
                    {
                        LabObjectChem linkedLabObj = null;
                        // Only the first linkedBys entry is examined, because the loop always
                        // breaks after it. If that entry's linkByNameSW matches QD_LINK_NAME_SW,
                        // the liquid goes into the linked object's container instead.
                        if (hitedLabObj.name.StartsWith("chm_gao_003") && hitedLabObj.linkedBys.Count > 0)
                        {
                            foreach (var tp in hitedLabObj.linkedBys)
                            {
                                if (tp.linkByNameSW == QD_LINK_NAME_SW)
                                    linkedLabObj = Lab3D.FindLabObjectByGuid(tp.linkByGuid) as LabObjectChem;
                                break;//只可能链接一个
                            }
                        }
                        if (linkedLabObj != null)
                            SendYaoPin(LabChemContainer.YAO_PING_YE_TI, labObj.chemContainer, linkedLabObj.chemContainer, movedLiquidV);
                        else
                            SendYaoPin(LabChemContainer.YAO_PING_YE_TI, labObj.chemContainer, hitedLabObj.chemContainer, movedLiquidV);
                    }

                    // This is the same near-empty handling as the first case, except the
                    // LabSmallMap factor here is 0.05.
                    if (liquidV < 0.0501)
                    {
                        labObj.gmeLiuShui.SetActive(false);
                        if (Lab3D.currentSceneName == "LabSmallMap")
                            SendYaoPin(QD_YAO_PIN_DI, labObj.chemContainer, hitedLabObj.chemContainer, 0.05f * Time.deltaTime * labObj.labRongQi.speedXiShuQD);
                        else
                            SendYaoPin(QD_YAO_PIN_DI, labObj.chemContainer, hitedLabObj.chemContainer, 0.5f * Time.deltaTime * labObj.labRongQi.speedXiShuQD);
                        hitedLabObj.labRongQi.isNeedInitSolid = true;
                    }
                    else
                    {
                        // The stream should end on the receiver's cut plane, but never below the
                        // first profile row HRStep[0,0].
                        float cutPointY = hitedLabObj.labRongQi.cutPlanePosition.y;
                        if (cutPointY < hitedLabObj.labRongQi.HRStep[0, 0])
                            cutPointY = hitedLabObj.labRongQi.HRStep[0, 0];
                        // This is the spout's horizontal offset from the receiver origin, compared
                        // against the interior half-width at each height.
                        float startX = talmeRelGlobalPos.x - hitedLabObj.gmeObj.transform.position.x;
                        float halfWidth = 0;
                        int startIndex = 0;
                        // The loop raises cutPointY by 0.001 until the profile at that height is
                        // at least as wide as startX. It also stops when the height passes the
                        // last row, where no segment is found and the last halfWidth is kept. For
                        // example, with rows (0, 0.02) and (0.1, 0.04) and startX 0.035, y 0.05
                        // gives 0.03, so it climbs to y 0.075, where the width reaches 0.035.
                        while (true)
                        {
                            int i;
                            for (i = startIndex; i < hitedLabObj.labRongQi.HRCount - 1; i++)
                            {
                                if (cutPointY >= hitedLabObj.labRongQi.HRStep[i, 0] && cutPointY <= hitedLabObj.labRongQi.HRStep[i + 1, 0])
                                {
                                    // This is linear interpolation of the half-width column: the
                                    // fraction equals (cutPointY minus the lower height) divided
                                    // by the row gap.
                                    halfWidth = hitedLabObj.labRongQi.HRStep[i, 1] + (1f - (hitedLabObj.labRongQi.HRStep[i + 1, 0] - cutPointY) / (hitedLabObj.labRongQi.HRStep[i + 1, 0] - hitedLabObj.labRongQi.HRStep[i, 0])) * (hitedLabObj.labRongQi.HRStep[i + 1, 1] - hitedLabObj.labRongQi.HRStep[i, 1]);
                                    break;
                                }
                            }
                            if (Mathf.Abs(startX) > halfWidth && i < hitedLabObj.labRongQi.HRCount - 1)
                            {
                                // The next scan starts from the segment just matched, because a
                                // higher cutPointY can only fall in that segment or a later one.
                                startIndex = i;
                                cutPointY += 0.001f;
                            }
                            else
                            {
                                break;
                            }
                        }

                        // yRongQi is added to the local height before converting, giving the world
                        // point where the stream lands.
                        Vector3 qigangPos = hitedLabObj.gmeObj.transform.TransformPoint(new Vector3(hitedLabObj.labRongQi.cutPlanePosition.x, cutPointY, hitedLabObj.labRongQi.cutPlanePosition.z) + new Vector3(0, hitedLabObj.labRongQi.yRongQi, 0));
                        // The stream is drawn only when the spout is above the landing point;
                        // otherwise it would need a negative height.
                        if (talmeRelGlobalPos.y - qigangPos.y > 0)
                        {
                            labObj.gmeLiuShui.transform.position = new Vector3(talmeRelGlobalPos.x, (talmeRelGlobalPos.y + qigangPos.y) / 2, talmeRelGlobalPos.z);
                            labObj.gmeLiuShui.transform.localScale = new Vector3(0.005f, (talmeRelGlobalPos.y - qigangPos.y) / 2, 0.005f);
                            labObj.gmeLiuShui.GetComponent<MeshRenderer>().material.color = labObj.labRongQi.liquidColor;
                            if (labObj.gmeLiuShui.activeSelf == false)
                                labObj.gmeLiuShui.SetActive(true);
                        }
                        else
                        {
                            labObj.gmeLiuShui.SetActive(false);
                        }
                    }
                }
            }
        }

        // When this frame did not keep a receiver tilted, restore the one tilted earlier. This
        // clears its forced angle and flags and asks for a full redraw. The reset runs after all
        // the branches above so that any of them can clear isTalmeRelYeTi.
        if (!isTalmeRelYeTi && labTalmeRelToObj != null)
        {
            labTalmeRelToObj.gmeObj.transform.eulerAngles = Vector3.zero;
            labTalmeRelToObj.labRongQi.isBeingQD = false;
            labTalmeRelToObj.intDates[0] = 0;
            // intDates[0] was just set to 0, so forceDeg returns to 0. isReDrawAll then makes the
            // receiver redraw with no forced angle.
            labTalmeRelToObj.labRongQi.forceDeg = labTalmeRelToObj.intDates[0];
            labTalmeRelToObj.labRongQi.isReDrawAll = true;
            labTalmeRelToObj = null;
        }
    }

}
