/*
 * Moves gas from the higher-pressure container to the lower-pressure one until the sender's gas
 * fits its free space at the two containers' mean pressure. Each pressure is read first. Any child
 * object's container is refreshed and its liquid and solid volume is counted as occupied space in
 * the parent. The computed amount is then handed to LabRongQi.SendYaoPin as "yp_qiti". Equal
 * pressures move nothing.
 */
using UnityEngine;
using Valve.VR;

public static partial class ChemKernel
{
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static void SendQTBetween2RongQi(LabObjectChem labObj1, LabObjectChem labObj2)
    {
        float pa1;
        float pa2;
        //所有体积
        float all_tiji_1 = 0;
        float all_tiji_2 = 0;
        if (labObj1 == null || labObj2 == null)
        {
            Debug.LogError("SendQTBetween2RongQi: container is null");
            return;
        }

        pa1 = labObj1.chemContainer.fPa;
        // The child's container is refreshed first so that its liquid and solid totals are current
        // before they are added to the parent's occupied volume.
        if (labObj1.chemContainer.sonLabObj != null)
        {
            LabRongQi.UpdateChemContainer(labObj1.chemContainer.sonLabObj.chemContainer, 0f);
            all_tiji_1 = labObj1.chemContainer.sonLabObj.chemContainer.all_yeti_tiji + labObj1.chemContainer.sonLabObj.chemContainer.all_guti_tiji;
        }

        pa2 = labObj2.chemContainer.fPa;
        if (labObj2.chemContainer.sonLabObj != null)
        {
            LabRongQi.UpdateChemContainer(labObj2.chemContainer.sonLabObj.chemContainer, 0f);
            all_tiji_2 = labObj2.chemContainer.sonLabObj.chemContainer.all_yeti_tiji + labObj2.chemContainer.sonLabObj.chemContainer.all_guti_tiji;
        }

        // Only the higher-pressure side sends, so gas flows one way per call.
        if (pa1 > pa2)
        {
            // Free gas volume: capacity minus solid, liquid and child volume, scaled by 1e-6.
            var v1 = labObj1.chemContainer.fMaxV - (labObj1.chemContainer.all_guti_tiji + labObj1.chemContainer.all_yeti_tiji + all_tiji_1) * 1e-6f;
            //计算过的物质的量
            var guoliang1 = labObj1.chemContainer.all_qiti_mol * Lab3D.standardR * labObj1.chemContainer.wenduK / (pa1 + pa2) * 2;
            // f1 is the share of the gas that does not fit at the mean pressure. For example, if
            // nRT/(pa1+pa2)*2 gives 2 and v1 is 1.5, then f1 is 0.25.
            var f1 = (guoliang1 - v1) / guoliang1;
            // Converts that share of moles to a standard-condition volume, scaled by 1e6, which is
            // the quantity SendYaoPin receives.
            var deltaPp1 = labObj1.chemContainer.all_qiti_mol * f1 * Lab3D.standardR * Lab3D.standardT / Lab3D.standardAP * 1e6f;
            LabRongQi.SendYaoPin("yp_qiti", labObj1.chemContainer, labObj2.chemContainer, deltaPp1);
            return;
        }
        else if (pa2 > pa1)
        {
            var v2 = labObj2.chemContainer.fMaxV - (labObj2.chemContainer.all_guti_tiji + labObj2.chemContainer.all_yeti_tiji + all_tiji_2) * 1e-6f;
            var guoliang2 = labObj2.chemContainer.all_qiti_mol * Lab3D.standardR * labObj2.chemContainer.wenduK / (pa1 + pa2) * 2;
            var f2 = (guoliang2 - v2) / guoliang2;
            var deltaPp2 = labObj2.chemContainer.all_qiti_mol * f2 * Lab3D.standardR * Lab3D.standardT / Lab3D.standardAP * 1e6f;
            // Mirror of the first branch, with container 2 as the source.
            LabRongQi.SendYaoPin("yp_qiti", labObj2.chemContainer, labObj1.chemContainer, deltaPp2);
        }
    }
}
