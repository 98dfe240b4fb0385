/*
 * Builds and runs a draggable lab tube with two ends, "TPGB_Top" (linkToCenter1) and "TPGB_Bottom"
 * (linkToCenter2), and makes bubbles leave those ends when they sit in a container or a tank.
 * Awake picks a layout from the object's name prefix, registers drag controls and a LabObject with
 * link properties, and fills fixed-index lists that the other methods read by position. Start
 * restores the saved transform and end positions from that LabObject and calls Update once. Each
 * Update reshapes the body between the ends, keeps them above the desktop, resolves links and sets
 * mesh visibility. LateUpdate writes the current ends back into vector3Dates and emits and
 * corrects bubble particles for every logic entry that names this tube.
 */
using UnityEngine;

public class chm_gao_035_DaoGuan : MonoBehaviour
{
  /// <summary>
  /// The root object this component sits on; Update moves it when the body is recentred or dragged
  /// to a link target.
  /// </summary>
  GameObject gmeObjMain;
  GameObject shapesH;
  GameObject shapesV;
  /// <summary>
  /// shapeH and shapeV are the meshes whose renderers are toggled; shapesH and shapesV are scaled
  /// and placed so that they span the two ends.
  /// </summary>
  GameObject shapeH;
  GameObject shapeV;
  /// <summary>
  /// The two end pieces. Every link property, drag control and bubble emitter is tied to one of
  /// them, and their local positions are saved in vector3Dates[0] and [1].
  /// </summary>
  GameObject linkToCenter1;
  GameObject linkToCenter2;
  GameObject cylinder1;
  GameObject cylinder2;
  GameObject sphere1;
  GameObject sphere2;
  /// <summary>
  /// Elbow piece, looked up only for the "daoGuan_freeLinks_" layout and turned by quadrant in
  /// Update.
  /// </summary>
  GameObject sphereHalf;
  GameObject gmeParticleQiPaoTypeC1; //为管口1号喷气，2为管口2号喷气
  GameObject gmeParticleQiPaoTypeC2;
  ParticleSystem psQiPaoTypeC1; //为管口1号喷气，2为管口2号喷气
  ParticleSystem psQiPaoTypeC2;
  /// <summary>
  /// Cached emission modules; LateUpdate sets their rate to zero so that only explicit Emit calls
  /// make bubbles.
  /// </summary>
  ParticleSystem.EmissionModule emQiPaoTypeC1;
  ParticleSystem.EmissionModule emQiPaoTypeC2;
  /// <summary>
  /// This tube's registered LabObject. Its lists are read by index, so the order entries are added
  /// in Awake matters.
  /// </summary>
  LabObject labObj;


  /// <summary>
  /// Layout key set in Awake from the name prefix: "多托连接" (one straight segment) or "多管连接"
  /// (L-shaped). For the "daoGuan_Link_Vertical" prefix it stays null, and none of the type
  /// branches run.
  /// </summary>
  string mlType;
  /// <summary>
  /// True only for the "daoGuan_Link_HorizontalV" prefix. It changes the scale and end placement in
  /// Awake and raises the floor clamp in Start to 0.05.
  /// </summary>
  bool isHV;
  /// <summary>
  /// Forces the recentring step in the first Update. That first run is the call made from Start.
  /// </summary>
  bool isFirstUpdate;

  /// <summary>
  /// Everything that Start, Update and LateUpdate index into is created here, so Awake must finish
  /// before any of them runs.
  /// </summary>
  void Awake()
  {
    isHV = false;
    isFirstUpdate = true;
    gmeObjMain = this.gameObject;

    // 管口1
    gmeParticleQiPaoTypeC1 = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "gmeParticleQiPaoMultiDaoGuan_1");
    // Particle system and emission module for end 1, reused in LateUpdate whenever a logic entry
    // selects link number 1.
    psQiPaoTypeC1 = gmeParticleQiPaoTypeC1.GetComponent<ParticleSystem>();
    emQiPaoTypeC1 = psQiPaoTypeC1.emission;

