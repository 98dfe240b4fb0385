/*
 * Rebuilds the shared ChemCommon.logicDaoGuans list from Lab3D.labObjs, then works out which lab
 * object each still-unassigned end of every entry sits in. Entries come from CreatLogicDaoGuan,
 * which is called for prefix-matched objects in a second pass after their intDates[0] flags have
 * been cleared. Each end is first tested against the tube-entry cylinder of every LabObjectChem.
 * If none contains it, the end is tested against a fixed box on objects named "ShuiCao". A match
 * also records whether the end is below the liquid.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public static partial class ChemKernel
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	public static void UpdateLogicDaoGuans()
	{
		ChemCommon.logicDaoGuans.Clear();
		// Every matching flag is reset before any entry is built, so no flag left over from an
		// earlier call can suppress an object.
		for (int i = 0; i < Lab3D.labObjs.Count; i++)
		{
			if (Lab3D.labObjs[i].name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(34042)))
			{
				Lab3D.labObjs[i].intDates[0] = 0;
			}
		}
		for (int i = 0; i < Lab3D.labObjs.Count; i++)
		{
			if (Lab3D.labObjs[i].name.StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(34042)))
			{
				LabObject daoGuan = Lab3D.labObjs[i];
				// The flag is read at the moment the object is reached, so an object whose flag
				// becomes 1 during this loop is skipped and gets no second entry.
				if (daoGuan.intDates[0] != 1)
				{
					CreatLogicDaoGuan(daoGuan, null, 0);
				}
			}
		}
		for (int i = 0; i < ChemCommon.logicDaoGuans.Count; i++)
		{
			// Only ends still unset are resolved, and the first containing object wins because of
			// the break.
			if (ChemCommon.logicDaoGuans[i].labObj1 == null)
			{
				bool found = false;
				// The link number is 1-based, so link 1 reads linkByPropertys[0].
				Vector3 position = ChemCommon.logicDaoGuans[i].daoGuan1.linkByPropertys[ChemCommon.logicDaoGuans[i].daoGuan1LinkNO - 1].position;
				foreach (LabObject labObj in Lab3D.labObjs)
				{
					LabObjectChem labObjectChem = labObj as LabObjectChem;
					if (labObjectChem == null)
					{
						continue;
					}
					Vector3 localEnd = labObjectChem.gmeObj.transform.InverseTransformPoint(position);
					// The end is inside the container when its local y lies between
					// daoGuanAxisMin.y and daoGuanAxisMax.y and its distance from the local y axis
					// is within daoGuanAxisR. For example, with R = 0.02 and local x = z = 0.01,
					// 0.0002 <= 0.0004, so the end counts as inside.
					if (localEnd.y >= labObjectChem.labRongQi.daoGuanAxisMin.y && localEnd.y <= labObjectChem.labRongQi.daoGuanAxisMax.y && localEnd.x * localEnd.x + localEnd.z * localEnd.z <= labObjectChem.labRongQi.daoGuanAxisR * labObjectChem.labRongQi.daoGuanAxisR)
					{
						ChemCommon.logicDaoGuans[i].labObj1 = labObjectChem;
						// Below 0.1 liquid volume the end counts as dry, and floatDates is left
						// unchanged.
						if (labObjectChem.chemContainer.all_yeti_tiji < 0.1f)
						{
							ChemCommon.logicDaoGuans[i].isUnderLiquid1 = false;
						}
						else if (position.y < labObjectChem.gmeObj.transform.TransformPoint(labObjectChem.labRongQi.cutPlanePosition).y)
						{
							if (ChemCommon.logicDaoGuans[i].daoGuan1LinkNO == 1)
							{
								ChemCommon.logicDaoGuans[i].daoGuan1.floatDates[2] = -1f;
							}
							else
							{
								ChemCommon.logicDaoGuans[i].daoGuan1.floatDates[3] = -1f;
							}
							ChemCommon.logicDaoGuans[i].isUnderLiquid1 = true;
						}
						else
						{
							if (ChemCommon.logicDaoGuans[i].daoGuan1LinkNO == 1)
							{
								ChemCommon.logicDaoGuans[i].daoGuan1.floatDates[2] = 1f;
							}
							else
							{
								ChemCommon.logicDaoGuans[i].daoGuan1.floatDates[3] = 1f;
							}
							ChemCommon.logicDaoGuans[i].isUnderLiquid1 = false;
						}
						found = true;
						break;
					}
				}
				if (!found)
				{
					// The fallback runs only when no container matched.
					foreach (LabObject labObject in Lab3D.labObjs)
					{
						if (!labObject.name.StartsWith("ShuiCao"))
						{
							continue;
						}
						Vector3 localEnd = labObject.gmeObj.transform.InverseTransformPoint(position);
						// The fallback box spans x within ±0.092, y from 0.005 to 0.056 and z
						// within ±0.063 in local space. Any end inside it counts as submerged, and
						// floatDates is not written. If nothing matches, labObj1 stays null.
						if (localEnd.y > 0.005f && localEnd.y < 0.056f && localEnd.x > -0.092f && localEnd.x < 0.092f && localEnd.z > -0.063f && localEnd.z < 0.063f)
						{
							ChemCommon.logicDaoGuans[i].labObj1 = labObject;
							ChemCommon.logicDaoGuans[i].isUnderLiquid1 = true;
							break;
						}
					}
				}
			}
			// Resolves the second end by the same steps, using daoGuan2, daoGuan2LinkNO, labObj2
			// and isUnderLiquid2.
			if (ChemCommon.logicDaoGuans[i].labObj2 == null)
			{
				bool found = false;
				Vector3 position = ChemCommon.logicDaoGuans[i].daoGuan2.linkByPropertys[ChemCommon.logicDaoGuans[i].daoGuan2LinkNO - 1].position;
				foreach (LabObject labObj in Lab3D.labObjs)
				{
					LabObjectChem labObjectChem = labObj as LabObjectChem;
					if (labObjectChem == null)
					{
						continue;
					}
					Vector3 localEnd = labObjectChem.gmeObj.transform.InverseTransformPoint(position);
					if (localEnd.y >= labObjectChem.labRongQi.daoGuanAxisMin.y && localEnd.y <= labObjectChem.labRongQi.daoGuanAxisMax.y && localEnd.x * localEnd.x + localEnd.z * localEnd.z <= labObjectChem.labRongQi.daoGuanAxisR * labObjectChem.labRongQi.daoGuanAxisR)
					{
						ChemCommon.logicDaoGuans[i].labObj2 = labObjectChem;
						if (labObjectChem.chemContainer.all_yeti_tiji < 0.1f)
						{
							ChemCommon.logicDaoGuans[i].isUnderLiquid2 = false;
						}
						else if (position.y < labObjectChem.gmeObj.transform.TransformPoint(labObjectChem.labRongQi.cutPlanePosition).y)
						{
							if (ChemCommon.logicDaoGuans[i].daoGuan2LinkNO == 1)
							{
								ChemCommon.logicDaoGuans[i].daoGuan2.floatDates[2] = -1f;
							}
							else
							{
								ChemCommon.logicDaoGuans[i].daoGuan2.floatDates[3] = -1f;
							}
							ChemCommon.logicDaoGuans[i].isUnderLiquid2 = true;
						}
						else
						{
							if (ChemCommon.logicDaoGuans[i].daoGuan2LinkNO == 1)
							{
								ChemCommon.logicDaoGuans[i].daoGuan2.floatDates[2] = 1f;
							}
							else
							{
								ChemCommon.logicDaoGuans[i].daoGuan2.floatDates[3] = 1f;
							}
							ChemCommon.logicDaoGuans[i].isUnderLiquid2 = false;
						}
						found = true;
						break;
					}
				}
				if (!found)
				{
					foreach (LabObject labObject in Lab3D.labObjs)
					{
						if (!labObject.name.StartsWith("ShuiCao"))
						{
							continue;
						}
						Vector3 localEnd = labObject.gmeObj.transform.InverseTransformPoint(position);
						if (localEnd.y > 0.005f && localEnd.y < 0.056f && localEnd.x > -0.092f && localEnd.x < 0.092f && localEnd.z > -0.063f && localEnd.z < 0.063f)
						{
							ChemCommon.logicDaoGuans[i].labObj2 = labObject;
							ChemCommon.logicDaoGuans[i].isUnderLiquid2 = true;
							break;
						}
					}
				}
			}
		}
	}
}
