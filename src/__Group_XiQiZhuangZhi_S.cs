/*
 * Frees its children into the scene, refreshes player control through Lab3D, then destroys itself
 * on the first Update.
 */
using System;
using UnityEngine;

public class __Group_XiQiZhuangZhi_S : MonoBehaviour
{
	private void Start()
	{
		base.transform.DetachChildren();
		Lab3D.UpdatePlayerAndPlayerControl();
	}

	private void Update()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}

	public void UpdateLinkByPropertys()
	{
	}

	public void UpdateLinkToPropertys()
	{
	}
}
