/*
 * Models a chemistry apparatus as two state objects, a chemical container and a vessel, both
 * created in the constructor. Lab3DSetAPByR derives the container's pressure from its gas amount,
 * temperature and leftover volume. SubSave and SubLoad stream the container first and the vessel
 * second. SubCopy takes the source's container and copies the vessel's motion and state fields one
 * by one.
 */
using UnityEngine;
using System.Runtime.CompilerServices;
using System.IO;

public class LabObjectChem : LabObject
{
	public GameObject gmeLiuShui;

	public LabRongQi labRongQi;

	public ChemContainer chemContainer;

	// Every apparatus script fills labRongQi and chemContainer right after new LabObjectChem()
	public LabObjectChem() { labRongQi = new LabRongQi { labObj = this }; chemContainer = new ChemContainer { labObj = this }; }
	//上一帧的位置和角度
	public Vector3 oldPosition;

	public Vector3 oldEulerAngles;
	//氢气的药品名
	public const string STR_YP_H2 = "H2";

	//控制压强的反应容器：即本容器
	public LabObjectChem reactTankControl { get { return this; } }

	//按理想气体状态方程（R）由气体量、温度和剩余空间求容器压强
	public static void Lab3DSetAPByR(ChemContainer container1)
	{
		// Solid and liquid volumes are scaled by 1E-06 before being subtracted from fMaxV, so
		// 0.0005 and 200 leave 0.0003 of gas space.
		float gasSpace = container1.fMaxV - (container1.all_guti_tiji + container1.all_yeti_tiji) * 1E-06f;
		// This is P = nRT/V. When solids and liquids fill fMaxV, gasSpace is 0 and fPa becomes
		// infinite, or NaN if there is no gas.
		container1.fPa = container1.all_qiti_mol * Lab3D.standardR * container1.wenduK / gasSpace;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public override void SubSave(BinaryWriter bw)
	{
		// SubLoad reads in the same order, so these two calls must stay in step with it.
		chemContainer.Save(bw);
		labRongQi.Save(bw);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public override void SubLoad(BinaryReader br)
	{
		chemContainer.Load(br);
		labRongQi.Load(br);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public override void SubCopy(LabObject from)
	{
		// The source's container is reused, and its labObj is then pointed at this object.
		chemContainer = ((LabObjectChem)from).chemContainer;
		chemContainer.labObj = this;
		// The vessel object itself is kept, so its labObj still refers to this object. Only the
		// listed fields are taken from the source.
		labRongQi.oldTalmeRelDeg = ((LabObjectChem)from).labRongQi.oldTalmeRelDeg;
		labRongQi.isZhenDang = ((LabObjectChem)from).labRongQi.isZhenDang;
		labRongQi.isJiaoBan = ((LabObjectChem)from).labRongQi.isJiaoBan;
		labRongQi.speedZD = ((LabObjectChem)from).labRongQi.speedZD;
		labRongQi.minRadZD = ((LabObjectChem)from).labRongQi.minRadZD;
		labRongQi.maxRadZD = ((LabObjectChem)from).labRongQi.maxRadZD;
		labRongQi.currentRadZD = ((LabObjectChem)from).labRongQi.currentRadZD;
		labRongQi.lifeTimeZD = ((LabObjectChem)from).labRongQi.lifeTimeZD;
		labRongQi.boolZD = ((LabObjectChem)from).labRongQi.boolZD;
		labRongQi.isDaoZhi = ((LabObjectChem)from).labRongQi.isDaoZhi;
		labRongQi.isDaoZhiAndInWater = ((LabObjectChem)from).labRongQi.isDaoZhiAndInWater;
		labRongQi.isTalmeRel = ((LabObjectChem)from).labRongQi.isTalmeRel;
		labRongQi.isForceDeg = ((LabObjectChem)from).labRongQi.isForceDeg;
		labRongQi.forceDeg = ((LabObjectChem)from).labRongQi.forceDeg;
		labRongQi.isReDrawAll = ((LabObjectChem)from).labRongQi.isReDrawAll;
		labRongQi.isYiChu = ((LabObjectChem)from).labRongQi.isYiChu;
		labRongQi.isFaMenOpen = ((LabObjectChem)from).labRongQi.isFaMenOpen;
		labRongQi.yRongQi = ((LabObjectChem)from).labRongQi.yRongQi;
		labRongQi.yBottomQD = ((LabObjectChem)from).labRongQi.yBottomQD;
		labRongQi.maxHeightQD = ((LabObjectChem)from).labRongQi.maxHeightQD;
		labRongQi.speedXiShuQD = ((LabObjectChem)from).labRongQi.speedXiShuQD;
	}
}
