/*
 * Static helpers bring a ChemContainer's gas toward standard pressure and find which chemistry
 * container holds a world-space point. The lookups scan Lab3D.labObjs in order and return the
 * first match. ToStandardAPGasDX either sends away the share of gas that overflows the space not
 * filled by solids and liquids, or fills that space with environment gas. Load must read back
 * exactly what Save writes.
 */
using UnityEngine;
public partial class LabRongQi : MonoBehaviour
{
	public static void ToStandardAPGasDX(ChemContainer chemContainer)
	{
		// Called before fPa and the all_* sums are read and again at the end, so the comparison
		// and the volume terms use current values.
		UpdateChemContainer(chemContainer, 0.0f);
		if (chemContainer.fPa > Lab3D.standardAP)
		{
			var v_chu = chemContainer.fMaxV - (chemContainer.all_guti_tiji + chemContainer.all_yeti_tiji) * 0.000001f;
			float a = 0;
            // b is the volume the gas would take at wenduK and standard pressure, and a is the
            // share of it beyond v_chu. Example: b = 2 and v_chu = 1.5 give a = 0.25, so a quarter
            // of all_qiti_mol is converted at standardT and scaled by 1000000 into I_pa.
            float b = chemContainer.all_qiti_mol * Lab3D.standardR * chemContainer.wenduK / Lab3D.standardAP;
            a = (b - v_chu) / b;
            float I_pa = chemContainer.all_qiti_mol * a * Lab3D.standardR * Lab3D.standardT / Lab3D.standardAP * 1000000.0f;
			SendYaoPin(ChemCommon.StringFromBase("24=14>16"), chemContainer, null, I_pa);
		}
		else if (chemContainer.fPa < Lab3D.standardAP)
		{
			var v_chu = chemContainer.fMaxV - (chemContainer.all_guti_tiji + chemContainer.all_yeti_tiji) * 0.000001f;
			var v_bch = chemContainer.all_qiti_mol * Lab3D.standardR * chemContainer.wenduK / Lab3D.standardAP;
			if (v_chu > v_bch)
			{
				// The free volume v_chu - v_bch is divided by standardV * 0.001 and scaled by
				// standardT / wenduK. When v_chu does not exceed v_bch, nothing is added.
				float hc_gpa = (v_chu - v_bch) / (Lab3D.standardV * 0.001f) * (Lab3D.standardT / chemContainer.wenduK);

				// Only the two matched environmentQiTi values add gas; any other value leaves the
				// container unchanged.
				if (Lab3D.environmentQiTi == ChemCommon.StringFromBase("24=14>19"))
				{
					chemContainer.AddYP(ChemCommon.all_yp[ChemCommon.allyp_symbol_to_index("Ar")], hc_gpa);
				}
				else if (Lab3D.environmentQiTi == ChemCommon.StringFromBase("24=14>11"))
				{
					// The five fixed fractions sum to exactly 1, so the whole of hc_gpa is split
					// across these gases.
					float n2_gpa = hc_gpa * 0.78f;
					float o2_gpa = hc_gpa * 0.21f;
					float ar_gpa = hc_gpa * 0.0094f;
					float co2_gpa = hc_gpa * 0.00031f;
					float xe_gpa = hc_gpa * 0.00029f;

					chemContainer.AddYP(ChemCommon.all_yp[ChemCommon.allyp_symbol_to_index("N2")], n2_gpa);
					chemContainer.AddYP(ChemCommon.all_yp[ChemCommon.allyp_symbol_to_index("O2")], o2_gpa);
					chemContainer.AddYP(ChemCommon.all_yp[ChemCommon.allyp_symbol_to_index("Ar")], ar_gpa);
					chemContainer.AddYP(ChemCommon.all_yp[ChemCommon.allyp_symbol_to_index("CO2")], co2_gpa);
					chemContainer.AddYP(ChemCommon.all_yp[ChemCommon.allyp_symbol_to_index("Xe")], xe_gpa);
				}
			}
		}
		UpdateChemContainer(chemContainer, 0.0f);
	}
	/// <summary>
	/// Each band between consecutive HRStep rows gives a radius by linear interpolation of column 1
	/// against column 0. The point must fall inside that radius in local x-z.
	/// </summary>
	public static LabObjectChem WorldPositionInWitchRongQiByHRStep(LabObject labObjSelf, Vector3 dotPosition, out float fWaterDistance)
    {
        foreach (LabObject labObj in Lab3D.labObjs)
        {
            LabObjectChem labObjChem = labObj as LabObjectChem;
            if (labObjChem == null)
            {
                continue;
            }
            if (labObj == labObjSelf)
            {
                continue;
            }
            if (labObjChem.name.IndexOf(ChemCommon.StringFromBase("18=15$21>15")) != -1)
            {
                continue;
            }
            var dot = labObjChem.gmeObj.transform.InverseTransformPoint(dotPosition);
            if (dot.y >= labObjChem.labRongQi.daoGuanAxisMin.y && dot.y < labObjChem.labRongQi.daoGuanAxisMax.y)
            {
                for (int i = 0; i < labObjChem.labRongQi.HRCount - 1; ++i)
                {
                    if (dot.y >= labObjChem.labRongQi.HRStep[i, 0] && dot.y < labObjChem.labRongQi.HRStep[i + 1, 0])
                    {
                        // Example: rows (0, 1) and (2, 3) with dot.y = 1 give R = 1 + (1 - 1/2) *
                        // 2 = 2.
                        var R = labObjChem.labRongQi.HRStep[i, 1] + (1.0f - (labObjChem.labRongQi.HRStep[i + 1, 0] - dot.y) / (labObjChem.labRongQi.HRStep[i + 1, 0] - labObjChem.labRongQi.HRStep[i, 0])) * (labObjChem.labRongQi.HRStep[i + 1, 1] - labObjChem.labRongQi.HRStep[i, 1]);
                        if (dot.x * dot.x + dot.z * dot.z < R * R)
                        {
                            // Positive when the point lies above the container's cut plane in
                            // world y.
                            fWaterDistance = dotPosition.y - labObjChem.gmeObj.transform.TransformPoint(labObjChem.labRongQi.cutPlanePosition).y;
                            return labObjChem;
                        }
                        // Only the band containing dot.y is tested; missing its radius moves the
                        // search on to the next object.
                        break;
                    }
                }
            }
        }
        // fWaterDistance is 0 when no container matches, so callers must check for the null
        // return.
        fWaterDistance = 0.0f;
        return null;
    }
    public static LabObjectChem WorldPositionInWitchRongQi(Vector3 dotPosition, out float fWaterDistance)
	{
		foreach (LabObject labObj in Lab3D.labObjs)
		{
			var labObjChem = labObj as LabObjectChem;
			if (labObjChem == null)
			{
				continue;
			}
			if (labObjChem.name.IndexOf(ChemCommon.StringFromBase("18=15$21>15")) != -1)
			{
				continue;
			}
			// Unlike the HRStep lookup, free objects are skipped but the caller's own object is
			// not, and the radius and height bounds are inclusive.
			if (labObjChem.isFreeObject)
			{
				continue;
			}
			Vector3 dot = labObjChem.gmeObj.transform.InverseTransformPoint(dotPosition);
			if (dot.x * dot.x + dot.z * dot.z <= labObjChem.labRongQi.daoGuanAxisR * labObjChem.labRongQi.daoGuanAxisR)
			{
				if (dot.y <= labObjChem.labRongQi.daoGuanAxisMax.y && dot.y >= labObjChem.labRongQi.daoGuanAxisMin.y)
				{
					fWaterDistance = dotPosition.y - labObjChem.gmeObj.transform.TransformPoint(labObjChem.labRongQi.cutPlanePosition).y;
					
					return labObjChem;
				}
			}
		}
		fWaterDistance = 0.0f;
		return null;
    }
    public static LabObjectChem WorldPositionInWitchRongQiInWater(Vector3 dotPosition)
	{
		foreach (LabObject labObj in Lab3D.labObjs)
		{
			var labObjChem = labObj as LabObjectChem;
			if (labObjChem == null)
			{
				continue;
			}
			if (labObjChem.name.IndexOf(ChemCommon.StringFromBase("18=15$21>15")) != -1)
			{
				continue;
			}
			if (labObjChem.gmeObj == null)
			{
				continue;
			}
			Vector3 dot = labObjChem.gmeObj.transform.InverseTransformPoint(dotPosition);
			// The upper limit uses the cut plane's world height, and daoGuanAxisMax is still
			// checked below, so both must hold.
			if (dot.y >= labObjChem.labRongQi.daoGuanAxisMin.y && dotPosition.y < labObjChem.gmeObj.transform.TransformPoint(labObjChem.labRongQi.cutPlanePosition).y)
			{
				if (dot.x * dot.x + dot.z * dot.z <= labObjChem.labRongQi.daoGuanAxisR * labObjChem.labRongQi.daoGuanAxisR)
				{
					if (dot.y <= labObjChem.labRongQi.daoGuanAxisMax.y)
					{
						return labObjChem;
					}
				}
			}
		}
		return null;
	}
	/// <summary>
	/// BinaryReader finds each value by position only, so field order and types must match Save
	/// exactly; adding a field means editing both.
	/// </summary>
	public void Load(System.IO.BinaryReader br)
	{
		oldTalmeRelDeg = br.ReadSingle();
        isZhenDang = br.ReadBoolean();
		isJiaoBan = br.ReadBoolean();
		speedZD = br.ReadSingle();
        minRadZD = br.ReadSingle();
        maxRadZD = br.ReadSingle();
		currentRadZD = br.ReadSingle();
		lifeTimeZD = br.ReadSingle();
		boolZD = br.ReadBoolean();
        isDaoZhi = br.ReadBoolean();
		isDaoZhiAndInWater = br.ReadBoolean();
        isTalmeRel = br.ReadBoolean();
		isForceDeg = br.ReadBoolean();
        forceDeg = br.ReadSingle();
        isReDrawAll = br.ReadBoolean();
        isYiChu = br.ReadBoolean();
        isFaMenOpen = br.ReadBoolean();
        yRongQi = br.ReadSingle();
        yBottomQD = br.ReadSingle();
        maxHeightQD = br.ReadSingle();
		speedXiShuQD = br.ReadSingle();
	}
	public void Save(System.IO.BinaryWriter bw)
	{
        bw.Write(oldTalmeRelDeg);
        bw.Write(isZhenDang);
		bw.Write(isJiaoBan);
		bw.Write(speedZD);
		bw.Write(minRadZD);
        bw.Write(maxRadZD);
        bw.Write(currentRadZD);
        bw.Write(lifeTimeZD);
		bw.Write(boolZD);
		bw.Write(isDaoZhi);
        bw.Write(isDaoZhiAndInWater);
        bw.Write(isTalmeRel);
		bw.Write(isForceDeg);
        bw.Write(forceDeg);
        bw.Write(isReDrawAll);
        bw.Write(isYiChu);
        bw.Write(isFaMenOpen);
        bw.Write(yRongQi);
        bw.Write(yBottomQD);
        bw.Write(maxHeightQD);
        bw.Write(speedXiShuQD);
    }
}
