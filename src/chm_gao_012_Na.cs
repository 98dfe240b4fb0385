/*
 * Animates a piece of sodium in a lab scene that heats, ignites, burns out and leaves spawned
 * Na2O2 pieces behind. Awake registers it with Lab3D under a numbered name and sets its movement
 * limits, and each frame Update syncs it with linked objects and clamps its position. While it
 * stays inside a matching trigger and is parented to one, OnTriggerStay advances fireTimer through
 * staged tweens and then calls StartFire. StartFire starts the StopRanShao coroutine, whose flags
 * Update reads to spawn clones, fade the cube color and shrink the flame.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;
using UnityEngine.UI;

public class chm_gao_012_Na : MonoBehaviour {

	LabObject labObj;

	public ParticleSystem smokePS;

	public ParticleSystem firePS;

	public GameObject fire;

	public GameObject Na2O2Prefab;

	/// <summary>
	/// Seconds of contact before the staged change begins; later stages are offsets from it: +1, +3
	/// and +6 seconds.
	/// </summary>
	public float startFireTime;


	/// <summary>
	/// Duration of the flame's linear shrink; StopRanShao also uses it to time when the clones
	/// start changing color.
	/// </summary>
	public float xiMieTime;

	private List<GameObject> Na2O2s = new List<GameObject>();

	/// <summary>
	/// Baselines captured in Awake; Update divides them by xiMieTime to get per-second decay rates.
	/// </summary>
	private float fireSize;
	private float fireLife;
	private float fireRange;
	private Material materialBall;
	private bool canCreatNa2O2;
	private bool startFire;

	private bool startXiMie;

	/// <summary>
	/// Stage counter from 0 to 3, so each one-shot tween in OnTriggerStay starts only once.
	/// </summary>
	private int change;

	private float timer;

	private GameObject cube;

	private bool isChangeColor;

	private float changeColorTime;

	private Material cubeMaterial;

	string strHint1;
	string strHint2;
	string strHint3;

	private float fireTimer;
	void Awake () {
		labObj = new LabObject ();
		labObj.gmeObj = this.gameObject;
		// If ObjNameNO is 5, the object becomes "Na5", the counter becomes 6, and showName is "Na"
		// + (6 - 1), the same "Na5".
		this.gameObject.name = "Na" + Lab3D.ObjNameNO;
		Lab3D.ObjNameNO++;
		labObj.name = this.gameObject.name;
		labObj.showName = "Na" + ( Lab3D.ObjNameNO - 1);
		Lab3D.labObjs.Add (labObj);

		fireRange = fire.GetComponent<Light>().range;

		fireLife = firePS.startLifetime;

		fireSize = firePS.startSize;

		cube = Lab3D.GetChildGameObjectByName (this.gameObject, "na_003");

		labObj.prefabName = "";
		labObj.settingDialogName = "";
		labObj.parentName = "";

		labObj.limitEXType = ConstLimit.LIMIT_FIXED;
		labObj.limitEYType = ConstLimit.LIMIT_FIXED;
		labObj.limitEZType = ConstLimit.LIMIT_NONE;

		labObj.limitVXType = ConstLimit.LIMIT_FIXED;
		labObj.limitVYType = ConstLimit.LIMIT_FIXED;
		labObj.limitVZType = ConstLimit.LIMIT_FIXED;

		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;

		labObj.limitMinEulerAngles = new Vector3(0, 0, 0);

		// X and z are inset 0.08 and 0.04 from the desktop bounds, and the y maximum is raised by
		// 1000.
		labObj.limitMinPosition = new Vector3 (Lab3D.labScene.desktopMin.x + 0.08f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.04f);
		labObj.limitMaxPosition = new Vector3 (Lab3D.labScene.desktopMax.x - 0.08f, Lab3D.labScene.desktopMax.y + 1000, Lab3D.labScene.desktopMax.z - 0.04f);
		labObj.limitMinVelocity = Vector3.zero;

		labObj.isCastShadows = true;
		labObj.isRigidbody = false;
		labObj.isUseGravity = false;
		labObj.isKinematic = false;

		labObj.scale0 = this.transform.localScale;
		labObj.position0 = this.transform.position;
		labObj.eulerAngles0 = this.transform.eulerAngles;

	}

	// Use this for initialization
	void Start () {

		strHint1 = Lab3D.languagesDic ["chm_gao_012_Na_hint1_txt"];
		strHint2 = Lab3D.languagesDic ["chm_gao_012_Na_hint2_txt"];
		strHint3 = Lab3D.languagesDic ["chm_gao_012_Na_hint3_txt"];

		if (labObj.isRigidbody) {
			labObj.gmeObj.GetComponent<Rigidbody> ().isKinematic = labObj.isKinematic;
			labObj.gmeObj.GetComponent<Rigidbody> ().useGravity = labObj.isUseGravity;
		}
		
		// Restores the transform snapshot taken in Awake before clamping it to the limits.
		labObj.gmeObj.transform.localScale = labObj.scale0;

		labObj.gmeObj.transform.position = labObj.position0;

		labObj.gmeObj.transform.rotation = Quaternion.identity;

		labObj.gmeObj.transform.Rotate (labObj.eulerAngles0);

		Lab3D.FixPosition (labObj);

		Lab3D.FixVelocity (labObj);

		UpdateLinkByPropertys ();

		UpdateLinkToPropertys ();

		Update ();

	}

	// Update is called once per frame
	void Update () {
		if(canCreatNa2O2){
			// Adds one clone per frame while the flag is set, up to 100 in total.
			if(Na2O2s.Count < 100){
				GameObject Na2O2 = (GameObject)Instantiate (Na2O2Prefab, Vector3.zero,Quaternion.identity);
				
				Na2O2.name = "Na2O2(Clone)";
				Na2O2.transform.parent = this.transform;
				
				int angle = Random.Range (0, 180);
				
				// The x and z ranges have half-widths of 0.008 × cos(angle) and 0.006 ×
				// sin(angle), and the clone sits 0.002 above the parent's origin.
				Na2O2.transform.localPosition = new Vector3 (Random.Range (-0.008f * Mathf.Cos(angle), 0.008f * Mathf.Cos(angle)), 0.002f, Random.Range (-0.006f * Mathf.Sin(angle), 0.006f * Mathf.Sin(angle)));
				
				float scale = Random.Range (0.5f, 1.3f);
				
				Na2O2.transform.localScale = new Vector3 (scale, scale, scale);
				
		      Na2O2s.Add(Na2O2);
			}
		}

		if (isChangeColor) {
			changeColorTime += Time.deltaTime;
			
			// At 8 s the color is halfway from white to the dark tone; at 20 s it is halfway from
			// the dark tone to pale yellow. After 24 s Color.Lerp clamps and the color stays pale
			// yellow.
			if(changeColorTime <= 16){
				cubeMaterial.color = Color.Lerp(Color.white, new Color(84f/255f, 34f/255f, 60f/255f), changeColorTime / 16f);
			}else{
				cubeMaterial.color = Color.Lerp(new Color(84f/255f, 34f/255f, 60f/255f), new Color(255f / 255f, 245f / 255f, 183f / 255f), (changeColorTime - 16) / 8);
			}
		}
		
		if(startXiMie){
			// With fireLife 0.2 and xiMieTime 5, lifetime drops by 0.04 per second. StopRanShao
			// first raised it to fireLife + 0.1, so it reaches zero slightly later than xiMieTime.
			firePS.startLifetime -= fireLife / xiMieTime * Time.deltaTime;

			firePS.startSize -= fireSize / xiMieTime * Time.deltaTime;
			
			if(firePS.startSize <= 0.005f || firePS.startLifetime <= 0){
				firePS.Stop();
			}
			
			// The light shrinks at two-thirds of the particle rate, so it fades over about 1.5 ×
			// xiMieTime.
			fire.GetComponent<Light>().range -= (fireRange - 0.01f)/xiMieTime/1.5f*Time.deltaTime;
		}

		// While the object is dragged, physics is frozen and a hint shows if it has no parent. The
		// layer then changes, so this branch runs once per press.
		if (this.gameObject.layer == LayerMask.NameToLayer ("Robot") && Lab3D.mouseState == MouseState.MouseDown) {
			if (labObj.gmeObj.GetComponent<Rigidbody> () != null) {
				labObj.gmeObj.GetComponent<Rigidbody> ().useGravity = false;
				labObj.gmeObj.GetComponent<Rigidbody> ().isKinematic = false;
				labObj.gmeObj.GetComponent<Rigidbody> ().Sleep ();
				labObj.gmeObj.GetComponent<Rigidbody> ().velocity = new Vector3 (0, 0, 0);
			}
			
			if(this.gameObject.transform.parent == null){
				WaringMessage._instance.ShowWarningMesssage(strHint1, 0, 3);
			}
			
			this.gameObject.layer = LayerMask.NameToLayer ("UNREADABLE_LAYER_NAME");
		} else if (labObj.gmeObj.GetComponent<Rigidbody> () != null) {
			labObj.gmeObj.GetComponent<Rigidbody> ().useGravity = labObj.isUseGravity;
			labObj.gmeObj.GetComponent<Rigidbody> ().isKinematic = labObj.isKinematic;
			labObj.gmeObj.GetComponent<Rigidbody> ().WakeUp ();
			labObj.gmeObj.GetComponent<Rigidbody> ().velocity = new Vector3 (0, labObj.gmeObj.GetComponent<Rigidbody> ().velocity.y, 0);
		}
		
		// Links are synced, followed and clamped, then synced again, so linked objects see the
		// clamped position.
		UpdateLinkByPropertys ();
		
		UpdateLinkToPropertys ();
		
		Lab3D.UpdateLinkTos (labObj);

		UpdateTransFormForLink();

		Lab3D.FixPosition (labObj);

		Lab3D.FixVelocity (labObj);
		
		UpdateLinkByPropertys ();
		
		UpdateLinkToPropertys ();

	}
	// 更新关联
	//更新模型关联的具体物体
	public void UpdateLinkByPropertys() { }
	//更新模型关联的那些物体
	public void UpdateLinkToPropertys() {
		foreach (Lab3D.LinkToProperty linkToProperty in labObj.linkToPropertys) {
			linkToProperty.position = labObj.gmeObj.transform.position;
		}
	}

	// 同步Transform修改
	public void UpdateTransFormForLink() {
		// The object does not follow its links while it is being dragged.
		if (this.gameObject.layer == LayerMask.NameToLayer ("Robot") && Lab3D.mouseState == MouseState.MouseDown) {
			return;
		}
		
		foreach (Lab3D.LinkedTo linkedTo in labObj.linkedTos) {
			// Links of other types snap the object to the linked position plus an offset and make
			// it kinematic. "PZSX_X+" links only copy the linked object's z, and only on the Robot
			// layer or when this is the sole link.
			if (linkedTo.linkType != "PZSX_X+") {
				labObj.gmeObj.GetComponent<Rigidbody> ().isKinematic = true;
				labObj.gmeObj.transform.position = linkedTo.linkByProperty.position + linkedTo.relativePosition;
			} else if (labObj.gmeObj.layer == LayerMask.NameToLayer ("Robot") || labObj.linkedTos.Count == 1) {
				GameObject guangGao2 = Lab3D.FindLabObjectByGuid (linkedTo.guid).gmeObj;
				labObj.gmeObj.transform.position = new Vector3 (labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, guangGao2.transform.position.z);
			}
		}
	}
	
	void OnTriggerStay(Collider other){
		// Contact with any other collider is ignored.
		if(!other.name.StartsWith("jseobj_chm_gao_natianranwa10_cha_4_ranshao")){
			return;
		}
		
		if(transform.parent != null && transform.parent.name.StartsWith("jseobj_chm_gao_natianranwa10_cha_4_ranshao_")){
			fireTimer += Time.deltaTime;
			if(fireTimer >= startFireTime){
				cube.GetComponent<DrawOctahedronSphere>().startChange = true;
				// Stage 0 quickly shrinks the cube and lifts the object slightly.
				if(change == 0){
					iTween.ScaleTo(cube, new Vector3(0.0045f, 0.0045f, 0.0045f), 0.01f);
					transform.localPosition = new Vector3(0, 0.0035f, 0);
					change = 1;
				}
				if(fireTimer >= startFireTime + 1){
					// Metallic falls from 1 to 0.7 over 2 seconds, then holds because Mathf.Lerp
					// clamps.
					cube.GetComponent<MeshRenderer>().material.SetFloat("_Metallic", Mathf.Lerp(1, 0.7f, (fireTimer - startFireTime - 1)/2));
					if(change == 1){
						iTween.ColorTo(cube, new Color(1, 1, 1, 1), 2);
						change = 2;
					}
					if(fireTimer >= startFireTime + 3){
						if(change == 2){
							iTween.ScaleTo(cube, new Vector3(0.008f, 0.006f, 0.002f), 2);
							cube.transform.DOLocalMoveY(cube.transform.localPosition.y - 0.004f, 2);
							change = 3;
						}
						// At startFireTime + 6 the fire starts once, but hint2 is shown on every
						// frame of contact from then on.
						if(fireTimer >= startFireTime + 4 + 2){
							if(!startFire){
								StartFire();
								startFire = true;
							}
							WaringMessage._instance.ShowWarningMesssage(strHint2, 0, 3);
						}
					}
				}
			}
		}else{
			// Touching the trigger without being parented to it repeats hint3 every 2 seconds.
			timer += Time.deltaTime;
			if(timer > 2){
				WaringMessage._instance.ShowWarningMesssage(strHint3, 0, 3);
				timer = 0;
			}
		}

	}
	/// <summary>
	/// Timeline after ignition: after 3 s the flame is boosted and the color fade starts, after 10
	/// more seconds the decay starts, the clones get their flag xiMieTime − 3 seconds later, and 4
	/// seconds after that everything stops. In total this takes xiMieTime + 14 seconds.
	/// </summary>
	private IEnumerator StopRanShao(){
		yield return new WaitForSeconds(3);
		
		firePS.startSize = fireSize + 0.01f;

		firePS.startLifetime = fireLife + 0.1f;
		
		fire.GetComponent<Light>().range = 0.06f;
		
		isChangeColor = true;
		
		// The renderer's material instance is cached so that Update can tint it each frame.
		cubeMaterial = cube.GetComponent<MeshRenderer>().material;
		
		cubeMaterial.SetFloat("_Metallic", 0);
		
		cubeMaterial.SetFloat("_UNREADABLE_PROPERTY_NAME", 0);
		
		yield return new WaitForSeconds(10);
		startXiMie = true;
		yield return new WaitForSeconds(xiMieTime - 3);
		
		for(int i = 0; i < Na2O2s.Count;i++){
			Na2O2s[i].GetComponent<chm_gao_012_Na2O2>().canChangeColor = true;

		}
		
		yield return new WaitForSeconds(4);
		
		smokePS.Stop();
		firePS.Stop();
		fire.SetActive(false);

	} 
	
	/// <summary>
	/// Randomizes the flame's start values and enables clone spawning in Update. The startFire flag
	/// is cleared here, but the caller sets it to true right after this returns, so ignition
	/// happens once.
	/// </summary>
	private void StartFire(){
		
		smokePS.Play();
		
		firePS.Play();
		
		firePS.startSize = Random.Range (0.005f, 0.02f);
		
		firePS.startLifetime = Random.Range (0.05f, 0.2f);
		
		fire.SetActive(true);

		fire.GetComponent<Light>().range = 0.03f;
		
		canCreatNa2O2 = true;
		
		startFire = false;
		
		StartCoroutine (StopRanShao());
	}
	
}
