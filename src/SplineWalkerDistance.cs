using UnityEngine;

// 沿导线走动的电子：Forward 为走向（true 正向，false 反向）
public class SplineWalkerDistance : MonoBehaviour
{
	public bool Forward = true;
}
