/*
 * Each frame, adds or removes an outline material on every child renderer, based on StateObj and
 * the selection state in ShowLine's static fields. StateObj 0 lights while this object is
 * ShowLine.ObjInSelecting, and 1 while it is ShowLine.NormalTr. StateObj 2 lights while anything
 * is selected or IsVRUI is set. Any other value checks IsVRUI, then ShotObj's name, then UseObj.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;


public class VR_Hight : MonoBehaviour
{


    public int StateObj;
    public Color LightColor;
    private Material highlightMat = null; // The outline effect material.
    /// <summary>
    /// 0 when no outline material is appended, 1 when one is; this makes repeated OpenHight or
    /// CloseHight calls do nothing.
    /// </summary>
    private int AddOrRemove = 0;

    // Use this for initialization
    void Start()
    {
        // Loaded once and shared by every renderer this component outlines.
        highlightMat = Resources.Load(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(4608), typeof(Material)) as Material;
    }

    // Update is called once per frame
    void Update()
    {
        if (StateObj == 0)
        {
            if (ShowLine.ObjInSelecting != gameObject)
            {
                CloseHight();
                return;
            }

            OpenHight();
            return;
        }

        if (StateObj == 1)
        {
            if (ShowLine.NormalTr != gameObject)
            {
                CloseHight();
                return;
            }

            OpenHight();
            return;
        }

        if (StateObj == 2)
        {
            if (ShowLine.ObjInSelecting == null)
            {
                if (ShowLine.IsVRUI)
                {
                    OpenHight();
                    return;
                }

                CloseHight();
                return;
            }

            OpenHight();
            return;
        }


        if (ShowLine.IsVRUI )
        {
            OpenHight();
            return;
        }

        if (ShowLine.ShotObj != null && ShowLine.ShotObj.name == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(4648))
        {
            OpenHight();
            return;
        }

        if (ShowLine.UseObj == null)
        {
            CloseHight();
            return;
        }

        // A UseObj that has a TCControler but no VRGameObject leaves the outline off.
        if (ShowLine.UseObj.GetComponent<VRGameObject>() == null && ShowLine.UseObj.GetComponent<TCControler>() != null)
        {
            CloseHight();
            return;
        }

        OpenHight();
    }

    public void OpenHight()
    {
        if (AddOrRemove == 0)
        {
            Renderer[] objRender = GetComponentsInChildren<Renderer>();

            for (int i = 0; i < objRender.Length; i++)
            {

                var renderer = objRender[i];
                if (!renderer) continue;
                // Append the outline material.
                var materials = new List<Material>(renderer.sharedMaterials);
                materials.Add(highlightMat);
                // Assigns a new array because changing the array that sharedMaterials returns does
                // not change the renderer.
                renderer.sharedMaterials = materials.ToArray();
            }

            AddOrRemove = 1;
        }
    }


    public void CloseHight()
    {
        if (AddOrRemove == 1)
        {

            Renderer[] renders = GetComponentsInChildren<Renderer>();

            for (int i = 0; i < renders.Length; i++)
            {

                var renderer = renders[i];
                if (!renderer) continue;

                var materials = new List<Material>(renderer.sharedMaterials);

                // Drops only the last slot, which OpenHight filled; for example, [body, outline]
                // becomes [body], while a single material stays.
                if (materials.Count > 1)
                {
                    materials.RemoveAt(materials.Count - 1);
                    renderer.sharedMaterials = materials.ToArray();
                }
            }

            AddOrRemove = 0;
        }


    }
}
