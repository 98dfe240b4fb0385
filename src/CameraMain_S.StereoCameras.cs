/*
 * Sets up side-by-side stereo rendering for the main camera. All3DChange adds a left and a right
 * eye camera under the main camera, each rendering into its own render texture. Each eye also gets
 * a second camera that draws one layer on top of it. The method then moves both UI canvases into
 * world space and places a UI camera rig in front of them, whose left and right children render
 * into the same two eye textures.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// 相机
/// </summary>
public partial class CameraMain_S : MonoBehaviour
{
    /// <summary>
    /// 鼠标模型UI模型
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void All3DChange( string Num )
    {
        // Runs on every call, before the early return, so a repeated call still takes the
        // single-eye and UI layers off the main camera.
        cameraMain.cullingMask = ~( ( 1 << LayerMask.NameToLayer( "只单眼显示" ) ) | ( 1 << LayerMask.NameToLayer( "excludeUI" ) ) | ( 1 << LayerMask.NameToLayer( "UIPlould" ) ) | ( 1 << LayerMask.NameToLayer( "OnlyUI" ) ) );
        // The eye cameras are only built once; later calls stop here and leave the existing rig,
        // canvases and UI cameras untouched.
        if( L_Cam != null || R_Cam != null )
        {
            return;
        }
        Mouse3D = Instantiate( Resources.Load( "Mouse3D" ) as GameObject, Vector3.zero, Quaternion.identity );
        if( Lab3D.showModel != "手机" )
        {
            Mouse3D.SetActive( false );
        }
        else
        {
            Mouse3D.SetActive( true );
        }

        L_Cam = new GameObject();
        L_Cam.name = "Left";
        L_Cam.AddComponent<Camera>();
        L_E = L_Cam.GetComponent<Camera>();
        L_E.transform.parent = gmeCameraMain.transform;
        // Each eye sits EyeDis * ChangeLR along the main camera's local x axis, left negative and
        // right positive, so the eye separation is twice that product.
        L_Cam.transform.localPosition = new Vector3( -Lab3D.EyeDis * Lab3D.ChangeLR, 0, 0 );
        L_Cam.transform.localRotation = Quaternion.identity;
        L_E.targetTexture = Resources.Load( "IPhone_L" ) as RenderTexture;
        // Excludes the same four layers as the main camera, so canvas and single-eye content do
        // not appear in the scene image.
        L_E.cullingMask = ~( ( 1 << LayerMask.NameToLayer( "UIPlould" ) ) | ( 1 << LayerMask.NameToLayer( "只单眼显示" ) ) | ( 1 << LayerMask.NameToLayer( "OnlyUI" ) ) | ( 1 << LayerMask.NameToLayer( "excludeUI" ) ) );
        L_E.nearClipPlane = 0.01f;
        L_E.fieldOfView = gmeCameraMain.GetComponent<Camera>().fieldOfView;
        L_E.depth = 1f;
        // The clone copies the eye camera's settings, then clears depth only and draws just the
        // single-eye layer at depth 3. That content is composited over the eye image rendered at
        // depth 1.
        L_Mouse = Instantiate( L_Cam );
        L_Mouse.transform.parent = gmeCameraMain.transform;
        L_Mouse.transform.localPosition = new Vector3( -Lab3D.EyeDis * Lab3D.ChangeLR, 0, 0 );
        L_Mouse.transform.localRotation = Quaternion.identity;
        L_Mouse.GetComponent<Camera>().clearFlags = CameraClearFlags.Depth;
        L_Mouse.GetComponent<Camera>().cullingMask = 1 << LayerMask.NameToLayer( "只单眼显示" );
        L_Mouse.GetComponent<Camera>().depth = 3f;

        R_Cam = new GameObject();
        R_Cam.name = "Right";
        R_Cam.AddComponent<Camera>();
        R_E = R_Cam.GetComponent<Camera>();
        R_Cam.transform.parent = gmeCameraMain.transform;
        R_Cam.transform.localPosition = new Vector3( Lab3D.EyeDis * Lab3D.ChangeLR, 0, 0 );
        R_Cam.transform.localRotation = Quaternion.identity;
        R_E.targetTexture = Resources.Load( "IPhone_R" ) as RenderTexture;
        R_E.cullingMask = ~( ( 1 << LayerMask.NameToLayer( "UIPlould" ) ) | ( 1 << LayerMask.NameToLayer( "只单眼显示" ) ) | ( 1 << LayerMask.NameToLayer( "OnlyUI" ) ) | ( 1 << LayerMask.NameToLayer( "excludeUI" ) ) );
        R_E.nearClipPlane = 0.01f;
        R_E.fieldOfView = gmeCameraMain.GetComponent<Camera>().fieldOfView;
        R_E.depth = 1f;
        R_Mouse = Instantiate( R_Cam );
        R_Mouse.transform.parent = gmeCameraMain.transform;
        R_Mouse.transform.localPosition = new Vector3( Lab3D.EyeDis * Lab3D.ChangeLR, 0, 0 );
        R_Mouse.transform.localRotation = Quaternion.identity;
        R_Mouse.GetComponent<Camera>().clearFlags = CameraClearFlags.Depth;
        R_Mouse.GetComponent<Camera>().cullingMask = 1 << LayerMask.NameToLayer( "只单眼显示" );
        R_Mouse.GetComponent<Camera>().depth = 3f;

        // Any Num other than "PC" loads Array1; "PC" loads Array0 and sends its camera to
        // targetDisplay 1, the second display in Unity's zero-based numbering.
        if( Num != "PC" )
        {
            RendCame = Instantiate( Resources.Load( "Array1" ) as GameObject, new Vector3( 100, 100, 0 ), Quaternion.identity );
        }
        else
        {
            RendCame = Instantiate( Resources.Load( "Array0" ) as GameObject, new Vector3( 100, 100, 0 ), Quaternion.identity );
        }
        if( Num == "PC" )
        {
            RendCame.GetComponent<Camera>().targetDisplay = 1;
        }

        // Scenes other than the three listed get a front-facing canvas; those three get a canvas
        // at another spot, turned 90 degrees about y. Both canvases are 800 by 450 units at scale
        // 0.0035.
        if( Lab3D.currentSceneName != "SampleScene" && Lab3D.currentSceneName != "片头" && Lab3D.currentSceneName != "MainScene" )
        {
            gme_CanvasMain = GameObject.Find( "Canvas_Main" );
            gme_CanvasMain.GetComponent<Canvas>().renderMode = RenderMode.WorldSpace;
            gme_CanvasMain.transform.position = new Vector3( -0.025f, 0.803f, 0.64f );
            gme_CanvasMain.transform.localScale = new Vector3( 0.0035f, 0.0035f, 0.0035f );
            gme_CanvasMain.GetComponent<RectTransform>().sizeDelta = new Vector2( 800, 450 );
            gmeCanvas.GetComponent<Canvas>().renderMode = RenderMode.WorldSpace;
            gmeCanvas.transform.tag = "UI";
            // Putting this canvas on UIPlould keeps it out of the eye cameras, whose masks exclude
            // that layer.
            gmeCanvas.layer = LayerMask.NameToLayer( "UIPlould" );
            gmeCanvas.transform.position = new Vector3( -0.025f, 0.803f, 0.64f );
            gmeCanvas.transform.localScale = new Vector3( 0.0035f, 0.0035f, 0.0035f );
            gmeCanvas.GetComponent<RectTransform>().sizeDelta = new Vector2( 800, 450 );
        }
        else
        {
            gme_CanvasMain = GameObject.Find( "Canvas_Main" );
            gme_CanvasMain.GetComponent<Canvas>().renderMode = RenderMode.WorldSpace;
            gme_CanvasMain.transform.position = new Vector3( 2.721956f, 0.577f, -3.515f );
            gme_CanvasMain.transform.localScale = new Vector3( 0.0035f, 0.0035f, 0.0035f );
            gme_CanvasMain.transform.localEulerAngles = new Vector3( 0, 90, 0 );
            gme_CanvasMain.GetComponent<RectTransform>().sizeDelta = new Vector2( 800, 450 );
            gmeCanvas.GetComponent<Canvas>().renderMode = RenderMode.WorldSpace;
            gmeCanvas.transform.tag = "UI";
            gmeCanvas.layer = LayerMask.NameToLayer( "UIPlould" );
            gmeCanvas.transform.position = new Vector3( 2.721956f, 0.577f, -3.515f );
            gmeCanvas.transform.localScale = new Vector3( 0.0035f, 0.0035f, 0.0035f );
            gmeCanvas.transform.localEulerAngles = new Vector3( 0, 90, 0 );
            gmeCanvas.GetComponent<RectTransform>().sizeDelta = new Vector2( 800, 450 );
        }
        // Takes half the rect width and height times the scale away from the canvas centre to get
        // its lower-left corner. For an 800 by 450 rect at 0.0035 that is an offset of (-1.4,
        // -0.7875, 0). The offset is on world x and y and ignores the canvas rotation.
        LefeLow = gmeCanvas.transform.position + new Vector3( -gmeCanvas.GetComponent<RectTransform>().rect.width / 2 * gmeCanvas.transform.localScale.x, -gmeCanvas.GetComponent<RectTransform>().rect.height / 2 * gmeCanvas.transform.localScale.y, 0 );

        if( Lab3D.currentSceneName != "SampleScene" && Lab3D.currentSceneName != "片头" && Lab3D.currentSceneName != "MainScene" )
        {
            if( GameObject.Find( "Cl_UICamera(Clone)" ) == null )
            {
                // Half the canvas height, 0.7875, divided by tan 30 degrees gives about 1.364. A
                // camera that far back frames the full canvas height with a 60 degree vertical
                // field of view.
                Cl_UICamera = Instantiate( Resources.Load( "Cl_UICamera" ) as GameObject, gmeCanvas.transform.position + new Vector3( 0, 0, -( gmeCanvas.GetComponent<RectTransform>().rect.height / 2 ) * gmeCanvas.transform.localScale.y / Mathf.Tan( 30 * Mathf.Deg2Rad ) ), Quaternion.identity );//45/2/tan30
            }
        }
        else if( GameObject.Find( "Cl_UICamera(Clone)" ) == null )
        {
            // The canvas is at x 2.721956 and this camera is at x 1.355, about 1.367 apart. That
            // is the same framing distance, seen along +x after the 90 degree turn.
            Cl_UICamera = Instantiate( Resources.Load( "Cl_UICamera" ) as GameObject, new Vector3( 1.355f, 0.5769958f, -3.515f ), Quaternion.identity );
            Cl_UICamera.transform.localEulerAngles = new Vector3( 0, 90, 0 );
        }
        else
        {
            Cl_UICamera.transform.position = new Vector3( 1.355f, 0.5769958f, -3.515f );
            Cl_UICamera.transform.localEulerAngles = new Vector3( 0, 90, 0 );
        }

        // In "PlayAndControl" mode the UI camera drops to depth 0, so it renders before the depth
        // 1 eye cameras.
        if( Num == "PlayAndControl" )
        {
            Cl_UICamera.GetComponent<Camera>().depth = 0;
        }
        gme_CanvasMain.GetComponent<Canvas>().worldCamera = Cl_UICamera.GetComponent<Camera>();
        gmeCanvas.GetComponent<Canvas>().worldCamera = Cl_UICamera.GetComponent<Camera>();

        // Only children named exactly "Main Camera_L" and "Main Camera_R" are picked up. Their
        // output goes into the eye textures, so the UI lands in the same left and right images.
        // Both must be found here, or the SetActive calls below fail on null.
        foreach( Transform item in Cl_UICamera.transform )
        {
            if( item.transform.name == ( "Main Camera_L" ) )
            {
                L_UI = item.gameObject;
                L_UI.GetComponent<Camera>().targetTexture = Resources.Load( "IPhone_L" ) as RenderTexture;

            }
            else if( item.transform.name == ( "Main Camera_R" ) )
            {
                R_UI = item.gameObject;
                R_UI.GetComponent<Camera>().targetTexture = Resources.Load( "IPhone_R" ) as RenderTexture;

            }
        }
        L_UI.SetActive( true );
        R_UI.SetActive( true );
    }

}
