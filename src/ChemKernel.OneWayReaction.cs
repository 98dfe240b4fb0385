/*
 * Advances one reaction entry of a container by one time step, moving moles from its reactants to
 * its products. It first classifies the reaction by the first reactant actually present, looking
 * for a "_GUTI" or "H2O" marker; that result later decides whether products feed the precipitate
 * and bubble tallies. It then checks whether every reactant can supply its rate-based demand. If
 * so, that amount is used; otherwise the limiting reactant sets the extent and is fully consumed
 * in this step. The method changes yp_mol, the precipitate add/reduce tallies, bubble and smoke
 * amounts, fLastMol and isAutoFanYingNeedUpdate in place.
 */
using UnityEngine;
using System;

public static partial class ChemKernel
{
	/// <summary>
	/// 单项反应
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	static void fanying_danxiang(ChemContainer chemContainer, int i, float d_fanying_sd, float fStepTime)
	{
		// These flags are set by at most one reactant, because the loop below breaks at the first
		// present reactant that carries either marker.
		bool isGuTi = false;
		bool isYeTi = false;
		bool chenDianKong = false;

		//先检查反应物的状态
		for( int k = 0; k < chemContainer.fcs[i].reactantCount; k++ )
		{
			//取出实际反应物名字
			string reactantName = chemContainer.fcs[i].strReactant[k];
			// The lookup ignores the sub-state entry, so a reactant held only under its
			// "_GUTI_SUB_WUTAI" entry counts as absent here and is skipped.
			int index = ChemCommon.ypname_to_index_in_ChemContainer_Ignore_SubWutai(chemContainer, reactantName);
			if( index == -1 ){
				continue;
			}
			// The negated comparison also skips NaN amounts, not only amounts at or below 1e-10
			// mol.
			if( !(chemContainer.yp_mol[index] > 1e-10) ){
				continue;
			}
			if( yp_biao_shi(reactantName) == "_GUTI" ){
				isGuTi = true;
				// chenDianKong means a solid reactant is present but has no precipitate recorded;
				// it later routes gas products to qi_pao_molA instead of qi_pao_molB.
				if( chemContainer.chendian_mol[index] < 1e-10 ){
					chenDianKong = true;
				}
				break;
			}
			if( yp_biao_shi(reactantName) == "H2O" ){
				isYeTi = true;
				break;
			}
		}

		//检查每种反应物的量是否足够
		bool isEnough = true;
		for( int k = 0; k < chemContainer.fcs[i].reactantCount; k++ )
		{
			string reactantName = chemContainer.fcs[i].strReactant[k];
			float sum = 0f;
			for( int r = 0; r < chemContainer.yp.Count; r++ ){
				// Availability is summed over every entry whose symbol starts with the reactant
				// name minus its last character, so main and sub-state entries of one substance
				// are pooled.
				if( chemContainer.yp[r].symbol.StartsWith(reactantName.Substring(0, reactantName.Length - 1)) ){
					sum += chemContainer.yp_mol[r];
				}
			}
			// Demand is coefficient × fSpeed × fStepTime × d_fanying_sd; for example 2 × 0.5 ×
			// 0.02 × 1 = 0.02 mol. Any single reactant short of its demand sends the whole
			// reaction to the limiting-reactant branch.
			if( chemContainer.fcs[i].iReactant[k] * chemContainer.fcs[i].fSpeed * fStepTime * d_fanying_sd > sum ){
				isEnough = false;
			}
		}

		if( isEnough ){
			//反应物足够，按反应速度计算
			for( int k = 0; k < chemContainer.fcs[i].reactantCount; k++ )
			{
				string reactantName = chemContainer.fcs[i].strReactant[k];

				int vectorIndex;
				int subIndex;
				// A "_GUTI" reactant may be stored as a main entry and a sub-state entry, so both
				// indices are looked up.
				if( yp_biao_shi(reactantName) == "_GUTI" ){
					vectorIndex = ChemCommon.ypname_to_index_in_ChemContainer(chemContainer, yp_chem_sign(reactantName) + "_GUTI");
					subIndex = ChemCommon.ypname_to_index_in_ChemContainer(chemContainer, yp_chem_sign(reactantName) + "_GUTI_SUB_WUTAI");
				}else{
					vectorIndex = ChemCommon.ypname_to_index_in_ChemContainer(chemContainer, reactantName);
					subIndex = -1;
				}
				// If only the sub-state entry exists, it is promoted to the main slot so the
				// single-entry path below handles it.
				if( vectorIndex == -1 && subIndex != -1 ){
					vectorIndex = subIndex;
					subIndex = -1;
				}
				if( -1 == vectorIndex ){
					Debug.LogError("没找到反应物===");
				}

				float molA = chemContainer.yp_mol[vectorIndex];
				float molB = 0f;
				if( subIndex != -1 ){
					molB = chemContainer.yp_mol[subIndex];
				}

				float result = chemContainer.fcs[i].iReactant[k] * chemContainer.fcs[i].fSpeed * fStepTime * d_fanying_sd;
				// fLastMol is overwritten on each pass, so it ends up holding the last reactant's
				// consumed amount.
				chemContainer.fcs[i].fLastMol = result;

				float resultA = 0f;
				float resultB = 0f;
				if( subIndex == -1 ){
					resultA = result;
					chemContainer.yp_mol[vectorIndex] -= resultA;
				}else if( molA + molB < 1e-26 ){
					chemContainer.yp_mol[vectorIndex] = 0f;
					chemContainer.yp_mol[subIndex] = 0f;
				}else{
					// The draw is split in proportion to each entry's share. For example, molA
					// 0.3, molB 0.1 and result 0.04 give resultA 0.03 and resultB 0.01.
					resultA = result * molA / (molA + molB);
					resultB = result * molB / (molA + molB);
					chemContainer.yp_mol[vectorIndex] -= resultA;
					chemContainer.yp_mol[subIndex] -= resultB;
				}

				//沉淀的量同步减少
				if( yp_biao_shi(chemContainer.yp[vectorIndex].symbol) == "_GUTI" && chemContainer.chendian_mol[vectorIndex] > 0f ){
					// Precipitate drops by the amount consumed but never below zero;
					// chendian_mol_reduce records what was actually removed.
					if( chemContainer.chendian_mol[vectorIndex] > resultA ){
						chemContainer.chendian_mol[vectorIndex] -= resultA;
						chemContainer.chendian_mol_reduce[vectorIndex] += resultA;
					}else{
						chemContainer.chendian_mol_reduce[vectorIndex] += chemContainer.chendian_mol[vectorIndex];
						chemContainer.chendian_mol[vectorIndex] = 0f;
					}
				}
				if( subIndex != -1 && yp_biao_shi(chemContainer.yp[subIndex].symbol) == "_GUTI" && chemContainer.chendian_mol[subIndex] > 0f ){
					if( chemContainer.chendian_mol[subIndex] > resultB ){
						chemContainer.chendian_mol[subIndex] -= resultB;
						chemContainer.chendian_mol_reduce[subIndex] += resultB;
					}else{
						chemContainer.chendian_mol_reduce[subIndex] += chemContainer.chendian_mol[subIndex];
						chemContainer.chendian_mol[subIndex] = 0f;
					}
				}
			}

			/*计算每种生成物质的量*/
			for( int k = 0; k < chemContainer.fcs[i].productCount; k++ )
			{
				int vectorIndex = ChemCommon.ypname_to_index_in_ChemContainer(chemContainer, chemContainer.fcs[i].strProduct[k]);
				float molValue = chemContainer.fcs[i].iProduct[k] * chemContainer.fcs[i].fSpeed * fStepTime * d_fanying_sd;
				// An exact zero before adding means the product newly appears, which raises the
				// container's update flag.
				if( chemContainer.yp_mol[vectorIndex] == 0f ){
					chemContainer.isAutoFanYingNeedUpdate = true;
				}
				chemContainer.yp_mol[vectorIndex] += molValue;

				//生成固体时产生沉淀
				if( chemContainer.yp[vectorIndex].i_wutai == ChemCommon.WUTAI_GUTI && chemContainer.liquidV > 0.01 && !isGuTi ){
					// Two reactions by name, one of them only in one scene, add solid product
					// without recording precipitate.
					if( !(Lab3D.currentSceneName == "Scene_A" && chemContainer.fcs[i].name == "FanYing_A") &&
					    chemContainer.fcs[i].name != "FanYing_B" ){
						chemContainer.chendian_mol[vectorIndex] += molValue;
						chemContainer.chendian_mol_add[vectorIndex] += molValue;
					}
				}
				//生成气体时产生气泡
				if( chemContainer.yp[vectorIndex].i_wutai == ChemCommon.WUTAI_QITI && !isYeTi ){
					if( chenDianKong ){
						chemContainer.qi_pao_molA = chemContainer.qi_pao_molA + molValue;
					}else{
						chemContainer.qi_pao_molB = chemContainer.qi_pao_molB + molValue;
					}
				}
				// Only these three reaction names add their products to smoke_mol, whatever the
				// product's state.
				if( chemContainer.fcs[i].name == "FanYing_C" ||
				    chemContainer.fcs[i].name == "FanYing_D" ||
				    chemContainer.fcs[i].name == "FanYing_E" ){
					chemContainer.smoke_mol[vectorIndex] += molValue;
				}
			}
		}else{
			//反应物不足，以最少的反应物计算
			float liangJia = 0f;
			// liangJia starts as the total moles of the first reactant across its main and
			// sub-state entries. jieGuo, that total divided by its coefficient, is the reaction
			// extent.
			string firstName = chemContainer.fcs[i].strReactant[0];
			int firstIndex;
			int firstSubIndex;
			if( yp_biao_shi(firstName) == "_GUTI" ){
				firstIndex = ChemCommon.ypname_to_index_in_ChemContainer(chemContainer, yp_chem_sign(firstName) + "_GUTI");
				firstSubIndex = ChemCommon.ypname_to_index_in_ChemContainer(chemContainer, yp_chem_sign(firstName) + "_GUTI_SUB_WUTAI");
			}else{
				firstIndex = ChemCommon.ypname_to_index_in_ChemContainer(chemContainer, firstName);
				firstSubIndex = -1;
			}
			if( firstIndex != -1 ){
				liangJia += chemContainer.yp_mol[firstIndex];
			}
			if( firstSubIndex != -1 ){
				liangJia += chemContainer.yp_mol[firstSubIndex];
			}
			// Here speed and step time are not used, so the extent can consume all of the limiting
			// reactant at once. The first coefficient must be nonzero, or the extent becomes
			// infinite or NaN.
			float jieGuo = liangJia / chemContainer.fcs[i].iReactant[0];

			for( int k = 1; k < chemContainer.fcs[i].reactantCount; k++ )
			{
				float sum = 0f;
				string reactantName = chemContainer.fcs[i].strReactant[k];
				int vectorIndex;
				int subIndex;
				if( yp_biao_shi(reactantName) == "_GUTI" ){
					vectorIndex = ChemCommon.ypname_to_index_in_ChemContainer(chemContainer, yp_chem_sign(reactantName) + "_GUTI");
					subIndex = ChemCommon.ypname_to_index_in_ChemContainer(chemContainer, yp_chem_sign(reactantName) + "_GUTI_SUB_WUTAI");
				}else{
					vectorIndex = ChemCommon.ypname_to_index_in_ChemContainer(chemContainer, reactantName);
					subIndex = -1;
				}
				if( vectorIndex != -1 ){
					sum += chemContainer.yp_mol[vectorIndex];
				}
				if( subIndex != -1 ){
					sum += chemContainer.yp_mol[subIndex];
				}
				// Any reactant that cannot cover coefficient × extent lowers the extent. For
				// example, 0.6 mol at coefficient 2 gives 0.3, then 0.2 mol at coefficient 1
				// lowers it to 0.2.
				if( chemContainer.fcs[i].iReactant[k] * jieGuo > sum ){
					liangJia = sum;
					jieGuo = liangJia / chemContainer.fcs[i].iReactant[k];
				}
			}

			// The consumption below repeats the rate branch but uses coefficient × jieGuo.
			// Availability here is exact main plus sub-state lookups rather than the prefix sums
			// used in the sufficiency check.
			for( int k = 0; k < chemContainer.fcs[i].reactantCount; k++ )
			{
				string reactantName = chemContainer.fcs[i].strReactant[k];

				int vectorIndex;
				int subIndex;
				if( yp_biao_shi(reactantName) == "_GUTI" ){
					vectorIndex = ChemCommon.ypname_to_index_in_ChemContainer(chemContainer, yp_chem_sign(reactantName) + "_GUTI");
					subIndex = ChemCommon.ypname_to_index_in_ChemContainer(chemContainer, yp_chem_sign(reactantName) + "_GUTI_SUB_WUTAI");
				}else{
					vectorIndex = ChemCommon.ypname_to_index_in_ChemContainer(chemContainer, reactantName);
					subIndex = -1;
				}
				if( vectorIndex == -1 && subIndex != -1 ){
					vectorIndex = subIndex;
					subIndex = -1;
				}
				if( -1 == vectorIndex ){
					Debug.LogError("没找到反应物===" + chemContainer.labObj.name + "===" + yp_chem_sign(reactantName) + "===");
				}

				float molA = chemContainer.yp_mol[vectorIndex];
				float molB = 0f;
				if( subIndex != -1 ){
					molB = chemContainer.yp_mol[subIndex];
				}

				// With the final extent, the limiting reactant's demand equals its whole available
				// amount, so it is driven to about zero.
				float result = chemContainer.fcs[i].iReactant[k] * jieGuo;
				chemContainer.fcs[i].fLastMol = result;

				float resultA = 0f;
				float resultB = 0f;
				if( subIndex == -1 ){
					resultA = result;
					chemContainer.yp_mol[vectorIndex] -= resultA;
				}else if( molA + molB < 1e-26 ){
					chemContainer.yp_mol[vectorIndex] = 0f;
					chemContainer.yp_mol[subIndex] = 0f;
				}else{
					resultA = result * molA / (molA + molB);
					resultB = result * molB / (molA + molB);
					chemContainer.yp_mol[vectorIndex] -= resultA;
					chemContainer.yp_mol[subIndex] -= resultB;
				}

				//沉淀的量同步减少
				if( yp_biao_shi(chemContainer.yp[vectorIndex].symbol) == "_GUTI" && chemContainer.chendian_mol[vectorIndex] > 0f ){
					if( chemContainer.chendian_mol[vectorIndex] > resultA ){
						chemContainer.chendian_mol[vectorIndex] -= resultA;
						chemContainer.chendian_mol_reduce[vectorIndex] += resultA;
					}else{
						chemContainer.chendian_mol_reduce[vectorIndex] += chemContainer.chendian_mol[vectorIndex];
						chemContainer.chendian_mol[vectorIndex] = 0f;
					}
				}
				if( subIndex != -1 && yp_biao_shi(chemContainer.yp[subIndex].symbol) == "_GUTI" && chemContainer.chendian_mol[subIndex] > 0f ){
					if( chemContainer.chendian_mol[subIndex] > resultB ){
						chemContainer.chendian_mol[subIndex] -= resultB;
						chemContainer.chendian_mol_reduce[subIndex] += resultB;
					}else{
						chemContainer.chendian_mol_reduce[subIndex] += chemContainer.chendian_mol[subIndex];
						chemContainer.chendian_mol[subIndex] = 0f;
					}
				}
			}

			/*总量出来计算每种生成物质的量*/
			for( int k = 0; k < chemContainer.fcs[i].productCount; k++ )
			{
				int vectorIndex = ChemCommon.ypname_to_index_in_ChemContainer(chemContainer, chemContainer.fcs[i].strProduct[k]);
				// Products scale with the same extent. Continuing the example, a product with
				// coefficient 2 gains 0.4 mol, with the same precipitate, bubble and smoke rules
				// as the rate branch.
				float molValue = chemContainer.fcs[i].iProduct[k] * jieGuo;
				if( chemContainer.yp_mol[vectorIndex] == 0f ){
					chemContainer.isAutoFanYingNeedUpdate = true;
				}
				chemContainer.yp_mol[vectorIndex] += molValue;

				//生成固体时产生沉淀
				if( chemContainer.yp[vectorIndex].i_wutai == ChemCommon.WUTAI_GUTI && chemContainer.liquidV > 0.01 && !isGuTi ){
					if( !(Lab3D.currentSceneName == "Scene_A" && chemContainer.fcs[i].name == "FanYing_A") &&
					    chemContainer.fcs[i].name != "FanYing_B" ){
						chemContainer.chendian_mol[vectorIndex] += molValue;
						chemContainer.chendian_mol_add[vectorIndex] += molValue;
					}
				}
				//生成气体时产生气泡
				if( chemContainer.yp[vectorIndex].i_wutai == ChemCommon.WUTAI_QITI && !isYeTi ){
					if( chenDianKong ){
						chemContainer.qi_pao_molA = chemContainer.qi_pao_molA + molValue;
					}else{
						chemContainer.qi_pao_molB = chemContainer.qi_pao_molB + molValue;
					}
				}
				if( chemContainer.fcs[i].name == "FanYing_C" ||
				    chemContainer.fcs[i].name == "FanYing_D" ||
				    chemContainer.fcs[i].name == "FanYing_E" ){
					chemContainer.smoke_mol[vectorIndex] += molValue;
				}
			}
		}
	}
}
