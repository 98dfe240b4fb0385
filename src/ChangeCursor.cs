/*
 * Each frame, picks cursor imagery from what the pointer or the in-hand object is over. When
 * CameraMain_S.IsChange is set, it shows and positions one of two cached marker objects from
 * ShowLine's state, then returns. Otherwise it raycasts from the mouse and, by the hit object's
 * name, either sets the system cursor (showModel "jiansuo") or swaps the main texture on Mouse3D's
 * first two children (showModel "TTTT"). Start must load the textures and prefabs before Update
 * reads them, and OnDisable puts back the default cursor or texture.
 */
using UnityEngine;
using System;
using System.Runtime.CompilerServices;
using System.Runtime;

public class ChangeCursor : MonoBehaviour {
	private Texture2D _cursorTexture;
	private Texture2D Mouse3DTexture;
	private Texture2D _cursorTextureShou;
	/// <summary>
	/// Never assigned here, so every SetCursor call uses the enum's default, CursorMode.Auto.
	/// </summary>
	private CursorMode cursorMode;

	/// <summary>
	/// Looked up lazily in Update, only while showModel is "TTTT" or Is3D. The "TTTT" branches
	/// below read its children with no null check, so it must exist by then.
	/// </summary>
	private GameObject Mouse3D;
	/// <summary>
	/// Each marker pairs a scene instance (no suffix) with the prefab loaded in Start (suffix 1).
	/// The instance is first searched by name and cloned from the prefab only if none exists, then
	/// kept.
	/// </summary>
	private GameObject VRTextureShou;
	private GameObject VRTextureShou1;
	private GameObject VRTextureRotate;
	private GameObject VRTextureRotate1;

	Ray _myray;
	RaycastHit hit;

	void Start(){
		Mouse3DTexture = Resources.Load ("Mouse3D") as Texture2D;
		_cursorTexture = Resources.Load ("zihua") as Texture2D;
		_cursorTextureShou = Resources.Load ("Mouse3D_shou") as Texture2D;
		VRTextureShou1 = Resources.Load ("ShouMove") as GameObject;
		VRTextureRotate1 = Resources.Load ("Mouse3D_Juan") as GameObject;

	}

