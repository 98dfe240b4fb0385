/*
 * PowerOff sets the static garvetec_gao_weiguan_070.isTongDian flag to false.
 */
using UnityEngine;

public class AnimationEvent_070 : MonoBehaviour
{
	public void PowerOff()
	{
		garvetec_gao_weiguan_070.isTongDian = false;
	}
}
