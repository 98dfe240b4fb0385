/*
 * Moves liquid between a source object and the container directly beneath it by comparing a
 * hydrostatic pressure against the receiver's fPa. A downward raycast finds the receiver, and a
 * stream effect is placed to show forward flow. Transfer amounts scale with Time.deltaTime. Return
 * values: 1 means forward flow, -1 means backflow or no forward flow, and 0 means nothing
 * happened. With iType 0 the method only reports 1 or -1 and moves nothing.
 */
using UnityEngine;
using System.Runtime.CompilerServices;

/// <summary>
/// Lab Rong Qi.
/// </summary>
public partial class LabRongQi : MonoBehaviour
{
    /// <summary>
    /// 处理将液体导入试管的问题。
    /// </summary>
    /// <param name="labObj">Lab object.</param>
	[MethodImpl(MethodImplOptions.NoInlining)]
    public int DealLvZhiGuoLv(LabObjectChem labObj,float fixedHeight, int iType=1)
    {
        // The stream effect is created once and kept hidden; every path that does not draw a
        // forward flow deactivates it again.
        if (labObj.gmeLiuShui == null) {
            labObj.gmeLiuShui = Instantiate(Resources.Load("Bundle/3DFX/LiquidFlowCircle2"), new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
            labObj.gmeLiuShui.SetActive (false);
        }

        // Nothing runs unless Lab3D.iPlayStation is 1 and the source is not flagged isTalmeRel.
        if (Lab3D.iPlayStation != 1 || labObj.labRongQi.isTalmeRel) {
            labObj.gmeLiuShui.SetActive (false);
            return 0;
        }

		// The outlet point is fixedHeight above the source's origin, and the ray searches only 0.5
		// units down on the "Sence" layer.
		Vector3 pos = labObj.gmeObj.transform.position + new Vector3(0,fixedHeight,0);

        Ray ray = new Ray(pos,Vector3.down);//射线打到的就是当前容器
        RaycastHit hit;
        GameObject otherObject;
        int layerMask = 1 << LayerMask.NameToLayer("Sence");
        if (Physics.Raycast(ray, out hit, 0.5f, layerMask))
        {
            otherObject = Lab3D.GetRootGameObjectFormChild(hit.transform.gameObject, 1);

            // A hit on the source's own root object counts as no receiver.
            if (otherObject.name != labObj.name)
            {
                LabObjectChem testTubeLabObj = Lab3D.FindLabObjectByGameObject(otherObject) as LabObjectChem;//找到受体所在的对象
                if (testTubeLabObj == null)
                {
                    return 0;
                }

                // The receiver must stand upright: DeltaAngle wraps the angle, so a z of 359.5
                // counts as 0.5 degrees.
                if (testTubeLabObj.labRongQi.isTalmeRel || !(Mathf.Abs(Mathf.DeltaAngle(0f, otherObject.transform.eulerAngles.z)) < 1f))
                {
                    labObj.gmeLiuShui.SetActive(false);
                    return 0;
                }

                float testOriginPointY = otherObject.transform.TransformPoint(0, testTubeLabObj.labRongQi.yBottomQD, 0).y;//转换成世界坐标

                float height;
                // The outlet must sit lower than maxHeightQD above the receiver's bottom; the two
                // named scenes subtract an extra 0.083 first.
                if (Lab3D.currentSceneName == "Scene_A" || Lab3D.currentSceneName == "Scene_B")
                {
                    height = pos.y - testOriginPointY - 0.083f;
                }
                else
                {
                    height = pos.y - testOriginPointY;
                }

                if (!(height < testTubeLabObj.labRongQi.maxHeightQD))
                {
                    labObj.gmeLiuShui.SetActive(false);
                    return 0;
                }

                // World y of the receiver's liquid surface.
                float liquidYOnContainer = testTubeLabObj.labRongQi.liquidHeight + testTubeLabObj.labRongQi.fRongQi_y + testTubeLabObj.gmeObj.transform.position.y;

                float ownLiquidHeight = labObj.labRongQi.liquidHeight;
                if (Lab3D.currentSceneName == "Scene_A")
                {
                    ownLiquidHeight = pos.y + labObj.labRongQi.liquidHeight - liquidYOnContainer;
                }

                float liquidHead;
                bool isUnderLiquid;
                // A submerged outlet loses head by its depth below the receiver surface. For
                // example, own height 0.05 with the outlet 0.02 under the surface gives 0.03, and
                // the result is clamped at 0.
                if (pos.y > liquidYOnContainer)
                {
                    liquidHead = ownLiquidHeight;
                    isUnderLiquid = false;
                }
                else
                {
                    liquidHead = ownLiquidHeight - (liquidYOnContainer - pos.y);
                    isUnderLiquid = true;
                    if (liquidHead < 0f)
                    {
                        liquidHead = 0f;
                    }
                }

                // 9800 times head plus a base pressure. For example, head 0.03 gives 294. Scene_C
                // forces forward flow.
                float pressure;
                if (labObj.name.StartsWith("Prefix_A"))
                {
                    pressure = 9800f * liquidHead + Lab3D.standardAP;
                }
                else
                {
                    pressure = 9800f * liquidHead + labObj.chemContainer.fPa;
                }
                if (Lab3D.currentSceneName == "Scene_C")
                {
                    pressure = 1e+10f;
                }

                if (pressure > testTubeLabObj.chemContainer.fPa)
                {
                    // Query mode stops before any transfer.
                    if (iType == 0)
                    {
                        return 1;
                    }

                    float deltLiquidV = Time.deltaTime * labObj.labRongQi.speedXiShuQD;
                    SendYaoPin("_GaiLiang", labObj.chemContainer, testTubeLabObj.chemContainer, deltLiquidV);

                    // When the source is nearly empty, the stream is hidden and the receiver is
                    // flagged to reinitialise its solid.
                    if (labObj.labRongQi.liquidV < 0.001)
                    {
                        labObj.gmeLiuShui.SetActive(false);
                        testTubeLabObj.labRongQi.isNeedInitSolid = true;
                        return 1;
                    }

                    // HRStep rows hold [height, radius] pairs describing the receiver's inner
                    // profile, and HRCount is the number of rows.
                    float[,] steps = testTubeLabObj.labRongQi.HRStep;
                    int stepCount = testTubeLabObj.labRongQi.HRCount;

                    float cutY = testTubeLabObj.labRongQi.cutPlanePosition.y;
                    if (cutY < steps[0, 0])
                    {
                        cutY = steps[0, 0];
                    }
                    float offsetX = pos.x - testTubeLabObj.gmeObj.transform.position.x;
                    float radius = 0f;
                    int step = 0;
                    while (true)
                    {
                        for (; step < stepCount - 1; step++)
                        {
                            if (cutY >= steps[step, 0] && cutY <= steps[step + 1, 0])
                            {
                                // Linear interpolation: with rows (0, 0.01) and (0.1, 0.02) and
                                // cutY 0.05, the radius is 0.015.
                                radius = steps[step, 1] + (1f - (steps[step + 1, 0] - cutY) / (steps[step + 1, 0] - steps[step, 0])) * (steps[step + 1, 1] - steps[step, 1]);
                                break;
                            }
                        }

                        // If the outlet's x offset lies outside the radius, the landing height
                        // rises by 0.001 and the search resumes from the current segment until the
                        // stream fits or the profile ends.
                        if (Mathf.Abs(offsetX) > radius && step < stepCount - 1)
                        {
                            cutY += 0.001f;
                        }
                        else
                        {
                            break;
                        }
                    }

                    // yRongQi is added to the local landing point before it is converted to world
                    // space.
                    Vector3 hitPoint = testTubeLabObj.gmeObj.transform.TransformPoint(new Vector3(testTubeLabObj.labRongQi.cutPlanePosition.x, cutY, testTubeLabObj.labRongQi.cutPlanePosition.z) + new Vector3(0, testTubeLabObj.labRongQi.yRongQi, 0));

                    // The stream is centred between the outlet and the landing point, and its y
                    // scale is half the gap.
                    labObj.gmeLiuShui.transform.position = new Vector3(pos.x, (pos.y + hitPoint.y) / 2, pos.z);

                    // Width follows flow speed: for example, speedXiShuQD 4 gives 0.002, clamped
                    // to the range 0.001 to 0.005.
                    float width = labObj.labRongQi.speedXiShuQD / 10f * 0.005f;
                    if (width < 0.001f)
                    {
                        width = 0.001f;
                    }
                    if (width > 0.005f)
                    {
                        width = 0.005f;
                    }
                    labObj.gmeLiuShui.transform.localScale = new Vector3(width, (pos.y - hitPoint.y) / 2, width);
                    labObj.gmeLiuShui.GetComponent<MeshRenderer>().material.color = labObj.labRongQi.liquidColor;

                    if (!labObj.gmeLiuShui.activeSelf)
                    {
                        labObj.gmeLiuShui.SetActive(true);
                    }
                    return 1;
                }

                if (iType == 0)
                {
                    return -1;
                }

                // Backflow needs a submerged outlet and a receiver pressure more than 100 above
                // the source's pressure.
                if (!isUnderLiquid || !(pressure + 100f < testTubeLabObj.chemContainer.fPa))
                { 
                    labObj.gmeLiuShui.SetActive(false);
                    return 0;
                }

                float backFlowV = Time.deltaTime * testTubeLabObj.labRongQi.speedXiShuQD;
                // The cap is a quarter of the source's remaining room. For example, fMaxV 0.0001
                // scales to 100, and with liquidV 59.9 the cap is (100 - 60) / 4 = 10. The result
                // is then floored at 0.
                float maxBackFlowV = (labObj.chemContainer.fMaxV * 1e+06f - (labObj.chemContainer.liquidV + 0.1f)) / 4f;
                if (backFlowV > maxBackFlowV)
                {
                    backFlowV = maxBackFlowV;
                }
                if (backFlowV < 0f)
                {
                    backFlowV = 0f;
                }

                // Liquid runs from receiver back into source, with no visible stream.
                SendYaoPin("_GaiLiang", testTubeLabObj.chemContainer, labObj.chemContainer, backFlowV);
                labObj.gmeLiuShui.SetActive(false);
                return -1;
            }
            else
            {
                labObj.gmeLiuShui.SetActive(false);
                return 0;
            }
        }
        else
        {
            labObj.gmeLiuShui.SetActive(false);
            return 0;
        }

    }
}
