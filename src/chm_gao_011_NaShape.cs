/*
 * On a mouse press while on layer LL_BanFoundWhite, shows a warning if the object has no parent,
 * then returns it to the Default layer so the check fires once per press.
 */
using DG.Tweening;
using UnityEngine;

public class chm_gao_011_NaShape : MonoBehaviour

{
    string strHint;

    void Start()
    {
        strHint= Lab3D.languagesDic["xing_ka_03_01"];
    }


    void Update()
    {
        if (base.gameObject.layer != LayerMask.NameToLayer("LL_BanFoundWhite"))
        {           return;            }
        if (Lab3D.mouseState != MouseState.MouseDown )
            return;
        if (base.gameObject.transform.parent == null)
        {
            WaringMessage._instance.ShowWarningMesssage(strHint, 0, 3f);
        }
        base.gameObject.layer = LayerMask.NameToLayer("Default");
    }
}
