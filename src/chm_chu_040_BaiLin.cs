/*
 * Registers its GameObject as a LabObjectChem in Lab3D's shared lists and drives a burning
 * reaction plus link-driven positioning each frame. Awake builds labObj with desktop position
 * limits and one link point, then adds it to Lab3D.labObjs. Start fills the container, finds the
 * child parts, resolves labShaoBei from gmeShaoBei, and runs one Update pass. Each Update first
 * decides whether the reaction runs, then sets the Rigidbody state from drag and link count, and
 * then refreshes the link positions.
 */
using UnityEngine;
using System.Runtime.CompilerServices;
using System;

public class chm_chu_040_BaiLin : MonoBehaviour {
	private LabObjectChem labObj;
	private GameObject gmeObjMain;
	private Transform gmeShapeBody;
	public GameObject gmeShaoBei;
	private LabObjectChem labShaoBei;
	public ParticleSystem Ps1;
	public ParticleSystem Ps2;
	private ParticleSystem P4Fire;
	private float rs_time;

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Awake() {
		gmeObjMain = gameObject;
		labObj = new LabObjectChem();
		labObj.gmeObj = gmeObjMain;
		labObj.name = gmeObjMain.name;
		labObj.parentName = "";
		labObj.prefabName = "";
		labObj.type = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb( 18618 );
		labObj.position0 = transform.position;
		labObj.eulerAngles0 = transform.eulerAngles;
		labObj.scale0 = transform.localScale;
		labObj.isCastShadows = true;
		labObj.isRigidbody = false;
		labObj.isUseGravity = false;
		labObj.isKinematic = false;
		labObj.mass = 0f;
		labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
		labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
		// Copying desktopMin and desktopMax here, with LIMIT_INTERVAL on all three axes, keeps the
		// object within the scene's desktop box.
		labObj.limitMinPosition = new Vector3( Lab3D.labScene.desktopMin.x, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z );
		labObj.limitMaxPosition = new Vector3( Lab3D.labScene.desktopMax.x, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z );

		// The single link point starts at the origin; UpdateLinkToPropertys moves it to the
		// object's position on every frame.
		Lab3D.LinkToProperty linkToProperty = new Lab3D.LinkToProperty();
		linkToProperty.linkType = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb( 90258 );
		linkToProperty.linkNameSW = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb( 31132 );
		linkToProperty.position = new Vector3( 0, 0, 0 );
		linkToProperty.xRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.x = 0f;
		linkToProperty.yRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.y = 0f;
		linkToProperty.zRevType = Lab3D.RevType.DingDian;
		linkToProperty.rangeMin.z = 0f;
		labObj.linkToPropertys.Add( linkToProperty );

		Lab3D.AddTCBoxA( labObj, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb( 18618 ) );
		// labObj must be in Lab3D.labObjs before any Start runs, so that other objects'
		// FindLabObjectByGameObject lookups can find it.
		Lab3D.labObjs.Add( labObj );
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Start() {
		gmeShapeBody = transform.Find( vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb( 51214 ) );
		labObj.chemContainer.fMaxV = 5f;
		labObj.chemContainer.fMaxSolidV = 3f;
		// This replaces the mass of 0 set in Awake.
		labObj.mass = 0.1f;
		labObj.chemContainer.AddYP( vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb( 97700 ), 0.01f );
		P4Fire = Lab3D.GetChildGameObjectByName( gameObject, vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb( 97720 ) ).GetComponent<ParticleSystem>();
		labShaoBei = Lab3D.FindLabObjectByGameObject( gmeShaoBei ) as LabObjectChem;
		// Calling Update here applies the physics and link placement once before the first frame.
		Update();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Update() {
		// The reaction branch runs only while the object is linked to exactly two objects and
		// rs_time is positive; rs_time drops by Time.deltaTime for each frame that burns.
		if ( labObj.linkedTos.Count == 2 )
		{
			if ( rs_time > 0f )
			{
				// The reaction stops once the indexed mol in labShaoBei is at most 21% of its
				// total gas mol. For example, with all_qiti_mol at 2.0 the limit is 0.42.
				if ( labShaoBei.chemContainer.yp_mol[labObj.chemContainer.GetYPIndex( vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb( 38238 ) )] <= 0.21f * labShaoBei.chemContainer.all_qiti_mol )
				{
					labObj.chemContainer.fanYingSpeed = 0f;
					if ( P4Fire.isPlaying )
					{
						P4Fire.Stop();
					}
				}
				else
				{
					ParticleSystem p = null;
					// If both systems are playing, Ps1 is the one checked.
					if ( Ps1.isPlaying )
					{
						p = Ps1;
					}
					else if ( Ps2.isPlaying )
					{
						p = Ps2;
					}
					if ( p != null )
					{
						bool bWork = false;
						ParticleSystem.Particle[] particles = new ParticleSystem.Particle[p.particleCount];
						int particleCount = p.GetParticles( particles );
						for ( int i = 0; i < particleCount; i++ )
						{
							// A particle counts only if it is within 0.025 of the object and
							// within 0.005 on x. One such particle is enough to set bWork, and the
							// loop does not stop early.
							if ( Vector3.Distance( gameObject.transform.position, particles[i].position ) < 0.025f
								&& Mathf.Abs( gameObject.transform.position.x - particles[i].position.x ) < 0.005f )
							{
								bWork = true;
							}
						}
						if ( bWork )
						{
							labObj.chemContainer.fanYingSpeed = 0.1f;
							// The body shrinks by 0.4% on each burning frame, so after 100 frames
							// it is at about 0.67 of its scale.
							gmeShapeBody.localScale *= 0.996f;
							rs_time -= Time.deltaTime;
							if ( !P4Fire.isPlaying )
							{
								P4Fire.Play();
							}
							// Scaling by deltaTime makes the added amount 0.001 per second of
							// burning, whatever the frame rate.
							labShaoBei.chemContainer.AddYP( vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb( 24544 ), 0.001f * Time.deltaTime );
						}
						else
						{
							labObj.chemContainer.fanYingSpeed = 0f;
							if ( P4Fire.isPlaying )
							{
								P4Fire.Stop();
							}
						}
					}
				}
			}
			else if ( P4Fire.isPlaying )
			{
				P4Fire.Stop();
			}
		}

		// While dragged or while isTalmeRel holds, gravity is off and motion is cleared.
		if ( ( gmeObjMain.layer == LayerMask.NameToLayer( vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb( 2812 ) ) && Lab3D.mouseState == MouseState.MouseDown ) || labObj.labRongQi.isTalmeRel )
		{
			if ( labObj.gmeObj.GetComponent<Rigidbody>() != null )
			{
				labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
				labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
				labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
				labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3( 0, 0, 0 );
			}
		}
		else if ( labObj.gmeObj.GetComponent<Rigidbody>() != null && labObj.linkedTos.Count < 2 )
		{
			labObj.gmeObj.GetComponent<Rigidbody>().useGravity = true;
			labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
			labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
			labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3( 0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0 );
		}
		else if ( labObj.gmeObj.GetComponent<Rigidbody>() != null )
		{
			labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
			labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
		}

		// The link properties are refreshed both before and after the linking and position fixes,
		// so the stored positions match where the object ends up.
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
		Lab3D.UpdateLinkTos( labObj );
		UpdateTransFormForLink();
		Lab3D.FixPosition( labObj );
		Lab3D.FixVelocity( labObj );
		UpdateLinkByPropertys();
		UpdateLinkToPropertys();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void UpdateLinkByPropertys() {
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void UpdateLinkToPropertys() {
		foreach ( Lab3D.LinkToProperty li in labObj.linkToPropertys )
		{
			li.position = labObj.gmeObj.transform.position;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void UpdateTransFormForLink() {
		// While the object is being dragged, its position is left to the mouse.
		if ( gmeObjMain.layer == LayerMask.NameToLayer( vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb( 2812 ) ) && Lab3D.mouseState == MouseState.MouseDown )
		{
			return;
		}
		foreach ( Lab3D.LinkedTo item in labObj.linkedTos )
		{
			if ( item.linkType != vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb( 2940 ) )
			{
				// When more than one link applies, the last entry in linkedTos sets the position.
				labObj.gmeObj.transform.position = item.linkByProperty.position + item.relativePosition;
			}
			else if ( labObj.gmeObj.layer == LayerMask.NameToLayer( vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb( 2812 ) ) || labObj.linkedTos.Count == 1 )
			{
				GameObject target = Lab3D.FindLabObjectByGuid( item.guid ).gmeObj;
				// This branch copies only the target's z, which lines the object up in depth and
				// keeps its own x and y.
				labObj.gmeObj.transform.position = new Vector3( labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, target.transform.position.z );
			}
		}
	}
}
