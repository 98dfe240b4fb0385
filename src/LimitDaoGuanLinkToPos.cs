/*
 * Keeps this object from passing above or below height limits taken from one container, checking
 * once per frame after the other updates have run. Start finds the container by matching its
 * GameObject against gmeLimit. LateUpdate then works out this object's height in that container's
 * own space. When that height is past daoGuanAxisMax.y or below daoGuanAxisMin.y, it moves the
 * object's world y onto the limit and leaves x and z as they were.
 */
using UnityEngine;
 
public class LimitDaoGuanLinkToPos : MonoBehaviour
{
	public GameObject gmeLimit;	//为防止水位低于cut平面产生异常！但该需求是标记式(放在金属表面，且适用于不同材质)，暂不可实现！

    private LabObjectChem labZhenFaMin;
    private float fWaterDis = 0;

    void Start()
    {
        // The first lab object whose GameObject is gmeLimit wins. If none matches, or the match is
        // not a LabObjectChem (the "as" cast gives null), labZhenFaMin stays null and LateUpdate
        // returns at once every frame.
        foreach (LabObject objTemp in Lab3D.labObjs)
        {
            if (objTemp.gmeObj == gmeLimit)
            {
                labZhenFaMin = objTemp as LabObjectChem;
                break;
            }
        }
    }

    void LateUpdate()
    {
        if (labZhenFaMin == null)
            return;

        // Working in the container's local space puts y = 0 at its origin, so the sign of y
        // decides which limit is tested.
        Vector3 localPosition = labZhenFaMin.gmeObj.transform.InverseTransformPoint(gameObject.transform.position);

        // Each frame tests only the limit on the side of the origin the object is on: upper when y
        // is zero or more, lower when y is negative.
        if (localPosition.y >= 0)
        {
            //上界限(暂时还未兼容旋转)
            if (localPosition.y >= labZhenFaMin.labRongQi.daoGuanAxisMax.y)
            {
                // The new world y is the container's world y plus the local maximum; for example,
                // a container at y 1.0 with daoGuanAxisMax.y 0.3 pins the object at 1.3.
                gameObject.transform.position = new Vector3(gameObject.transform.position.x,
                    labZhenFaMin.gmeObj.transform.position.y + labZhenFaMin.labRongQi.daoGuanAxisMax.y,
                    gameObject.transform.position.z);
            }
            //半径
            else if (localPosition.x * localPosition.x + localPosition.z * localPosition.z
                > labZhenFaMin.labRongQi.daoGuanAxisR * labZhenFaMin.labRongQi.daoGuanAxisR)
            {
                gameObject.transform.position = new Vector3(gameObject.transform.position.x,
                    gameObject.transform.position.y,
                    gameObject.transform.position.z);
            }

        }
        else
        {
            //下界限
            if (labZhenFaMin.gmeObj.transform.InverseTransformPoint(gameObject.transform.position).y
                < labZhenFaMin.labRongQi.daoGuanAxisMin.y)
            {
                // The same rule with the minimum; for example, a container at y 1.0 with
                // daoGuanAxisMin.y -0.2 pins the object at 0.8.
                gameObject.transform.position = new Vector3(gameObject.transform.position.x,
                    labZhenFaMin.gmeObj.transform.position.y + labZhenFaMin.labRongQi.daoGuanAxisMin.y,
                    gameObject.transform.position.z);
            }
            //半径
            else if (localPosition.x * localPosition.x + localPosition.z * localPosition.z
                > labZhenFaMin.labRongQi.daoGuanAxisR * labZhenFaMin.labRongQi.daoGuanAxisR)
            {
                gameObject.transform.position = new Vector3(gameObject.transform.position.x,
                    gameObject.transform.position.y,
                    gameObject.transform.position.z);
            }
        }
    }

    /// <summary>
    /// 传入<世界坐标系>下的锥瓶容器<Lab3DChem>+点位坐标<世界>，判断该点是否位于该容器的液面射线范围内
    /// 同时<out>高度差f-(y) = y_dot - y_platform
    /// 适用加料漏斗/非导电探针/温度计/广口塞子/探针/酸碱指示条(x) 不适用于 机械搅拌杆 <= 提取一个base，手动扩展取并集！
    /// </summary>
    private bool WorldPositionInWitchRongQi(LabObjectChem labObjChem, Vector3 dotPosition, out float fWaterDistance)
    {
        if (labObjChem == null)
        {
            fWaterDistance = 0;
            return false;
        }

        Vector3 localPosition = labObjChem.gmeObj.transform.InverseTransformPoint(dotPosition);

        if (localPosition.y <= labObjChem.labRongQi.daoGuanAxisMax.y)
        {
            //竖直方向
            if (localPosition.y >= 0)
            {
                fWaterDistance = dotPosition.y - labObjChem.gmeObj.transform.TransformPoint(labObjChem.labRongQi.cutPlanePosition).y;

                return true;
            }
            else
            {
                if (localPosition.y >= labObjChem.labRongQi.daoGuanAxisMin.y)
                {
                    if (localPosition.x * localPosition.x + localPosition.z * localPosition.z
                        <= labObjChem.labRongQi.daoGuanAxisR * labObjChem.labRongQi.daoGuanAxisR)
                    {
                        fWaterDistance = dotPosition.y - labObjChem.gmeObj.transform.TransformPoint(labObjChem.labRongQi.cutPlanePosition).y;
                        return true;
                    }
                }
            }
        }
        fWaterDistance = 0;
        return false;
    }
}
