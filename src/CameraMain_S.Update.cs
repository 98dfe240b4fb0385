/*
 * Runs the per-frame camera and interaction loop for a lab scene, reading and writing shared state
 * kept on Lab3D and Lab3D.labScene. Each frame it first sets up canvases, VR raycasters, stereo
 * eye cameras, debug readouts and hotkeys. On the first frame it places the camera and the button
 * panel. It then runs one of two animations that end the frame early: the opening fly-in or the
 * camera reset. Otherwise it handles dropping a dragged panel button into the scene, object
 * picking and dragging, and mouse, keyboard and touch orbit, pitch, pan and zoom. It finishes by
 * clamping the camera to scene bounds, aiming it at the look-at point, saving touch baselines and
 * fading returned buttons back in.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Runtime.CompilerServices;
using UnityEngine.UI;

public partial class CameraMain_S : MonoBehaviour {

	[MethodImpl(MethodImplOptions.NoInlining)]
	void Update () {

		// The frame rate is taken from the last frame's duration and clamped to 30..160, so later
		// smoothing and step counts stay bounded. For example, a 5 ms frame gives 200, which is
		// stored as 160.
		fFrameRate = 1f / Time.deltaTime;
		if (fFrameRate > 160f)
		{
			fFrameRate = 160f;
		}
		if (fFrameRate < 30f)
		{
			fFrameRate = 30f;
		}

		if (gmeCanvasHomeTongBu != null && gmeCanvasHomeTongBu.activeSelf && gmeCanvas)
		{
			gmeCanvas.SetActive(false);
		}

		// In VR the world-canvas raycaster on the first VR canvas is turned back on whenever
		// something has turned it off.
		if (IsVR && gmeCanvas_VR_1 != null && !gmeCanvas_VR_1.GetComponent<WorldCanvasRaycast>().enabled)
		{
			gmeCanvas_VR_1.GetComponent<WorldCanvasRaycast>().enabled = true;
		}

		// In VR, a left click shows the cursor, clears IsChange and calls ChangeUiControl. Because
		// IsChange is now false, the block at 62 gives input to the home canvas's GraphicRaycaster
		// rather than its WorldCanvasRaycast.
		if (IsVR && Input.GetMouseButtonDown(0))
		{
			Cursor.visible = true;
			IsChange = false;
			ChangeUiControl();
		}

		// The home canvas is found lazily and only once a UI camera exists. After it is found, the
		// field is no longer null, so the setup below runs once.
		if (gmeCanvasHomeTongBu == null && Cl_UICamera != null)
		{
			gmeCanvasHomeTongBu = GameObject.Find(EncryptedStrings.Get(4570));
			if (gmeCanvasHomeTongBu != null)
			{
				if (gme_CanvasMain)
				{
					gme_CanvasMain.SetActive(false);
				}
				// The home canvas is converted to a world-space canvas rendered by the UI camera
				// at a fixed pose and a small uniform scale, and the main canvas was hidden just
				// above.
				gmeCanvasHomeTongBu.GetComponent<Canvas>().renderMode = RenderMode.WorldSpace;
				gmeCanvasHomeTongBu.GetComponent<Canvas>().sortingOrder = 0;
				gmeCanvasHomeTongBu.GetComponent<Canvas>().worldCamera = Cl_UICamera.GetComponent<Camera>();
				gmeCanvasHomeTongBu.transform.position = new Vector3(-0.025f, 0.803f, 0.64f);
				gmeCanvasHomeTongBu.transform.localScale = new Vector3(0.0035f, 0.0035f, 0.0035f);
				// In VR, world-space raycasting is added and the standard GraphicRaycaster is
				// turned off. The toggle at 62 then keeps exactly one of the two enabled.
				if (IsVR && gmeCanvasHomeTongBu.GetComponent<WorldCanvasRaycast>() == null)
				{
					gmeCanvasHomeTongBu.AddComponent<WorldCanvasRaycast>();
					gmeCanvasHomeTongBu.GetComponent<GraphicRaycaster>().enabled = false;
				}
			}
		}

		if (gmeCanvasHomeTongBu != null && IsVR)
		{
			gmeCanvasHomeTongBu.GetComponent<GraphicRaycaster>().enabled = !IsChange;
			gmeCanvasHomeTongBu.GetComponent<WorldCanvasRaycast>().enabled = IsChange;
		}

		if (Mouse3D)
		{
			// Mouse3D follows the pointer on a plane 1 unit in front of the main camera, using the
			// screen-to-world conversion at depth 1.
			Mouse3D.transform.localPosition = cameraMain.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 1));
		}

		// Alt+L toggles MyModel, which shows the stereo tuning readout and enables the Q/E keys
		// below.
		if ((Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(KeyCode.RightAlt)) && Input.GetKeyDown(KeyCode.L))
		{
			MyModel = !MyModel;
		}

		if (MyModel)
		{
			ShowText.SetActive(true);
			if (Input.GetKeyDown(KeyCode.Q))
			{
				// Q and E change the half eye separation by 0.0005 per key press. The left and
				// right cameras sit at -EyeDis*ChangeLR and +EyeDis*ChangeLR, so the total
				// separation is twice EyeDis.
				Lab3D.EyeDis += 0.0005f;
			}
			if (Input.GetKeyDown(KeyCode.E))
			{
				Lab3D.EyeDis -= 0.0005f;
			}
			if (L_E != null && R_E != null)
			{
				L_Cam.transform.localPosition = new Vector3(-Lab3D.EyeDis * Lab3D.ChangeLR, 0f, 0f);
				R_Cam.transform.localPosition = new Vector3(Lab3D.EyeDis * Lab3D.ChangeLR, 0f, 0f);
			}
			// The readout shows |EyeDis| times 2000. For example, EyeDis 0.03 is shown as 60.
			UI_Dis.GetComponent<Text>().text = Mathf.Abs(Lab3D.EyeDis * 2000f).ToString();
			// The view readout joins the main camera's field of view and its distance to the
			// current look-at point. Both are formatted with the same format string.
			UI_View.GetComponent<Text>().text = cameraMain.GetComponent<Camera>().fieldOfView.ToString(EncryptedStrings.Get(61194))
				+ EncryptedStrings.Get(61202)
				+ Vector3.Distance(cameraMain.transform.position, Lab3D.labScene.lookAtPositionNow1).ToString(EncryptedStrings.Get(61194));
		}
		else if (ShowText)
		{
			ShowText.SetActive(false);
		}

		// When both eye cameras exist, they and the two pointer cameras copy the main camera's
		// field of view every frame, so zoom changes reach all four.
		if (L_E != null && R_E != null)
		{
			L_E.fieldOfView = gmeCameraMain.GetComponent<Camera>().fieldOfView;
			L_Mouse.GetComponent<Camera>().fieldOfView = gmeCameraMain.GetComponent<Camera>().fieldOfView;
			R_E.fieldOfView = gmeCameraMain.GetComponent<Camera>().fieldOfView;
			R_Mouse.GetComponent<Camera>().fieldOfView = gmeCameraMain.GetComponent<Camera>().fieldOfView;
		}

		Lab3D.frameCount++;
		ReSize();

		if (gmeTextDebug != null)
		{
			gmeTextDebug.GetComponent<Text>().text = Lab3D.strDebug;
		}

		// The one-time setup runs on the first frame only. It enables the camera in one specific
		// scene, builds or removes the button panel depending on the lab mode, and places the
		// camera.
		if (isFirstUpdate)
		{
			isFirstUpdate = false;
			if (SceneManager.GetActiveScene().name == EncryptedStrings.Get(5562))
			{
				cameraMain.enabled = true;
			}

			if (Lab3D.LabModel == EncryptedStrings.Get(9488))
			{
				gmePanelQiJianXiang = GameObject.Find(EncryptedStrings.Get(13304));
				if (gmePanelQiJianXiang == null)
				{
					// When the panel is not already in the scene, it is loaded from Resources and
					// parented under the main canvas at scale 1.
					gmePanelQiJianXiang = (GameObject)Instantiate(Resources.Load(EncryptedStrings.Get(61216)), Vector3.zero, Quaternion.identity);
					gmePanelQiJianXiang.transform.SetParent(gme_CanvasMain.transform);
					gmePanelQiJianXiang.transform.localScale = new Vector3(1f, 1f, 1f);
					Rect canvasRect = gmeCanvas.GetComponent<RectTransform>().rect;
					Rect panelRect = gmePanelQiJianXiang.GetComponent<RectTransform>().rect;
					// The panel is anchored at x = -canvasWidth/2 and y = canvasHeight/2 -
					// panelHeight/2. For a 1920x1080 canvas and a 600-high panel, this gives
					// (-960, 240). The position is copied into labQJX so it can be restored later.
					gmePanelQiJianXiang.GetComponent<RectTransform>().anchoredPosition = new Vector2(-canvasRect.width / 2f, canvasRect.height / 2f - panelRect.height / 2f);
					Lab3D.labQJX.AnchoredPosition = gmePanelQiJianXiang.GetComponent<RectTransform>().anchoredPosition;
				}
				// The button container and scrollbar are looked up by name prefix under the panel.
				// gmePanelQJXButtons is later used as the parent that returned buttons go back to
				// (503) and as the switch for the fade loop (1265).
				gmePanelQJXButtons = Lab3D.GetChildGameObjectStartsWith(gmePanelQiJianXiang, EncryptedStrings.Get(16258));
				gmeScrollbarQJX = Lab3D.GetChildGameObjectStartsWith(gmePanelQiJianXiang, EncryptedStrings.Get(16292));
			}
			else if (Lab3D.LabModel == EncryptedStrings.Get(9566))
			{
				gmePanelQiJianXiang = GameObject.Find(EncryptedStrings.Get(13304));
				if (gmePanelQiJianXiang != null)
				{
					DestroyImmediate(gmePanelQiJianXiang);
				}
			}

			// When isMengTaiQi is set, the camera starts at MTQPosition and the fly-in toward the
			// initial camera position is armed. The offset to travel and the start time are stored
			// here.
			if (isMengTaiQi)
			{
				gameObject.transform.position = MTQPosition;
				isMengTaiQiing = true;
				MTQDistance = Lab3D.labScene.initCameraPosition1 - MTQPosition;
				fMTQStartTime = Time.realtimeSinceStartup;
			}
			else
			{
				gameObject.transform.position = Lab3D.labScene.initCameraPosition1;
				transform.LookAt(Lab3D.labScene.lookAtPositionNow1);
			}
		}

		// Ctrl+/ starts the screen-capture coroutine, and Alt+/ starts the camera-transform
		// coroutine. Each gets a file name built from the active scene name, and the capture name
		// also includes the language string.
		if ((Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl)) && Input.GetKeyUp(KeyCode.Slash))
		{
			Debug.Log(EncryptedStrings.Get(61290));
			StartCoroutine(getScreenTexture(EncryptedStrings.Get(61320) + SceneManager.GetActiveScene().name + Lab3D.languageStr + EncryptedStrings.Get(61330)));
		}

		if ((Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(KeyCode.RightAlt)) && Input.GetKeyUp(KeyCode.Slash))
		{
			Debug.Log(EncryptedStrings.Get(61342));
			StartCoroutine(getCameraTransform(EncryptedStrings.Get(61370) + SceneManager.GetActiveScene().name + EncryptedStrings.Get(61382)));
		}

		// The fly-in moves the camera along MTQDistance, scaled by sin of the elapsed real time.
		// sin rises from 0 to 1 as time goes from 0 to pi/2 seconds (about 1.57 s), so the motion
		// eases out. At t = 0.5236 the camera is halfway. After pi/2 it snaps to the initial
		// position. While the fly-in runs, the early return skips all input handling.
		if (isMengTaiQiing)
		{
			float mtqTime = Time.realtimeSinceStartup - fMTQStartTime;
			if (mtqTime > 1.5707964f)
			{
				gameObject.transform.position = Lab3D.labScene.initCameraPosition1;
				isMengTaiQiing = false;
			}
			else
			{
				gameObject.transform.position = MTQPosition + new Vector3(Mathf.Sin(mtqTime) * MTQDistance.x, Mathf.Sin(mtqTime) * MTQDistance.y, Mathf.Sin(mtqTime) * MTQDistance.z);
			}
			return;
		}

		// The frame update runs only outside VR, and it runs before the freeze check, so it still
		// runs while Lab3D.isFreeze is set.
		if (!IsVR)
		{
			Update_Frame();
		}

		if (Lab3D.isFreeze)
		{
			return;
		}

		// Pointer coordinates with a magnitude of 100000 or more are ignored, and the last
		// accepted value is kept in tmpMouseX and tmpMouseY.
		if (Mathf.Abs(Input.mousePosition.x) < 100000f)
		{
			tmpMouseX = Input.mousePosition.x;
		}
		if (Mathf.Abs(Input.mousePosition.y) < 100000f)
		{
			tmpMouseY = Input.mousePosition.y;
		}

		// A stored mouse position below -1000000 resyncs the reference to the current pointer and
		// clears pan speeds, the control-button flag and the mouse state. The frame then ends, so
		// the first delta after a resync is zero.
		if (Lab3D.mouseX < -1000000f || Lab3D.mouseY < -1000000f)
		{
			Lab3D.mouseX = tmpMouseX;
			Lab3D.mouseY = tmpMouseY;
			speed_ALP = 0f;
			speed_AUP = 0f;
			step_ALP = 0f;
			step_AUP = 0f;
			Lab3D.isMouseCtrlButton = false;
			Lab3D.mouseState = 0;
			return;
		}

		// The camera reset moves the position, field of view and look-at point by 1/stepCount of
		// the remaining gap each frame. Faster frame rates use more, smaller steps. At 60 fps
		// stepCount is 5, so a 1.0 gap becomes 0.8, then 0.64, and so on.
		if (Lab3D.isCameraInit)
		{
			float stepCount;
			if (fFrameRate >= 120f)
			{
				stepCount = 9f;
			}
			else if (fFrameRate >= 90f)
			{
				stepCount = 7f;
			}
			else if (fFrameRate >= 60f)
			{
				stepCount = 5f;
			}
			else if (fFrameRate >= 30f)
			{
				stepCount = 3f;
			}
			else
			{
				stepCount = 2f;
			}

			float moveX = (Lab3D.labScene.initCameraPosition1.x - transform.position.x) / stepCount;
			float moveY = (Lab3D.labScene.initCameraPosition1.y - transform.position.y) / stepCount;
			float moveZ = (Lab3D.labScene.initCameraPosition1.z - transform.position.z) / stepCount;
			float fovStep = (Lab3D.labScene.initfieldOfView1 - cameraMain.fieldOfView) / stepCount;
			float lookX = (Lab3D.labScene.initLookAtPosition1.x - Lab3D.labScene.lookAtPositionNow1.x) / stepCount;
			float lookY = (Lab3D.labScene.initLookAtPosition1.y - Lab3D.labScene.lookAtPositionNow1.y) / stepCount;
			float lookZ = (Lab3D.labScene.initLookAtPosition1.z - Lab3D.labScene.lookAtPositionNow1.z) / stepCount;

			transform.Translate(new Vector3(moveX, moveY, moveZ), Space.World);
			Lab3D.labScene.lookAtPositionNow1 += new Vector3(lookX, lookY, lookZ);
			cameraMain.fieldOfView += fovStep;

			// The reset ends when every per-frame step is under 0.001, which at stepCount 5 means
			// every remaining gap is under 0.005. The scene's initCamrea then finalizes the
			// camera, and the orbit and pitch steps are cleared so no leftover motion follows.
			if (Mathf.Abs(moveX) < 0.001 && Mathf.Abs(moveY) < 0.001 && Mathf.Abs(moveZ) < 0.001 &&
				Mathf.Abs(fovStep) < 0.001 && Mathf.Abs(lookX) < 0.001 && Mathf.Abs(lookY) < 0.001 && Mathf.Abs(lookZ) < 0.001)
			{
				Lab3D.labScene.initCamrea(GetComponent<Camera>(), 1);
				Lab3D.mouseState = 0;
				step_SP = 0f;
				step_FY = 0f;
				Lab3D.isCameraInit = false;
			}
			else
			{
				transform.LookAt(Lab3D.labScene.lookAtPositionNow1);
			}
			return;
		}

		// While a panel button is being dragged out, the first button marked isCreating follows
		// the pointer, offset by relativeX and relativeY.
		if (isGloabCreating)
		{
			foreach (LabQJX.QJXButton dragButton in Lab3D.labQJX.buttons)
			{
				if (dragButton.isCreating)
				{
					GameObject.Find(dragButton.gmeObjBtnName).transform.position = new Vector3(tmpMouseX + relativeX, tmpMouseY + relativeY, 0f);
					break;
				}
			}
		}

		Lab3D.isUnlocked = true;

		if (gmeCanvas != null && !gmeCanvas.activeSelf)
		{
			gmeCanvas.SetActive(true);
		}

		// Left press sets mouseState to 1 and stores the press position as the drag reference.
		// isFirstMouseDown makes the selection raycast at 719 run once for this press.
		if (Input.GetMouseButtonDown(0))
		{
			Lab3D.mouseState = 1;
			isFirstMouseDown = true;
			Lab3D.mouseX = tmpMouseX;
			Lab3D.mouseY = tmpMouseY;
			// This check applies only when the camera is within 0.3 of the origin in x and y and
			// beyond z = 1. A press inside the 20-pixel bottom-left corner then calls
			// ScreenOperater. Any other press resets iValidCount and destroys one named object.
			if (Mathf.Abs(cameraMain.transform.position.x) < 0.3f &&
				Mathf.Abs(cameraMain.transform.position.y) < 0.3f &&
				cameraMain.transform.position.z > 1f)
			{
				if (Input.mousePosition.x < 20f && Input.mousePosition.y < 20f)
				{
					Lab3D.ScreenOperater();
				}
				else
				{
					Lab3D.iValidCount = 0;
					GameObject gmeValid = GameObject.Find(EncryptedStrings.Get(12632));
					if (gmeValid != null)
					{
						DestroyImmediate(gmeValid);
					}
				}
			}
		}
		else if (Input.GetMouseButtonUp(0))
		{
			// Left release clears the mouse state and orbit steps. When a button is being dragged,
			// it then tries to drop that button's object into the scene.
			Lab3D.mouseState = 0;
			step_SP = 0f;
			step_FY = 0f;
			Vector3 lookAtPositionKept = Lab3D.labScene.lookAtPositionNow1;
			Lab3D.isUnlocked = true;
			Lab3D.labScene.lookAtPositionNow1 = lookAtPositionKept;

			// For the first creating button, the code places the button at the pointer and then
			// tries, in order, a surface matched by the button's link children, then a surface
			// under the anchor, then the TC plane within the desktop bounds. A `break` ends the
			// attempt when the button is dropped back on the panel or no surface is found. The
			// loop at 492 then returns the button.
			if (isGloabCreating)
			{
				foreach (LabQJX.QJXButton createButton in Lab3D.labQJX.buttons)
				{
					if (!createButton.isCreating)
					{
						continue;
					}

					GameObject gmeBtn = GameObject.Find(createButton.gmeObjBtnName);
					RectTransform btnRect = gmeBtn.GetComponent<RectTransform>();
					if (Is3D || IsVR)
					{
						Rect canvasRect = gmeCanvas.GetComponent<RectTransform>().rect;
						// In 3D or VR, the pointer is mapped into canvas-local units with an
						// offset of +10 and -10. For example, with screen width 1920, a canvas
						// width of 1920 and mouse x 1000, the x value is (1000-960)*1 + 10 = 50.
						gmeBtn.transform.localPosition = new Vector3(
							(Input.mousePosition.x - Screen.width / 2) * canvasRect.width / Screen.width + 10f,
							(Input.mousePosition.y - Screen.height / 2) * canvasRect.height / Screen.height - 10f,
							0f);
					}
					else
					{
						gmeBtn.transform.position = new Vector3(tmpMouseX + relativeX, tmpMouseY + relativeY, 0f);
					}

					// Two named objects mark the panel's top-left and bottom-right corners. When
					// the button's position falls inside that rectangle, it counts as dropped back
					// on the panel, and nothing is created.
					GameObject gmePanelCornerA = GameObject.Find(EncryptedStrings.Get(61394));
					GameObject gmePanelCornerB = GameObject.Find(EncryptedStrings.Get(61418));
					float panelLeft = gmePanelCornerA.GetComponent<RectTransform>().position.x;
					float panelTop = gmePanelCornerA.GetComponent<RectTransform>().position.y;
					float panelRight = gmePanelCornerB.GetComponent<RectTransform>().position.x;
					float panelBottom = gmePanelCornerB.GetComponent<RectTransform>().position.y;
					float btnX = btnRect.position.x;
					float btnY = btnRect.position.y;
					if (btnX >= panelLeft && btnX <= panelRight && btnY >= panelBottom && btnY <= panelTop)
					{
						break;
					}

					Vector3 createPosition = Vector3.zero;
					bool isPlaced = false;
					RaycastHit hitCreate;
					string nameSeparator = EncryptedStrings.Get(61450);
					string nameBracket = EncryptedStrings.Get(25760);

					// Only children whose names start with a given prefix are read. Each such name
					// holds a target id and an x, y, z offset. The text between the first bracket
					// character and the final character is split on the separator. float.Parse
					// throws when an offset is not numeric text.
					for (int childIndex = 0; childIndex < gmeBtn.transform.childCount; childIndex++)
					{
						if (!gmeBtn.transform.GetChild(childIndex).gameObject.name.StartsWith(EncryptedStrings.Get(22250)))
						{
							continue;
						}
						Transform childLink = gmeBtn.transform.GetChild(childIndex);
						string linkName = childLink.gameObject.name;
						linkName = linkName.Substring(linkName.IndexOf(nameBracket) + 1, linkName.Length - linkName.IndexOf(nameBracket) - 2);
						string targetId = linkName.Substring(0, linkName.IndexOf(nameSeparator));
						linkName = linkName.Substring(linkName.IndexOf(nameSeparator) + 1, linkName.Length - linkName.IndexOf(nameSeparator) - 1);
						float offsetX = float.Parse(linkName.Substring(0, linkName.IndexOf(nameSeparator)));
						linkName = linkName.Substring(linkName.IndexOf(nameSeparator) + 1, linkName.Length - linkName.IndexOf(nameSeparator) - 1);
						float offsetY = float.Parse(linkName.Substring(0, linkName.IndexOf(nameSeparator)));
						linkName = linkName.Substring(linkName.IndexOf(nameSeparator) + 1, linkName.Length - linkName.IndexOf(nameSeparator) - 1);
						float offsetZ = float.Parse(linkName);

						// Each link child is projected by its screen offset from the button. The
						// ray is cast on one layer, and a hit counts only when the hit object's
						// name contains the target id. The object is then placed at the hit
						// object's position minus the parsed offset.
						Vector3 linkScreenPoint = new Vector3(
							Input.mousePosition.x + relativeX + (childLink.position.x - gmeBtn.transform.position.x),
							Input.mousePosition.y + relativeY + (childLink.position.y - gmeBtn.transform.position.y),
							0f);
						if (Physics.Raycast(Camera.main.ScreenPointToRay(linkScreenPoint), out hitCreate, 100f, 1 << LayerMask.NameToLayer(EncryptedStrings.Get(2988))) &&
							hitCreate.transform.gameObject.name.IndexOf(targetId) != -1)
						{
							isPlaced = true;
							createPosition = hitCreate.transform.position - new Vector3(offsetX, offsetY, offsetZ);
							break;
						}
					}

					// A missing anchor child is only logged, so isPlaced stays false and the drop
					// is abandoned at 462.
					GameObject gmeAnchor = Lab3D.GetChildGameObjectStartsWith(gmeBtn, EncryptedStrings.Get(61456));
					if (gmeAnchor == null)
					{
						Debug.LogError(EncryptedStrings.Get(61478));
					}
					else if (!isPlaced)
					{
						Vector3 anchorScreenPoint = new Vector3(
							Input.mousePosition.x + relativeX + (gmeAnchor.transform.position.x - gmeBtn.transform.position.x),
							Input.mousePosition.y + relativeY + (gmeAnchor.transform.position.y - gmeBtn.transform.position.y),
							0f);

						// The first anchor fallback accepts any hit on the same layer and places
						// the object at the hit object's origin, not at the hit point.
						if (Physics.Raycast(Camera.main.ScreenPointToRay(anchorScreenPoint), out hitCreate, 100f, 1 << LayerMask.NameToLayer(EncryptedStrings.Get(2988))))
						{
							isPlaced = true;
							createPosition = hitCreate.transform.position;
						}

						if (!isPlaced)
						{
							// When gmeTCBoxA exists, the control plane is moved to that object's z
							// depth and turned 90 degrees about x. Without it, the plane sits at
							// the origin unrotated. The hit point must then lie within
							// desktopMin..desktopMax on all three axes.
							if (gmeTCBoxA != null)
							{
								TCControlPlane.transform.position = new Vector3(0f, 0f, gmeTCBoxA.transform.position.z);
								TCControlPlane.transform.rotation = Quaternion.identity;
								TCControlPlane.transform.Rotate(90f, 0f, 0f);
							}
							else
							{
								TCControlPlane.transform.position = Vector3.zero;
								TCControlPlane.transform.rotation = Quaternion.identity;
							}

							if (Physics.Raycast(Camera.main.ScreenPointToRay(anchorScreenPoint), out hitCreate, 100f, 1 << LayerMask.NameToLayer(EncryptedStrings.Get(2956))) &&
								hitCreate.point.x >= Lab3D.labScene.desktopMin.x && hitCreate.point.x <= Lab3D.labScene.desktopMax.x &&
								hitCreate.point.y >= Lab3D.labScene.desktopMin.y && hitCreate.point.y <= Lab3D.labScene.desktopMax.y &&
								hitCreate.point.z >= Lab3D.labScene.desktopMin.z && hitCreate.point.z <= Lab3D.labScene.desktopMax.z)
							{
								isPlaced = true;
								createPosition = hitCreate.point;
							}
						}

						// As a last fallback, the plane is reset to the origin with no rotation
						// and the same bounded raycast is repeated.
						if (!isPlaced)
						{
							TCControlPlane.transform.position = Vector3.zero;
							TCControlPlane.transform.rotation = Quaternion.identity;

							if (Physics.Raycast(Camera.main.ScreenPointToRay(anchorScreenPoint), out hitCreate, 100f, 1 << LayerMask.NameToLayer(EncryptedStrings.Get(2956))) &&
								hitCreate.point.x >= Lab3D.labScene.desktopMin.x && hitCreate.point.x <= Lab3D.labScene.desktopMax.x &&
								hitCreate.point.y >= Lab3D.labScene.desktopMin.y && hitCreate.point.y <= Lab3D.labScene.desktopMax.y &&
								hitCreate.point.z >= Lab3D.labScene.desktopMin.z && hitCreate.point.z <= Lab3D.labScene.desktopMax.z)
							{
								isPlaced = true;
								createPosition = hitCreate.point;
							}
						}
					}

					if (!isPlaced)
					{
						break;
					}

					// With gmeTCBoxA present, the new object's z is forced to that object's z. The
					// prefab is loaded from Resources by the name stored on the button.
					if (gmeTCBoxA != null)
					{
						gmeObjCreating = (GameObject)Instantiate(Resources.Load(createButton.gmeObjPrefabName), new Vector3(createPosition.x, createPosition.y, gmeTCBoxA.transform.position.z), Quaternion.identity);
					}
					else
					{
						gmeObjCreating = (GameObject)Instantiate(Resources.Load(createButton.gmeObjPrefabName), createPosition, Quaternion.identity);
					}
					// Two messages are sent to the new object, and it and its children are then
					// moved to the selected layer, so it starts out selected. Its name becomes the
					// last selected name.
					gmeObjCreating.SendMessage(EncryptedStrings.Get(61522));
					gmeObjCreating.SendMessage(EncryptedStrings.Get(61568));
					gmeObjCreating.layer = LayerMask.NameToLayer(EncryptedStrings.Get(2812));
					Lab3D.SetChildLayer(gmeObjCreating, EncryptedStrings.Get(2812));
					Lab3D.lastSelectedGmeObjName = gmeObjCreating.name;
					isGloabCreating = false;
					// The dragged button is moved out of view by setting its anchored y to 10000.
					// The remaining count is decremented and never goes below 0.
					btnRect.anchoredPosition = new Vector2(btnRect.anchoredPosition.x, 10000f);
					createButton.Count--;
					if (createButton.Count <= 0)
					{
						createButton.Count = 0;
					}
					Lab3D.UpdatePlayerAndPlayerControl();
					break;
				}
			}

			// Every button still marked creating is reset. A button with stock left is re-parented
			// to the panel at its saved anchored position and faded in through isAlphaing (see
			// 1265). A button with no stock left is destroyed.
			foreach (LabQJX.QJXButton placeButton in Lab3D.labQJX.buttons)
			{
				if (!placeButton.isCreating)
				{
					continue;
				}
				placeButton.isCreating = false;
				if (placeButton.Count > 0)
				{
					GameObject gmePlaceBtn = GameObject.Find(placeButton.gmeObjBtnName);
					RectTransform placeRect = gmePlaceBtn.GetComponent<RectTransform>();
					gmePlaceBtn.transform.SetParent(gmePanelQJXButtons.transform);
					placeRect.anchoredPosition = placeButton.anchoredPosition;
					Image placeImage = gmePlaceBtn.GetComponent<Image>();
					// isGloabCreating is cleared by the drop loop on success and again at 520, so
					// this choice decides whether the fade starts from opaque or from transparent.
					if (isGloabCreating)
					{
						placeImage.color = new Color(1f, 1f, 1f, 1f);
					}
					else
					{
						placeImage.color = new Color(1f, 1f, 1f, 0f);
					}
					placeButton.isAlphaing = true;
				}
				else
				{
					Destroy(GameObject.Find(placeButton.gmeObjBtnName));
				}
				isGloabCreating = false;
			}
		}

		// The right button uses mouseState 2 while held and 3 after release. State 3 is treated
		// like idle by the keyboard and arrow-move branches.
		if (Input.GetMouseButtonDown(1))
		{
			Lab3D.mouseState = 2;
			isFirstMouseDown = true;
			Lab3D.mouseX = tmpMouseX;
			Lab3D.mouseY = tmpMouseY;
		}
		else if (Input.GetMouseButtonUp(1))
		{
			Lab3D.mouseState = 3;
		}

		// Wheel, keyboard zoom and movement work only when no panel shows a selection and no modal
		// level is open. Each wheel tick or held I/O key adds or removes 0.6 of zoom speed, which
		// decays at 1219.
		if (!Lab3D.isHasPanelShowSelected && Lab3D.iShowModalLevel == 0)
		{
			float scrollWheel = Input.GetAxis("Mouse ScrollWheel");
			if (scrollWheel > 0f || Input.GetKey(KeyCode.I))
			{
				speed_SF += 0.6f;
			}
			else if (scrollWheel < 0f || Input.GetKey(KeyCode.O))
			{
				speed_SF -= 0.6f;
			}

			// A/D and the left/right arrows accelerate sideways motion by 1e-5*fov per frame, up
			// to ±2e-4*fov. At fov 60 that is 0.0006 per frame, capped at 0.012 after 20 frames.
			// With no key held, the speed decays by 0.65 per frame, and it is zeroed below 1e-4 at
			// 1138.
			if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow))
			{
				speedLeftArrow -= 1e-05f * cameraMain.fieldOfView;
				if (speedLeftArrow < -0.0002f * cameraMain.fieldOfView)
				{
					speedLeftArrow = -0.0002f * cameraMain.fieldOfView;
				}
			}
			else if (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow))
			{
				speedLeftArrow += 1e-05f * cameraMain.fieldOfView;
				if (speedLeftArrow > 0.0002f * cameraMain.fieldOfView)
				{
					speedLeftArrow = 0.0002f * cameraMain.fieldOfView;
				}
			}
			else
			{
				speedLeftArrow *= 0.65f;
				if (Lab3D.mouseState == 0 || Lab3D.mouseState == 3)
				{
					step_SP = 0f;
					step_FY = 0f;
				}
			}

			if (Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow))
			{
				speedFrontArrow -= 1e-05f * cameraMain.fieldOfView;
				if (speedFrontArrow < -0.0002f * cameraMain.fieldOfView)
				{
					speedFrontArrow = -0.0002f * cameraMain.fieldOfView;
				}
				// While S is held and no button is down, the pointer also steers. At the left or
				// right screen edge (1 px), the orbit step is -4 or +4. Elsewhere it is the
				// pointer's x movement divided by 10. At the top or bottom edge the pitch step is
				// fixed at ±0.1. The reference then follows the pointer.
				if (Lab3D.mouseState == 0 || Lab3D.mouseState == 3)
				{
					if (tmpMouseX <= 1f)
					{
						step_SP = -4f;
					}
					else if (tmpMouseX >= screenWidth - 1f)
					{
						step_SP = 4f;
					}
					else
					{
						step_SP = (tmpMouseX - Lab3D.mouseX) / 10f;
					}
					if (tmpMouseY <= 1f)
					{
						step_FY = 0.1f;
					}
					else if (tmpMouseY >= screenHeight - 1f)
					{
						step_FY = -0.1f;
					}
					else
					{
						step_FY = -(tmpMouseY - Lab3D.mouseY) / 400f;
					}
					Lab3D.mouseX = tmpMouseX;
					Lab3D.mouseY = tmpMouseY;
				}
			}
			else if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow))
			{
				speedFrontArrow += 1e-05f * cameraMain.fieldOfView;
				if (speedFrontArrow > 0.0002f * cameraMain.fieldOfView)
				{
					speedFrontArrow = 0.0002f * cameraMain.fieldOfView;
				}
				// W uses the same steering as S, but the edge orbit step is ±1 instead of ±4.
				if (Lab3D.mouseState == 0 || Lab3D.mouseState == 3)
				{
					if (tmpMouseX <= 1f)
					{
						step_SP = -1f;
					}
					else if (tmpMouseX >= screenWidth - 1f)
					{
						step_SP = 1f;
					}
					else
					{
						step_SP = (tmpMouseX - Lab3D.mouseX) / 10f;
					}
					if (tmpMouseY <= 1f)
					{
						step_FY = 0.1f;
					}
					else if (tmpMouseY >= screenHeight - 1f)
					{
						step_FY = -0.1f;
					}
					else
					{
						step_FY = -(tmpMouseY - Lab3D.mouseY) / 400f;
					}
					Lab3D.mouseX = tmpMouseX;
					Lab3D.mouseY = tmpMouseY;
				}
			}
			else
			{
				speedFrontArrow *= 0.65f;
				if (Lab3D.mouseState == 0 || Lab3D.mouseState == 3)
				{
					step_SP = 0f;
					step_FY = 0f;
				}
			}
		}

		// While a panel control is pressed, OnPanelControlMove runs every frame.
		if (Lab3D.isPanelControlDown)
		{
			OnPanelControlMove();
		}

		// When the touch count changes, the pinch and pan baselines are rebuilt. The baseline
		// distance is the sum of distances between consecutive touches in index order, and the
		// centre is the average position. The camera's current position is saved as the base for
		// touch pan and zoom.
		if (iTouchCount_Old != Input.touchCount)
		{
			iTouchCount_Old = Input.touchCount;
			if (iTouchCount_Old >= 2)
			{
				fTouchDistanceAll_Old = 0f;
				vctFingersPosition_Old = Vector2.zero;
				for (int touchIndex = 0; touchIndex < iTouchCount_Old; touchIndex++)
				{
					vctFingersPosition_Old += Input.GetTouch(touchIndex).position;
					if (touchIndex >= 1)
					{
						fTouchDistanceAll_Old += Mathf.Sqrt(
							Mathf.Pow(Input.GetTouch(touchIndex).position.x - Input.GetTouch(touchIndex - 1).position.x, 2f) +
							Mathf.Pow(Input.GetTouch(touchIndex).position.y - Input.GetTouch(touchIndex - 1).position.y, 2f));
					}
				}
				vctFingersPosition_Old /= iTouchCount_Old;
				vctFingersPosition_Now = vctFingersPosition_Old;
				fTouchDistanceALL_Now = fTouchDistanceAll_Old;
				fTouchDistanceAll_Oldest = fTouchDistanceAll_Old;
				vctCameraMainPosition_Before_Zoom_By_Touch = gameObject.transform.position;
			}
			else
			{
				fTouchDistanceAll_Old = 0f;
				fTouchDistanceALL_Now = 0f;
			}
		}
		else if (iTouchCount_Old >= 2)
		{
			fTouchDistanceALL_Now = 0f;
			vctFingersPosition_Now = Vector2.zero;
			for (int touchIndex = 0; touchIndex < iTouchCount_Old; touchIndex++)
			{
				vctFingersPosition_Now += Input.GetTouch(touchIndex).position;
				if (touchIndex >= 1)
				{
					fTouchDistanceALL_Now += Mathf.Sqrt(
						Mathf.Pow(Input.GetTouch(touchIndex).position.x - Input.GetTouch(touchIndex - 1).position.x, 2f) +
						Mathf.Pow(Input.GetTouch(touchIndex).position.y - Input.GetTouch(touchIndex - 1).position.y, 2f));
				}
			}
			vctFingersPosition_Now /= iTouchCount_Old;
			vctFingersPosition_Now = (1f * vctFingersPosition_Now + 2f * vctFingersPosition_Old) / 3f;
			fTouchDistanceALL_Now = (1f * fTouchDistanceALL_Now + 9f * fTouchDistanceAll_Old) / 10f;
		}
		else
		{
			fTouchDistanceAll_Old = 0f;
			fTouchDistanceALL_Now = 0f;
		}

		// On the first frame of a press, the object under the pointer is picked. While the left
		// button stays down and the pointer moves, selected objects are dragged, or the camera
		// orbits instead.
		if ((Lab3D.mouseState == 1 || Lab3D.mouseState == 2) && !Lab3D.isMouseCtrlButton)
		{
			if (isFirstMouseDown)
			{
				// A press made with more than one finger clears every selection and the pan speeds
				// without raycasting. This resets players and controllers to their default layers.
				if (Input.touchCount > 1)
				{
					isFirstMouseDown = false;
					isRaycastObject = false;
					isFirstMove = true;
					speed_ALP = 0f;
					speed_AUP = 0f;
					step_ALP = 0f;
					step_AUP = 0f;
					Lab3D.isMouseSelected = false;
					foreach (GameObject gmePlayer in Lab3D.Players)
					{
						gmePlayer.layer = LayerMask.NameToLayer(EncryptedStrings.Get(2870));
					}
					foreach (GameObject gmePlayerControl in Lab3D.PlayerControllers)
					{
						gmePlayerControl.layer = LayerMask.NameToLayer(EncryptedStrings.Get(3062));
					}
					foreach (LabObject labObj in Lab3D.labObjs)
					{
						labObj.isPlayerControlSelected = false;
					}
				}
				else
				{
					isFirstMouseDown = false;
					isRaycastObject = false;
					isFirstMove = true;
					// A press clears a pressed panel control that is a _PanelShow_S. It also
					// destroys any existing slider bar (the same name is given to new bars below)
					// and one other named object.
					if (Lab3D.gmePanelControlDown != null && Lab3D.gmePanelControlDown.GetComponent<_PanelShow_S>() != null)
					{
						Lab3D.gmePanelControlDown = null;
					}
					DestroyImmediate(GameObject.Find(EncryptedStrings.Get(34964)));
					DestroyImmediate(GameObject.Find(EncryptedStrings.Get(61614)));

					if (Lab3D.iShowModalLevel == 0 && Lab3D.isUnlocked)
					{
						speed_ALP = 0f;
						speed_AUP = 0f;
						step_ALP = 0f;
						step_AUP = 0f;
						// Before picking, all players and controllers go back to their default
						// layers and all selection flags are cleared, so at most one item ends up
						// selected.
						Ray mouseRay = Camera.main.ScreenPointToRay(Input.mousePosition);
						Lab3D.isMouseSelected = false;
						foreach (GameObject gmePlayer in Lab3D.Players)
						{
							if (gmePlayer != null)
							{
								gmePlayer.layer = LayerMask.NameToLayer(EncryptedStrings.Get(2870));
							}
						}
						foreach (GameObject gmePlayerControl in Lab3D.PlayerControllers)
						{
							if (gmePlayerControl != null)
							{
								gmePlayerControl.layer = LayerMask.NameToLayer(EncryptedStrings.Get(3062));
							}
						}
						foreach (LabObject labObj in Lab3D.labObjs)
						{
							labObj.isPlayerControlSelected = false;
						}
						hitObjByMouse = null;

						GameObject pl = null;
						RaycastHit hitSelect;
						// Controllers are raycast first, on their own layer. A hit controller
						// moves to the selected layer, its root two levels up is recorded as the
						// last selected object, and the hit offset and start position are stored
						// for dragging.
						int controlLayerMask = 1 << LayerMask.NameToLayer(EncryptedStrings.Get(3062));
						if (Physics.Raycast(mouseRay, out hitSelect, 100f, controlLayerMask))
						{
							foreach (GameObject gmePlayerControl in Lab3D.PlayerControllers)
							{
								if (hitSelect.transform != gmePlayerControl.transform)
								{
									continue;
								}
								gmePlayerControl.layer = LayerMask.NameToLayer(EncryptedStrings.Get(2812));
								Lab3D.lastSelectedGmeObjName = Lab3D.GetRootGameObjectFormChild(gmePlayerControl, 1).name;
								LabObject selectedLabObject = Lab3D.FindLabObjectByName(Lab3D.lastSelectedGmeObjName);
								if (selectedLabObject != null)
								{
									selectedLabObject.isPlayerControlSelected = true;
								}
								RayCastPoint = hitSelect.point;
								RayCastPointToPosition = RayCastPoint - gmePlayerControl.transform.position;
								// When the controller's root has one particular name, the
								// controller is kept in pl. This lets the object raycast below
								// still run, and a player hit there then takes the selection from
								// it.
								if (Lab3D.lastSelectedGmeObjName == EncryptedStrings.Get(60542))
								{
									pl = gmePlayerControl;
								}
								oldPositionUsedByMove = gmePlayerControl.transform.position;
								isRaycastObject = true;
								Lab3D.isMenuEnable = true;
								// A controller whose name contains a marker opens a slider bar
								// instead of being dragged. The menu is disabled, the bar is
								// placed near the pointer and linked to the lab object and the
								// controller, and the controller goes back to its default layer so
								// it is not moved.
								if (gmePlayerControl.name.Contains(EncryptedStrings.Get(34852)))
								{
									Lab3D.isMenuEnable = false;
									GameObject gmeControlRoot = Lab3D.GetRootGameObjectFormChild(gmePlayerControl, 1);
									GameObject gmeSliderBar = (GameObject)Instantiate(Resources.Load(EncryptedStrings.Get(61658)), Vector3.zero, Quaternion.identity);
									gmeSliderBar.name = EncryptedStrings.Get(34964);
									gmeSliderBar.transform.SetParent(gmeCanvas.transform);
									gmeSliderBar.transform.localScale = new Vector3(1f, 1f, 1f);
									if (gmeControlRoot.name.StartsWith(EncryptedStrings.Get(56916)))
									{
										gmeSliderBar.transform.position = new Vector2(tmpMouseX + 15f, tmpMouseY + 30f);
									}
									else
									{
										gmeSliderBar.transform.position = new Vector2(tmpMouseX + 55f, tmpMouseY + 25f);
									}
									gmeSliderBar.GetComponent<_PanelSliderBar_S>().labObject = Lab3D.FindLabObjectByName(gmeControlRoot.name);
									gmeSliderBar.GetComponent<_PanelSliderBar_S>().gmeRelative = gmePlayerControl;
									gmeSliderBar.GetComponent<_PanelSliderBar_S>().relativePosition = gmeSliderBar.transform.position - Camera.main.WorldToScreenPoint(gmePlayerControl.transform.position);
									if (gmePlayerControl.name.Contains(EncryptedStrings.Get(34886)))
									{
										gmeSliderBar.GetComponent<_PanelSliderBar_S>().strType = EncryptedStrings.Get(7148);
									}
									else if (gmePlayerControl.name.Contains(EncryptedStrings.Get(34910)))
									{
										gmeSliderBar.GetComponent<_PanelSliderBar_S>().strType = EncryptedStrings.Get(7168);
									}
									gmePlayerControl.layer = LayerMask.NameToLayer(EncryptedStrings.Get(3062));
								}
								break;
							}
						}

						// Objects are raycast only when no controller was hit, or when the hit one
						// was kept in pl. The mask excludes the TC and box layers. The hit must be
						// one of the Players.
						if (!isRaycastObject || pl != null)
						{
							int tcLayerMask = 1 << LayerMask.NameToLayer(EncryptedStrings.Get(2956));
							int boxLayerMask = 1 << LayerMask.NameToLayer(EncryptedStrings.Get(2988));
							int objectLayerMask = ~(tcLayerMask | boxLayerMask);
							if (Physics.Raycast(mouseRay, out hitSelect, 100f, objectLayerMask))
							{
								foreach (GameObject gmePlayer in Lab3D.Players)
								{
									if (gmePlayer == null)
									{
										continue;
									}
									if (hitSelect.transform != gmePlayer.transform)
									{
										continue;
									}
									if (pl != null && pl.layer == LayerMask.NameToLayer(EncryptedStrings.Get(2812)))
									{
										pl.layer = LayerMask.NameToLayer(EncryptedStrings.Get(3062));
										pl = null;
									}
									// Selection goes to the player's root (two levels up), and
									// that root and all its children are moved to the selected
									// layer. In VR with IsChange false, the hit object and its hit
									// offset are also stored.
									GameObject gmePlayerRoot = Lab3D.GetRootGameObjectFormChild(gmePlayer, 2);
									gmePlayerRoot.layer = LayerMask.NameToLayer(EncryptedStrings.Get(2812));
									Lab3D.isMouseSelected = true;
									Lab3D.lastSelectedGmeObjName = gmePlayerRoot.name;
									Lab3D.SetChildLayer(gmePlayerRoot, EncryptedStrings.Get(2812));
									RayCastPoint = hitSelect.point;
									if (IsVR && !IsChange)
									{
										hitObjByMouse = gmePlayerRoot;
										relativeByHit = hitSelect.point - gmePlayerRoot.transform.position;
									}
									RayCastPointToPosition = RayCastPoint - gmePlayerRoot.transform.position;
									oldPositionUsedByMove = gmePlayerRoot.transform.position;
									// For objects without a LabObject, the previously selected
									// rigidbody gets back its saved gravity and kinematic settings
									// and is woken. The newly hit rigidbody then has its settings
									// saved, gravity off, non-kinematic, put to sleep and its
									// velocity zeroed, so it holds still while dragged.
									if (selectedRootGameObject != null && Lab3D.FindLabObjectByGameObject(selectedRootGameObject) == null &&
										selectedRootGameObject.GetComponent<Rigidbody>() != null)
									{
										selectedRootGameObject.GetComponent<Rigidbody>().useGravity = isTmpUseGravity;
										selectedRootGameObject.GetComponent<Rigidbody>().isKinematic = isTmpKinematic;
										selectedRootGameObject.GetComponent<Rigidbody>().WakeUp();
									}
									selectedRootGameObject = gmePlayer;
									if (Lab3D.FindLabObjectByGameObject(selectedRootGameObject) == null &&
										selectedRootGameObject.GetComponent<Rigidbody>() != null)
									{
										isTmpUseGravity = selectedRootGameObject.GetComponent<Rigidbody>().useGravity;
										isTmpKinematic = selectedRootGameObject.GetComponent<Rigidbody>().isKinematic;
										selectedRootGameObject.GetComponent<Rigidbody>().useGravity = false;
										selectedRootGameObject.GetComponent<Rigidbody>().isKinematic = false;
										selectedRootGameObject.GetComponent<Rigidbody>().Sleep();
										selectedRootGameObject.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 0f);
									}
									isRaycastObject = true;
									Lab3D.isMenuEnable = true;
									// A player whose name contains the slider marker opens a
									// slider bar, as controllers do at 811. Its root then goes
									// back to the default layer, so it is not dragged.
									if (gmePlayer.name.Contains(EncryptedStrings.Get(34852)))
									{
										Lab3D.isMenuEnable = false;
										GameObject gmeSliderBar = (GameObject)Instantiate(Resources.Load(EncryptedStrings.Get(61658)), Vector3.zero, Quaternion.identity);
										gmeSliderBar.name = EncryptedStrings.Get(34964);
										gmeSliderBar.transform.SetParent(gmeCanvas.transform);
										gmeSliderBar.transform.localScale = new Vector3(1f, 1f, 1f);
										if (gmePlayerRoot.name.StartsWith(EncryptedStrings.Get(56916)))
										{
											gmeSliderBar.transform.position = new Vector2(tmpMouseX + 15f, tmpMouseY + 30f);
										}
										else
										{
											gmeSliderBar.transform.position = new Vector2(tmpMouseX + 55f, tmpMouseY + 25f);
										}
										gmeSliderBar.GetComponent<_PanelSliderBar_S>().labObject = Lab3D.FindLabObjectByName(gmePlayerRoot.name);
										gmeSliderBar.GetComponent<_PanelSliderBar_S>().gmeRelative = gmePlayer;
										gmeSliderBar.GetComponent<_PanelSliderBar_S>().relativePosition = gmeSliderBar.transform.position - Camera.main.WorldToScreenPoint(gmePlayer.transform.position);
										if (gmePlayer.name.Contains(EncryptedStrings.Get(34886)))
										{
											gmeSliderBar.GetComponent<_PanelSliderBar_S>().strType = EncryptedStrings.Get(7148);
										}
										else if (gmePlayer.name.Contains(EncryptedStrings.Get(34910)))
										{
											gmeSliderBar.GetComponent<_PanelSliderBar_S>().strType = EncryptedStrings.Get(7168);
										}
										gmePlayerRoot.layer = LayerMask.NameToLayer(EncryptedStrings.Get(2870));
									}
									break;
								}
							}
						}
					}
				}
			}

			// A left drag counts only after moving more than 1 px. Selected players without a
			// parent and selected controllers are moved by MoveGameObjectByMouse. When nothing is
			// selected, the drag orbits the camera instead, with the x movement divided by 15 and
			// the y movement divided by 540.
			if (Lab3D.mouseState == 1 &&
				(Mathf.Abs(tmpMouseX - Lab3D.mouseX) > 1f || Mathf.Abs(tmpMouseY - Lab3D.mouseY) > 1f))
			{
				bool isMovingObject = false;
				if (Lab3D.iShowModalLevel == 0 && Input.touchCount <= 1)
				{
					foreach (GameObject gmePlayer in Lab3D.Players)
					{
						if (gmePlayer != null &&
							gmePlayer.layer == LayerMask.NameToLayer(EncryptedStrings.Get(2812)) &&
							gmePlayer.transform.parent == null)
						{
							isMovingObject = true;
							MoveGameObjectByMouse(gmePlayer, Lab3D.mouseX, Lab3D.mouseY, tmpMouseX, tmpMouseY);
						}
					}
					foreach (GameObject gmePlayerControl in Lab3D.PlayerControllers)
					{
						if (gmePlayerControl != null &&
							gmePlayerControl.layer == LayerMask.NameToLayer(EncryptedStrings.Get(2812)))
						{
							isMovingObject = true;
							MoveGameObjectByMouse(gmePlayerControl, Lab3D.mouseX, Lab3D.mouseY, tmpMouseX, tmpMouseY);
						}
					}
				}
				if (!isMovingObject)
				{
					step_SP = (tmpMouseX - Lab3D.mouseX) / 15f;
					step_FY = (-tmpMouseY + Lab3D.mouseY) / 540f;
				}
			}
		}

		// With no button down, a rigidbody picked earlier gets back its saved gravity and
		// kinematic settings and is released.
		if (Lab3D.mouseState == 0)
		{
			if (Lab3D.FindLabObjectByGameObject(selectedRootGameObject) == null && selectedRootGameObject != null)
			{
				if (selectedRootGameObject.GetComponent<Rigidbody>() != null)
				{
					selectedRootGameObject.GetComponent<Rigidbody>().useGravity = isTmpUseGravity;
					selectedRootGameObject.GetComponent<Rigidbody>().isKinematic = isTmpKinematic;
					selectedRootGameObject.GetComponent<Rigidbody>().WakeUp();
				}
				selectedRootGameObject = null;
			}
			Lab3D.isMouseCtrlButton = false;
		}

		// For a right drag with nothing selected, the first frame only clears isFirstMouseDown.
		// After that, the pan steps are the pointer movement divided by 150000 and multiplied by
		// fov. For example, 10 px at fov 60 gives 0.004.
		if (Lab3D.mouseState == 2 && !Lab3D.isMouseSelected && !Lab3D.isMouseCtrlButton)
		{
			if (isFirstMouseDown)
			{
				isFirstMouseDown = false;
			}
			else
			{
				step_ALP = (tmpMouseX - Lab3D.mouseX) / 150000f * cameraMain.fieldOfView;
				step_AUP = (tmpMouseY - Lab3D.mouseY) / 150000f * cameraMain.fieldOfView;
			}
		}

		// The reference point moves only when the pointer has moved more than 1 px, so small
		// drifts build up until they pass that threshold.
		if (Mathf.Abs(tmpMouseX - Lab3D.mouseX) > 1f || Mathf.Abs(tmpMouseY - Lab3D.mouseY) > 1f)
		{
			Lab3D.mouseX = tmpMouseX;
			Lab3D.mouseY = tmpMouseY;
		}

		// A locked camera zeroes all orbit, pitch and pan steps. The speeds still ease toward zero
		// through the smoothing below.
		if (Lab3D.isCameraLocked)
		{
			step_SP = 0f;
			step_FY = 0f;
			step_ALP = 0f;
			step_AUP = 0f;
		}

		// On the first frame with one or more touches, and again with two or more, the previous
		// pointer position is resynced to the current one.
		if (Input.touchCount > 0)
		{
			if (isFirstTouchCount_1)
			{
				tmpOldMouseX = tmpMouseX;
				tmpOldMouseY = tmpMouseY;
				isFirstTouchCount_1 = false;
			}
		}
		else
		{
			isFirstTouchCount_1 = true;
		}

		if (Input.touchCount > 1)
		{
			if (isFirstTouchCount_2)
			{
				tmpOldMouseX = tmpMouseX;
				tmpOldMouseY = tmpMouseY;
				isFirstTouchCount_2 = false;
			}
		}
		else
		{
			isFirstTouchCount_2 = true;
		}

		// With two or more fingers, orbit and pitch stop immediately. Otherwise orbit and pitch
		// run only when no control button, selected object or modal level is active.
		if (Input.touchCount > 1)
		{
			step_SP = 0f;
			step_FY = 0f;
			speed_SP = 0f;
			speed_FY = 0f;
		}
		else if (!Lab3D.isMouseCtrlButton && !isRaycastObject && Lab3D.iShowModalLevel == 0)
		{
			if (Lab3D.labScene.isCanRound1)
			{
				// The orbit speed approaches its step with a weight that depends on frame rate:
				// 6:1 at 120 fps or more, down to 2:1 below 60. This gives similar easing across
				// frame rates. The camera rotates about the vertical axis through the look-at
				// point by speed_SP degrees, or by 1.8 times that with one touch, but only above
				// 0.1.
				if (fFrameRate >= 120f)
				{
					speed_SP = (6f * speed_SP + step_SP) / 7f;
				}
				else if (fFrameRate >= 90f)
				{
					speed_SP = (4f * speed_SP + step_SP) / 5f;
				}
				else if (fFrameRate >= 60f)
				{
					speed_SP = (3f * speed_SP + step_SP) / 4f;
				}
				else
				{
					speed_SP = (2f * speed_SP + step_SP) / 3f;
				}

				if (Mathf.Abs(speed_SP) > 0.1f)
				{
					if (Input.touchCount == 0)
					{
						transform.RotateAround(Lab3D.labScene.lookAtPositionNow1, Vector3.up, speed_SP * 1f);
					}
					else if (Input.touchCount == 1)
					{
						transform.RotateAround(Lab3D.labScene.lookAtPositionNow1, Vector3.up, speed_SP * 1.8f);
					}
				}
			}

			if (Lab3D.labScene.isCanFY1)
			{
				// The orbit radius is taken as the current distance to the look-at point and kept
				// fixed while pitching. Pitch speed uses the same frame-rate-weighted easing and
				// acts only above 0.1 degree in radians.
				Lab3D.labScene.cameraDistance31 = Vector3.Distance(transform.position, Lab3D.labScene.lookAtPositionNow1);
				if (fFrameRate >= 120f)
				{
					speed_FY = (5f * speed_FY + step_FY) / 6f;
				}
				else if (fFrameRate >= 90f)
				{
					speed_FY = (4f * speed_FY + step_FY) / 5f;
				}
				else if (fFrameRate >= 60f)
				{
					speed_FY = (3f * speed_FY + step_FY) / 4f;
				}
				else
				{
					speed_FY = (2f * speed_FY + step_FY) / 3f;
				}

				if (Mathf.Abs(speed_FY) > 0.0017453292f)
				{
					// Elevation is acos(horizontal distance / radius), negated when the camera is
					// below the look-at point. speed_FY is added in radians, and the result is
					// clamped to fMinFY1..fMaxFY1 degrees.
					float yp = Mathf.Sqrt(Mathf.Pow(transform.position.x - Lab3D.labScene.lookAtPositionNow1.x, 2f) + Mathf.Pow(transform.position.z - Lab3D.labScene.lookAtPositionNow1.z, 2f));
					float ys = Mathf.Acos(yp / Lab3D.labScene.cameraDistance31);
					if (transform.position.y < Lab3D.labScene.lookAtPositionNow1.y)
					{
						ys = -ys;
					}
					ys += speed_FY;
					if (ys < Lab3D.labScene.fMinFY1 * Mathf.Deg2Rad)
					{
						ys = Lab3D.labScene.fMinFY1 * Mathf.Deg2Rad;
					}
					else if (ys > Lab3D.labScene.fMaxFY1 * Mathf.Deg2Rad)
					{
						ys = Lab3D.labScene.fMaxFY1 * Mathf.Deg2Rad;
					}

					// The horizontal offset is scaled to radius*cos(elevation) and the height is
					// set to radius*sin(elevation). For example, radius 10 at 30 degrees
					// (horizontal 8.66) plus 0.1 rad gives 35.7 degrees. The new horizontal
					// distance is 8.12 (a scale of 0.938) and the height offset is 5.84.
					float zf = Lab3D.labScene.cameraDistance31 * Mathf.Cos(ys) / yp;
					transform.position = new Vector3(Lab3D.labScene.lookAtPositionNow1.x + (transform.position.x - Lab3D.labScene.lookAtPositionNow1.x) * zf,
					 Lab3D.labScene.lookAtPositionNow1.y + Lab3D.labScene.cameraDistance31 * Mathf.Sin(ys),
					 Lab3D.labScene.lookAtPositionNow1.z + (transform.position.z - Lab3D.labScene.lookAtPositionNow1.z) * zf);
				}
			}
		}

		// Camera translation is allowed only when the scene permits it and nothing is selected or
		// modal.
		if (!Lab3D.isMouseCtrlButton && !isRaycastObject && Lab3D.iShowModalLevel == 0 && Lab3D.labScene.isCanTranslate1)
		{
			if (Lab3D.mouseState == 0 || Lab3D.mouseState == 3)
			{
				Vector3 positionBeforeArrow = transform.position;
				// Keyboard motion moves the camera in its own frame but keeps its height. The
				// look-at point shifts by the same world offset, so the view direction does not
				// change.
				if (Mathf.Abs(speedLeftArrow) > 0.0001f || Mathf.Abs(speedFrontArrow) > 0.0001f)
				{
					float heightBeforeArrow = transform.position.y;
					transform.Translate(new Vector3(speedLeftArrow, 0, speedFrontArrow), Space.Self);
					transform.position = new Vector3(transform.position.x, heightBeforeArrow, transform.position.z);
					Lab3D.labScene.lookAtPositionNow1 += transform.position - positionBeforeArrow;
				}
				if (Mathf.Abs(speedLeftArrow) < 0.0001f)
				{
					speedLeftArrow = 0f;
				}
				if (Mathf.Abs(speedUpArrow) < 0.0001f)
				{
					speedUpArrow = 0f;
				}
				if (Mathf.Abs(speedFrontArrow) < 0.0001f)
				{
					speedFrontArrow = 0f;
				}
			}
			else if (Lab3D.mouseState == 2 && Input.touchCount < 2)
			{
				Vector3 positionBeforePan = transform.position;
				// The right-drag pan eases at 2:1 toward its step and moves the camera opposite
				// the drag by twice the speed. The look-at point moves with the camera.
				speed_ALP = (2f * speed_ALP + step_ALP) / 3f;
				speed_AUP = (2f * speed_AUP + step_AUP) / 3f;
				if (Mathf.Abs(speed_ALP) > 1e-05 || Mathf.Abs(speed_AUP) > 1e-05)
				{
					transform.Translate(new Vector3(-speed_ALP * 2f, -speed_AUP * 2f, 0f), Space.Self);
					Lab3D.labScene.lookAtPositionNow1 += transform.position - positionBeforePan;
				}
			}
			else if (Input.touchCount >= 2)
			{
				// The two-finger pan restarts from the saved base position. It moves opposite to
				// the centre's motion divided by 900 and carries the look-at point along.
				Vector2 fingersMove = vctFingersPosition_Now - vctFingersPosition_Old;
				transform.position = vctCameraMainPosition_Before_Zoom_By_Touch;
				Vector3 positionBeforeTouchPan = transform.position;
				transform.Translate(new Vector3(-fingersMove.x / 900f, -fingersMove.y / 900f, 0f), Space.Self);
				Lab3D.labScene.lookAtPositionNow1 += transform.position - positionBeforeTouchPan;
				vctCameraMainPosition_Before_Zoom_By_Touch = transform.position;
			}
		}

		if (Lab3D.labScene.isCanFocus1)
		{
			// A pinch clears orbit and pitch. When any finger moved, the zoom is the square root
			// of the relative change in summed distance. For example, 200 to 242 gives sqrt(0.21)
			// = 0.458, which moves the camera 0.032 forward from the base position.
			if (Input.touchCount >= 2)
			{
				speed_SP = 0f;
				step_SP = 0f;
				speed_FY = 0f;
				step_FY = 0f;
				bool isFingerMoved = false;
				for (int touchIndex = 0; touchIndex < Input.touchCount; touchIndex++)
				{
					if (Input.GetTouch(touchIndex).phase == TouchPhase.Moved)
					{
						isFingerMoved = true;
						break;
					}
				}
				if (isFingerMoved)
				{
					float distanceToLookAt = Vector3.Distance(transform.position, Lab3D.labScene.lookAtPositionNow1);
					speed_SF = Mathf.Sign(fTouchDistanceALL_Now - fTouchDistanceAll_Old);
					// Zooming in stops once the distance to the look-at point is no more than
					// Lab3D.cameraZ. Zooming out is always allowed.
					if ((distanceToLookAt > Lab3D.cameraZ && speed_SF > 0f) || speed_SF < 0f)
					{
						if (fTouchDistanceALL_Now - fTouchDistanceAll_Old >= 0f)
						{
							speed_SF = Mathf.Sqrt((fTouchDistanceALL_Now - fTouchDistanceAll_Old) / fTouchDistanceAll_Old);
						}
						else
						{
							speed_SF = -Mathf.Sqrt(-(fTouchDistanceALL_Now - fTouchDistanceAll_Old) / fTouchDistanceAll_Old);
						}
						transform.position = vctCameraMainPosition_Before_Zoom_By_Touch;
						transform.Translate(Vector3.forward * speed_SF * 0.07f, Space.Self);
						vctCameraMainPosition_Before_Zoom_By_Touch = transform.position;
					}
				}
				// speed_SF is cleared after a pinch so it does not carry into the wheel-zoom
				// inertia.
				speed_SF = 0f;
			}
			else
			{
				lastTouchPos1 = Vector2.zero;
				lastTouchPos2 = Vector2.zero;
				// Wheel zoom decays by 0.9 per frame and stops below 0.1*(160/fps). At 60 fps that
				// threshold is about 0.267. Each frame the camera moves
				// speed_SF*0.01*sqrt(160/fps) forward, which keeps the travel per second similar
				// across frame rates.
				float focusThreshold = 0.1f * (160f / fFrameRate);
				if ((speed_SF > focusThreshold || speed_SF < -focusThreshold) &&
					((Vector3.Distance(transform.position, Lab3D.labScene.lookAtPositionNow1) > Lab3D.cameraZ && speed_SF > 0f) || speed_SF < 0f))
				{
					speed_SF *= 0.9f;
					float focusStep = 0.01f * Mathf.Sqrt(160f / fFrameRate);
					transform.Translate(Vector3.forward * speed_SF * focusStep, Space.Self);
				}
				else
				{
					speed_SF = 0f;
				}
			}
		}

		// After all movement, the camera position is clamped axis by axis to
		// minCameraPosition1..maxCameraPosition1. It is then aimed at the look-at point, which is
		// not clamped.
		Vector3 cameraPosition = cameraMain.transform.position;
		float cameraX = cameraPosition.x;
		float cameraY = cameraPosition.y;
		float cameraZ = cameraPosition.z;
		if (cameraX < Lab3D.labScene.minCameraPosition1.x)
		{
			cameraX = Lab3D.labScene.minCameraPosition1.x;
		}
		else if (cameraX > Lab3D.labScene.maxCameraPosition1.x)
		{
			cameraX = Lab3D.labScene.maxCameraPosition1.x;
		}
		if (cameraY < Lab3D.labScene.minCameraPosition1.y)
		{
			cameraY = Lab3D.labScene.minCameraPosition1.y;
		}
		else if (cameraY > Lab3D.labScene.maxCameraPosition1.y)
		{
			cameraY = Lab3D.labScene.maxCameraPosition1.y;
		}
		if (cameraZ < Lab3D.labScene.minCameraPosition1.z)
		{
			cameraZ = Lab3D.labScene.minCameraPosition1.z;
		}
		else if (cameraZ > Lab3D.labScene.maxCameraPosition1.z)
		{
			cameraZ = Lab3D.labScene.maxCameraPosition1.z;
		}
		cameraMain.transform.position = new Vector3(cameraX, cameraY, cameraZ);
		transform.LookAt(Lab3D.labScene.lookAtPositionNow1);

		// The current touch distance, centre and camera position become the baselines for the next
		// frame's smoothing and touch pan/zoom.
		fTouchDistanceAll_Old = fTouchDistanceALL_Now;
		vctFingersPosition_Old = vctFingersPosition_Now;
		vctCameraMainPosition_Before_Zoom_By_Touch = transform.position;

		if (gmePanelQJXButtons != null)
		{
			// Returned buttons fade in by 3*deltaTime per frame, about one third of a second in
			// total (20 frames at 60 fps). They snap to fully opaque above 0.99, and isAlphaing is
			// then cleared.
			foreach (LabQJX.QJXButton alphaButton in Lab3D.labQJX.buttons)
			{
				if (!alphaButton.isAlphaing)
				{
					continue;
				}
				Image alphaImage = GameObject.Find(alphaButton.gmeObjBtnName).GetComponent<Image>();
				float alpha = alphaImage.color.a;
				alpha += 3f * Time.deltaTime;
				if (alpha > 0.99)
				{
					alpha = 1f;
					alphaButton.isAlphaing = false;
				}
				alphaImage.color = new Color(1f, 1f, 1f, alpha);
			}
		}

		Lab3D.SeparateGmeObjXZ();

		// While a button is held, the previous pointer position tracks the current one. Otherwise
		// it is reset to zero.
		if (Lab3D.mouseState == 1 || Lab3D.mouseState == 2)
		{
			tmpOldMouseX = tmpMouseX;
			tmpOldMouseY = tmpMouseY;
		}
		else
		{
			tmpOldMouseX = 0f;
			tmpOldMouseY = 0f;
		}
	}
}
