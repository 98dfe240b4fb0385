/*
 * Burns the seaweed once its container holds the reactant and exceeds 300 degrees. Each frame
 * looks up the container at the seaweed's position, latches isRunShi, then, while the fire plays,
 * shrinks the seaweed, adds oxygen, fades the smoke and finally hides it.
 */
using UnityEngine;

public class chm_gao_059_HaiDai : MonoBehaviour {
    [HideInInspector] public bool isRunShi = false;
    ParticleSystem fire;
    bool changeColor = true;
    void Awake()
    {
        fire = Lab3D.GetChildGameObjectByName(gameObject, "Fire").GetComponent<ParticleSystem>();
    }
    // Use this for initialization
    void Start () {
		
	}

    // Update is called once per frame
    void Update () {
        LabObjectChem labHaiDaiChem = LabRongQi.WorldPositionInWitchRongQiByHRStep(null, gameObject.transform.position, out float mol);
        if (labHaiDaiChem == null)
        {
            return;
        }
        // GetYPIndex gives -1 when the reactant is absent; once seen, isRunShi stays true in this
        // code.
        if (labHaiDaiChem.chemContainer.GetYPIndex("REACTANT_KEY") != -1)
        {
            isRunShi = true;
        }
        if (labHaiDaiChem.chemContainer.wendu > 300 && isRunShi && !fire.isPlaying)
        {//当温度达到阈值的时候
            fire.Play();//当海带开始燃烧时会生成烟雾
        }
        if (fire.isPlaying)
        {
            labHaiDaiChem.gmeObj.layer = LayerMask.NameToLayer("Clickable");
            if (ShowLine.UseObj == labHaiDaiChem.gmeObj)
            {//以为这个界面本身没有放置在中心位置所以只能扎堆这么写判定了
                ShowLine.IsResUse = true;
            }
            // At 0.1 per second, a y scale of 1 reaches 0.01 in about 9.9 s, adding about 0.015
            // O2.
            if (transform.localScale.y > 0.01f)
            {
                // changeColor starts true, so the fade runs once, on the first burning frame.
                if (changeColor)
                {
                    iTween.ColorTo(Lab3D.GetChildGameObjectByName(gameObject, "Solid"), Color.black, 5f);
                    changeColor = false;
                }
                gameObject.transform.localScale -= new Vector3(1, 1, 0) * 0.1f * Time.deltaTime;
                labHaiDaiChem.chemContainer.AddYP("O2", 0.0015f * Time.deltaTime);
                //此时会补充氧气
            }
            else if (fire.startLifetime > 0.01f)
            {//发出淡淡的白烟
                // A lifetime of 1 s would fade below 0.01 in about 3.3 s.
                fire.startLifetime -= 0.3f * Time.deltaTime;
            }
            else
            {
                // Once deactivated, Update stops running, so the menu flag is set only once.
                labHaiDaiChem.isMenuEnable = true;
                gameObject.SetActive(false);//海带剩余尺度为0时会直接隐藏
            }
        }
	}
}
