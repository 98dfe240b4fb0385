/*
 * Sets up and runs one lab-container object. Awake finds its child meshes and particle systems by
 * name prefix, builds a LabObjectChem with placement limits, one link point and a three-item menu,
 * and adds it to Lab3D.labObjs. Start fills the container's shape and pouring tables, stops its
 * particle systems and applies the stored transform. Each frame, Update redraws the contents,
 * handles pouring, filtering and overflow, darkens the body's blue channel as a nearby object's
 * tracked ingredient mass drops, totals the mass and syncs the rigidbody and link position.
 * LateUpdate then corrects the particle systems.
 */
using UnityEngine;
using System;
public class _LvZhi024_S : MonoBehaviour
{
    private GameObject gmeObjMain;
    private GameObject gmeBody;

    /// <summary>
    /// Assigned in the Inspector; Awake reads its emission module at once, so it must be set before
    /// the object wakes.
    /// </summary>
    public ParticleSystem psQiPaoTypeC1;
    private ParticleSystem.EmissionModule emQiPaoTypeC1;
    private GameObject gmeBoLiBang;

    private GameObject gmeLiquidMesh, gmeGasMesh, gmeSolidMesh, gmeSolidMeshFenMo;
    /// <summary>
    /// Ten granule meshes, found in Awake by the prefix TString.strings[292] followed by the digits
    /// 0 to 9.
    /// </summary>
    private GameObject[] gmeSolidMeshKeLi = new GameObject[10];
    /// <summary>
    /// Multiplies every height and radius set in Start; Awake sets it to 1, so those values are
    /// used as written.
    /// </summary>
    private float initMeshScale;

    private GameObject gmePSQiPaoTypeA, gmePSQiPaoTypeB,gmePSChenDianTypeA,gmePSChenDianTypeB;

    private LabObjectChem labObj;

