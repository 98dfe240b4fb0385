/*
 * Each frame, while this object is on the Default layer and the mouse is idle, it looks for a lab
 * object whose name starts with "试纸" and whose x position is within 0.02 of its own. It then
 * places itself 0.03 above that object.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

public class MoveToPHPaper : MonoBehaviour
{
    private bool isMove;

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Update()
    {
        for (int i = 0; i < Lab3D.labObjs.Count; i++)
        {
            if (base.gameObject.layer != LayerMask.NameToLayer("Default") || Lab3D.mouseState != MouseState.None || !Lab3D.labObjs[i].name.StartsWith("试纸") 
                || !(Mathf.Abs(base.gameObject.transform.position.x - Lab3D.labObjs[i].gmeObj.transform.position.x) < 0.02f))
            {
                continue;
            }
            this.transform.position = Lab3D.labObjs[i].gmeObj.transform.position + new Vector3(0f, 0.03f, 0f);

            // Only the first match in labObjs order is used.
            return;
        }
    }
}
