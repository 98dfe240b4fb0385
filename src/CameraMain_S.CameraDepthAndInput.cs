/*
 * Switches the scene between display modes by reordering camera depths and swapping UI input
 * paths. ChangeLEDShow takes a mode string and sets depths on the main, UI, VR head and other
 * cameras; Unity draws higher depths later, so the camera with the largest depth ends up on top.
 * The "A2" mode sets IsChange to true and then calls ChangeUiControl, which reads that flag to
 * choose between VR and standalone input, and between world-space and graphic raycasting, on each
 * canvas. N3D builds a separate camera for screen-space UI and attaches it to the main camera.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public partial class CameraMain_S : MonoBehaviour {

    /// <summary>
    /// Any string other than the three handled modes changes no camera.
    /// </summary>
    public void ChangeLEDShow( string model )
    {
        if( model == "A1" )
        {
            this.gameObject.GetComponent<Camera>( ).depth = 2;
            Cursor.visible = true;
            if( Is3D || IsVR )
            {
                Cl_UICamera.GetComponent<Camera>( ).depth = 2;
            }
            if( IsVR )
            {
                ShowLine.VR_Head.GetComponent<Camera>( ).depth = -1;
            }
            return;
        }
        if( model == "A13" )
        {
            // In 3D, when typeOf3D is "A13" or "Vr_Head", this mode returns before touching any
            // depth, so the current layout is left in place.
            if( Lab3D.typeOf3D == "A13" || Lab3D.typeOf3D == "Vr_Head" )
            {
                if( Is3D )
                {
                    return;
                }
            }
            this.gameObject.GetComponent<Camera>( ).depth = -1;
            if( Lab3D.typeOf3D == "A12" )
            {
                Cursor.visible = false;
            }
            Cl_UICamera.GetComponent<Camera>( ).depth = 0;
            if( IsVR )
            {
                ShowLine.VR_Head.GetComponent<Camera>( ).depth = 0;
                Cl_CavMainCamer.GetComponent<Camera>( ).depth = 0;
            }
            return;
        }
        if( model == "A2" )
        {
            this.gameObject.GetComponent<Camera>( ).depth = -2;
            Cl_UICamera.GetComponent<Camera>( ).depth = -2;
            ShowLine.VR_Head.GetComponent<Camera>( ).depth = 1;
            Cl_CavMainCamer.GetComponent<Camera>( ).depth = 2;
            // The flag must be set before ChangeUiControl runs, because that method reads it to
            // pick the VR input path.
            IsChange = true;
            ChangeUiControl( );
            if( Is3D )
            {
                L_E.GetComponent<Camera>( ).depth = -2;
                R_Cam.GetComponent<Camera>( ).depth = -2;
            }
        }
    }


    public void ChangeUiControl()
    {
        // Exactly one of the two input modules stays enabled, so pointer events come either from
        // the VR module or from the standalone module.
        EnveManger.GetComponent<VRInputModule>().enabled = IsChange;
        EnveManger.GetComponent<StandaloneInputModule>().enabled = !IsChange;

        if ( gmeCanvas_VR_2 != null )
        {
            gmeCanvas_VR_2.GetComponent<GraphicRaycaster>().enabled = (IsChange == false);
        }

        ChangeUICanvas( gmeCanvas );

        if(PlaneBackUI != null )
        {
            PlaneBackUI.GetComponent<GraphicRaycaster>().enabled = (IsChange == false);

            PlaneBackUI.GetComponent<WorldCanvasRaycast>().enabled = IsChange;

            if ( IsChange == true )
            {
                // In VR mode this canvas uses the headset camera as its world camera; otherwise
                // the camera is cleared.
                PlaneBackUI.GetComponent<Canvas>().worldCamera = ShowLine.VR_Head.GetComponent<Camera>();
            }
            else
            {
                PlaneBackUI.GetComponent<Canvas>().worldCamera = null;
            }
        }

        if ( gmeCanvas_VR_1 != null )
        {
            if ( IsChange == true )
            {
                gmeCanvas_VR_1.GetComponent<Canvas>().worldCamera = ShowLine.VR_Head.GetComponent<Camera>();
            }
            else
            {
                gmeCanvas_VR_1.GetComponent<Canvas>().worldCamera = null;
            }
        }

        if ( gmeCanvas_VR_2 != null )
        {
            if ( IsChange == true )
            {
                gmeCanvas_VR_2.GetComponent<Canvas>().worldCamera = ShowLine.VR_Head.GetComponent<Camera>();
            }
            else
            {
                gmeCanvas_VR_2.GetComponent<Canvas>().worldCamera = null;
            }
        }
    }

    private void ChangeUICanvas( GameObject obj )
    {
        if(obj == null)
        {
            return;
        }
        obj.GetComponent<GraphicRaycaster>().enabled = !IsChange;
        obj.GetComponent<WorldCanvasRaycast>().enabled = IsChange;
        // Unlike the other canvases, this one keeps the UI camera as its world camera in both
        // modes.
        obj.GetComponent<Canvas>().worldCamera = Cl_UICamera.GetComponent<Camera>();
    }

    private void N3D()
    {
        GameObject gmeCam3d;
        // The Panel_2D prefab must carry a Camera component, because its camera is used to draw
        // both screen-space canvases.
        gmeCam3d = (GameObject)Instantiate( Resources.Load( "Panel_2D" ), Vector3.zero, Quaternion.identity );

        // Shifting one bit per layer and inverting the union hides those three layers from the
        // main camera; for example, layers 8, 9 and 10 give 0x700, and its complement keeps every
        // other layer.
        cameraMain.cullingMask = ~( ( 1 << LayerMask.NameToLayer( "lockLayer" ) ) |
            ( 1 << LayerMask.NameToLayer( "Gme_CanvasLayer" ) ) |
            ( 1 << LayerMask.NameToLayer( "LockCanvasLayer" ) ) );

        //---- gme_CanvasMain 布局 ----
        gme_CanvasMain.GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceCamera;
        gme_CanvasMain.GetComponent<Canvas>().worldCamera = gmeCam3d.GetComponent<Camera>();

        //---- gmeCanvas 布局 ----
        gmeCanvas.GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceCamera;
        gmeCanvas.GetComponent<Canvas>().worldCamera = gmeCam3d.GetComponent<Camera>();

        // On this layer the canvas is culled by the main camera and drawn only by the new camera.
        gmeCanvas.layer = LayerMask.NameToLayer( "Gme_CanvasLayer" );

        // With zero local offset and identity rotation, the UI camera follows the main camera's
        // pose.
        gmeCam3d.transform.parent = cameraMain.transform;
        gmeCam3d.transform.localPosition = Vector3.zero;
        gmeCam3d.transform.localRotation = Quaternion.identity;

        Cursor.visible = false;
    }
}
