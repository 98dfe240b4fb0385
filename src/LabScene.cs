/*
 * Describes one lab scene: its name, description, type and display order, plus two sets of camera
 * settings and a desktop object, with members ending in 1 or 2 belonging to the first or second
 * camera. initCamrea and FocusCamera apply the first camera's stored values to a Unity Camera.
 * Both also refresh lookAtPositionNow1 and cameraDistance31, so other code can read where that
 * camera now points and how far away the target is. Save and Load move a subset of the fields as a
 * flat binary record, and they must keep the same field order and types. If they differ, every
 * value after the mismatch is read from the wrong bytes.
 */
using UnityEngine;

public partial class LabScene
{
    public string name;//场景名
    public string instruction;//说明
    public string sType;//场景类型
    public int index;//场景显示顺序
    /*
     *  观察类型          cameraType1=0 Oblique,cameraType2=0 Orthographic
     *  GL原理类型        cameraType1=0 Oblique,cameraType2=1 Perspective
     *  平行视 Parallel   cameraType1=1 Parallel,cameraType2=1 Perspective
     *  交叉视 Cross      cameraType1=2 Cross   ,cameraType2=1 Perspective
     */
    public float initFieldOfView1Value;//可调整0-75度 为透视-正想的度
    public string cameraType1;
    public string cameraType2;
    /// <summary>
    /// Only the first camera's initial position and look-at point are applied by the methods here;
    /// the second camera's values are just persisted.
    /// </summary>
    public Vector3 initCameraPosition1, initCameraPosition2, initLookAtPosition1, initLookAtPosition2, initLookAtPosition1Value;
    /// <summary>
    /// lookAtPositionNow1 is overwritten by initCamrea and FocusCamera with the point the first
    /// camera was last aimed at.
    /// </summary>
    public Vector3 lookAtPositionNow1, minCameraPosition1, maxCameraPosition1;
    /// <summary>
    /// Straight-line distance from the first camera to its current look-at point, recomputed by
    /// initCamrea and FocusCamera.
    /// </summary>
    public float cameraDistance31;
    public float cameraDistance32;
    public float initfieldOfView1;
    public float initfieldOfView2;
    public float minfieldOfView1;
    public float maxfieldOfView1;
    public float minfieldOfView2;
    public float maxfieldOfView2;
    public float size1;
    public float size2;
    public float near1;
    public float far1;
    public float near2;
    public float far2;
    public Color backGroundColor1;
    public Color backGroundColor2;
    public bool isCanTranslate1;
    public bool isCanTranslate2;
    public bool isCanFocus1;
    public bool isCanFocus2;
    public bool isCanRound1;
    public bool isCanRound2;
    public bool isCanFY1;
    public bool isCanFY2;
    public float fMaxFY1;
    public float fMinFY1;
    public float fMaxFY2;
    public float fMinFY2;
    /// <summary>
    /// Persisted as a four-byte float by Save and Load, directly after index.
    /// </summary>
    public float cameraCount;
    public float focusfieldOfView1;
    public Vector3 focusCameraPosition1, focusLookAtPosition1;
    public string desktopName;
    public Vector3 desktopPosition, desktopScale, desktopMin, desktopMax;//桌面位置、缩放与可放置范围
    public const string JOIN_LINK = "join";//可拼接的连接类型
    public bool isTCBoxA;//只用于交叉眼
    public Vector2 initSmallBlackBoardPosition;
    public Camera scenCamera;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void initCamrea(Camera camera,int n = 1)
    {
        // With the default n of 1 the first camera's settings are applied; any other n leaves both
        // the camera and this object unchanged.
        if (n == 1)
        {
            camera.transform.position = initCameraPosition1;
            camera.backgroundColor = backGroundColor1;
            camera.fieldOfView = initfieldOfView1;
            camera.nearClipPlane = near1;
            camera.farClipPlane = far1;
            // LookAt must follow the position assignment, because it turns the transform from its
            // current position toward the target.
            camera.transform.LookAt(initLookAtPosition1);
            lookAtPositionNow1 = initLookAtPosition1;
            // Example: a camera at (0, 0, -10) looking at the origin gives a distance of 10.
            cameraDistance31 = Vector3.Distance(initCameraPosition1, initLookAtPosition1);
        }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void FocusCamera(Camera camera,int n)
    {
        // Works like initCamrea but uses the focus position, look-at point and field of view; the
        // background colour is not touched, and only n == 1 has any effect.
        if (n == 1)
        {
            camera.transform.position = focusCameraPosition1;
            camera.fieldOfView = focusfieldOfView1;
            camera.nearClipPlane = near1;
            camera.farClipPlane = far1;
            camera.transform.LookAt(focusLookAtPosition1);
            lookAtPositionNow1 = focusLookAtPosition1;
            cameraDistance31 = Vector3.Distance(focusCameraPosition1, focusLookAtPosition1);
        }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void Save(System.IO.BinaryWriter bw)
    {
        // Strings are written length-prefixed, so name, instruction, sType and desktopName must
        // not be null, since BinaryWriter.Write(string) throws on null.
        bw.Write(name);
        bw.Write(instruction);
        bw.Write(sType);
        bw.Write(index);
        // After index come 27 four-byte floats (cameraCount, four vectors, two fields of view,
        // four clip distances, two RGBA colours), 108 bytes in all, then eight one-byte flags.
        bw.Write(cameraCount);
        bw.Write(initCameraPosition1.x);
        bw.Write(initCameraPosition1.y);
        bw.Write(initCameraPosition1.z);
        bw.Write(initCameraPosition2.x);
        bw.Write(initCameraPosition2.y);
        bw.Write(initCameraPosition2.z);
        bw.Write(initLookAtPosition1.x);
        bw.Write(initLookAtPosition1.y);
        bw.Write(initLookAtPosition1.z);
        bw.Write(initLookAtPosition2.x);
        bw.Write(initLookAtPosition2.y);
        bw.Write(initLookAtPosition2.z);
        bw.Write(initfieldOfView1);
        bw.Write(initfieldOfView2);
        // The order is near1, near2, far1, far2, and Load must mirror it.
        bw.Write(near1);
        bw.Write(near2);
        bw.Write(far1);
        bw.Write(far2);
        bw.Write(backGroundColor1.r);
        bw.Write(backGroundColor1.g);
        bw.Write(backGroundColor1.b);
        bw.Write(backGroundColor1.a);
        bw.Write(backGroundColor2.r);
        bw.Write(backGroundColor2.g);
        bw.Write(backGroundColor2.b);
        bw.Write(backGroundColor2.a);
        bw.Write(isCanTranslate1);
        bw.Write(isCanTranslate2);
        bw.Write(isCanFocus1);
        bw.Write(isCanFocus2);
        bw.Write(isCanRound1);
        bw.Write(isCanRound2);
        bw.Write(isCanFY1);
        bw.Write(isCanFY2);
        // The desktop name and its position, scale, min and max vectors close the record.
        bw.Write(desktopName);
        bw.Write(desktopPosition.x);
        bw.Write(desktopPosition.y);
        bw.Write(desktopPosition.z);
        bw.Write(desktopScale.x);
        bw.Write(desktopScale.y);
        bw.Write(desktopScale.z);
        bw.Write(desktopMin.x);
        bw.Write(desktopMin.y);
        bw.Write(desktopMin.z);
        bw.Write(desktopMax.x);
        bw.Write(desktopMax.y);
        bw.Write(desktopMax.z);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void Load(System.IO.BinaryReader br)
    {
        // Reads fields in exactly the order Save writes them, and a record that ends early throws
        // EndOfStreamException. Fields Save does not write, such as the camera types,
        // field-of-view limits, sizes and focus settings, keep their earlier values.
        name = br.ReadString();
        instruction = br.ReadString();
        sType = br.ReadString();
        index = br.ReadInt32();
        cameraCount = br.ReadSingle();
        // Components are assigned straight into the struct fields, which works because these are
        // fields rather than properties.
        initCameraPosition1.x = br.ReadSingle();
        initCameraPosition1.y = br.ReadSingle();
        initCameraPosition1.z = br.ReadSingle();
        initCameraPosition2.x = br.ReadSingle();
        initCameraPosition2.y = br.ReadSingle();
        initCameraPosition2.z = br.ReadSingle();
        initLookAtPosition1.x = br.ReadSingle();
        initLookAtPosition1.y = br.ReadSingle();
        initLookAtPosition1.z = br.ReadSingle();
        initLookAtPosition2.x = br.ReadSingle();
        initLookAtPosition2.y = br.ReadSingle();
        initLookAtPosition2.z = br.ReadSingle();
        initfieldOfView1 = br.ReadSingle();
        initfieldOfView2 = br.ReadSingle();
        near1 = br.ReadSingle();
        near2 = br.ReadSingle();
        far1 = br.ReadSingle();
        far2 = br.ReadSingle();
        backGroundColor1.r = br.ReadSingle();
        backGroundColor1.g = br.ReadSingle();
        backGroundColor1.b = br.ReadSingle();
        backGroundColor1.a = br.ReadSingle();
        backGroundColor2.r = br.ReadSingle();
        backGroundColor2.g = br.ReadSingle();
        backGroundColor2.b = br.ReadSingle();
        backGroundColor2.a = br.ReadSingle();
        // Each flag takes one byte, matching the eight Write(bool) calls in Save.
        isCanTranslate1 = br.ReadBoolean();
        isCanTranslate2 = br.ReadBoolean();
        isCanFocus1 = br.ReadBoolean();
        isCanFocus2 = br.ReadBoolean();
        isCanRound1 = br.ReadBoolean();
        isCanRound2 = br.ReadBoolean();
        isCanFY1 = br.ReadBoolean();
        isCanFY2 = br.ReadBoolean();
        desktopName = br.ReadString();
        desktopPosition.x = br.ReadSingle();
        desktopPosition.y = br.ReadSingle();
        desktopPosition.z = br.ReadSingle();
        desktopScale.x = br.ReadSingle();
        desktopScale.y = br.ReadSingle();
        desktopScale.z = br.ReadSingle();
        desktopMin.x = br.ReadSingle();
        desktopMin.y = br.ReadSingle();
        desktopMin.z = br.ReadSingle();
        desktopMax.x = br.ReadSingle();
        desktopMax.y = br.ReadSingle();
        desktopMax.z = br.ReadSingle();
    }
}