    void Awake ()
    {
        gmeObjMain = gameObject;
        gmeBody = Lab3D.GetChildGameObjectStartsWith( gameObject, TString.strings[287] );
        gmeLiquidMesh = Lab3D.GetChildGameObjectStartsWith( gmeObjMain, TString.strings[288] );
        gmeGasMesh = Lab3D.GetChildGameObjectStartsWith( gmeObjMain, TString.strings[289] );
        gmeSolidMesh = Lab3D.GetChildGameObjectStartsWith( gmeObjMain, TString.strings[290] );
        gmeSolidMeshFenMo = Lab3D.GetChildGameObjectStartsWith( gmeObjMain, TString.strings[291] );
        // The loop bound must match the array length of 10, or the lookup writes past the array.
        for( int i = 0; i < 10; i++ )
        {
            gmeSolidMeshKeLi[i] = Lab3D.GetChildGameObjectStartsWith( gmeObjMain, TString.strings[292] + i );
        }
        gmePSQiPaoTypeA = Lab3D.GetChildGameObjectStartsWith( this.gameObject, TString.strings[293] );
        gmePSQiPaoTypeB = Lab3D.GetChildGameObjectStartsWith( this.gameObject, TString.strings[294] );
        gmePSChenDianTypeA = Lab3D.GetChildGameObjectStartsWith( this.gameObject, TString.strings[295] );
        gmePSChenDianTypeB = Lab3D.GetChildGameObjectStartsWith( this.gameObject, TString.strings[296] );
        // Reading .material gives this renderer its own material instance, so the colour changes
        // in Update affect only this body.
        objMainMat = gmeBody.GetComponent<MeshRenderer>().material;
        emQiPaoTypeC1 = psQiPaoTypeC1.emission;

        // Lab3D.ObjNameNO is post-incremented, so each new instance gets a distinct numbered name
        // that labObj.name then copies.
        gameObject.name = TString.strings[301] + Lab3D.ObjNameNO++;

        labObj = new LabObjectChem ();
        labObj.name = gameObject.name;
        labObj.gmeObj = gameObject;
        labObj.parentName = "";
        labObj.prefabName = TString.strings[302];
        labObj.type = TString.strings[303];
        labObj.position0 = transform.position;
        labObj.eulerAngles0 = transform.eulerAngles;
        labObj.scale0 = transform.localScale;
        labObj.isCastShadows = true;
        labObj.isRigidbody = false;
        labObj.isUseGravity = false;
        labObj.isKinematic = false;

        labObj.limitPXType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPYType = ConstLimit.LIMIT_INTERVAL;
        labObj.limitPZType = ConstLimit.LIMIT_INTERVAL;
        // The allowed position range is inset 0.03 from the desktop's x and z edges so the
        // container can't overhang them; y uses the desktop bounds unchanged.
        labObj.limitMinPosition = new Vector3( Lab3D.labScene.desktopMin.x + 0.03f, Lab3D.labScene.desktopMin.y, Lab3D.labScene.desktopMin.z + 0.03f );
        labObj.limitMaxPosition = new Vector3( Lab3D.labScene.desktopMax.x - 0.03f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0.03f );
        // X and Y rotation are fixed at the minimum angles below, which are zero, and Z rotation
        // is left free.
        labObj.limitEXType = ConstLimit.LIMIT_FIXED;
        labObj.limitEYType = ConstLimit.LIMIT_FIXED;
        labObj.limitEZType = ConstLimit.LIMIT_NONE;
        labObj.limitMinEulerAngles = new Vector3( 0f, 0f, 0f );
        // All three velocity axes are fixed at limitMinVelocity, which is zero, so
        // Lab3D.FixVelocity can keep the object from drifting.
        labObj.limitVXType = ConstLimit.LIMIT_FIXED;
        labObj.limitVYType = ConstLimit.LIMIT_FIXED;
        labObj.limitVZType = ConstLimit.LIMIT_FIXED;
        labObj.limitMinVelocity = Vector3.zero;

        // One link point at the object's own position with all three axes fixed;
        // UpdateLinkToPropertys keeps its position equal to the transform each frame.
        Lab3D.LinkToProperty linkToProperty = new Lab3D.LinkToProperty();
        linkToProperty.linkType = TString.strings[297];
        linkToProperty.linkNameSW = TString.strings[303];
        linkToProperty.position = new Vector3( 0f, 0f, 0f );
        linkToProperty.xRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.x = 0f;
        linkToProperty.yRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.y = -0f;
        linkToProperty.zRevType = Lab3D.RevType.DingDian;
        linkToProperty.rangeMin.z = 0f;
        labObj.linkToPropertys.Add( linkToProperty );
        Lab3D.AddTCBoxA( labObj, TString.strings[303] );

        labObj.isMenuEnable = true;
        labObj.labMenu = new LabMenu ();
        labObj.labMenu.menuPosition = new Vector3 (30, 30, 0);
        // iCount has to match the lengths of iMenuState and strMenu, which are all 3 here; every
        // item starts in state 2.
        labObj.labMenu.iMenuState = new int[3];
        labObj.labMenu.iMenuState[0] = 2;
        labObj.labMenu.iMenuState[1] = 2;
        labObj.labMenu.iMenuState[2] = 2;
        labObj.labMenu.iCount = 3;
        labObj.labMenu.strMenu = new string[3];
        labObj.labMenu.strMenu[0] = TString.strings[304];
        labObj.labMenu.strMenu[1] = TString.strings[305];
        labObj.labMenu.strMenu[2] = TString.strings[41];

        Lab3D.labObjs.Add( labObj );

        // Set after the rest of Awake but before Start, which reads it when scaling the shape
        // tables.
        initMeshScale = 1f;
    }

