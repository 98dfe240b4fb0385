/*
 * Drips liquid from the currently selected lab container into the container found below it while
 * the pointer is held down. OnPointDown starts the held state, Update calls OnDianDi repeatedly
 * while it lasts, and OnPointUp ends it and fires one last drop. OnDianDi casts a short downward
 * ray from the selected object and either spawns a drop prefab that carries the source and target,
 * or shows a hint on the Tishi message object. time_TiShi counts down how long a hint stays, and
 * Update repeats the same raycast to clear a hint once the situation changes. Outside VR it also
 * plays a tilt animation on the selected object.
 */
using UnityEngine;

public	class	PMBDianDi_S:MonoBehaviour	{

bool	_InDianDi;
float	fDianDiTime;
/// <summary>
/// Seconds between drops while held, so 0.5 gives two drops per second.
/// </summary>
float	fDianDiStep = 0.5f;

float	startTime;
GameObject	GmeTmpYiqi;
GameObject	Tishi;
GameObject	Canvas;

/// <summary>
/// Resolved once in Start, so the tilt animation follows the object selected when this component
/// started.
/// </summary>
GameObject	lastSelectGmeObj;
Animator	ani;

/// <summary>
/// Seconds the current hint has left, set to shiJian (4) whenever a hint is shown and counted down
/// in Update.
/// </summary>
float	time_TiShi;
int	shiJian = 4;

string	hint1;
string	hint2;
string	hint3;
string	hint4;
string	hint5;

void	 Start()	{

Canvas = GameObject.Find("Canvas");

if ((lastSelectGmeObj = Lab3D.FindLabObjectByName(Lab3D.lastSelectedGmeObjName).gmeObj)!=null)
	ani = lastSelectGmeObj.GetComponentInChildren<Animator>();

if (Canvas.transform.Find("Tishi")!=null)
	Tishi = Canvas.transform.Find("Tishi").gameObject;

hint1 = Lab3D.languagesDic["AnHePiGuiShuiKuHua"];
hint2 = Lab3D.languagesDic["InputRongZhi"];
hint3 = Lab3D.languagesDic["InputWater"];
hint4 = Lab3D.languagesDic["HuaTiAddDaoManWeiZhi"];
hint5 = Lab3D.languagesDic["HuaTiAddDaoManWeiZhi"];
}

void	Update()	{
RaycastHit	hit;
float	height2_9;
GameObject	hit_game;
LabObjectChem	hit_game_so;
LabObjectChem	srcLabObjectChem;
LabObjectChem	walkLabObjectChem;
Vector3	p1;
GameObject	cutPlaneRootGameObject;


if (_InDianDi)	{
	// The first drop waits 0.5 s after the press, and later drops are spaced by fDianDiStep; for
	// example, a press at t=10 drips just after 10.5, then again after 11.0.
	if (Time.time - startTime > 0.5f && Time.time - fDianDiTime > fDianDiStep)	{
		OnDianDi();
		fDianDiTime = Time.time;
		}
	}
	
if (CameraMain_S.IsVR == false && lastSelectGmeObj!=null)	{
	if (lastSelectGmeObj.name.StartsWith("ShiYan0RongQiHuaTi") || lastSelectGmeObj.name.StartsWith("ShiYan0RongQi"))	{
		// A speed of 0 is the paused rest state that OnPointUp leaves behind; this restarts the
		// tilt forward from 2% of the clip.
		if (ani.speed==0f)	{
			ani.speed = 1f;
			ani.Play("ShiYan0RongQi|shift", 0, 0.02f);
			ani.SetFloat("Speed", 1f);
			}
		}
	}

if (time_TiShi > 0f)	{
	time_TiShi -= Time.deltaTime;
	if (time_TiShi <= 0f)
	time_TiShi = 0;
	}

// If the canvas had no Tishi child, one is built from Resources, parented to the canvas with z set
// to 0, and cleared.
if (Tishi==null)	{
	Tishi = Instantiate(Resources.Load("Tishi"), new Vector3(0,38.9f,0), Quaternion.identity) as GameObject;
	Tishi.name = "Tishi";
	Tishi.transform.parent = Canvas.transform;
	Tishi.GetComponent<RectTransform>().anchoredPosition = new Vector3(0,38.9f,0);
	Tishi.transform.localPosition = new Vector3(Tishi.transform.localPosition.x,Tishi.transform.localPosition.y,0);
	Tishi.transform.localScale = new Vector3(1f,1f,1f);
	Tishi.GetComponent<_Message_S>().ShowMessage(null,0);
	}

// The rest of Update repeats OnDianDi's raycast only to decide whether a shown hint has gone
// stale.
if ((srcLabObjectChem = Lab3D.FindLabObjectByName(Lab3D.lastSelectedGmeObjName) as LabObjectChem) == null) return;

p1 = srcLabObjectChem.gmeObj.transform.position;
Ray ray = new Ray(p1, Vector3.down);
int	bixule,bixu2;
// The ray reaches 0.5 units and hits only these two layers combined.
bixule = 1 << LayerMask.NameToLayer("ShiYan1_RongQi_RTS");
bixu2 = 1 << LayerMask.NameToLayer("WaterPipeDetached");
bixule |= bixu2;
if (!Physics.Raycast(ray, out hit,0.5f,bixule)) return;

hit_game = Lab3D.GetRootGameObjectFormChild(hit.transform.gameObject,1);
hit_game_so = Lab3D.FindLabObjectByGameObject(hit_game) as LabObjectChem;
if (hit_game_so == null) return;

height2_9 = 0;
walkLabObjectChem = LabRongQi.WorldPositionInWitchRongQiByHRStep(srcLabObjectChem, p1, out height2_9);

// GmeTmpYiqi is the target of the last OnDianDi call, so a hint is cleared once the ray lands on a
// different object.
if (GmeTmpYiqi!=null && hit_game != GmeTmpYiqi && Tishi!=null && time_TiShi > 0f)	{
	Tishi.GetComponent<_Message_S>().ShowMessage(null,0);
	time_TiShi = 0;
	}

if (walkLabObjectChem==null) return;

cutPlaneRootGameObject = Lab3D.GetChildGameObjectByName(walkLabObjectChem.gmeObj,"ShiYan1_RongQi_RTS");
// This is the same condition under which OnDianDi shows a hint, so the hint is kept.
if (walkLabObjectChem == hit_game_so || cutPlaneRootGameObject.activeSelf == false) return;

if (srcLabObjectChem.chemContainer.all_yeti_tiji > 0.01f && Tishi!=null && time_TiShi > 0f)	{
	Tishi.GetComponent<_Message_S>().ShowMessage(null,0);
	time_TiShi = 0;
	}
}

public	void	OnPointDown()	{
startTime = Time.time;
_InDianDi = true;
Lab3D.isMouseCtrlButton = true;
}

/// <summary>
/// Releasing always fires one more drop, so a quick tap still drips once.
/// </summary>
public	void	OnPointUp()	{
_InDianDi = false;
OnDianDi();

if (CameraMain_S.IsVR) return;
if (ani==null) return;
if (ani.speed==0f) return;

// If the tilt is playing forward, it jumps to the end and plays backward at double speed.
if (ani.GetFloat("Speed") > 0f)	{
	ani.Play("ShiYan0RongQi|shift", 0, 1f);
	ani.SetFloat("Speed", -2f);
	}

AnimatorStateInfo	asi;
asi=ani.GetCurrentAnimatorStateInfo(0);
// When the clip is back near its start, the animator is paused (speed 0), which lets Update
// restart it on the next hold.
if (asi.normalizedTime <= 0.05f)	{
	ani.SetFloat("Speed", 1f);
	ani.speed = 0f;
	}
}

void	OnDianDi()	{
LabObjectChem	srcLabObjectChem;
LabObjectChem	walkLabObjectChem;
Ray	ray;
RaycastHit	hit;

Vector3	p1;

GameObject	hit_game;
LabObjectChem	hit_game_so;
GameObject	cutPlaneRootGameObject;
_ShuiDi_S	shuiDi_S;
string	hitName;
float	height2_9;


if (Lab3D.isShowingDialog) return;
Lab3D.isMouseCtrlButton = true;

if ((srcLabObjectChem = Lab3D.FindLabObjectByName(Lab3D.lastSelectedGmeObjName) as LabObjectChem) == null) return;

p1 = srcLabObjectChem.gmeObj.transform.position;
ray = new Ray(p1, Vector3.down);
int	bixule,bixu2;
bixule = 1 << LayerMask.NameToLayer("ShiYan1_RongQi_RTS");
bixu2 = 1 << LayerMask.NameToLayer("WaterPipeDetached");
bixule |= bixu2;

if (!Physics.Raycast(ray, out hit,0.5f, bixule)) return;

hit_game = Lab3D.GetRootGameObjectFormChild(hit.transform.gameObject,1);
if ((hit_game_so = Lab3D.FindLabObjectByGameObject(hit_game) as LabObjectChem) == null) return;

// Stored so that Update can tell when the ray has moved to another object.
GmeTmpYiqi = hit_game;
height2_9 = 0;
walkLabObjectChem = LabRongQi.WorldPositionInWitchRongQiByHRStep(srcLabObjectChem, p1, out height2_9);
cutPlaneRootGameObject = null;
if (walkLabObjectChem!=null)
cutPlaneRootGameObject = Lab3D.GetChildGameObjectByName(walkLabObjectChem.gmeObj,"ShiYan1_RongQi_RTS");

// Hint case: the container returned for the source position is the hit container itself or has an
// inactive cut-plane child; ShiYan0RongQi sources are exempt in the named scene.
if (walkLabObjectChem!=null
&& (walkLabObjectChem == hit_game_so || cutPlaneRootGameObject.activeSelf == false)
&& (Lab3D.currentSceneName != "PMB_HuaHeXue04_ZhaiQi" || srcLabObjectChem.name.StartsWith("ShiYan0RongQi") == false))	{
	time_TiShi = shiJian;
	Tishi.GetComponent<_Message_S>().ShowMessage(hint1,0);

	hitName = hit.transform.name;
	if (hitName.Length > 14)	{
		string	hitName14 = hitName.Substring(0,14);
		if (hitName14 == "ShiYan3UIButton" || hitName14 == "ShiYan1YiQi2Fu")	{
			if (Tishi!=null && time_TiShi > 0f)	{
				Tishi.GetComponent<_Message_S>().ShowMessage(null,0);
				time_TiShi = 0;
				}

			// Even in the hint case, certain targets still receive a drop when the source holds
			// more than 0.01 liquid.
			if (srcLabObjectChem.chemContainer.all_yeti_tiji > 0.01f)	{
				GameObject	tmpSD = GameObject.Instantiate(Resources.Load("ShiYan0RQShuiDi")
				, p1, Quaternion.identity
				) as GameObject;

				tmpSD.GetComponent<MeshRenderer>().material.color = new Color(srcLabObjectChem.labRongQi.liquidColor.r,srcLabObjectChem.labRongQi.liquidColor.g,srcLabObjectChem.labRongQi.liquidColor.b,0.5f);
				_ShuiDi_S	waterDrop = tmpSD.GetComponent<_ShuiDi_S>();

				waterDrop.startPosition = p1;
				// The drop lands at the ray hit's x and z, at the world height of the target's cut
				// plane.
				waterDrop.endPosition = new Vector3(hit.point.x, hit_game_so.gmeObj.transform.TransformPoint(hit_game_so.labRongQi.cutPlanePosition).y,hit.point.z);
				waterDrop.from = srcLabObjectChem;
				waterDrop.to = hit_game_so;
				}
			}
		}

	if (hitName.Length > 12 && hitName.Substring(0,12) == "LuoDouHuoHeBei")	{
		time_TiShi = shiJian;
		Tishi.GetComponent<_Message_S>().ShowMessage(hint2,0);
		}

	if (hitName.StartsWith("JvQuanTest"))	{
		time_TiShi = shiJian;
		Tishi.GetComponent<_Message_S>().ShowMessage(hint3,0);
		}

	if (hitName.Length > 7)	{
		string	hitName7 = hitName.Substring(0,7);
		// This prefix returns early, so the later check for the YiQi2Fu prefix is skipped.
		if (hitName.StartsWith("ShiYan0RongQiChouQiQiu"))	{
			time_TiShi = shiJian;
			Tishi.GetComponent<_Message_S>().ShowMessage(hint4,0);
			return;
			}
		if (hitName7 == "YiQi2Fu")	{
			time_TiShi = shiJian;
			Tishi.GetComponent<_Message_S>().ShowMessage(hint5,0);
			}
		}
	// The hint case never reaches the normal drop code below.
	return;
	}

if (hit_game_so.labRongQi.isTalmeRel) return;
if (hit_game_so.labRongQi.isDaoZhi) return;

// A YiQi2Fu target gets no drop while the absolute value of intDates[0] exceeds 2.
if (hit_game_so.name.StartsWith("YiQi2Fu") && Mathf.Abs(hit_game_so.intDates[0])>2f)
return;

if (srcLabObjectChem.chemContainer.all_yeti_tiji <= 0.01f)
return;

GameObject	tmpDrop = GameObject.Instantiate(Resources.Load("ShiYan0RQShuiDi")
, p1, Quaternion.identity
) as GameObject;

// The drop takes the source's liquid colour at half transparency.
tmpDrop.GetComponent<MeshRenderer>().material.color = new Color(srcLabObjectChem.labRongQi.liquidColor.r,srcLabObjectChem.labRongQi.liquidColor.g,srcLabObjectChem.labRongQi.liquidColor.b,0.5f);
shuiDi_S = tmpDrop.GetComponent<_ShuiDi_S>();

shuiDi_S.startPosition = p1;
shuiDi_S.endPosition = new Vector3(hit.point.x,hit_game_so.gmeObj.transform.TransformPoint(hit_game_so.labRongQi.cutPlanePosition).y,hit.point.z);
shuiDi_S.from = srcLabObjectChem;
shuiDi_S.to = hit_game_so;

if (hit_game.name.StartsWith("ShuiDongXi"))	{
	// Targets named ShuiDongXi raise the landing height with horizontal offset: an offset of
	// 0.0433 gives deltax 0.0413 and a local y of 0.083 + 0.063 = 0.146; an offset of 0.002 or
	// less keeps the cut-plane height.
	float	deltax = Mathf.Abs(p1.x - hit_game.transform.position.x) - 0.002f;
	if (deltax > 0f)	{
		float	y = 0.083f + deltax/0.0413f*0.063f;
		shuiDi_S.endPosition = new Vector3(hit.point.x,hit_game_so.gmeObj.transform.TransformPoint(new Vector3(hit_game_so.labRongQi.cutPlanePosition.x,y,hit_game_so.labRongQi.cutPlanePosition.z)).y,hit.point.z);
		}
	}	else
if (hit_game.name.StartsWith("ShiYan1YiQi2") && Lab3D.currentSceneName == "_》H_15_jvquantiji_real_複雜_beta")	{
	// In this scene the drop ends exactly at the ray hit point.
	shuiDi_S.endPosition = hit.point;
	}

// A successful drop clears any hint still showing.
if (Tishi!=null && time_TiShi > 0f)	{
	Tishi.GetComponent<_Message_S>().ShowMessage(null,0);
	time_TiShi = 0;
	}
}

}
