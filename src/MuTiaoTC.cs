/*
 * Each frame in the scenes "shiyan_2" or "shiyan_3", reads the O2 share of gas moles in the
 * chemContainer of the LabObjectChem whose gmeObj is GmeJiQiPing. When that share is below 0.19
 * and the Fire child sits close above the "Kou2" child while state is 1, it hides the flame,
 * darkens the "Huo" child, plays smoke and records the time. Start must run first: it finds the
 * children by name prefix, stores the offset between this object and Fire, and builds a
 * LabObjectChem for this object. OnTriggerStay lifts the object while it touches BoLiPian.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public partial class MuTiaoTC : MonoBehaviour
{
  public GameObject BoLiPian;

  private GameObject Fire;
  /// <summary>
  /// Root position minus Fire position, captured once in Start and added back to Fire's position in
  /// OnTriggerStay.
  /// </summary>
  private Vector3 _offset;

  private GameObject GmeHuoXin;

  private GameObject GmeCubeXin;

  public GameObject GmeJiQiPing;

  private LabObjectChem LabJiQiPing;

  private GameObject JiQiPingKou;

  private LabObjectChem labObjMutiao;

  private GameObject gmeSmoke;

  private GameObject gmeFire;

  private float EndTime;

  private int state = 0;

  private float fO2mol;

  private float fpersent;

  private RaycastHit hit;

  private void Start()
  {
    this.Fire = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "Fire");
    this._offset = base.transform.position - this.Fire.transform.position;
    this.GmeHuoXin = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "Huo");
    this.GmeCubeXin = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "Cube");
    JiQiPingKou = Lab3D.GetChildGameObjectStartsWith(this.GmeJiQiPing, "Kou2");
    this.gmeSmoke = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "Smoke");
    this.gmeFire = Lab3D.GetChildGameObjectStartsWith(base.gameObject, "Fire1");
    Scene activeScene = SceneManager.GetActiveScene();
    if (activeScene.name == "shiyan_2" || activeScene.name == "shiyan_3")
    {
      foreach (LabObject current in Lab3D.labObjs)
      {
        if (current.gmeObj == this.GmeJiQiPing)
        {
          // If several entries share this object, the last match is kept.
          this.LabJiQiPing = (current as LabObjectChem);
        }
      }
    }
    if (this.GmeCubeXin != null)
    {
      GmeCubeXin.GetComponent<BoxCollider>().isTrigger = false;
    }
    labObjMutiao = new LabObjectChem();
    labObjMutiao.gmeObj = base.gameObject;
    labObjMutiao.name = base.gameObject.name;
    labObjMutiao.showName = "matForFire" + (Lab3D.ObjNameNO - 1);
    labObjMutiao.parentName = "";
    labObjMutiao.isFreeObject = true;
  }

  private void Update()
  {
    Scene activeScene = SceneManager.GetActiveScene();
    if (activeScene.name != "shiyan_2")
    {
      activeScene = SceneManager.GetActiveScene();
      if (activeScene.name != "shiyan_3")
      {
        return;
      }
    }
    // Start assigns LabJiQiPing in both the "shiyan_2" and "shiyan_3" scenes.
    int o2Index = this.LabJiQiPing.chemContainer.GetYPIndex("O2");
    // When O2 is absent, fO2mol keeps its previous value, which starts at 0.
    if (o2Index != -1)
    {
      this.fO2mol = this.LabJiQiPing.chemContainer.yp_mol[o2Index];
    }
    // The threshold avoids dividing by zero gas; 0.2 mol O2 in 1 mol gas gives 0.2, which is above
    // 0.19, so the flame stays lit.
    if (this.LabJiQiPing.chemContainer.all_qiti_mol < 1E-10)
    {
      this.fpersent = 0f;
    }
    else
    {
      this.fpersent = this.fO2mol / this.LabJiQiPing.chemContainer.all_qiti_mol;
    }
    // Once "Huo" has the colour (0.1, 0.1, 0.1), this branch no longer runs.
    if (this.fpersent < 0.19f && GmeHuoXin.GetComponent<MeshRenderer>().material.color != new Color(0.1f, 0.1f, 0.1f))
    {
      // The flame goes out only if the container is unsealed, a downward ray from Fire hits the
      // container or "Kou2", Fire is within 0.016 in x of Kou2, state is 1, and Fire is at most
      // 0.0793 above the container's origin.
      if (!this.LabJiQiPing.chemContainer.isMiFeng
        && Physics.Raycast(new Ray(Fire.transform.position, -Vector3.up), out this.hit)
        && (this.hit.transform.name == GmeJiQiPing.name || this.hit.transform.name == "Kou2")
        && Mathf.Abs(Fire.transform.position.x - JiQiPingKou.transform.position.x) <= 0.016f
        && state == 1
        && Fire.transform.position.y <= GmeJiQiPing.transform.position.y + 0.0793f)
      {
        gmeFire.SetActive(false);
        GmeHuoXin.GetComponent<MeshRenderer>().material.color = new Color(0.1f, 0.1f, 0.1f);
        gmeSmoke.GetComponent<ParticleSystem>().Play();
        this.EndTime = Time.time;
        this.state = 2;
      }
    }
    else if (this.GmeCubeXin != null)
    {
      GmeCubeXin.GetComponent<BoxCollider>().isTrigger = false;
    }
    // For example, if the flame goes out at time 10.0, the smoke object is deactivated on the
    // first frame after 14.5.
    if (gmeSmoke.GetComponent<ParticleSystem>().isPlaying && this.state == 2 && Time.time - this.EndTime > 4.5f)
    {
      gmeSmoke.SetActive(false);
    }
  }

  private void OnTriggerStay(Collider other)
  {
    // Acts only when BoLiPian is within 0.031 of local x zero, matches the other collider's name,
    // is not below Fire, and has the tag.
    if (Mathf.Abs(this.BoLiPian.transform.localPosition.x) > 0.031f)
    {
      return;
    }
    if (other.transform.name != this.BoLiPian.transform.name)
    {
      return;
    }
    if (Fire.transform.position.y > this.BoLiPian.transform.position.y)
    {
      return;
    }
    if (this.BoLiPian.transform.tag != "BoLiPianTag")
    {
      return;
    }
    // If Fire keeps the same position relative to the root as it had in Start, this lifts the
    // object 0.003 on each physics step that the contact lasts.
    base.transform.position = this._offset + this.Fire.transform.position + new Vector3(0f, 0.003f, 0f);
  }
}
