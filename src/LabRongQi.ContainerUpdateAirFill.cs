/*
 * Recomputes a ChemContainer's per-substance masses and volumes, and its summed liquid, solid and
 * gas totals, from the mole amounts in yp_mol. From those totals it sets the owning LabRongQi's
 * solidV and liquidV, adjusts the temperature and sets the pressure fPa. Child containers in
 * sonLabObj are refreshed first by recursion, so their liquid and solid volume can be taken out of
 * the parent's gas space. The gas-fill methods size a fill from fMaxV and the temperature and add
 * it through AddYP; initGasDX runs the update before and after, so existing gas blocks a refill
 * and the added gas shows in the totals and pressure.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Runtime.CompilerServices;
using DG.Tweening;

public partial class LabRongQi : MonoBehaviour
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	private static void UpdateChemContainer_Sub(object chemContainer)
	{
		ChemContainer container = (ChemContainer)chemContainer;
		container.all_yeti_tiji = 0f;
		container.all_guti_tiji = 0f;
		container.all_qiti_tiji = 0f;
		container.all_qiti_mol = 0f;
		container.all_zhi_liang = 0f;
		if (container.sonLabObj != null)
		{
			// The child is refreshed with a zero step time, so no cooling runs for it here.
			UpdateChemContainer(container.sonLabObj.chemContainer, 0f);
		}
		for (int i = 0; i < container.yp.Count; i++)
		{
			container.yp_zhiliang[i] = container.yp_mol[i] * container.yp[i].fenziliang;
			container.all_zhi_liang = container.all_zhi_liang + container.yp_zhiliang[i];
			container.yp_tiji[i] = 0f;
			if (container.yp[i].i_wutai == ChemCommon.WUTAI_YETI)
			{
				container.yp_tiji[i] = container.yp_zhiliang[i] / container.yp[i].midu;
				container.all_yeti_tiji = container.all_yeti_tiji + container.yp_tiji[i];
			}
			else if (container.yp[i].i_wutai == ChemCommon.WUTAI_GUTI)
			{
				// Solid volume leaves out the moles held in chendian_mol and smoke_mol. Example: 1
				// mol at fenziliang 100 with 0.5 mol in chendian_mol and midu 2 gives (100 - 50) /
				// 2 = 25.
				container.yp_tiji[i] = (container.yp_zhiliang[i] - (container.chendian_mol[i] + container.smoke_mol[i]) * container.yp[i].fenziliang) / container.yp[i].midu;
				if (container.yp_tiji[i] < 0f)
				{
					container.yp_tiji[i] = 0f;
				}
				container.all_guti_tiji = container.all_guti_tiji + container.yp_tiji[i];
			}
			else if (container.yp[i].i_wutai == ChemCommon.WUTAI_QITI)
			{
				container.all_qiti_mol = container.all_qiti_mol + container.yp_mol[i];
				container.yp_tiji[i] = container.yp_mol[i] * Lab3D.standardV * 1000f;
				container.all_qiti_tiji = container.all_qiti_tiji + container.yp_tiji[i];
			}
		}
		// Example: with all_yeti_tiji 100, all_guti_tiji 20 and fMaxV 0.0005 (500 after scaling),
		// solidV is 40 and liquidV is 100 + 20 * (100 / 500) = 104.
		container.labObj.labRongQi.solidV = container.all_guti_tiji * 2f;
		container.labObj.labRongQi.liquidV = container.all_yeti_tiji + container.all_guti_tiji * (container.all_yeti_tiji / (container.fMaxV * 1E+06f));
		container.liquidV = container.labObj.labRongQi.liquidV;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public static void UpdateChemContainer(ChemContainer chemContainer, float fStepTime = 0f)
	{
		chemContainer.all_yeti_tiji = 0f;
		chemContainer.all_guti_tiji = 0f;
		chemContainer.all_qiti_tiji = 0f;
		chemContainer.all_qiti_mol = 0f;
		chemContainer.all_zhi_liang = 0f;
		float sonVolume = 0f;
		float solventMass = 0f;
		if (chemContainer.sonLabObj != null)
		{
			UpdateChemContainer(chemContainer.sonLabObj.chemContainer, fStepTime);
			// This child volume is later subtracted from the parent's gas space when computing
			// fPa.
			sonVolume = chemContainer.sonLabObj.chemContainer.all_yeti_tiji + chemContainer.sonLabObj.chemContainer.all_guti_tiji;
		}
		for (int i = 0; i < chemContainer.yp.Count; i++)
		{
			// On a free object, entries with iType 0 are skipped entirely. Their yp_zhiliang and
			// yp_tiji keep whatever values they had before and add nothing to the totals.
			if (chemContainer.labObj != null && chemContainer.labObj.isFreeObject && chemContainer.iType[i] == 0)
			{
				continue;
			}
			chemContainer.yp_zhiliang[i] = chemContainer.yp_mol[i] * chemContainer.yp[i].fenziliang;
			chemContainer.all_zhi_liang += chemContainer.yp_zhiliang[i];
			chemContainer.yp_tiji[i] = 0f;
			if (chemContainer.yp[i].i_wutai == ChemCommon.WUTAI_YETI)
			{
				chemContainer.yp_tiji[i] = chemContainer.yp_zhiliang[i] / chemContainer.yp[i].midu;
				chemContainer.all_yeti_tiji += chemContainer.yp_tiji[i];
			}
			else if (chemContainer.yp[i].i_wutai == ChemCommon.WUTAI_GUTI)
			{
				chemContainer.yp_tiji[i] = (chemContainer.yp_zhiliang[i] - (chemContainer.chendian_mol[i] + chemContainer.smoke_mol[i]) * chemContainer.yp[i].fenziliang) / chemContainer.yp[i].midu;
				if (chemContainer.yp_tiji[i] < 0f)
				{
					chemContainer.yp_tiji[i] = 0f;
				}
				chemContainer.all_guti_tiji += chemContainer.yp_tiji[i];
			}
			else if (chemContainer.yp[i].i_wutai == ChemCommon.WUTAI_QITI)
			{
				chemContainer.all_qiti_mol += chemContainer.yp_mol[i];
				chemContainer.yp_tiji[i] = chemContainer.yp_mol[i] * Lab3D.standardV * 1000f;
				chemContainer.all_qiti_tiji += chemContainer.yp_tiji[i];
			}
			// Mass of the entry matching this symbol is gathered into solventMass, which gates the
			// cooling clamp below.
			if (chemContainer.yp[i].symbol == EncodedStrings.Default.Get(31698))
			{
				solventMass += chemContainer.yp_zhiliang[i];
			}
			// Because this runs inside the loop, only the value from the last entry persists. If
			// yp is empty, all_fuli keeps its old value.
			chemContainer.all_fuli = (chemContainer.fMaxV * 1E+06f - chemContainer.all_guti_tiji - chemContainer.all_yeti_tiji) * 1E-06f * 1.293f;
		}
		if (chemContainer.labObj != null)
		{
			chemContainer.labObj.labRongQi.solidV = chemContainer.all_guti_tiji * 2f;
			chemContainer.labObj.labRongQi.liquidV = chemContainer.all_yeti_tiji + chemContainer.all_guti_tiji * (chemContainer.all_yeti_tiji / (chemContainer.fMaxV * 1E+06f));
			chemContainer.liquidV = chemContainer.labObj.labRongQi.liquidV;
		}
		if (solventMass > 0.1f)
		{
			// The limit comes from the container's own pressure when isMiFeng is set, and from
			// Lab3D.standardAP otherwise.
			float boilingPoint = chemContainer.isMiFeng ? H2O_Pa_T.GetT(chemContainer.fPa) : H2O_Pa_T.GetT(Lab3D.standardAP);
			if (chemContainer.wendu > boilingPoint + 0.1f)
			{
				// Cools at 10 degrees per unit of fStepTime and never below boilingPoint + 0.1.
				// Example: 105 against a limit of 100 with step 1 drops to 95, which is clamped to
				// 100.1.
				chemContainer.wendu -= 10f * fStepTime;
				if (chemContainer.wendu < boilingPoint + 0.1f)
				{
					chemContainer.wendu = boilingPoint + 0.1f;
				}
			}
		}
		// A reaction refresh is flagged only when the temperature has moved at least 1 degree
		// since wendu_old and more than one second has passed since the last flag. wendu_old is
		// advanced only when the flag is set.
		if (Mathf.Abs(chemContainer.wendu - chemContainer.wendu_old) >= 1f && Time.time - chemContainer.wenduChanged_Need_To_isAutoFanYingNeedUpdate_LastTime > 1f)
		{
			chemContainer.wenduChanged_Need_To_isAutoFanYingNeedUpdate_LastTime = Time.time;
			chemContainer.isAutoFanYingNeedUpdate = true;
			chemContainer.wendu_old = chemContainer.wendu;
		}
		chemContainer.wenduK = chemContainer.wendu + 273.15f;
		if (chemContainer.labObj == null)
		{
			return;
		}
		// A free object with a parent copies the parent's pressure instead of computing its own,
		// and so relies on parentLabObj being set.
		if (chemContainer.labObj.isFreeObject && chemContainer.labObj.parentName != "")
		{
			chemContainer.fPa = chemContainer.parentLabObj.chemContainer.fPa;
			return;
		}
		float gasSpace = chemContainer.fMaxV - (chemContainer.all_guti_tiji + chemContainer.all_yeti_tiji + sonVolume) * 1E-06f;
		// The ideal-gas relation applies, using the gas moles over the space left after solids,
		// liquids and child volume (scaled back by 1E-06).
		chemContainer.fPa = chemContainer.all_qiti_mol * Lab3D.standardR * chemContainer.wenduK / gasSpace;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public static void FreeObjGsaDX(ChemContainer chemContainer)
	{
		if (Lab3D.environmentQiTi == EncodedStrings.Default.Get(64860))
		{
			// Moles that fill fMaxV at the container temperature. Example: if fMaxV equals
			// standardV * 0.001 and wenduK equals standardT, totalMol is 1.
			float totalMol = chemContainer.fMaxV / (Lab3D.standardV * 0.001f) * (Lab3D.standardT / chemContainer.wenduK);
			chemContainer.AddYP(ChemCommon.all_yp[ChemCommon.allyp_symbol_to_index(EncodedStrings.Default.Get(57098))], totalMol);
		}
		else if (Lab3D.environmentQiTi == EncodedStrings.Default.Get(12386))
		{
			float totalMol = chemContainer.fMaxV / (Lab3D.standardV * 0.001f) * (Lab3D.standardT / chemContainer.wenduK);
			// The five fractions sum to exactly 1, so the whole of totalMol is split among the
			// five entries.
			float molA = totalMol * 0.78f;
			float molB = totalMol * 0.21f;
			float molC = totalMol * 0.0094f;
			float molD = totalMol * 0.00031f;
			float molE = totalMol * 0.00029f;
			chemContainer.AddYP(ChemCommon.all_yp[ChemCommon.allyp_symbol_to_index(EncodedStrings.Default.Get(64878))], molA);
			chemContainer.AddYP(ChemCommon.all_yp[ChemCommon.allyp_symbol_to_index(EncodedStrings.Default.Get(38238))], molB);
			chemContainer.AddYP(ChemCommon.all_yp[ChemCommon.allyp_symbol_to_index(EncodedStrings.Default.Get(57098))], molC);
			chemContainer.AddYP(ChemCommon.all_yp[ChemCommon.allyp_symbol_to_index(EncodedStrings.Default.Get(74034))], molD);
			chemContainer.AddYP(ChemCommon.all_yp[ChemCommon.allyp_symbol_to_index(EncodedStrings.Default.Get(64894))], molE);
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public static void initGasDX(ChemContainer chemContainer)
	{
		// Running the update first supplies wenduK and the current gas volume used in the check
		// below.
		UpdateChemContainer(chemContainer, 0f);
		// Any gas already present stops the fill, so repeated calls do not add gas twice.
		if (chemContainer.all_qiti_tiji > 1E-10)
		{
			return;
		}
		if (Lab3D.environmentQiTi == EncodedStrings.Default.Get(64860))
		{
			float totalMol = chemContainer.fMaxV / (Lab3D.standardV * 0.001f) * (Lab3D.standardT / chemContainer.wenduK);
			chemContainer.AddYP(ChemCommon.all_yp[ChemCommon.allyp_symbol_to_index(EncodedStrings.Default.Get(57098))], totalMol);
		}
		else if (Lab3D.environmentQiTi == EncodedStrings.Default.Get(12386))
		{
			float totalMol = chemContainer.fMaxV / (Lab3D.standardV * 0.001f) * (Lab3D.standardT / chemContainer.wenduK);
			float molA = totalMol * 0.78f;
			float molB = totalMol * 0.21f;
			float molC = totalMol * 0.0094f;
			float molD = totalMol * 0.00031f;
			float molE = totalMol * 0.00029f;
			chemContainer.AddYP(ChemCommon.all_yp[ChemCommon.allyp_symbol_to_index(EncodedStrings.Default.Get(64878))], molA);
			chemContainer.AddYP(ChemCommon.all_yp[ChemCommon.allyp_symbol_to_index(EncodedStrings.Default.Get(38238))], molB);
			chemContainer.AddYP(ChemCommon.all_yp[ChemCommon.allyp_symbol_to_index(EncodedStrings.Default.Get(57098))], molC);
			chemContainer.AddYP(ChemCommon.all_yp[ChemCommon.allyp_symbol_to_index(EncodedStrings.Default.Get(74034))], molD);
			chemContainer.AddYP(ChemCommon.all_yp[ChemCommon.allyp_symbol_to_index(EncodedStrings.Default.Get(64894))], molE);
		}
		// Running the update again brings the totals and fPa in line with the gas that was just
		// added.
		UpdateChemContainer(chemContainer, 0f);
	}
}
