/*
 * Turns its object into a lab match that registers itself in Lab3D.labObjs and holds a small store
 * of liquid water that sets the length of its body. iDianRanState drives its life: it stays 0
 * while the match sits inside a small box around gmeHuoChaiHe, goes to 2 (lit) once it leaves, and
 * goes to -1 when the flame goes out. While lit, Update lights other objects by a downward
 * raycast, puts the flame out on fast motion, and rates the gas around it to size or kill the
 * flame. OnTriggerStay lights nearby objects when their flame sits just above this one. Awake must
 * fill labObj before Start and Update use it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class chm_gao_015_HuoChai_S : MonoBehaviour {
	/// <summary>
	/// These names are compared with scene names, object-name prefixes and species in a container;
	/// propertyHuoChaiTou is a float set on the head material once lit.
	/// </summary>
	const string propertyHuoChaiTou = "";
	const string prefixFeiZaoRongQi = "";
	const string ypFeiZaoQiTi = "";
	const string ypZhuRanQiTi = "";
	const string sceneMuTiao019 = "";
	const string sceneChuMuTiao = "";
	const string sceneMuTiao005 = "";
	const string prefixQinQi = "";
	const string sceneQinQi = "";

	public GameObject gmeHuoXin;
	public GameObject gmeBodyCube;
	public GameObject gmeFire;
	public GameObject gmeHuoChaiHe;
	GameObject gmeSmoke;
	GameObject gmeHuoChaiTou;
	GameObject gmeObjMain;
	GameObject gmeIn;
	LabObjectChem labObj;
	LabObject TheLabobj;
	/// <summary>
	/// 0 means unlit and still in the box, 2 means lit (set on leaving the box), -1 means put out
	/// by fast motion or a low gas ratio.
	/// </summary>
	public int iDianRanState;
	/// <summary>
	/// distance, OldPos and OldTime keep the last frame's position and time for the speed check in
	/// Update; a zero value is read as "not yet set".
	/// </summary>
	float distance;
	Vector3 OldPos;
	float OldTime;
	public ParticleSystem ps_FireH2;
	public ParticleSystem ps_FeiZaoPao;
	AudioSource audio;
	GameObject parentObj;
	LabObjectChem parentLabObjChem;
	public AudioClip clip1;
	public AudioClip clip2;
	public GameObject gmeShiGuan;
	private LabObjectChem labShiGuan;

	// Use this for initialization
	void Awake () {
		// This AudioSource sits on the bubble particle object and plays clip1 or clip2; the
		// object's own AudioSource plays the lighting sound.
		audio = ps_FeiZaoPao.gameObject.GetComponent <AudioSource> ();
		gmeObjMain = gameObject;
		labObj = new LabObjectChem ();
		labObj.name = gmeObjMain.name;
		labObj.type = Lab3D.type_Object;
		labObj.prefabName = Lab3D.prefab_ChangJingDaoJv;
		labObj.parentName = "";
		labObj.gmeObj = gmeObjMain;
		labObj.scale0 = transform.localScale;
		labObj.eulerAngles0 = transform.eulerAngles;
		labObj.position0 = transform.position;
		// The match may move across the desktop inset by 0.03 on each x side, and up to 3 units
		// above the desktop's top.
		labObj.limitMinPosition = new Vector3 (Lab3D.labScene.desktopMin.x+0.03f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z);
		labObj.limitMaxPosition = new Vector3 (Lab3D.labScene.desktopMax.x-0.03f, Lab3D.labScene.desktopMax.y+3, Lab3D.labScene.desktopMax.z);
		// Update and UpdateTransFormForLink switch the x limit to 0 once the match is lit and
		// grabbed or linked.
		labObj.limitMinEulerAngles = new Vector3 (-48.7264f, 0, -136.6489f);
		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitEXType = ConstLimit.LIMIT_FIXED;
		labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		labObj.limitEZType = ConstLimit.LIMIT_FIXED;
		labObj.isRigidbody = false;
		labObj.isUseGravity = false;
		labObj.isKinematic = false;
		labObj.isFreeObject = true;
		labObj.isCastShadows = true;

		// gmeIn is the child whose world position decides which container, if any, the match is
		// inside.
		gmeIn = Lab3D.GetChildGameObjectStartsWith (gameObject, Lab3D.gmae_In);
		Lab3D.AddTCBoxA (labObj, Lab3D.type_Object);
		Lab3D.labObjs.Add (labObj);

		// Reading .material gives this renderer its own material copy; OnDestroy destroys it. The
		// red set here is replaced by black whenever the flame goes out.
		gmeHuoXin.transform.GetChild (0).GetComponent <MeshRenderer> ().material.SetColor (Lab3D.propertyColor,
			new Color (255 / 255f, 39 / 255f, 24 / 255f, 255 / 255f));
		// Stops any sound already playing, so the lighting sound in Update starts only when the
		// match leaves the box.
		if (gameObject.GetComponent <AudioSource> ().isPlaying) {
			gameObject.GetComponent <AudioSource> ().Stop ();
		}
	}

	// Use this for initialization
	void Start () {
		// Finds the lab object whose gmeObj is gmeShiGuan; all registering Awake calls have run by
		// now.
		foreach (var item in Lab3D.labObjs) {
			if (item.gmeObj == gmeShiGuan) {
				labShiGuan = item as LabObjectChem;
			}
		}
		// A shared counter gives each match its own name, such as "huoChai_7"; labObj.name is
		// updated too, because DeleteLabObject and parentName lookups go by name.
		gmeObjMain.name = "huoChai_" + Lab3D.ObjNameNO++;
		TheLabobj = new LabObject ();
		labObj.gmeObj = gmeObjMain;
		labObj.name = gmeObjMain.name;
		if (labObj.isRigidbody) {
			labObj.gmeObj.GetComponent <Rigidbody> ().useGravity = labObj.isUseGravity;
			labObj.gmeObj.GetComponent <Rigidbody> ().isKinematic = labObj.isKinematic;
		}

		Lab3D.FixPosition (labObj);
		Lab3D.FixVelocity (labObj);
		UpdateLinkByPropertys ();
		UpdateLinkToPropertys ();

		labObj.chemContainer.isMiFeng = true;
		// 0.02 of water is the full length: Update scales the body by the remaining water divided
		// by 0.02.
		labObj.chemContainer.fMaxV = 1f;
		labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
		labObj.chemContainer.ClearYP ();
		labObj.chemContainer.AddYP ("h2o(l)", 0.02f);
		labObj.chemContainer.iType [labObj.chemContainer.GetYPIndex ("h2o(l)")] = 1;

		gmeHuoXin.SetActive (false);
		gmeSmoke = Lab3D.GetChildGameObjectStartsWith (gameObject, Lab3D.gmae_Smoke);
		// The head child is optional; when present it gets its unlit size, place and grey look.
		if (Lab3D.GetChildGameObjectStartsWith (gameObject, Lab3D.gmae_HuoChaiTou) != null) {
			gmeHuoChaiTou = Lab3D.GetChildGameObjectStartsWith (gameObject, Lab3D.gmae_HuoChaiTou);
			gmeHuoChaiTou.transform.localPosition = new Vector3 (-0.07018001f, 0, 0);
			gmeHuoChaiTou.transform.localScale = new Vector3 (0.7269323f, 0.7269323f, 0.7269323f);
			gmeHuoChaiTou.SetActive (true);
			Material material = gmeHuoChaiTou.GetComponent<MeshRenderer> ().material;
			material.color = new Color (150 / 255f, 150 / 255f, 150 / 255f, 255 / 255f);
			material.SetFloat ("_Mode", 0.5f);
			material.SetFloat ("_Metallic", 0.15f);
		}
		// The smoke, flame and ember all start hidden and stopped, so the match starts unlit.
		gmeSmoke.SetActive (false);
		gmeSmoke.GetComponent <ParticleSystem> ().Stop ();
		gmeFire.GetComponent <ParticleSystem> ().Stop ();
		gmeFire.SetActive (false);
		iDianRanState = 0;
	}

	// Update is called once per frame
	void Update () {
		RaycastHit hit;
		float nowTime;
		float spanTime;
		Vector3 newPos;
		GameObject otherGmeObj;
		LabObject LabObj;
		GameObject gmeIcon; 
		GameObject gmeComm;
		float yp;
		LabObjectChem rongQiLabObj;
		float fQiTiRatio;

		// When smoke is shown it is started; once it has more than 15 live particles the match
		// deletes itself and its children, and the return keeps the rest of Update off the
		// destroyed object.
		if (gmeSmoke.activeSelf) {
			if (!gmeSmoke.GetComponent <ParticleSystem> ().isPlaying) {
				gmeSmoke.GetComponent <ParticleSystem> ().Play ();
			} else if (gmeSmoke.GetComponent <ParticleSystem> ().particleCount > 15) {
				DeleteLabObject (gmeObjMain.name);
				return;
			}
		}

		// The box is ±0.041 in x around the box's position and 0 to 0.0222 above it in y. For
		// example, with the box at x = 0, moving the match to x = 0.05 lights it.
		if (iDianRanState == 0) {
			if (gameObject.transform.position.x > gmeHuoChaiHe.transform.position.x + 0.041f
				|| gameObject.transform.position.x < gmeHuoChaiHe.transform.position.x - 0.041f
				|| gameObject.transform.position.y > gmeHuoChaiHe.transform.position.y + 0.0222f
				|| gameObject.transform.position.y < gmeHuoChaiHe.transform.position.y) {
				iDianRanState = 2;
				if (!gameObject.GetComponent <AudioSource> ().isPlaying) {
					gameObject.GetComponent <AudioSource> ().Play ();
				}
				gmeFire.SetActive (true);
			}
		}

		// Runs every frame while lit: the match leaves its parent, so the unparented block below
		// runs, and the ember, flame and burnt head are kept shown.
		if (iDianRanState == 2) {
			gameObject.transform.parent = null;
			labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_HOT;
			gmeHuoXin.SetActive (true);
			if (!gmeFire.GetComponent <ParticleSystem> ().isPlaying) {
				gmeFire.GetComponent <ParticleSystem> ().Play ();
			}
			if (gmeHuoChaiTou != null) {
				Material material = gmeHuoChaiTou.GetComponent<MeshRenderer> ().material;
				material.color = new Color (0 / 255f, 0 / 255f, 0 / 255f, 255 / 255f);
				material.SetFloat (propertyHuoChaiTou, 0f);
				material.SetFloat ("_Metallic", 5f);
				gmeHuoChaiTou.transform.localScale = new Vector3 (0.5f, 0.5f, 0.5f);
				gmeHuoChaiTou.transform.localPosition = new Vector3 (-0.07166f, 0, 0);
			}
		}

		if (labObj.chemContainer.iHeatingType == LabChem.HEATING_TYPE_HOT) {
			// While the match is grabbed (on CHMLayer with the mouse down), its x angle limit is
			// relaxed and the flame is turned.
			if (gameObject.layer == LayerMask.NameToLayer ("CHMLayer") && Lab3D.mouseState == MouseState.MouseDown) {
				labObj.limitMinEulerAngles = new Vector3 (0, 0, -136.6489f);
				gmeFire.transform.localEulerAngles = new Vector3 (312, 90, 270);
			}
			// Casts down from the flame. Names 12 to 14 characters long that start with
			// chmName.Chu_Shi_Guan_Ti light their "fire001" child, and names starting with
			// chmName.cu in scene_Catch light their "fire" child; either needs the flame within
			// 0.01 of that child.
			if (Physics.Raycast (new Ray (gmeFire.transform.position, Vector3.down), out hit)) {
				otherGmeObj = hit.transform.gameObject;
				LabObj = new LabObject ();
				LabObj.gmeObj = otherGmeObj;
				LabObj.name = otherGmeObj.name;
				if (otherGmeObj.name.Length > 11 && otherGmeObj.name.Length <= 14) {
					if (otherGmeObj.name.Substring (0, 11) == chmName.Chu_Shi_Guan_Ti && LabObj.linkedBys.Count != 1) {
						gmeComm = Lab3D.GetChildGameObjectStartsWith (otherGmeObj, "fire001");
						if (Vector3.Distance (gmeFire.transform.position, gmeComm.transform.position) < 0.01f) {
							otherGmeObj.GetComponent <_JiuJingDeng_S> ().iDianRanState = 2;
							gmeComm.SetActive (true);
							if (!gmeComm.GetComponent <ParticleSystem> ().isPlaying) {
								gmeComm.GetComponent <ParticleSystem> ().Play ();
							}
						}
					}
				} else if (otherGmeObj.name.StartsWith (chmName.cu) && Lab3D.currentSceneName == Lab3D.scene_Catch) {
					gmeIcon = Lab3D.GetChildGameObjectStartsWith (otherGmeObj, "fire");
					if (Vector3.Distance (gmeFire.transform.position, gmeIcon.transform.position) < 0.01f) {
						otherGmeObj.GetComponent <chm_chu_039_LaZhu_S> ().iDianRanState = 2;
						gmeIcon.SetActive (true);
						if (!gmeIcon.GetComponent <ParticleSystem> ().isPlaying) {
							gmeIcon.GetComponent <ParticleSystem> ().Play ();
						}
					}
				}
			}

			// Speed is the distance moved divided by the time since the last frame. For example,
			// 0.1 in 0.016 s gives 6.25, which is above 5, so the flame stops and smoke begins.
			newPos = transform.position;
			if (OldPos != Vector3.zero) {
				distance = Vector3.Distance (newPos, OldPos);
			}
			OldPos = newPos;
			nowTime = Time.time;
			spanTime = 0f;
			if (OldTime != 0f) {
				spanTime = nowTime - OldTime;
			}
			OldTime = nowTime;
			if (distance / spanTime > 5f) {
				gmeFire.GetComponent <ParticleSystem> ().Stop ();
				gmeSmoke.SetActive (true);
				// Only the first frame, before the smoke plays, sets state -1 and turns the ember
				// black.
				if (!gmeSmoke.GetComponent <ParticleSystem> ().isPlaying) {
					iDianRanState = -1;
					labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
					gmeHuoXin.transform.GetChild (0).GetComponent <MeshRenderer> ().material.SetColor (Lab3D.propertyColor,
						new Color (0 / 255f, 0 / 255f, 0 / 255f, 255 / 255f));
					gmeSmoke.GetComponent <ParticleSystem> ().Play ();
				}
			}
		}

		if (gameObject.transform.parent == null) {
			// Remaining water sets the body length and moves the ember and flame with it. For
			// example, 0.01 left gives body x scale 0.5, the ember at x = -0.03441, and the flame
			// 0.002 further on.
			yp = labObj.chemContainer.yp_mol [labObj.chemContainer.GetYPIndex ("h2o(l)")];
			gmeBodyCube.transform.localScale = new Vector3 (1f * yp / 0.02f, 1f, 1f);
			gmeHuoXin.transform.localPosition = new Vector3 (-0.06882f * (yp / 0.02f), 0f, 0f);
			gmeFire.transform.localPosition = gmeHuoXin.transform.localPosition - new Vector3 (0.002f, 0f, 0f);

			string oldParentName = labObj.parentName;
			float fHeight = 0f;
			// Finds the container around gmeIn. A positive fHeight marks the match as above the
			// container's liquid; otherwise it counts as in it.
			rongQiLabObj = LabRongQi.WorldPositionInWitchRongQiByHRStep (labObj, gmeIn.transform.position, out fHeight);
			if (rongQiLabObj != null) {
				labObj.parentName = rongQiLabObj.name;
				labObj.chemContainer.parentLabObj = rongQiLabObj;
				if (fHeight > 0f) {
					labObj.chemContainer.isInParentLiquid = false;
				} else {
					labObj.chemContainer.isInParentLiquid = true;
				}
			} else {
				labObj.parentName = "";
				labObj.chemContainer.parentLabObj = null;
				labObj.chemContainer.isInParentLiquid = false;
			}
			// A new parent container makes the chemistry recompute its reactions.
			if (oldParentName != labObj.parentName) {
				labObj.chemContainer.isAutoFanYingNeedUpdate = true;
			}

			// Gas bubbles catch fire only if the container's name has prefixFeiZaoRongQi, the
			// flame and bubbles are both playing, and they are within 0.025 in height; the flame
			// must also lie within the bubble shape's radius in x, and that radius must be over
			// 0.04.
			if (rongQiLabObj != null
				&& rongQiLabObj.gmeObj.name.StartsWith (prefixFeiZaoRongQi)
				&& gmeFire.activeInHierarchy
				&& gmeFire.GetComponent <ParticleSystem> ().isPlaying
				&& ps_FeiZaoPao.isPlaying
				&& Mathf.Abs (ps_FeiZaoPao.transform.position.y - gmeFire.transform.position.y) < 0.025f) {
				float fDistanceX = Mathf.Abs (gmeFire.transform.position.x - rongQiLabObj.gmeObj.transform.position.x);
				ParticleSystem.ShapeModule shape = ps_FeiZaoPao.shape;
				if (fDistanceX < shape.radius && shape.radius > 0.04f) {
					int iQiTi = rongQiLabObj.chemContainer.GetYPIndex (ypFeiZaoQiTi);
					// If the container holds ypFeiZaoQiTi, the burst is placed 0.01 left of the
					// flame at bubble height and started once; chm_gao_015_S.isFirstPu picks the
					// clip, and StopFire ends the burst after 0.5 s. Without that gas, the bubbles
					// are just cleared.
					if (iQiTi != -1 && rongQiLabObj.chemContainer.yp_mol [iQiTi] > 0f) {
						if (!ps_FireH2.isPlaying) {
							ps_FireH2.transform.position = new Vector3 (gmeFire.transform.position.x - 0.01f, ps_FeiZaoPao.transform.position.y, gmeFire.transform.position.z);
							ps_FireH2.Play ();
							if (chm_gao_015_S.isFirstPu) {
								audio.clip = clip1;
							} else {
								audio.clip = clip2;
							}
							audio.Play ();
						}
						if (ps_FireH2.isPlaying) {
							StartCoroutine (StopFire ());
						}
					} else {
						StopFeiZaoPao ();
					}
				}
			}

			// The gas ratio is the share of ypZhuRanQiTi in an open-valve container, raised to
			// 0.031 if under 0.03, or 0.21 if the container holds under 5e-05 gas. Elsewhere it is
			// 0.21, and a hot match burns 0.001 water per second while above 0.0002. For example,
			// 0.0004 of 0.001 gives 0.4.
			fQiTiRatio = 0f;
			if (rongQiLabObj != null && rongQiLabObj.labRongQi.isFaMenOpen) {
				labObj.parentName = rongQiLabObj.name;
				labObj.chemContainer.parentLabObj = rongQiLabObj;
				float fMol = 0f;
				int iIndex = rongQiLabObj.chemContainer.GetYPIndex (ypZhuRanQiTi);
				if (iIndex != -1) {
					fMol = rongQiLabObj.chemContainer.yp_mol [iIndex];
				}
				if (rongQiLabObj.chemContainer.all_qiti_mol < 5e-05f) {
					fQiTiRatio = 0.21f;
				} else {
					fQiTiRatio = fMol / rongQiLabObj.chemContainer.all_qiti_mol;
					if (fQiTiRatio < 0.03f) {
						fQiTiRatio = 0.031f;
					}
				}
			} else {
				fQiTiRatio = 0.21f;
				if (labObj.chemContainer.iHeatingType == LabChem.HEATING_TYPE_HOT) {
					int iWater = labObj.chemContainer.GetYPIndex ("h2o(l)");
					if (labObj.chemContainer.yp_mol [iWater] > 0.0002f) {
						labObj.chemContainer.yp_mol [iWater] -= 0.001f * Time.deltaTime;
					}
				}
			}
			// Checked again because the open-valve branch may set the parent after the first
			// check.
			if (oldParentName != labObj.parentName) {
				labObj.chemContainer.isAutoFanYingNeedUpdate = true;
			}

			// In liquid the ratio becomes 0, so the threshold block below puts the flame out.
			if (labObj.chemContainer.isInParentLiquid) {
				fQiTiRatio = 0f;
				if (rongQiLabObj != null) {
					if (gmeFire.GetComponent <ParticleSystem> ().isPlaying) {
						gmeFire.GetComponent <ParticleSystem> ().Stop ();
						gmeHuoXin.transform.GetChild (0).GetComponent <MeshRenderer> ().material.SetColor (Lab3D.propertyColor,
							new Color (0 / 255f, 0 / 255f, 0 / 255f, 255 / 255f));
					}
				} else {
					gmeFire.GetComponent <ParticleSystem> ().Stop ();
					gmeHuoXin.transform.GetChild (0).GetComponent <MeshRenderer> ().material.SetColor (Lab3D.propertyColor,
						new Color (0 / 255f, 0 / 255f, 0 / 255f, 255 / 255f));
				}
			}

			// Above 0.22 the flame grows as 0.05 × (ratio − 0.21) + 0.03, so 0.4 gives 0.0395.
			// From just above 0.15 up to 0.22, such as air's 0.21, it stays 0.03. At 0.15 or less
			// a hot match goes out and returns, which skips this frame's link updates.
			if (fQiTiRatio > 0.22) {
				labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_HOT;
				gmeFire.GetComponent <ParticleSystem> ().startSize = 0.05f * (fQiTiRatio - 0.21f) + 0.03f;
			} else if (fQiTiRatio > 0.15) {
				gmeFire.GetComponent <ParticleSystem> ().startSize = 0.03f;
			} else if (labObj.chemContainer.iHeatingType == LabChem.HEATING_TYPE_HOT) {
				gmeSmoke.SetActive (true);
				labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
				gmeHuoXin.transform.GetChild (0).GetComponent <MeshRenderer> ().material.SetColor (Lab3D.propertyColor,
					new Color (0 / 255f, 0 / 255f, 0 / 255f, 255 / 255f));
				gmeFire.GetComponent <ParticleSystem> ().Stop ();
				if (!gmeSmoke.GetComponent <ParticleSystem> ().isPlaying) {
					gmeSmoke.GetComponent <ParticleSystem> ().Play ();
				}
				iDianRanState = -1;
				return;
			}

			// Water never drops below 0.0002. When it reaches that floor, a hot match loses its
			// heat, its flame size drops to 0 and smoke starts, so the check at the top of Update
			// later deletes it.
			if (!(labObj.chemContainer.yp_mol [labObj.chemContainer.GetYPIndex ("h2o(l)")] > 0.0002f)) {
				labObj.chemContainer.yp_mol [labObj.chemContainer.GetYPIndex ("h2o(l)")] = 0.0002f;
				if (labObj.chemContainer.iHeatingType == LabChem.HEATING_TYPE_HOT) {
					labObj.chemContainer.iHeatingType = LabChem.HEATING_TYPE_NO;
					gmeSmoke.SetActive (true);
					if (gmeFire.GetComponent <ParticleSystem> ().isPlaying) {
						gmeFire.GetComponent <ParticleSystem> ().startSize = 0f;
					}
					if (!gmeSmoke.GetComponent <ParticleSystem> ().isPlaying) {
						gmeSmoke.GetComponent <ParticleSystem> ().Play ();
					}
				}
				gmeHuoXin.transform.GetChild (0).GetComponent <MeshRenderer> ().material.SetColor (Lab3D.propertyColor,
					new Color (0 / 255f, 0 / 255f, 0 / 255f, 255 / 255f));
			}
		}

		// Link data is refreshed, links are applied to the transform, and position and velocity
		// are clamped; the properties are refreshed once more so stored link positions match the
		// final transform.
		UpdateLinkByPropertys ();
		UpdateLinkToPropertys ();
		Lab3D.UpdateLinkTos (labObj);
		UpdateTransFormForLink ();
		Lab3D.FixPosition (labObj);
		Lab3D.FixVelocity (labObj);
		UpdateLinkByPropertys ();
		UpdateLinkToPropertys ();
	}

	void OnDestroy () {	
		// Destroys the material copies made by the .material reads in Awake and Start.
		UnityEngine.Object.DestroyImmediate (gmeHuoXin.transform.GetChild (0).GetComponent <MeshRenderer> ().material);

		UnityEngine.Object.DestroyImmediate (gmeHuoChaiTou.GetComponent <MeshRenderer> ().material);
	}

	// 更新传感器连接的属性 
	public void UpdateLinkByPropertys ()
	{
	}

	// 更新连接管孔的属性 
	public void UpdateLinkToPropertys ()
	{
		// Copies the current world position into each pipe-hole link entry, so linked objects
		// follow the match.
		foreach (Lab3D.LinkToProperty item in labObj.linkToPropertys)
		{
			item.position = labObj.gmeObj.transform.position;
		}
	}

	// 被管道连接更新坐标
	public void UpdateTransFormForLink()
	{
		// A match being dragged is not moved by its links.
		if (gmeObjMain.layer == LayerMask.NameToLayer ("CHMLayer") && Lab3D.mouseState == MouseState.MouseDown) {
			return;
		}
		foreach (Lab3D.LinkedTo item in labObj.linkedTos) {
			if (item.linkType == Lab3D.LinkedTypePipe) {
				// Unless the match is on CHMLayer, pipe links apply only when it has exactly one.
				if (labObj.gmeObj.layer != LayerMask.NameToLayer ("CHMLayer") && labObj.linkedTos.Count != 1) {
					continue;
				}
				LabObject tagLabObj = Lab3D.FindLabObjectByGuid (item.guid);
				if (tagLabObj == null) {
					continue;
				}
				GameObject linkLabGme = tagLabObj.gmeObj;

				// A lit ember allows the x angle to reach 0 and turns the flame; unlit, the
				// -48.7264 limit from Awake comes back.
				if (gmeHuoXin.activeSelf == true) {
					labObj.limitMinEulerAngles = new Vector3 (0, 0, -136.6489f);
					gmeFire.transform.localEulerAngles = new Vector3 (312, 90, 270);
				} else {
					labObj.limitMinEulerAngles = new Vector3 (-48.7264f, 0, -136.6489f);
				}
				// Pipe links only align z with the linked object; x and y stay free.
				labObj.gmeObj.transform.position = new Vector3 (labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, linkLabGme.transform.position.z);
			} else {
				// Other links make the body kinematic and pin it at the linked point plus its
				// stored offset.
				labObj.gmeObj.GetComponent <Rigidbody> ().isKinematic = true;
				labObj.gmeObj.transform.position = item.linkByProperty.position + item.relativePosition;
			}
		}
	}

	// 删除实验物件
	public void DeleteLabObject(string labObjName){
		int i;
		GameObject ownGmeObj;
		LabObject delLabObj;

		delLabObj = Lab3D.FindLabObjectByName (labObjName);
		// The links child is detached so that destroying the object below does not destroy it too.
		ownGmeObj = Lab3D.GetChildGameObjectByName (delLabObj.gmeObj, Lab3D.gmae_Links);
		Lab3D.tranCtrls.Remove (Lab3D.FindTCByGameObject (delLabObj.gmeObj));
		if (ownGmeObj != null) {
			ownGmeObj.transform.SetParent (null);
		}
		if (delLabObj.ToString() == "LabObjectChem") {
			Destroy (((LabObjectChem)delLabObj).gmeLiuShui);
		}
		Lab3D.RemoveLinkTos (delLabObj, true);
		// Deletes every object parented to this one by name. Each recursive call takes its entry
		// out of Lab3D.labObjs, so i steps back to check the entry that has moved into that slot.
		for (i = 0; i < Lab3D.labObjs.Count; i ++) {
			if (Lab3D.labObjs [i].parentName == labObjName) {
				DeleteLabObject (Lab3D.labObjs [i].name);
				i--;
			}
		}
		Lab3D.labObjs.Remove (delLabObj);
		Lab3D.UpdatePlayerAndPlayerControl ();
		// Once the object is gone, each remaining lab object rebuilds its link-to data.
		UnityEngine.Object.DestroyImmediate (delLabObj.gmeObj);
		foreach (LabObject item in Lab3D.labObjs) {
			Lab3D.UpdateLinkTos (item);
		}
	}

	void OnTriggerStay (Collider other)
	{
		GameObject otherGameObject;
		otherGameObject = Lab3D.GetRootGameObjectFormChild (other.gameObject, 1);
		// Only objects whose 6-character name prefix equals chmName.cu are lit here, and only
		// while this flame is playing.
		if (otherGameObject.transform.name.Length > 6
			&& otherGameObject.transform.name.Substring (0, 6) == chmName.cu
			&& gmeFire.GetComponent <ParticleSystem> ().isPlaying) {
			if (otherGameObject.transform.GetComponent <MuTiao_S> () != null) {
				MuTiao_S otherMuTiao_S;
				otherMuTiao_S = otherGameObject.transform.GetComponent <MuTiao_S> ();
				// The other flame must lie within 0.003 in x and between 0 and 0.02338 above this
				// flame. It is then set to state 1 and marked as burning, and its gmeHuoChai is
				// moved to its bottom.
				if (Mathf.Abs (gmeFire.transform.position.x - otherMuTiao_S.gmeFire.transform.position.x) < 0.003f
					&& otherMuTiao_S.gmeFire.transform.position.y - gmeFire.transform.position.y < 0.02338f
					&& otherMuTiao_S.gmeFire.transform.position.y - gmeFire.transform.position.y >= 0) {
					otherMuTiao_S.iDianRanState = 1;
					otherMuTiao_S.labObj.isDianRaning = true;
					otherMuTiao_S.gmeHuoChai.transform.localPosition = otherMuTiao_S.gmeBottom.localPosition;
				}
			}

			// Each scene checks a different component type with the same alignment test; only the
			// spot where the other gmeHuoChai is placed differs.
			if (Lab3D.currentSceneName == sceneMuTiao019) {
				if (otherGameObject.transform.GetComponent <_mutiao_019_S> () != null) {
					_mutiao_019_S other_mutiao_019_S;
					other_mutiao_019_S = otherGameObject.transform.GetComponent <_mutiao_019_S> ();
					if (Mathf.Abs (gmeFire.transform.position.x - other_mutiao_019_S.gmeFire.transform.position.x) < 0.003f
						&& other_mutiao_019_S.gmeFire.transform.position.y - gmeFire.transform.position.y < 0.02338f
						&& other_mutiao_019_S.gmeFire.transform.position.y - gmeFire.transform.position.y >= 0) {
						other_mutiao_019_S.iDianRanState = 1;
						other_mutiao_019_S.labObj.isDianRaning = true;
						other_mutiao_019_S.gmeHuoChai.transform.localPosition = new Vector3 (0.02520001f, -0.205f, 0f);
					}
				}
			} else if (Lab3D.currentSceneName == sceneChuMuTiao) {
				if (otherGameObject.transform.GetComponent <chm_chu_MuTiao> () != null) {
					chm_chu_MuTiao other_MuTiao;
					other_MuTiao = otherGameObject.transform.GetComponent <chm_chu_MuTiao> ();
					if (Mathf.Abs (gmeFire.transform.position.x - other_MuTiao.gmeFire.transform.position.x) < 0.003f
						&& other_MuTiao.gmeFire.transform.position.y - gmeFire.transform.position.y < 0.02338f
						&& other_MuTiao.gmeFire.transform.position.y - gmeFire.transform.position.y >= 0) {
						other_MuTiao.iDianRanState = 1;
						other_MuTiao.labObj.isDianRaning = true;
						other_MuTiao.gmeHuoChai.transform.position = otherGameObject.transform.gameObject.transform.position + new Vector3 (-0.03f, -0.1971936f, 0f);
					}
				}
			} else if (Lab3D.currentSceneName == "chm_chu_049") {
				if (otherGameObject.transform.GetComponent <mutiaoJCH2> () != null) {
					mutiaoJCH2 mutiaoJCH2Link;
					mutiaoJCH2Link = otherGameObject.transform.GetComponent <mutiaoJCH2> ();
					if (Mathf.Abs (gmeFire.transform.position.x - mutiaoJCH2Link.gmeFire.transform.position.x) < 0.003f
						&& mutiaoJCH2Link.gmeFire.transform.position.y - gmeFire.transform.position.y < 0.02338f
						&& mutiaoJCH2Link.gmeFire.transform.position.y - gmeFire.transform.position.y >= 0) {
						mutiaoJCH2Link.iDianRanState = 1;
						mutiaoJCH2Link.labObj.isDianRaning = true;
						mutiaoJCH2Link.gmeHuoChai.transform.position = otherGameObject.transform.gameObject.transform.position + new Vector3 (-0.03f, -0.1971936f, 0f);
					}
				}
			} else if (Lab3D.currentSceneName == sceneMuTiao005) {
				if (otherGameObject.transform.GetComponent <MuTiao005_S> () != null) {
					MuTiao005_S other_MotiaoJCH;
					other_MotiaoJCH = otherGameObject.transform.GetComponent <MuTiao005_S> ();
					if (Mathf.Abs (gmeFire.transform.position.x - other_MotiaoJCH.gmeFire.transform.position.x) < 0.003f
						&& other_MotiaoJCH.gmeFire.transform.position.y - gmeFire.transform.position.y < 0.02338f
						&& other_MotiaoJCH.gmeFire.transform.position.y - gmeFire.transform.position.y >= 0) {
						other_MotiaoJCH.iDianRanState = 1;
						other_MotiaoJCH.labObj.isDianRaning = true;
						other_MotiaoJCH.gmeHuoChai.transform.position = otherGameObject.transform.gameObject.transform.position + new Vector3 (-0.03f, -0.1971936f, 0f);
					}
				}
			}
		}

		// This check is looser in x (0.00881909) and tighter in height (0.00598728), and places
		// the other gmeHuoChai at an offset of (0.07, 0.045, 0).
		if (otherGameObject.transform.name.Length >= 5
			&& otherGameObject.transform.name.Substring (0, 5) == prefixQinQi
			&& gmeFire.GetComponent <ParticleSystem> ().isPlaying
			&& Lab3D.currentSceneName == sceneQinQi
			&& otherGameObject.transform.GetComponent <chm_chu_QinQi> () != null) {
			chm_chu_QinQi other_QinQi;
			other_QinQi = otherGameObject.transform.GetComponent <chm_chu_QinQi> ();
			if (Mathf.Abs (gmeFire.transform.position.x - other_QinQi.gmeFire.transform.position.x) < 0.00881909f
				&& other_QinQi.gmeFire.transform.position.y - gmeFire.transform.position.y < 0.00598728f
				&& other_QinQi.gmeFire.transform.position.y - gmeFire.transform.position.y >= 0) {
				other_QinQi.iDianRanState = 1;
				other_QinQi.labObj.isDianRaning = true;
				other_QinQi.gmeHuoChai.transform.position = otherGameObject.transform.gameObject.transform.position + new Vector3 (0.07f, 0.045f, 0f);
			}
		}
	}

	/// <summary>
	/// Runs from Update while the burst plays: after 0.5 s it clears the bubbles and stops the
	/// burst.
	/// </summary>
	IEnumerator StopFire () {
		yield return new WaitForSeconds (0.5f);
		StopFeiZaoPao ();
		ps_FireH2.Stop ();
	}

	// 停止产生泡泡水汽 
	void StopFeiZaoPao () {
		UnityEngine.ParticleSystem.Particle[] particles;
		int n;

		// Stop only ends emission, so the live bubbles are read out and each one is given zero
		// lifetime and moved to x = 1000; this removes them at once instead of letting them finish
		// their lifetimes.
		if (ps_FeiZaoPao.isPlaying) {
			particles = new UnityEngine.ParticleSystem.Particle[ps_FeiZaoPao.particleCount];
			n = ps_FeiZaoPao.GetParticles (particles);
			ps_FeiZaoPao.Stop ();
			// Resets the bubble timer in chm_gao_015_S whenever the bubbles are stopped here.
			chm_gao_015_S.time_QiPao = 0;
			for (int i = 0; i < n; i++) {
				particles [i].remainingLifetime = 0.0f;
				particles [i].position = new Vector3 (1000, 0f, 0f);
			}
			ps_FeiZaoPao.SetParticles (particles, n);
		}
	}
}
