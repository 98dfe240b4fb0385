using UnityEngine;

//挂在不响应点击的区域上：射线打到它时场景不处理点击
public class HideRayCastingAreaS : MonoBehaviour
{
}