    void Start()
    {
        //环线上坐标点，第一维点数，第二维依次为液面高度和圆半径
        labObj.labRongQi.HRCount = 3;
        // With three rings and a 6 degree step, each ring of the generated mesh has 360 / 6 = 60
        // points.
        labObj.labRongQi.degStep = 6f;
        labObj.labRongQi.HRStep = new float[labObj.labRongQi.HRCount,2];
        labObj.labRongQi.HRStep[0,0] = 0f;
        labObj.labRongQi.HRStep[0,1] = 0f;
        labObj.labRongQi.HRStep[1,0] = 0.0268f;
        labObj.labRongQi.HRStep[1,1] = 0.0159f;
        labObj.labRongQi.HRStep[2,0] = 0.0577f;
        labObj.labRongQi.HRStep[2,1] = 0.0371f;

        // Runs right after HRStep is filled, since the mesh is built from those rings.
        labObj.labRongQi.CreatInitMesh(true, true, true);

        // Four height/volume pairs: a fill height of 0.0169 maps to 1, 0.0502 to 5 and 0.0582 to
        // 10; heights in between are taken from this table.
        labObj.labRongQi.HVCount = 4;
        labObj.labRongQi.HVStep = new float[labObj.labRongQi.HVCount,2];
        labObj.labRongQi.HVStep[0,0] = 0f * this.initMeshScale;
        labObj.labRongQi.HVStep[0,1] = 0f;
        labObj.labRongQi.HVStep[1,0] = 0.0169f * this.initMeshScale;
        labObj.labRongQi.HVStep[1,1] = 1f;
        labObj.labRongQi.HVStep[2,0] = 0.0502f * this.initMeshScale;
        labObj.labRongQi.HVStep[2,1] = 5f;
        labObj.labRongQi.HVStep[3,0] = 0.0582f * this.initMeshScale;
        labObj.labRongQi.HVStep[3,1] = 10f;

        // QDStep and QDSolidStep are only filled in here; LabRongQi reads them, and each row count
        // must match QDCount and QDSolidCount.
        labObj.labRongQi.QDCount = 2;
        labObj.labRongQi.QDStep = new float[labObj.labRongQi.QDCount,3];
        labObj.labRongQi.QDStep[0,0] = 60.0f;
        labObj.labRongQi.QDStep[0,1] = 0.0f;
        labObj.labRongQi.QDStep[0,2] = 0.0f;
        labObj.labRongQi.QDStep[1,0] = 15f;
        labObj.labRongQi.QDStep[1,1] = 100f;
        labObj.labRongQi.QDStep[1,2] = 0f;

        labObj.labRongQi.QDSolidCount = 3;
        labObj.labRongQi.QDSolidStep = new float[labObj.labRongQi.QDSolidCount,2];
        labObj.labRongQi.QDSolidStep[0,0] = -90f;
        labObj.labRongQi.QDSolidStep[0,1] = 0f;
        labObj.labRongQi.QDSolidStep[1,0] = 0f;
        labObj.labRongQi.QDSolidStep[1,1] = 0f;
        labObj.labRongQi.QDSolidStep[2,0] = 90f;
        labObj.labRongQi.QDSolidStep[2,1] = 0f;

        // The point is given in thousandths: (-43.4, 145.8) / 1000 = (-0.0434, 0.1458) in the
        // container's local space.
        labObj.labRongQi.talmeRelPoint = new Vector2( -43.4f / 1000f, 145.8f / 1000f );
        labObj.labRongQi.speedXiShuQD = 20f;
        labObj.labRongQi.isFaMenOpen = true;
        // 83 * 0.001 = 0.083, the same height as daoGuanAxisMin.y below, so both values describe
        // the same lower level.
        labObj.labRongQi.yBottomQD = 83 * 0.001f;
        labObj.labRongQi.yRongQi = 0f;
        labObj.labRongQi.maxHeightQD = 0.01f;

        labObj.labRongQi.daoGuanAxisMin = new Vector3( 0f, 0.083f * this.initMeshScale, 0f );
        labObj.labRongQi.daoGuanAxisMax = new Vector3( 0f, 0.145f * this.initMeshScale, 0f );
        labObj.labRongQi.daoGuanAxisR = 0.01f * this.initMeshScale;

        // Maximum volume comes from the last row of the HV table, 10 * 1e-6 = 1e-5, so the two
        // stay in step if that row changes.
        labObj.chemContainer.fMaxV = labObj.labRongQi.HVStep[labObj.labRongQi.HVCount - 1, 1] * 1e-6f;
        LabRongQi.initGasDX( labObj.chemContainer );

        labObj.labRongQi.psSolidQiPaoPosition = new Vector3( 0f, 5f * 0.001f, 0f );
        labObj.labRongQi.psLiquidQiPaoPosition = new Vector3( 0f, 5f * 0.001f, 0f );
        labObj.labRongQi.psChenDianTypeAPosition = new Vector3( 0f, 0.05f, 0.0f );

        // Each particle system's shape and emission modules are cached on labRongQi, and each
        // system starts stopped until DrawQiPao or DrawChenDian runs it.
        labObj.labRongQi.psSolidQiPao = gmePSQiPaoTypeA.GetComponent<ParticleSystem>();
        labObj.labRongQi.shapeSolidQiPao = labObj.labRongQi.psSolidQiPao.shape;
        labObj.labRongQi.emSolidQiPao = labObj.labRongQi.psSolidQiPao.emission;
        labObj.labRongQi.psSolidQiPao.Stop();
        labObj.labRongQi.psLiquidQiPao = gmePSQiPaoTypeB.GetComponent<ParticleSystem>();
        labObj.labRongQi.shapeLiquidQiPao = labObj.labRongQi.psLiquidQiPao.shape;
        labObj.labRongQi.emLiquidQiPao = labObj.labRongQi.psLiquidQiPao.emission;
        labObj.labRongQi.psLiquidQiPao.Stop();
        labObj.labRongQi.psChenDianTypeA= gmePSChenDianTypeA.GetComponent<ParticleSystem>();

        labObj.labRongQi.shapeChenDianTypeA = labObj.labRongQi.psChenDianTypeA.shape;

        labObj.labRongQi.emChenDianTypeA = labObj.labRongQi.psChenDianTypeA.emission;
        labObj.labRongQi.psChenDianTypeA.Stop();

        // Rotation is reset to identity before Rotate, so the final rotation equals eulerAngles0
        // and doesn't add to whatever rotation the prefab had.
        labObj.gmeObj.transform.position = labObj.position0;
        labObj.gmeObj.transform.rotation = Quaternion.identity;
        labObj.gmeObj.transform.Rotate( labObj.eulerAngles0 );
        labObj.gmeObj.transform.localScale = labObj.scale0;

        // Awake sets isRigidbody to false, so this branch runs only if something changes the flag
        // between Awake and Start.
        if (this.labObj.isRigidbody)
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
        }
        Lab3D.FixPosition(this.labObj);
        Lab3D.FixVelocity(this.labObj);

        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        // Calling Update once here draws the contents and places the object before the first
        // rendered frame.
        Update();
    }
    /// <summary>
    /// Keeps the particles of ps inside another container otherLabobj: each one is moved into that
    /// container's local space, pushed slowly outward, then killed, flattened onto an edge or
    /// clamped to the wall, and written back.
    /// </summary>
    void QiPaoXiuZhengDG( ParticleSystem ps, LabObjectChem otherLabobj )
    {
        //重心转成粒子局部坐标
        Vector3 pCenter = otherLabobj.gmeObj.transform.InverseTransformPoint( ps.transform.position );
        float xQP, yQP, zQP, xP, zP, rQP, rP, radQP, yEdge;
        Vector3 pQP;
        // The array is sized from particleCount, and only the aliveCount entries that GetParticles
        // fills are processed and written back.
        ParticleSystem.Particle[] arrParticle = new ParticleSystem.Particle[ps.particleCount];
        int aliveCount = ps.GetParticles( arrParticle );
        // Clearance kept between the particles and the walls, the edge height and the cut plane.
        float bo = 0.0025f;
        bool isSuccess;
        bool isDaoZhi = otherLabobj.labRongQi.isDaoZhi;
        // Upright containers use no tilt angle; tilted ones use the last pour angle, converted to
        // radians for the plane test.
        float radDeg = isDaoZhi ? 0f : otherLabobj.labRongQi.oldTalmeRelDeg * Mathf.Deg2Rad;
        for( int i = 0; i < aliveCount; i++ )
        {
            //粒子转成局部坐标
            pQP = otherLabobj.gmeObj.transform.InverseTransformPoint( arrParticle[i].position );
            xQP = pQP.x;
            yQP = pQP.y;
            zQP = pQP.z;
            //粒子绕重心缓慢向外扩散
            xP = xQP - pCenter.x;
            zP = zQP - pCenter.z;
            rQP = Mathf.Sqrt( xP * xP + zP * zP );
            radQP = Math3D.XYToRad( xP, zP );
            // The radius grows by 0.01 per second of frame time, so the spread is the same at any
            // frame rate.
            rQP += 0.01f * Time.deltaTime;
            xQP = pCenter.x + rQP * Mathf.Cos( radQP );
            zQP = pCenter.z + rQP * Mathf.Sin( radQP );
            isSuccess = false;

            bool isOut;
            bool isAtEdge;
            if( isDaoZhi )
            {
                // Upright case: particles that fall below the cut plane are removed, and those
                // near the top ring height are treated as on the edge.
                isOut = yQP - bo < otherLabobj.labRongQi.cutPlanePosition.y;
                isAtEdge = yQP + bo > otherLabobj.labRongQi.HRStep[ otherLabobj.labRongQi.HRCount - 1, 0 ];
                yEdge = otherLabobj.labRongQi.HRStep[ otherLabobj.labRongQi.HRCount - 1, 0 ] - bo;
            }
            else
            {
                // Tilted case: the particle's height along the tilted up axis is compared with the
                // cut-plane point projected onto that same axis.
                isOut = xQP * Mathf.Sin( radDeg ) + yQP * Mathf.Cos( radDeg ) > -bo + otherLabobj.labRongQi.cutPlanePosition.y * Mathf.Cos( radDeg ) + otherLabobj.labRongQi.cutPlanePosition.x * Mathf.Sin( radDeg );
                isAtEdge = yQP < otherLabobj.labRongQi.HRStep[ 0, 0 ] + bo;
                yEdge = otherLabobj.labRongQi.HRStep[ 0, 0 ] + bo;
            }

            if( isOut )
            {
                // Moving the particle far away and zeroing its remaining lifetime makes the
                // particle system drop it on its next update.
                arrParticle[i].position = new Vector3( 0f, 1e30f, 0f );
                arrParticle[i].remainingLifetime = 0f;
                isSuccess = true;
            }
            else if( isAtEdge )
            {
                rQP = Mathf.Sqrt( xQP * xQP + zQP * zQP );
                radQP = Math3D.XYToRad( xQP, zQP );
                // At the edge the radius limit is ring 0's radius minus bo; when the particle lies
                // beyond it, it is pulled in along its own angle.
                rP = otherLabobj.labRongQi.HRStep[ 0, 1 ] - bo;
                if( rQP > rP )
                {
                    pQP = new Vector3( rP * Mathf.Cos( radQP ), yEdge, rP * Mathf.Sin( radQP ) );
                }
                else
                {
                    pQP = new Vector3( xQP, yEdge, zQP );
                }
                arrParticle[i].position = otherLabobj.gmeObj.transform.TransformPoint( pQP );
                isSuccess = true;
                // Zeroing vertical velocity keeps a particle on the edge from leaving that height
                // on the next step.
                arrParticle[i].velocity = new Vector3( arrParticle[i].velocity.x, 0f, arrParticle[i].velocity.z );
            }
            else
            {
                rQP = Mathf.Sqrt( xQP * xQP + zQP * zQP );
                radQP = Math3D.XYToRad( xQP, zQP );
                // Finds the ring pair that brackets yQP; a particle above every ring matches no
                // pair and keeps its moved position.
                for ( int j = 0; j < otherLabobj.labRongQi.HRCount - 1; j++ )
                {
                    if ( yQP >= otherLabobj.labRongQi.HRStep[ j, 0 ] && yQP < otherLabobj.labRongQi.HRStep[ j + 1, 0 ] )
                    {
                        // Linear radius between rings j and j+1, less bo. With this file's rings,
                        // y = 0.04 uses j = 1: 1 - 0.0177 / 0.0309 ≈ 0.427, so rP ≈ 0.0159 + 0.427
                        // * 0.0212 - 0.0025 ≈ 0.0225.
                        rP = otherLabobj.labRongQi.HRStep[ j, 1 ] + ( 1f - ( otherLabobj.labRongQi.HRStep[ j + 1, 0 ] - yQP ) / ( otherLabobj.labRongQi.HRStep[ j + 1, 0 ] - otherLabobj.labRongQi.HRStep[ j, 0 ] ) ) * ( otherLabobj.labRongQi.HRStep[ j + 1, 1 ] - otherLabobj.labRongQi.HRStep[ j, 1 ] ) - bo;
                        if ( rQP > rP )
                        {
                            pQP = new Vector3( rP * Mathf.Cos( radQP ), yQP, rP * Mathf.Sin( radQP ) );
                            //局部坐标转成粒子坐标
                            arrParticle[i].position = otherLabobj.gmeObj.transform.TransformPoint( pQP );
                            isSuccess = true;
                        }
                        break;
                    }
                }
            }
            // Particles that were not killed or clamped still take the outward move computed
            // above.
            if( !isSuccess )
            {
                arrParticle[i].position = otherLabobj.gmeObj.transform.TransformPoint( new Vector3( xQP, yQP, zQP ) );
            }
        }
        ps.SetParticles( arrParticle, aliveCount );
    }

    private Material objMainMat;
    private float old_H2OMass, new_H2OMass;
    private bool isFirstDiJia;
    private bool isStartDiJia;
    void Update()
    {
        // Cleared at the start of every frame, so the container counts as unsealed whenever the
        // drawing and pouring code runs.
        labObj.chemContainer.isMiFeng = false;
        labObj.labRongQi.DrawAll( labObj, ref gmeLiquidMesh, ref gmeGasMesh, ref gmeSolidMeshFenMo, ref gmeSolidMeshKeLi );
        labObj.labRongQi.DrawQiPao( labObj, ref gmePSQiPaoTypeA, ref gmePSQiPaoTypeB );
        labObj.labRongQi.DrawChenDian( labObj, ref gmePSChenDianTypeA, ref gmePSChenDianTypeA );
        // Pouring and filtering don't run in the same frame: DealTalmeRel runs while isTalmeRel is
        // set, and DealLvZhiGuoLv runs below only when it isn't.
        if( labObj.labRongQi.isTalmeRel )
        {
            labObj.labRongQi.DealTalmeRel( labObj, 0f );
        }

        // Checks objects within 0.3 of this one whose names start with TString.strings[236] and
        // whose container holds the ingredient TString.strings[309].
        Collider[] colliders = Physics.OverlapSphere( gameObject.transform.position, 0.3f );
        LabObjectChem labobj = null;
        for( int i = 0; i < colliders.Length; i++ )
        {
            if( !colliders[i].gameObject.name.StartsWith( TString.strings[236] ) )
            {
                continue;
            }
            labobj = Lab3D.FindLabObjectByGameObject(colliders[i].gameObject) as LabObjectChem;
            if( labobj.chemContainer.GetYPIndex( TString.strings[309] ) == -1 )
            {
                continue;
            }
            isStartDiJia = true;
            if( isFirstDiJia )
            {
                // The first sample only records a baseline; later samples compare against the
                // previous frame's mass.
                old_H2OMass = labobj.chemContainer.yp_zhiliang[labobj.chemContainer.GetYPIndex( TString.strings[309] )];
                isFirstDiJia = false;
            }
            else
            {
                new_H2OMass = labobj.chemContainer.yp_zhiliang[labobj.chemContainer.GetYPIndex( TString.strings[309] )];
                // The body darkens only when the mass drops by at least 0.9 * 0.05 = 0.045 between
                // samples; each such drop takes 0.018 off the blue channel.
                if( ( old_H2OMass - new_H2OMass ) / 0.05f >= 0.9 )
                {
                    objMainMat.color = new Color( objMainMat.color.r, objMainMat.color.g, objMainMat.color.b - 0.018f );
                }
                old_H2OMass = new_H2OMass;
            }
            // When blue reaches 0.745 or lower the tracking flags are reset, so the next sample
            // starts a new baseline.
            if( objMainMat.color.b <= 0.745f )
            {
                isStartDiJia = false;
                isFirstDiJia = true;
            }
        }

        if( !labObj.labRongQi.isTalmeRel )
        {
            labObj.labRongQi.DealLvZhiGuoLv( labObj, 0.005f, 1 );
        }
        labObj.labRongQi.DealYiChu( labObj );

        // Mass is rebuilt every frame: a base of 0.05, plus the contents' total scaled by 0.001,
        // minus all_fuli, plus every linked object's mass.
        labObj.mass = 0.05f;
        labObj.mass += labObj.chemContainer.all_zhi_liang * 0.001f - labObj.chemContainer.all_fuli;
        foreach( Lab3D.LinkedBy linkedBy in labObj.linkedBys )
        {
            LabObject labobjBy = Lab3D.FindLabObjectByGuid( linkedBy.linkByGuid );
            // A linked object being dragged on layer TString.strings[306] while the mouse is down
            // is left out of the total.
            if( Lab3D.mouseState == MouseState.MouseDown && labobjBy.gmeObj.layer == LayerMask.NameToLayer( TString.strings[306] ) )
            {
                continue;
            }
            labObj.mass += labobjBy.mass;
        }

        // While this object is dragged, its rigidbody is frozen in place; otherwise the stored
        // gravity and kinematic flags come back and horizontal velocity is cleared, keeping only
        // the vertical part.
        if( gameObject.layer == LayerMask.NameToLayer( TString.strings[306] ) && Lab3D.mouseState == MouseState.MouseDown )
        {
            if( labObj.gmeObj.GetComponent<Rigidbody>() != null )
            {
                labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
                labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
                labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
                labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3( 0f, 0f, 0f );
            }
        }
        else if( labObj.gmeObj.GetComponent<Rigidbody>() != null )
        {
            labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
            labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
            labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
            labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3( 0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0 );
        }

        // Shadows are on when always-show is enabled or while the object is on the drag layer, and
        // off otherwise.
        if( Lab3D.isAlwaysShowShadow )
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        }
        else if( gameObject.layer == LayerMask.NameToLayer( TString.strings[306] ) )
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        }
        else
        {
            gmeBody.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        }

        // Link points are refreshed both before and after the object is moved and clamped, so
        // linked objects read the final position for this frame.
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
        Lab3D.UpdateLinkTos( labObj );
        UpdateTransFormForLink();
        Lab3D.FixPosition( labObj );
        Lab3D.FixVelocity( labObj );
        UpdateLinkByPropertys();
        UpdateLinkToPropertys();
    }

    void LateUpdate ()
    {
        // The last argument is 0 for the two bubble systems and 1 for the sediment system.
        LabRongQi.PSXiuZheng(this.labObj.labRongQi.psLiquidQiPao, this.labObj, gmePSQiPaoTypeB.transform.localPosition, 0 );
        LabRongQi.PSXiuZheng(this.labObj.labRongQi.psSolidQiPao, this.labObj, gmePSQiPaoTypeA.transform.localPosition, 0 );
        LabRongQi.PSXiuZheng(this.labObj.labRongQi.psChenDianTypeA, this.labObj, gmePSChenDianTypeA.transform.localPosition, 1 );

        ParticleSystem ps;
        // When the object isn't inside any container's liquid, bubble system C1 is stopped and
        // cleared and nothing else runs.
        LabObjectChem labobjInWater = LabRongQi.WorldPositionInWitchRongQiInWater( transform.position );
        ps = psQiPaoTypeC1;
        if( labobjInWater == null )
        {
            ps.Stop();
            ps.Clear();
            return;
        }

        // In edit station 1 the bubbles are cleared once the surrounding liquid volume falls to
        // 0.1 or below; in any other station they are paused.
        if ( Lab3D.iEditStation == 1 )
        {
            if ( labobjInWater.chemContainer.all_yeti_tiji <= 0.1f )
            {
                ps.Stop();
                ps.Clear();
            }
        }
        else
        {
            ps.Pause();
        }
    }

    public void UpdateLinkByPropertys ()
    {
    }

    public void UpdateLinkToPropertys ()
    {
        // Writes to both indices 0 and 1 of linkToPropertys, so that list needs at least two
        // entries by the time this runs.
        labObj.linkToPropertys[0].position = this.gameObject.transform.position;
        labObj.linkToPropertys[1].position = this.gameObject.transform.position;
    }

    public void UpdateTransFormForLink ()
    {
        // Links are not applied while the object is on layer TString.strings[306] and the mouse is
        // down, so dragging isn't overridden.
        bool isBeingDrag = false;
        //如果尖头调在面板上
        if (this.gameObject.layer == LayerMask.NameToLayer(TString.strings[306]))
        {
            //如果试剂瓶被拖动
            if (Lab3D.mouseState == MouseState.MouseDown)
            {
                isBeingDrag = true;
            }
        }
        if (isBeingDrag == false)
        {
            foreach (Lab3D.LinkedTo linkTo in labObj.linkedTos)
            {
                //跟规则物体一样
                if (linkTo.linkType != TString.strings[339])
                {
                    // For most link types the object snaps to the linked point plus its stored
                    // offset; for type TString.strings[339] only z is copied from the linked
                    // object, and only on the drag layer or when this is the single link.
                    labObj.gmeObj.transform.position = linkTo.linkByProperty.position + linkTo.relativePosition;
                }
                else if (labObj.gmeObj.layer == LayerMask.NameToLayer(TString.strings[306]) || labObj.linkedTos.Count == 1)
                {
                    GameObject gmeObjTest = Lab3D.FindLabObjectByGuid( linkTo.guid ).gmeObj;
                    labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, gmeObjTest.transform.position.z);
                }
            }
        }
    }

    }
