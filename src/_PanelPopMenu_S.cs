/*
 * Rebuilds a pop-up menu under this object from labObj's menu entries: it makes one Resources
 * prefab for each visible entry, then sizes its RectTransform by how many were made.
 */
using UnityEngine;

public class _PanelPopMenu_S : MonoBehaviour
{
	public LabObject labObj;
	
	RectTransform RT;
	
	public void ReSetRect ()
	{
		for (int i=0; i<gameObject.transform.childCount; i++) {
			Destroy (gameObject.transform.GetChild (i).gameObject); //第i个子物体	
		}
		//
		int n = 0;//新PopMenu总数
		
		if (labObj != null) {
			for (int i=0; i<labObj.labMenu.iCount; i++) {
				int state = labObj.labMenu.iMenuState [i];
				bool show = false;
				// With iShowType 1 only states 1 and 3 show, and with 2 only states 1 and 2; any
				// other type shows nothing.
				if (labObj.labMenu.iShowType == 1)
					show = (state == 1 || state == 3);
				else if (labObj.labMenu.iShowType == 2)
					show = (state == 1 || state == 2);
				if (!show)
					continue;
				
				GameObject go = (GameObject)Instantiate (Resources.Load (labObj.labMenu.strMenu [i]), Vector3.zero, Quaternion.identity); //产生图片
				go.transform.SetParent (this.transform);
				go.transform.localScale = new Vector3 (1, 1, 1);
				go.transform.localPosition = new Vector3 (go.transform.localPosition.x, go.transform.localPosition.y, 0);
				n++;
			}
		}
		//
		RT = gameObject.GetComponent<RectTransform>();
		// For example, three items give 150 by 50 and six give 200 by 100; above twelve the size
		// is left unchanged.
		if (n == 0)
			RT.sizeDelta = new Vector2(0, 0);
		else if (n <= 4)
			RT.sizeDelta = new Vector2(50 * n, 50);
		else if (n <= 8)
			RT.sizeDelta = new Vector2(200, 100);
		else if (n <= 12)
			RT.sizeDelta = new Vector2(200, 150);
	}
}