	void Update () {

		if (Lab3D.showModel == "TTTT" || CameraMain_S.Is3D) {
			if (Mouse3D == null) {
				Mouse3D = GameObject.Find ("Mouse3D");
			}
		}

		// This mode returns early, so it skips the mouse raycast and the marker-hiding block at
		// the end of Update.
		if (CameraMain_S.IsChange) {
			if (ShowLine.ObjInHandforRay != null) {
				if (ShowLine.ObjInHandforRay.transform.name.StartsWith ("CloneHuaXian")) {
					if (VRTextureRotate == null) {
						VRTextureRotate = GameObject.Find ("Mouse3D_Juan");
						if (VRTextureRotate == null) {
							VRTextureRotate = GameObject.Instantiate (VRTextureRotate1);
						}
					}
					VRTextureRotate.SetActive (true);
					VRTextureRotate.transform.position =  ShowLine.ObjInHandforRay.transform.position;
				} else if (ShowLine.ObjInHandforRay.transform.name == "rightThumbTip_marker") {
					if (VRTextureShou == null) {
						VRTextureShou = GameObject.Find ("ShouMove");
						if (VRTextureShou == null) {
							VRTextureShou = GameObject.Instantiate (VRTextureShou1);
						}
					}
					VRTextureShou.SetActive (true);
					// Unlike the rotate marker, this one is placed at ShowLine.HitPos rather than
					// at the in-hand object.
					VRTextureShou.transform.position = ShowLine.HitPos.transform.position;
				} else {
					if (VRTextureRotate != null) {
						if (VRTextureRotate.activeSelf) {
							VRTextureRotate.SetActive (false);
						}
					}
					if (VRTextureShou != null) {
						if (VRTextureShou.activeSelf) {
							VRTextureShou.SetActive (false);
						}
					}
				}
			} else {
				if (VRTextureRotate != null) {
					if (VRTextureRotate.activeSelf) {
						VRTextureRotate.SetActive (false);
					}
				}
				if (VRTextureShou != null) {
					if (VRTextureShou.activeSelf) {
						VRTextureShou.SetActive (false);
					}
				}
			}
			return;
		}

		_myray = Camera.main.ScreenPointToRay (Input.mousePosition);

		// Hits beyond 100 units count as no hit and fall to the default cursor branch.
		if (Physics.Raycast (_myray, out hit, 100)) {
			// Name prefix "CloneHuaXian" selects _cursorTexture. An exact "rightThumbTip_marker"
			// selects _cursorTextureShou. Anything else restores the default: a null system cursor
			// or Mouse3DTexture.
			if (hit.transform.name.StartsWith ("CloneHuaXian")) {
				if (Lab3D.showModel == "jiansuo") {
					Cursor.SetCursor (_cursorTexture, Vector2.zero, cursorMode);
				} else if (Lab3D.showModel == "TTTT") {
					Mouse3D.transform.GetChild (0).GetComponent<MeshRenderer> ().material.SetTexture ("_MainTex", _cursorTexture);
					Mouse3D.transform.GetChild (1).GetComponent<MeshRenderer> ().material.SetTexture ("_MainTex", _cursorTexture);
				}
			} else if (hit.transform.name=="rightThumbTip_marker") {
				if (Lab3D.showModel == "jiansuo") {
					Cursor.SetCursor (_cursorTextureShou, Vector2.zero, cursorMode);
				} else if (Lab3D.showModel == "TTTT") {
					Mouse3D.transform.GetChild (0).GetComponent<MeshRenderer> ().material.SetTexture ("_MainTex", _cursorTextureShou);
					Mouse3D.transform.GetChild (1).GetComponent<MeshRenderer> ().material.SetTexture ("_MainTex", _cursorTextureShou);
				}
			} else {
				if (Lab3D.showModel == "jiansuo") {
					Cursor.SetCursor (null, Vector2.zero, cursorMode);
				} else if (Lab3D.showModel == "TTTT") {
					Mouse3D.transform.GetChild (0).GetComponent<MeshRenderer> ().material.SetTexture ("_MainTex", Mouse3DTexture);
					Mouse3D.transform.GetChild (1).GetComponent<MeshRenderer> ().material.SetTexture ("_MainTex", Mouse3DTexture);
				}
			}
		 
		} else {
			if (Lab3D.showModel == "jiansuo") {
				Cursor.SetCursor (null, Vector2.zero, cursorMode);
			} else if (Lab3D.showModel == "TTTT") {
				Mouse3D.transform.GetChild (0).GetComponent<MeshRenderer> ().material.SetTexture ("_MainTex", Mouse3DTexture);
				Mouse3D.transform.GetChild (1).GetComponent<MeshRenderer> ().material.SetTexture ("_MainTex", Mouse3DTexture);
			}
		}

		// Runs after the raycast choice. In "jingtouzhujiao", it resets to the default in 3D
		// (texture) or 2D (system cursor) whatever was hit.
		if (CameraMain_S.Is3D) {
			if (Lab3D.showModel == "jingtouzhujiao") {
				// Unity's bool conversion is false for a null or destroyed object, so this is
				// skipped if Mouse3D was never found.
				if ((bool)Mouse3D) {
					Mouse3D.transform.GetChild (0).GetComponent<MeshRenderer> ().material.SetTexture ("_MainTex", Mouse3DTexture);
					Mouse3D.transform.GetChild (1).GetComponent<MeshRenderer> ().material.SetTexture ("_MainTex", Mouse3DTexture);
				}
			}
		} else {
			if (Lab3D.showModel == "jingtouzhujiao") {
				Cursor.SetCursor (null, Vector2.zero, cursorMode);
			}
		}

		// Outside change mode the VR markers are hidden on every frame.
		if (VRTextureRotate != null) {
			if (VRTextureRotate.activeSelf) {
				VRTextureRotate.SetActive (false);
			}
		}
		if (VRTextureShou != null) {
			if (VRTextureShou.activeSelf) {
				VRTextureShou.SetActive (false);
			}
		}

	}

	/// <summary>
	/// Repeats the no-hit reset from Update so no custom cursor or texture is left after the
	/// component is disabled.
	/// </summary>
	void OnDisable(){
		if (Lab3D.showModel == "jiansuo") {
			Cursor.SetCursor (null, Vector2.zero, cursorMode);
		} else if (Lab3D.showModel == "TTTT") {
			Mouse3D.transform.GetChild (0).GetComponent<MeshRenderer> ().material.SetTexture ("_MainTex", Mouse3DTexture);
			Mouse3D.transform.GetChild (1).GetComponent<MeshRenderer> ().material.SetTexture ("_MainTex", Mouse3DTexture);
		}
		if (CameraMain_S.Is3D) {
			if (Lab3D.showModel == "jingtouzhujiao") {
				if ((bool)Mouse3D) {
					Mouse3D.transform.GetChild (0).GetComponent<MeshRenderer> ().material.SetTexture ("_MainTex", Mouse3DTexture);
					Mouse3D.transform.GetChild (1).GetComponent<MeshRenderer> ().material.SetTexture ("_MainTex", Mouse3DTexture);
				}
			}
		} else {
			if (Lab3D.showModel == "jingtouzhujiao") {
				Cursor.SetCursor (null, Vector2.zero, cursorMode);
			}
		}
	}
}