    // 管口2
    gmeParticleQiPaoTypeC2 = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "gmeParticleQiPaoMultiDaoGuan_2");
    psQiPaoTypeC2 = gmeParticleQiPaoTypeC2.GetComponent<ParticleSystem>();
    emQiPaoTypeC2 = psQiPaoTypeC2.emission;

    // "daoGuan_Link_HorizontalV" is tested first because any name with that prefix also starts
    // with "daoGuan_Link_Horizontal" and would otherwise take the next branch.
    if (gmeObjMain.name.StartsWith("daoGuan_Link_HorizontalV"))
    {
      mlType = "多托连接";
      // The suffix from the shared ObjNameNO counter gives each instance its own name. The prefix
      // is kept, so the StartsWith check at the prefab choice below still matches after renaming.
      gmeObjMain.name = "daoGuan_Link_HorizontalV_" + Lab3D.ObjNameNO++;
      shapesH = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "daoGuan_Shapes_H");
      shapeH = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "daoGuan_Shape_H");
      isHV = true;
    }
    else if (gmeObjMain.name.StartsWith("daoGuan_Link_Horizontal"))
    {
      mlType = "多托连接";
      gmeObjMain.name = "daoGuan_Link_Horizontal_" + Lab3D.ObjNameNO++;
      shapesH = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "daoGuan_Shapes_H");
      shapeH = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "daoGuan_Shape_H");
    }
    else if (gmeObjMain.name.StartsWith("daoGuan_Link_Vertical"))
    {
      // For this prefix only an error is logged. mlType, shapesH and shapeH stay unset.
      Debug.LogError("daoGuan: unsupported link type");
    }
    else if (gmeObjMain.name.StartsWith("daoGuan_freeLinks_"))
    {
      mlType = "多管连接";
      gmeObjMain.name = "daoGuan_freeLinks_" + Lab3D.ObjNameNO++;
      shapesH = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "daoGuan_Shapes_H");
      shapeH = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "daoGuan_Shape_H");
      shapesV = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "daoGuan_Shapes_V");
      shapeV = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "daoGuan_Shape_V");
      sphereHalf = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "daoGuan_SphereHalf");
    }

    // 取得各个子物体
    linkToCenter1 = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "TPGB_Top");
    linkToCenter2 = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "TPGB_Bottom");
    // The HorizontalV variant shrinks x and z to 0.6 and moves each end from the local x axis onto
    // the y axis. For example, an end at local (0.05,0,0) goes to (0,0.05,0), because scale.y is
    // 1, and is then turned -90 degrees about z.
    if (isHV)
    {
      gameObject.transform.localScale = new Vector3(0.6f, 1, 0.6f);
      linkToCenter1.transform.localPosition = new Vector3(0, linkToCenter1.transform.localPosition.x * gameObject.transform.localScale.y, 0);
      linkToCenter1.transform.Rotate(0, 0, -90);
      linkToCenter2.transform.localPosition = new Vector3(0, linkToCenter2.transform.localPosition.x * gameObject.transform.localScale.y, 0);
      linkToCenter2.transform.Rotate(0, 0, -90);
    }
    cylinder1 = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "daoGuan_Cylinder1");
    cylinder2 = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "daoGuan_Cylinder2");
    sphere1 = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "daoGuan_Sphere1");
    sphere2 = Lab3D.GetChildGameObjectStartsWith(gmeObjMain, "daoGuan_Sphere2");

    // 管口1 拖动控制
    Lab3D.TranslateControl tranCtrl = new Lab3D.TranslateControl();
    tranCtrl.gameObject = linkToCenter1;
    tranCtrl.type = 1;
    tranCtrl.isCheckMinMax = false;
    tranCtrl.position = new Vector3(0, 0, 0);
    if (mlType == "多托连接")
    {
      tranCtrl.lineBegin = new Vector3(0, -1, 0); tranCtrl.lineEnd = new Vector3(0, 1, 0);
      tranCtrl.rotate = new Vector3(90, 0, 0);
    }
    else if (mlType == "多管连接V")
    {
      Debug.LogError("daoGuan: unsupported link type");
    }
    else if (mlType == "多管连接")
    {
      // In the L layout, end 1 slides along local x and end 2 along local y. This matches Update,
      // which keeps end 1 at (disX,0,0) and end 2 at (0,disY,0).
      tranCtrl.lineBegin = new Vector3(-1, 0, 0); tranCtrl.lineEnd = new Vector3(1, 0, 0);
      tranCtrl.rotate = new Vector3(90, 0, 0);
    }
    // Added to the shared list so that the drag system and FindTCByGameObject can reach this
    // control.
    Lab3D.tranCtrls.Add(tranCtrl);

    // 管口2 拖动控制
    tranCtrl = new Lab3D.TranslateControl();
    tranCtrl.gameObject = linkToCenter2;
    tranCtrl.type = 1;
    tranCtrl.isCheckMinMax = false;
    tranCtrl.position = new Vector3(0, 0, 0);
    if (mlType == "多托连接")
    {
      tranCtrl.lineBegin = new Vector3(0, -1, 0); tranCtrl.lineEnd = new Vector3(0, 1, 0);
      tranCtrl.rotate = new Vector3(90, 0, 0);
    }
    else if (mlType == "多管连接V")
    {
      Debug.LogError("daoGuan: unsupported link type");
    }
    else if (mlType == "多管连接")
    {
      tranCtrl.lineBegin = new Vector3(0, -1, 0); tranCtrl.lineEnd = new Vector3(0, 1, 0);
      tranCtrl.rotate = new Vector3(90, 0, 0);
    }
    Lab3D.tranCtrls.Add(tranCtrl);

    labObj = new LabObjectChem();
    labObj.gmeObj = gmeObjMain;
    labObj.name = gmeObjMain.name;
    labObj.parentName = "";

    // The prefab name comes from the renamed object's prefix. A null mlType sets no prefab name.
    if (mlType == "多托连接")
    {
      if (gmeObjMain.name.StartsWith("daoGuan_Link_HorizontalV")) labObj.prefabName = "daoGuan_Link_HorizontalV_Prefab";
      else labObj.prefabName = "daoGuan_Link_Horizontal_Prefab";
    }
    else if (mlType == "多管连接")
    {
      labObj.prefabName = "daoGuan_freeLinks_Prefab";
    }

    // LabObject 各项参数设置    
    labObj.type = "可移动物体";
    // Initial pose kept on the LabObject; Start puts the transform back from these values.
    labObj.position0 = transform.position;
    labObj.eulerAngles0 = transform.eulerAngles;
    labObj.scale0 = transform.localScale;
    labObj.isCastShadows = true;
    labObj.isRigidbody = false;
    labObj.isUseGravity = false;
    labObj.isKinematic = false;
    labObj.mass = 0;
    labObj.limitPXType = ConstLimit.LIMIT_NONE; labObj.limitPYType = ConstLimit.LIMIT_NONE; labObj.limitPZType = ConstLimit.LIMIT_NONE;
    // The allowed position is the desktop box inset by 0.03 in x and z and raised 0.005 from its
    // bottom. Rotation and velocity are fixed at zero by the limits that follow.
    labObj.limitMinPosition = new Vector3(Lab3D.labScene.desktopMin.x + 0.03f, Lab3D.labScene.desktopMin.y + 0.005f, Lab3D.labScene.desktopMin.z + 0.03f);
    labObj.limitMaxPosition = new Vector3(Lab3D.labScene.desktopMax.x - 0.03f, Lab3D.labScene.desktopMax.y, Lab3D.labScene.desktopMax.z - 0.03f);
    labObj.limitEXType = ConstLimit.LIMIT_FIXED; labObj.limitEYType = ConstLimit.LIMIT_FIXED; labObj.limitEZType = ConstLimit.LIMIT_FIXED;
    labObj.limitMinEulerAngles = new Vector3(0, 0, 0);
    labObj.limitVXType = ConstLimit.LIMIT_FIXED; labObj.limitVYType = ConstLimit.LIMIT_FIXED; labObj.limitVZType = ConstLimit.LIMIT_FIXED; labObj.limitMinVelocity = Vector3.zero;

    // LabObject LinkByPropertys 参数设置
    Lab3D.LinkByProperty linkByProperty = new Lab3D.LinkByProperty(); // 管口1
    linkByProperty.linkType = "支撑";
    linkByProperty.linkNameSW = "TPGB_Top";
    linkByProperty.maxLinkCount = 1;
    linkByProperty.rangeMin.x = -0.01f;
    linkByProperty.rangeMax.x = 0.01f;
    linkByProperty.rangeMin.y = -0.01f;
    linkByProperty.rangeMax.y = 0.01f;
    linkByProperty.rangeMin.z = -0.0001f;
    linkByProperty.rangeMax.z = 0.0001f;
    labObj.linkByPropertys.Add(linkByProperty);

    linkByProperty = new Lab3D.LinkByProperty(); // 管口2
    linkByProperty.linkType = "支撑";
    linkByProperty.linkNameSW = "TPGB_Bottom";
    linkByProperty.maxLinkCount = 1;
    linkByProperty.rangeMin.x = -0.01f;
    linkByProperty.rangeMax.x = 0.01f;
    linkByProperty.rangeMin.y = -0.01f;
    linkByProperty.rangeMax.y = 0.01f;
    linkByProperty.rangeMin.z = -0.0001f;
    linkByProperty.rangeMax.z = 0.0001f;
    labObj.linkByPropertys.Add(linkByProperty);

    // LabObject LinkToPropertys 参数设置
    Lab3D.LinkToProperty linkToProperty = new Lab3D.LinkToProperty();
    linkToProperty.linkType = "强制顶紧";
    linkToProperty.linkNameSW = "可移动物体";
    linkToProperty.position = new Vector3(0, 0, 0);
    linkToProperty.xRevType = Lab3D.RevType.DingDian; linkToProperty.yRevType = Lab3D.RevType.HuaDong; linkToProperty.zRevType = Lab3D.RevType.DingDian;
    linkToProperty.rangeMin.x = 0;
    if (mlType == "多托连接" || mlType == "多管连接")
    {
      linkToProperty.rangeMin.y = 0;
      linkToProperty.rangeMax.y = 0.03f;
      linkToProperty._rangeMin.y = 0;
      linkToProperty._rangeMax.y = 0.03f;
    }
    linkToProperty.rangeMin.z = 0;
    linkToProperty.isStrong = true;
    labObj.linkToPropertys.Add(linkToProperty);

    // Adds linkToPropertys[1] for end 1 and [2] for end 2. UpdateLinkToPropertys later also
    // indexes [3], one past these three entries, so it expects AddTCBoxA below to leave one more.
    LinkToPropertyForCenter(linkToProperty = new Lab3D.LinkToProperty(), "TPGB_Top");
    LinkToPropertyForCenter(linkToProperty = new Lab3D.LinkToProperty(), "TPGB_Bottom");

    Lab3D.AddTCBoxA(labObj, "可移动物体");

    // 添加 LabObject 字典延伸值
    labObj.intDates.Add(0);
    labObj.floatDates.Add(0);
    labObj.floatDates.Add(0);
    labObj.floatDates.Add(0);
    labObj.floatDates.Add(0);
    labObj.vector3Dates.Add(linkToCenter1.transform.localPosition);
    labObj.vector3Dates.Add(linkToCenter2.transform.localPosition);
    if (mlType == "多管连接")
    {
      labObj.vector3Dates.Add(shapesH.transform.localScale);
      labObj.vector3Dates.Add(shapesV.transform.localScale);
    }

    // 加入列表
    Lab3D.labObjs.Add(labObj);
  }

  // 管口连接点的 LinkToProperty
  private void LinkToPropertyForCenter(Lab3D.LinkToProperty linkToProperty, string linkNameSW)
  {
    // Every axis is fixed and the range is zero, so this end snaps exactly onto a matching "支撑"
    // link point. UpdateLinkToPropertys moves its position to the end each frame.
    linkToProperty.linkType = "支撑";
    linkToProperty.linkNameSW = linkNameSW;
    linkToProperty.position = new Vector3(0, 0, 0);
    linkToProperty.xRevType = Lab3D.RevType.DingDian; linkToProperty.yRevType = Lab3D.RevType.DingDian; linkToProperty.zRevType = Lab3D.RevType.DingDian;
    linkToProperty.rangeMin.x = 0;
    linkToProperty.rangeMin.y = 0;
    linkToProperty.rangeMin.z = 0;
    labObj.linkToPropertys.Add(linkToProperty);
  }

  /// <summary>
  /// Moves bubble particles inside a chemistry container, working in the container's local frame.
  /// Each particle spreads outward from the emitter axis. It is then removed if it has passed the
  /// liquid surface, laid on the end face if it has crossed it, or pulled inside the wall radius
  /// taken from the HRStep profile. HRStep[i,0] is used as a height and HRStep[i,1] as a radius at
  /// that height.
  /// </summary>
  private void QiPaoXiuZhengDG(ParticleSystem ps, LabObjectChem otherLabobj)
  {
    Vector3 gmeParticleQiPaoPosition = otherLabobj.gmeObj.transform.InverseTransformPoint(ps.transform.position);
    // The array is sized from the current count, and GetParticles returns how many it filled. Only
    // that many are processed and written back.
    ParticleSystem.Particle[] particles = new ParticleSystem.Particle[ps.particleCount];
    int particleCount = ps.GetParticles(particles);
    var rongQi = otherLabobj.labRongQi;
    float talmeRelRad = 0f; // 容器倾倒角度

    // The tilt angle is used only when isDaoZhi is false. With isDaoZhi set, the surface and end
    // tests below are reversed: the end face is the last HRStep row and the surface check is
    // against the cut plane's y only.
    if (!rongQi.isDaoZhi)
    {
      talmeRelRad = rongQi.oldTalmeRelDeg * Mathf.Deg2Rad;
    }

    for (int psNo = 0; psNo < particleCount; psNo++)
    {
      Vector3 psChaZhiVec3 = otherLabobj.gmeObj.transform.InverseTransformPoint(particles[psNo].position);
      float psx = psChaZhiVec3.x; // ps 的 x 坐标
      float psy = psChaZhiVec3.y; // ps 的 y 坐标
      float psz = psChaZhiVec3.z; // ps 的 z 坐标
      float goalBanJing = 0f; // 粒子允许的最大半径
      float particlesBanJing = 0.0025f; // 粒子的半径

      // 粒子向外扩散
      float chaX = psx - gmeParticleQiPaoPosition.x;
      float chaZ = psz - gmeParticleQiPaoPosition.z;
      float kuoSanBanJing = Mathf.Sqrt(chaX * chaX + chaZ * chaZ);
      float kuoSanRad = Math3D.XYToRad(chaX, chaZ);
      kuoSanBanJing += 0.01f * Time.deltaTime;
      psx = gmeParticleQiPaoPosition.x + kuoSanBanJing * Mathf.Cos(kuoSanRad);
      psz = gmeParticleQiPaoPosition.z + kuoSanBanJing * Mathf.Sin(kuoSanRad);

      bool isOverSurface; // 粒子是否超出液面
      bool isOverEnd; // 粒子是否超出容器端面
      float endY; // 容器端面的高度
      if (rongQi.isDaoZhi)
      {
        isOverSurface = psy - particlesBanJing < rongQi.cutPlanePosition.y;
        isOverEnd = psy + particlesBanJing > rongQi.HRStep[rongQi.HRCount - 1, 0];
        endY = rongQi.HRStep[rongQi.HRCount - 1, 0] - particlesBanJing;
      }
      else
      {
        // Projects the particle and the cut-plane point onto the direction tilted by talmeRelRad
        // and compares them, with one particle radius of margin. A particle beyond the tilted
        // surface counts as out.
        isOverSurface = psx * Mathf.Sin(talmeRelRad) + psy * Mathf.Cos(talmeRelRad) > -particlesBanJing + rongQi.cutPlanePosition.y * Mathf.Cos(talmeRelRad) + rongQi.cutPlanePosition.x * Mathf.Sin(talmeRelRad);
        isOverEnd = psy < rongQi.HRStep[0, 0] + particlesBanJing;
        endY = rongQi.HRStep[0, 0] + particlesBanJing;
      }

      bool isXiuZheng = false; // 粒子是否已经经过校正
      if (isOverSurface)
      {
        // 超出液面，粒子消失
        particles[psNo].position = new Vector3(0, 1000, 0);
        particles[psNo].remainingLifetime = 0;
        isXiuZheng = true;
      }
      else if (isOverEnd)
      {
        // Radius and bearing are measured from the container axis (local x,z origin), not from the
        // emitter. A particle outside row 0's radius minus its own radius is pulled to that circle
        // on the end plane, and its vertical speed is zeroed.
        float particlesXZBanJing = Mathf.Sqrt(psx * psx + psz * psz);
        float particlesRad = Math3D.XYToRad(psx, psz);
        goalBanJing = rongQi.HRStep[0, 1] - particlesBanJing;
        Vector3 goal;
        if (particlesXZBanJing > goalBanJing)
        {
          goal = new Vector3(goalBanJing * Mathf.Cos(particlesRad), endY, goalBanJing * Mathf.Sin(particlesRad));
        }
        else
        {
          goal = new Vector3(psx, endY, psz);
        }
        particles[psNo].position = otherLabobj.gmeObj.transform.TransformPoint(goal);
        isXiuZheng = true;
        particles[psNo].velocity = new Vector3(particles[psNo].velocity.x, 0, particles[psNo].velocity.z);
      }
      else
      {
        float particlesXZBanJing = Mathf.Sqrt(psx * psx + psz * psz);
        float particlesRad = Math3D.XYToRad(psx, psz);
        // Finds the height band holding the particle and interpolates the wall radius linearly.
        // For example, rows (0, 0.02) and (0.04, 0.03) at psy 0.01 give 1-(0.03/0.04)=0.25, a
        // radius of 0.0225, then 0.02 after subtracting the particle radius. A particle outside
        // every band is left where it is.
        for (int stepNo = 0; stepNo < rongQi.HRCount - 1; stepNo++)
        {
          if (psy >= rongQi.HRStep[stepNo, 0] && psy < rongQi.HRStep[stepNo + 1, 0])
          {
            // 依据比例进行校正（直线算距离）
            goalBanJing = rongQi.HRStep[stepNo, 1] + (1 - (rongQi.HRStep[stepNo + 1, 0] - psy) / (rongQi.HRStep[stepNo + 1, 0] - rongQi.HRStep[stepNo, 0])) * (rongQi.HRStep[stepNo + 1, 1] - rongQi.HRStep[stepNo, 1]) - particlesBanJing;
            if (particlesXZBanJing > goalBanJing)
            {
              particles[psNo].position = otherLabobj.gmeObj.transform.TransformPoint(new Vector3(goalBanJing * Mathf.Cos(particlesRad), psy, goalBanJing * Mathf.Sin(particlesRad)));
              isXiuZheng = true;
            }
            break;
          }
        }
      }

      // Particles that no case moved still get the outward-spread position applied.
      if (!isXiuZheng)
      {
        particles[psNo].position = otherLabobj.gmeObj.transform.TransformPoint(new Vector3(psx, psy, psz));
      }
    }

    ps.SetParticles(particles, particleCount);
  }

  /// <summary>
  /// Tank version of the bubble correction. Bounds are fixed numbers in the tank's local frame: x
  /// within ±0.092, z within ±0.063, a floor at 0.005 and removal above y 0.056. It applies the
  /// same outward spread as the container version.
  /// </summary>
  private void QiPaoXiuZhengDGInShuiCao(ParticleSystem ps, LabObject otherLabObj)
  {
    Vector3 gmeParticleQiPaoPosition = otherLabObj.gmeObj.transform.InverseTransformPoint(ps.transform.position);
    ParticleSystem.Particle[] particles = new ParticleSystem.Particle[ps.particleCount];
    int particleCount = ps.GetParticles(particles);

    for (int psNo = 0; psNo < particleCount; psNo++)
    {
      Vector3 psChaZhiVec3 = otherLabObj.gmeObj.transform.InverseTransformPoint(particles[psNo].position);
      float psy = psChaZhiVec3.y; // ps 的 y 坐标
      float psx = psChaZhiVec3.x; // ps 的 x 坐标
      float psz = psChaZhiVec3.z; // ps 的 z 坐标
      float particlesBanJing = 0.0025f; // 粒子的半径

      // 粒子向外扩散
      float chaX = psx - gmeParticleQiPaoPosition.x;
      float chaZ = psz - gmeParticleQiPaoPosition.z;
      float kuoSanBanJing = Mathf.Sqrt(chaX * chaX + chaZ * chaZ);
      float kuoSanRad = Math3D.XYToRad(chaX, chaZ);
      kuoSanBanJing += 0.01f * Time.deltaTime;
      psx = gmeParticleQiPaoPosition.x + kuoSanBanJing * Mathf.Cos(kuoSanRad);
      psz = gmeParticleQiPaoPosition.z + kuoSanBanJing * Mathf.Sin(kuoSanRad);

      // A particle above 0.056 local y is removed the same way as in the container case.
      if (psy > 0.056f)
      {
        // 超出水面，粒子消失
        particles[psNo].position = new Vector3(0, 1000, 0);
        particles[psNo].remainingLifetime = 0;
      }
      else if (psy < 0.005f + particlesBanJing)
      {
        // 到达水槽底部
        if (psx < -0.092f) psx = -0.092f + particlesBanJing;
        else if (psx > 0.092f) psx = 0.092f - particlesBanJing;
        psy = 0.005f + particlesBanJing;
        if (psz < -0.063f) psz = -0.063f + particlesBanJing;
        else if (psz > 0.063f) psz = 0.063f - particlesBanJing;
        // A particle on the floor keeps its horizontal speed but loses vertical speed.
        particles[psNo].velocity = new Vector3(particles[psNo].velocity.x, 0, particles[psNo].velocity.z);
        particles[psNo].position = otherLabObj.gmeObj.transform.TransformPoint(new Vector3(psx, psy, psz));
      }
      else
      {
        // 限制在水槽壁以内
        if (psx < -0.092f) psx = -0.092f + particlesBanJing;
        else if (psx > 0.092f) psx = 0.092f - particlesBanJing;
        if (psz < -0.063f) psz = -0.063f + particlesBanJing;
        else if (psz > 0.063f) psz = 0.063f - particlesBanJing;
        particles[psNo].position = otherLabObj.gmeObj.transform.TransformPoint(new Vector3(psx, psy, psz));
      }
    }

    ps.SetParticles(particles, particleCount);
  }

  private void LateUpdate()
  {
    // Keeps the saved state in step with the current drag edits, so Start can restore the same
    // shape from these slots.
    labObj.vector3Dates[0] = linkToCenter1.transform.localPosition;
    labObj.vector3Dates[1] = linkToCenter2.transform.localPosition;
    if (mlType == "多管连接")
    {
      labObj.vector3Dates[2] = shapesH.transform.localScale;
      labObj.vector3Dates[3] = shapesV.transform.localScale;
    }

    // 管口喷气速度
    float qiPaoRad = Math3D.XYToRad(gmeParticleQiPaoTypeC1.transform.position.x - gmeParticleQiPaoTypeC2.transform.position.x, gmeParticleQiPaoTypeC1.transform.position.y - gmeParticleQiPaoTypeC2.transform.position.y);
    psQiPaoTypeC1.startSpeed = -0.05f * Mathf.Sin(qiPaoRad);
    psQiPaoTypeC2.startSpeed = -0.05f * Mathf.Sin(qiPaoRad);

    // A logic entry can name this tube as daoGuan1, daoGuan2 or both, and both sides are checked
    // for every entry. The link number picks which end's particle system and which floatDates slot
    // (0 or 1) are used.
    foreach (ChemCommon.LogicDaoGuan logicDaoGuan in ChemCommon.logicDaoGuans)
    {
      ParticleSystem ps;
      ParticleSystem.EmissionModule em;
      int dateNo;
      float qiTi; // 气体量
      float qiPaoCount; // 气泡数
      int emitCount;

      if (logicDaoGuan.daoGuan1 == labObj)
      {
        LabObjectChem l1 = logicDaoGuan.labObj1 as LabObjectChem;
        if (logicDaoGuan.daoGuan1LinkNO == 1) { ps = psQiPaoTypeC1; em = emQiPaoTypeC1; dateNo = 0; }
        else { ps = psQiPaoTypeC2; em = emQiPaoTypeC2; dateNo = 1; }

        // A LabObjectChem target takes the container path. A null target stops and clears the end;
        // a non-chemistry object named "ShuiCao..." takes the tank path; anything else is left as
        // it is.
        if (l1 != null)
        {
          // Bubbles run only when iEditStation is 1; otherwise the particle system is paused in
          // place.
          if (Lab3D.iEditStation == 1)
          {
            if (logicDaoGuan.isUnderLiquid1)
            {
              // Bubbles need the target to be under liquid and to hold more than 0.1 of liquid
              // volume. Otherwise the end is stopped and cleared.
              if (l1.chemContainer.all_yeti_tiji > 0.1f)
              {
                // 将温度压力折算到气体量中
                qiTi = labObj.floatDates[dateNo];
                // Stored gas is scaled by T/standardT and divided by P/standardAP. At twice the
                // standard temperature and standard pressure it doubles. It is then divided by a
                // fixed per-bubble amount to get a bubble count.
                qiTi = qiTi * (l1.chemContainer.wenduK / Lab3D.standardT) / (l1.chemContainer.fPa / Lab3D.standardAP);
                qiPaoCount = qiTi / 0.06544985f;
                emitCount = (int)qiPaoCount;
                if (qiPaoCount > 1f)
                {
                  // Only the fraction is kept. A count of 3.4 emits 3 and leaves 0.4/3.4 of the
                  // stored value. The cap of 6 applies after this reduction, so at 9.5 the store
                  // keeps 0.5/9.5 and still only 6 bubbles come out.
                  labObj.floatDates[dateNo] = labObj.floatDates[dateNo] * (qiPaoCount - emitCount) / qiPaoCount;
                  if (emitCount > 6) emitCount = 6;
                  // Adds the emitted count to the shared counter Math3D.intVar1.
                  Math3D.intVar1 += emitCount;
                  ps.Emit(emitCount);
                }
                // With the rate at zero, only the Emit call above adds bubbles. Play keeps the
                // existing ones moving so the correction below can act on them.
                em.rate = new ParticleSystem.MinMaxCurve(0);
                ps.Play();
                QiPaoXiuZhengDG(ps, l1);
              }
              else
              {
                ps.Stop();
                ps.Clear();
              }
            }
            else
            {
              // When not under liquid, Stop ends emission but leaves live particles, which are
              // still corrected against the container.
              ps.Stop();
              QiPaoXiuZhengDG(ps, l1);
            }
          }
          else
          {
            ps.Pause();
          }
        }
        else if (logicDaoGuan.labObj1 == null)
        {
          ps.Stop();
          ps.Clear();
        }
        else if (logicDaoGuan.labObj1.name.StartsWith("ShuiCao"))
        {
          if (Lab3D.iEditStation != 1) ps.Pause();
          else
          {
            // For a tank, the stored gas is scaled only by environmentT/standardT, with no
            // pressure term. The remainder and the cap of 6 work as in the container path.
            qiTi = labObj.floatDates[dateNo];
            qiTi *= Lab3D.environmentT / Lab3D.standardT;
            qiPaoCount = qiTi / 0.06544985f;
            emitCount = (int)qiPaoCount;
            if (qiPaoCount > 1f)
            {
              labObj.floatDates[dateNo] = labObj.floatDates[dateNo] * (qiPaoCount - emitCount) / qiPaoCount;
              if (emitCount > 6) emitCount = 6;
              Math3D.intVar1 += emitCount;
              ps.Emit(emitCount);
            }
            em.rate = new ParticleSystem.MinMaxCurve(0);
            ps.Play();
            QiPaoXiuZhengDGInShuiCao(ps, logicDaoGuan.labObj1);
          }
        }
      }

      // Second side of the same entry. It uses daoGuan2LinkNO, labObj2 and isUnderLiquid2 with the
      // same steps as above.
      if (logicDaoGuan.daoGuan2 != labObj) continue;

      LabObjectChem l2 = logicDaoGuan.labObj2 as LabObjectChem;
      if (logicDaoGuan.daoGuan2LinkNO == 1) { ps = psQiPaoTypeC1; em = emQiPaoTypeC1; dateNo = 0; }
      else { ps = psQiPaoTypeC2; em = emQiPaoTypeC2; dateNo = 1; }

      if (l2 != null)
      {
        if (Lab3D.iEditStation == 1)
        {
          if (logicDaoGuan.isUnderLiquid2)
          {
            if (l2.chemContainer.all_yeti_tiji > 0.1f)
            {
              // 将温度压力折算到气体量中
              qiTi = labObj.floatDates[dateNo];
              qiTi = qiTi * (l2.chemContainer.wenduK / Lab3D.standardT) / (l2.chemContainer.fPa / Lab3D.standardAP);
              qiPaoCount = qiTi / 0.06544985f;
              emitCount = (int)qiPaoCount;
              if (qiPaoCount > 1f)
              {
                labObj.floatDates[dateNo] = labObj.floatDates[dateNo] * (qiPaoCount - emitCount) / qiPaoCount;
                if (emitCount > 6) emitCount = 6;
                ps.Emit(emitCount);
              }
              em.rate = new ParticleSystem.MinMaxCurve(0);
              ps.Play();
              QiPaoXiuZhengDG(ps, l2);
            }
            else
            {
              ps.Stop();
              ps.Clear();
            }
          }
          else
          {
            ps.Stop();
            QiPaoXiuZhengDG(ps, l2);
          }
        }
        else
        {
          ps.Pause();
        }
      }
      else if (logicDaoGuan.labObj2 == null)
      {
        ps.Stop();
        ps.Clear();
      }
      else if (logicDaoGuan.labObj2.name.StartsWith("ShuiCao"))
      {
        if (Lab3D.iEditStation != 1) ps.Pause();
        else
        {
          qiTi = labObj.floatDates[dateNo];
          qiTi *= Lab3D.environmentT / Lab3D.standardT;
          qiPaoCount = qiTi / 0.06544985f;
          emitCount = (int)qiPaoCount;
          if (qiPaoCount > 1f)
          {
            labObj.floatDates[dateNo] = labObj.floatDates[dateNo] * (qiPaoCount - emitCount) / qiPaoCount;
            if (emitCount > 6) emitCount = 6;
            ps.Emit(emitCount);
          }
          em.rate = new ParticleSystem.MinMaxCurve(0);
          ps.Play();
          QiPaoXiuZhengDGInShuiCao(ps, logicDaoGuan.labObj2);
        }
      }
    }
  }

  void Start()
  {
    // Resets rotation to identity before applying the saved Euler angles, so the final rotation
    // does not depend on the prefab's rotation.
    labObj.gmeObj.transform.position = labObj.position0;
    labObj.gmeObj.transform.rotation = Quaternion.identity;
    labObj.gmeObj.transform.Rotate(labObj.eulerAngles0);
    labObj.gmeObj.transform.localScale = labObj.scale0;
    // Puts the ends and, in the L layout, the shape scales back from the slots that Awake filled
    // and LateUpdate keeps current.
    linkToCenter1.transform.localPosition = labObj.vector3Dates[0];
    linkToCenter2.transform.localPosition = labObj.vector3Dates[1];
    if (mlType == "多管连接")
    {
      shapesH.transform.localScale = labObj.vector3Dates[2];
      shapesV.transform.localScale = labObj.vector3Dates[3];
    }
    if (labObj.isRigidbody)
    {
      labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
      labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
    }

    // 防止刚开始放下时穿透底部
    if (isHV) { if (gameObject.transform.position.y < 0.05f) gameObject.transform.position = new Vector3(gameObject.transform.position.x, 0.05f, gameObject.transform.position.z); }
    else { if (gameObject.transform.position.y < 0.005f) gameObject.transform.position = new Vector3(gameObject.transform.position.x, 0.005f, gameObject.transform.position.z); }
    Lab3D.FixPosition(labObj);
    Lab3D.FixVelocity(labObj);
    // The properties are refreshed, then Update is called directly so the body is shaped and
    // linked right away. That run consumes isFirstUpdate, so the first recentring happens here.
    UpdateLinkByPropertys();
    UpdateLinkToPropertys();
    Update();
  }


  /// <summary>
  /// Runs the per-frame sequence: rigidbody state, layout-specific reshaping, mesh visibility, then
  /// link resolution. The link steps come last so that they see the shape built this frame.
  /// </summary>
  void Update()
  {
    // 刷新刚体状态
    if (gmeObjMain.layer == LayerMask.NameToLayer("DaoGuan") && Lab3D.mouseState == MouseState.MouseDown)
    {
      if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
      {
        labObj.gmeObj.GetComponent<Rigidbody>().useGravity = false;
        labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = false;
        labObj.gmeObj.GetComponent<Rigidbody>().Sleep();
        labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
      }
    }
    else if (labObj.gmeObj.GetComponent<Rigidbody>() != null)
    {
      labObj.gmeObj.GetComponent<Rigidbody>().useGravity = labObj.isUseGravity;
      labObj.gmeObj.GetComponent<Rigidbody>().isKinematic = labObj.isKinematic;
      labObj.gmeObj.GetComponent<Rigidbody>().WakeUp();
      labObj.gmeObj.GetComponent<Rigidbody>().velocity = new Vector3(0, labObj.gmeObj.GetComponent<Rigidbody>().velocity.y, 0);
    }

    if (mlType == "多托连接")
    {
      // 设置连接器类型
      if (Lab3D.FindLinkedToByType(labObj, "强制顶紧") != null)
      {
        Lab3D.FindTCByGameObject(linkToCenter1).type = 2;
        Lab3D.FindTCByGameObject(linkToCenter2).type = 2;
      }
      else
      {
        if (Lab3D.FindTCByGameObject(linkToCenter1) != null) Lab3D.FindTCByGameObject(linkToCenter1).type = 1;
        if (Lab3D.FindTCByGameObject(linkToCenter2) != null) Lab3D.FindTCByGameObject(linkToCenter2).type = 1;
      }

      // 防止穿透桌面
      if (linkToCenter1.layer == LayerMask.NameToLayer("DaoGuan") && Lab3D.mouseState == MouseState.MouseDown && linkToCenter1.transform.position.y < 0.005f)
      {
        linkToCenter1.transform.position = new Vector3(linkToCenter1.transform.position.x, 0.005f, linkToCenter1.transform.position.z);
      }
      else if (linkToCenter2.layer == LayerMask.NameToLayer("DaoGuan") && Lab3D.mouseState == MouseState.MouseDown && linkToCenter2.transform.position.y < 0.005f)
      {
        linkToCenter2.transform.position = new Vector3(linkToCenter2.transform.position.x, 0.005f, linkToCenter2.transform.position.z);
      }
      else if ((linkToCenter1.transform.position.y <= 0.005f || linkToCenter2.transform.position.y <= 0.005f) && gmeObjMain.layer == LayerMask.NameToLayer("DaoGuan") && Lab3D.mouseState == MouseState.MouseDown)
      {
        if (linkToCenter1.transform.position.y < linkToCenter2.transform.position.y)
          gmeObjMain.transform.position += new Vector3(0, -linkToCenter1.transform.position.y + 0.005f, 0);
        else
          gmeObjMain.transform.position += new Vector3(0, -linkToCenter2.transform.position.y + 0.005f, 0);
      }

      // 获取 距离 indicateDis 和 角度 indicateAngle
      float indicateDis = Vector3.Distance(linkToCenter1.transform.position, linkToCenter2.transform.position);
      if (indicateDis < 0.03f) indicateDis = 0.03f;
      float indicateRad = Math3D.XYToRad(linkToCenter1.transform.position.x - linkToCenter2.transform.position.x, linkToCenter1.transform.position.y - linkToCenter2.transform.position.y);
      float indicateAngle = 57.295776f * indicateRad;

      // 角度吸附
      if (Lab3D.FindLinkedToByLinkToPropertyLinkNameSW(labObj, "TPGB_Top") == null || Lab3D.FindLinkedToByLinkToPropertyLinkNameSW(labObj, "TPGB_Bottom") == null)
      {
        if (Mathf.Abs(indicateAngle - 0) < 3f) indicateAngle = 0;
        else if (Mathf.Abs(indicateAngle - 90) < 3f) indicateAngle = 90;
        else if (Mathf.Abs(indicateAngle - 180) < 3f) indicateAngle = 180;
        else if (Mathf.Abs(indicateAngle - 270) < 3f) indicateAngle = 270;
        else if (Mathf.Abs(indicateAngle - 360) < 3f) indicateAngle = 0;
      }
      indicateRad = indicateAngle / 180f * Mathf.PI;

      // The body's x scale is the span times 100, so a span of 0.12 gives 12. Its rotation is
      // rebuilt from identity each frame to match the snapped angle.
      shapesH.transform.localScale = new Vector3(indicateDis * 100, 1, 1);
      shapesH.transform.rotation = Quaternion.identity;
      shapesH.transform.Rotate(0, 0, indicateAngle);

      // 拖动管口时，另一管口跟随角度
      if (linkToCenter1.layer == LayerMask.NameToLayer("DaoGuan") && Lab3D.mouseState == MouseState.MouseDown && Lab3D.FindLinkedToByLinkToPropertyLinkNameSW(labObj, "Cylinder_Bottom") == null)
      {
        linkToCenter1.transform.position = new Vector3(linkToCenter2.transform.position.x + indicateDis * Mathf.Cos(indicateRad), linkToCenter2.transform.position.y + indicateDis * Mathf.Sin(indicateRad), linkToCenter1.transform.position.z);
      }
      else if (linkToCenter2.layer == LayerMask.NameToLayer("DaoGuan") && Lab3D.mouseState == MouseState.MouseDown && Lab3D.FindLinkedToByLinkToPropertyLinkNameSW(labObj, "Cylinder_Top") == null)
      {
        linkToCenter2.transform.position = new Vector3(linkToCenter1.transform.position.x - indicateDis * Mathf.Cos(indicateRad), linkToCenter1.transform.position.y - indicateDis * Mathf.Sin(indicateRad), linkToCenter2.transform.position.z);
      }

      shapesH.transform.position = new Vector3((linkToCenter1.transform.position.x + linkToCenter2.transform.position.x) / 2f, (linkToCenter1.transform.position.y + linkToCenter2.transform.position.y) / 2f, linkToCenter2.transform.position.z);

      // 重设偏移位置信息
      if (isFirstUpdate || Mathf.Abs(shapesH.transform.localPosition.x) > 1e-05 || Mathf.Abs(shapesH.transform.localPosition.y) > 1e-05)
      {
        Vector3 offset = shapesH.transform.localPosition;
        linkToCenter1.transform.localPosition -= offset;
        linkToCenter2.transform.localPosition -= offset;
        linkToCenter1.transform.rotation = Quaternion.identity;
        linkToCenter1.transform.Rotate(0, 0, indicateAngle - 90);
        linkToCenter2.transform.rotation = Quaternion.identity;
        linkToCenter2.transform.Rotate(0, 0, indicateAngle - 90);
        gmeObjMain.transform.position += offset;
        shapesH.transform.localPosition = Vector3.zero;
        linkToCenter1.transform.localPosition = new Vector3(linkToCenter1.transform.localPosition.x, linkToCenter1.transform.localPosition.y, 0);
        linkToCenter2.transform.localPosition = new Vector3(linkToCenter2.transform.localPosition.x, linkToCenter2.transform.localPosition.y, 0);
        for (int linkNo = 0; linkNo < labObj.linkedTos.Count; linkNo++)
        {
          if (labObj.linkedTos[linkNo].linkToProperty.linkType == "强制顶紧")
          {
            labObj.linkedTos[linkNo].relativePosition += offset;
          }
        }
      }

      // 竖直时可强制顶紧
      if (Mathf.Abs(linkToCenter1.transform.position.x - linkToCenter2.transform.position.x) < 1e-05)
      {
        Lab3D.LinkToProperty l = Lab3D.FindLinkedToPropertyByType(labObj, "强制顶紧");
        l.isEnable = true;
        if (linkToCenter1.transform.position.y > linkToCenter2.transform.position.y)
        {
          l.rangeMin.y = linkToCenter2.transform.localPosition.y;
          l._rangeMin.y = linkToCenter2.transform.localPosition.y;
          l.rangeMax.y = linkToCenter1.transform.localPosition.y;
          l._rangeMax.y = linkToCenter1.transform.localPosition.y;
        }
        else
        {
          l.rangeMin.y = linkToCenter1.transform.localPosition.y;
          l._rangeMin.y = linkToCenter1.transform.localPosition.y;
          l.rangeMax.y = linkToCenter2.transform.localPosition.y;
          l._rangeMax.y = linkToCenter2.transform.localPosition.y;
        }
      }
      else
      {
        Lab3D.FindLinkedToPropertyByType(labObj, "强制顶紧").isEnable = false;
      }
    }
    else if (mlType == "多管连接")
    {
      float disX = 0f;
      float disY = 0f;

      // 设置连接器类型
      if (Lab3D.FindLinkedToByType(labObj, "强制顶紧") != null)
      {
        Lab3D.FindTCByGameObject(linkToCenter2).type = 2;
      }
      else if (Lab3D.FindTCByGameObject(linkToCenter2) != null)
      {
        Lab3D.FindTCByGameObject(linkToCenter2).type = 1;
      }

      // 防止穿透桌面
      if (linkToCenter1.layer == LayerMask.NameToLayer("DaoGuan") && linkToCenter1.transform.position.y < 0.005f)
      {
        linkToCenter1.transform.position = new Vector3(linkToCenter1.transform.position.x, 0.005f, linkToCenter1.transform.position.z);
      }
      else if (linkToCenter2.layer == LayerMask.NameToLayer("DaoGuan") && linkToCenter2.transform.position.y < 0.005f)
      {
        linkToCenter2.transform.position = new Vector3(linkToCenter2.transform.position.x, 0.005f, linkToCenter2.transform.position.z);
      }
      else if (linkToCenter1.transform.position.y <= 0.005f || linkToCenter2.transform.position.y <= 0.005f)
      {
        if (linkToCenter1.transform.position.y < linkToCenter2.transform.position.y)
          gmeObjMain.transform.position += new Vector3(0, -linkToCenter1.transform.position.y + 0.005f, 0);
        else
          gmeObjMain.transform.position += new Vector3(0, -linkToCenter2.transform.position.y + 0.005f, 0);
      }

      // World positions from before the root moves, so the ends can be put back where the user
      // left them.
      Vector3 p1 = linkToCenter1.transform.position;
      Vector3 p2 = linkToCenter2.transform.position;

      // When end 1 is held, each arm is at least 0.03 long, keeping its sign; an exact zero
      // becomes -0.03. For example, ends at (0.1,0.02) and (0,0.1) give disX 0.1 and disY 0.08, so
      // the scales are 10 and 8, the root y is 0.02 and the ends are placed on the axes.
      if (linkToCenter1.layer == LayerMask.NameToLayer("DaoGuan") && Lab3D.mouseState == MouseState.MouseDown)
      {
        // 拖动管口1
        disX = linkToCenter1.transform.position.x - linkToCenter2.transform.position.x;
        disY = linkToCenter2.transform.position.y - linkToCenter1.transform.position.y;
        if (Mathf.Abs(disX) < 0.03f)
        {
          if (disX > 0) disX = 0.03f; else disX = -0.03f;
        }
        shapesH.transform.localScale = new Vector3(disX * 100, 1, 1);
        if (Mathf.Abs(disY) < 0.03f)
        {
          if (disY > 0) disY = 0.03f; else disY = -0.03f;
          shapesV.transform.localScale = new Vector3(1, disY * 100, 1);
          // When the vertical arm is too short, the root y is set from the clamped disY and both
          // ends are restored to their world positions, so the arm is drawn at its minimum length
          // without moving the ends.
          gmeObjMain.transform.position = new Vector3(gmeObjMain.transform.position.x, linkToCenter2.transform.position.y - disY, gmeObjMain.transform.position.z);
          linkToCenter1.transform.position = p1;
          linkToCenter2.transform.position = p2;
        }
        else
        {
          shapesV.transform.localScale = new Vector3(1, disY * 100, 1);
          Vector3 oldPosition = gmeObjMain.transform.position;
          gmeObjMain.transform.position = new Vector3(gmeObjMain.transform.position.x, linkToCenter1.transform.position.y, gmeObjMain.transform.position.z);
          linkToCenter1.transform.localPosition = new Vector3(disX, 0, 0);
          linkToCenter2.transform.localPosition = new Vector3(0, disY, 0);
          for (int linkNo = 0; linkNo < labObj.linkedTos.Count; linkNo++)
          {
            if (labObj.linkedTos[linkNo].linkToProperty.linkType == "强制顶紧")
            {
              // A "强制顶紧" link keeps its offset from the anchor by the amount the root just moved,
              // so the link does not pull the body back.
              labObj.linkedTos[linkNo].relativePosition += gmeObjMain.transform.position - oldPosition;
            }
          }
        }
      }
      else if (linkToCenter2.layer == LayerMask.NameToLayer("DaoGuan") && Lab3D.mouseState == MouseState.MouseDown)
      {
        // 拖动管口2
        disX = linkToCenter1.transform.position.x - linkToCenter2.transform.position.x;
        disY = linkToCenter2.transform.position.y - linkToCenter1.transform.position.y;
        if (Mathf.Abs(disY) < 0.03f)
        {
          if (disY > 0) disY = 0.03f; else disY = -0.03f;
        }
        shapesV.transform.localScale = new Vector3(1, disY * 100, 1);
        if (Mathf.Abs(disX) < 0.03f)
        {
          if (disX > 0) disX = 0.03f; else disX = -0.03f;
          shapesH.transform.localScale = new Vector3(disX * 100, 1, 1);
          gmeObjMain.transform.position = new Vector3(linkToCenter1.transform.position.x - disX, linkToCenter1.transform.position.y, gmeObjMain.transform.position.z);
          linkToCenter1.transform.position = p1;
          linkToCenter2.transform.position = p2;
        }
        else
        {
          shapesH.transform.localScale = new Vector3(disX * 100, 1, 1);
          gmeObjMain.transform.position = new Vector3(linkToCenter2.transform.position.x, gmeObjMain.transform.position.y, gmeObjMain.transform.position.z);
          linkToCenter1.transform.localPosition = new Vector3(disX, 0, 0);
          linkToCenter2.transform.localPosition = new Vector3(0, disY, 0);
        }
      }
      else
      {
        disX = linkToCenter1.transform.position.x - linkToCenter2.transform.position.x;
        disY = linkToCenter2.transform.position.y - linkToCenter1.transform.position.y;
        linkToCenter1.transform.localPosition = new Vector3(shapesH.transform.localScale.x / 100f, 0, 0);
        linkToCenter2.transform.localPosition = new Vector3(0, shapesV.transform.localScale.y / 100f, 0);
      }

      // 重设偏移位置信息
      foreach (Lab3D.LinkToProperty lptp in labObj.linkToPropertys)
      {
        if (lptp.linkType == "强制顶紧")
        {
          if (shapesV.transform.localScale.y < 0)
          {
            lptp.rangeMin.y = 0;
            lptp.rangeMax.y = -shapesV.transform.localScale.y * 0.01f;
            lptp._rangeMin.y = 0;
            lptp._rangeMax.y = -shapesV.transform.localScale.y * 0.01f;
          }
          else
          {
            lptp.rangeMin.y = -shapesV.transform.localScale.y * 0.01f;
            lptp.rangeMax.y = 0;
            lptp._rangeMin.y = -shapesV.transform.localScale.y * 0.01f;
            lptp._rangeMax.y = 0;
          }
        }
      }

      // 弯头方向
      if (disX > 0 && disY < 0)
      {
        sphereHalf.transform.rotation = Quaternion.identity;
        sphereHalf.transform.Rotate(-90, 0, 0);
      }
      else if (disX > 0 && disY > 0)
      {
        sphereHalf.transform.localRotation = Quaternion.identity;
        sphereHalf.transform.Rotate(90, 0, 0);
      }
      else if (disX < 0 && disY < 0)
      {
        sphereHalf.transform.rotation = Quaternion.identity;
        sphereHalf.transform.Rotate(0, 90, -90);
      }
      else if (disX < 0 && disY > 0)
      {
        sphereHalf.transform.localRotation = Quaternion.identity;
        sphereHalf.transform.Rotate(90, 180, 0);
      }
    }

    // 管口连接显示状态
    if (Lab3D.FindLinkedToByLinkToPropertyLinkNameSW(labObj, "TPGB_Top") != null)
    {
      cylinder1.GetComponent<Renderer>().enabled = true;
      sphere1.GetComponent<Renderer>().enabled = true;
    }
    else
    {
      cylinder1.GetComponent<Renderer>().enabled = false;
      sphere1.GetComponent<Renderer>().enabled = false;
    }
    if (Lab3D.FindLinkedToByLinkToPropertyLinkNameSW(labObj, "TPGB_Bottom") != null)
    {
      cylinder2.GetComponent<MeshRenderer>().enabled = true;
      sphere2.GetComponent<MeshRenderer>().enabled = true;
    }
    else
    {
      cylinder2.GetComponent<MeshRenderer>().enabled = false;
      sphere2.GetComponent<MeshRenderer>().enabled = false;
    }
    if (Lab3D.FindLinkedByByLinkNameSW(labObj, "TPGB_Top") != null) cylinder1.GetComponent<Renderer>().enabled = true;
    if (Lab3D.FindLinkedByByLinkNameSW(labObj, "TPGB_Bottom") != null) cylinder2.GetComponent<Renderer>().enabled = true;

    // In the L layout, each cylinder is placed at +0.667 or -0.667 local y according to the sign
    // of its end's offset.
    if (mlType == "多管连接")
    {
      if (linkToCenter1.transform.localPosition.x > 0) cylinder1.transform.localPosition = new Vector3(0, 0.667f, 0);
      else cylinder1.transform.localPosition = new Vector3(0, -0.667f, 0);
      if (linkToCenter2.transform.localPosition.y > 0) cylinder2.transform.localPosition = new Vector3(0, -0.667f, 0);
      else cylinder2.transform.localPosition = new Vector3(0, 0.667f, 0);
    }

    // 管身显示状态
    if (Lab3D.isAlwaysShowShadow || gmeObjMain.layer == LayerMask.NameToLayer("DaoGuan"))
    {
      if (mlType == "多托连接")
      {
        shapeH.GetComponent<MeshRenderer>().enabled = true;
      }
      else if (mlType == "多管连接")
      {
        shapeH.GetComponent<MeshRenderer>().enabled = true;
        shapeV.GetComponent<MeshRenderer>().enabled = true;
      }
    }
    else
    {
      if (mlType == "多托连接")
      {
        shapeH.GetComponent<MeshRenderer>().enabled = false;
      }
      else if (mlType == "多管连接")
      {
        shapeH.GetComponent<MeshRenderer>().enabled = false;
        shapeV.GetComponent<MeshRenderer>().enabled = false;
      }
    }

    // 刷新属性
    UpdateLinkByPropertys();
    UpdateLinkToPropertys();
    Lab3D.UpdateLinkTos(labObj);
    UpdateTransFormForLink();
    Lab3D.FixPosition(labObj);
    Lab3D.FixVelocity(labObj);
    UpdateLinkByPropertys();
    UpdateLinkToPropertys();

    // Emitters copy the ends' local positions. LateUpdate reads their world positions for the
    // spray bearing.
    gmeParticleQiPaoTypeC1.transform.localPosition = linkToCenter1.transform.localPosition;
    gmeParticleQiPaoTypeC2.transform.localPosition = linkToCenter2.transform.localPosition;
    isFirstUpdate = false;
  }

  public void UpdateLinkByPropertys()
  {
    // Each end accepts incoming links at its current position. It stops accepting once this tube
    // has an outgoing link through that same end.
    labObj.linkByPropertys[0].position = linkToCenter1.transform.position;
    labObj.linkByPropertys[1].position = linkToCenter2.transform.position;
    labObj.linkByPropertys[0].isEnable = true;
    labObj.linkByPropertys[1].isEnable = true;
    foreach (Lab3D.LinkedTo l in labObj.linkedTos)
    {
      if (l.linkToProperty.linkNameSW == "TPGB_Top")
      {
        labObj.linkByPropertys[0].isEnable = false;
      }
      if (l.linkToProperty.linkNameSW == "TPGB_Bottom")
      {
        labObj.linkByPropertys[1].isEnable = false;
      }
    }
  }

  public void UpdateLinkToPropertys()
  {
    // Entries 0 and 3 follow the root, and 1 and 2 follow the ends. Ends are re-enabled first and
    // then disabled again as needed, so each call rebuilds the state from scratch.
    labObj.linkToPropertys[0].position = gmeObjMain.transform.position;
    labObj.linkToPropertys[1].position = linkToCenter1.transform.position;
    labObj.linkToPropertys[2].position = linkToCenter2.transform.position;
    labObj.linkToPropertys[3].position = gmeObjMain.transform.position;
    labObj.linkToPropertys[1].isEnable = true;
    labObj.linkToPropertys[2].isEnable = true;
    foreach (Lab3D.LinkedBy l in labObj.linkedBys)
    {
      // An end that another object has linked into drops its own outgoing link and is disabled.
      if (l.linkNameSW == "TPGB_Top")
      {
        Lab3D.RemoveLinkTosByLinkToProperty(labObj, labObj.linkToPropertys[1]);
        labObj.linkToPropertys[1].isEnable = false;
      }
      if (l.linkNameSW == "TPGB_Bottom")
      {
        Lab3D.RemoveLinkTosByLinkToProperty(labObj, labObj.linkToPropertys[2]);
        labObj.linkToPropertys[2].isEnable = false;
      }
    }

    // While a strong link exists, the straight layout drops both end links and the L layout only
    // end 2's.
    if (Lab3D.FindLinkedToByType(labObj, "强制顶紧") != null)
    {
      if (mlType == "多托连接")
      {
        Lab3D.RemoveLinkTosByLinkToProperty(labObj, labObj.linkToPropertys[1]);
        labObj.linkToPropertys[1].isEnable = false;
        Lab3D.RemoveLinkTosByLinkToProperty(labObj, labObj.linkToPropertys[2]);
        labObj.linkToPropertys[2].isEnable = false;
      }
      else if (mlType == "多管连接")
      {
        Lab3D.RemoveLinkTosByLinkToProperty(labObj, labObj.linkToPropertys[2]);
        labObj.linkToPropertys[2].isEnable = false;
      }
    }
  }

  public void UpdateTransFormForLink()
  {
    // Nothing is moved while the body itself is being dragged. Otherwise the end colliders are
    // switched on and then switched off below for each end that has an outgoing link.
    if (gmeObjMain.layer == LayerMask.NameToLayer("DaoGuan") && Lab3D.mouseState == MouseState.MouseDown) return;
    this.linkToCenter1.transform.GetComponent<Collider>().enabled = true;
    this.linkToCenter2.transform.GetComponent<Collider>().enabled = true;

    foreach (Lab3D.LinkedTo lt in labObj.linkedTos)
    {
      if (lt.linkToProperty.linkNameSW == "可移动物体")
      {
        // A strong link places the root at the anchor plus the stored offset. A "旋转连接" link copies
        // only the linked object's z.
        if (lt.linkType == "强制顶紧")
        {
          labObj.gmeObj.transform.position = lt.linkByProperty.position + lt.relativePosition;
        }
        else if (lt.linkType == "旋转连接")
        {
          if (Lab3D.FindLabObjectByGuid(lt.guid) != null)
          {
            GameObject linkByObj = Lab3D.FindLabObjectByGuid(lt.guid).gmeObj;
            labObj.gmeObj.transform.position = new Vector3(labObj.gmeObj.transform.position.x, labObj.gmeObj.transform.position.y, linkByObj.transform.position.z);
          }
        }
      }
      else if (lt.linkToProperty.linkNameSW == "TPGB_Top")
      {
        // When both ends are linked, end 1 is pinned to its target. In the L layout the arms, the
        // root y and end 2's local position are rebuilt around it.
        if (Lab3D.FindLinkedToByLinkToPropertyLinkNameSW(labObj, "TPGB_Bottom") != null)
        {
          // 两端都已连接
          linkToCenter1.transform.position = lt.linkByProperty.position + lt.relativePosition;
          if (mlType == "多管连接")
          {
            float disX = linkToCenter1.transform.position.x - linkToCenter2.transform.position.x;
            float disY = linkToCenter2.transform.position.y - linkToCenter1.transform.position.y;
            shapesH.transform.localScale = new Vector3(disX * 100, 1, 1);
            shapesV.transform.localScale = new Vector3(1, disY * 100, 1);
            gmeObjMain.transform.position = new Vector3(gmeObjMain.transform.position.x, linkToCenter1.transform.position.y, gmeObjMain.transform.position.z);
            linkToCenter2.transform.localPosition = new Vector3(0, disY, 0);
          }
        }
        else if (mlType == "多托连接")
        {
          // With only end 1 linked in the straight layout, the whole body is moved by the gap. For
          // example, end 1 at x 0.1 with a target at 0.12 moves the root 0.02.
          Vector3 linkStart = linkToCenter1.transform.position;
          Vector3 linkGoal = lt.linkByProperty.position + lt.relativePosition;
          gmeObjMain.transform.position += linkGoal - linkStart;
        }
        else if (mlType == "多管连接")
        {
          Lab3D.LinkedTo ltStrong = Lab3D.FindLinkedToByType(labObj, "强制顶紧");
          if (ltStrong == null)
          {
            Vector3 linkStart = linkToCenter1.transform.position;
            Vector3 linkGoal = lt.linkByProperty.position + lt.relativePosition;
            gmeObjMain.transform.position += linkGoal - linkStart;
          }
          else
          {
            // Under a strong link, end 1 is pinned and the L is rebuilt. The strong link's offset
            // is then recomputed from the new root position so that it does not undo the move.
            linkToCenter1.transform.position = lt.linkByProperty.position + lt.relativePosition;
            float disX = linkToCenter1.transform.position.x - linkToCenter2.transform.position.x;
            float disY = linkToCenter2.transform.position.y - linkToCenter1.transform.position.y;
            shapesH.transform.localScale = new Vector3(disX * 100, 1, 1);
            shapesV.transform.localScale = new Vector3(1, disY * 100, 1);
            gmeObjMain.transform.position = new Vector3(gmeObjMain.transform.position.x, linkToCenter1.transform.position.y, gmeObjMain.transform.position.z);
            linkToCenter2.transform.localPosition = new Vector3(0, disY, 0);
            ltStrong.relativePosition = gmeObjMain.transform.position - ltStrong.linkByProperty.position;
          }
        }

        // Sets Lab3D.isMouseCtrlButton if the end was still on the "DaoGuan" layer, then moves the
        // end to "ThingsNoColider" with its collider off.
        if (linkToCenter1.layer == LayerMask.NameToLayer("DaoGuan")) Lab3D.isMouseCtrlButton = true;
        linkToCenter1.GetComponent<Collider>().enabled = false;
        linkToCenter1.layer = LayerMask.NameToLayer("ThingsNoColider");
      }
      else if (lt.linkToProperty.linkNameSW == "TPGB_Bottom")
      {
        // Same as end 1. If only end 2 is linked, the whole body moves to its target in either
        // layout.
        if (Lab3D.FindLinkedToByLinkToPropertyLinkNameSW(labObj, "TPGB_Top") != null)
        {
          // 两端都已连接
          linkToCenter2.transform.position = lt.linkByProperty.position + lt.relativePosition;
          if (mlType == "多管连接")
          {
            float disX = linkToCenter1.transform.position.x - linkToCenter2.transform.position.x;
            float disY = linkToCenter2.transform.position.y - linkToCenter1.transform.position.y;
            shapesV.transform.localScale = new Vector3(1, disY * 100, 1);
            shapesH.transform.localScale = new Vector3(disX * 100, 1, 1);
            gmeObjMain.transform.position = new Vector3(linkToCenter2.transform.position.x, gmeObjMain.transform.position.y, gmeObjMain.transform.position.z);
            linkToCenter1.transform.localPosition = new Vector3(disX, 0, 0);
          }
        }
        else
        {
          Vector3 linkStart = linkToCenter2.transform.position;
          Vector3 linkGoal = lt.linkByProperty.position + lt.relativePosition;
          gmeObjMain.transform.position += linkGoal - linkStart;
        }

        if (linkToCenter2.layer == LayerMask.NameToLayer("DaoGuan")) Lab3D.isMouseCtrlButton = true;
        linkToCenter2.GetComponent<Collider>().enabled = false;
        linkToCenter2.layer = LayerMask.NameToLayer("ThingsNoColider");
      }
    }
  }
}
