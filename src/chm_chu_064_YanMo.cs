/*
 * Drives two groups of Animators as a smoke effect. Start freezes them all, and trigger contact
 * with an object named Mark sets isYanMo. While isYanMo is 1, Update plays the group that
 * yanMoForObj selects at half speed once the pointer's Y has moved more than 0.1 from the stored
 * value; otherwise both groups are frozen. yanMoForObj is worked out each frame from null entries
 * in the arrays, and it decides the extra freezing and when the stored Y is refreshed.
 */
using UnityEngine;
using UnityEngine.UI;

public class chm_chu_064_YanMo : MonoBehaviour
{
	public Animator[] ani;//需要烟莫的对象

	public GameObject gmeZiCaiShape;
	public GameObject gmeYanBo;
	private LabObjectChem labYanBo;//烟莫的容器
	public Animator[] ani_2;//需要烟莫的对象

	public GameObject gmeZiCaiShape_2;
	public GameObject gmeYanBo_2;
	private LabObjectChem labYanBo_2;//烟莫的容器



	/// <summary>
	/// Becomes 1 when a Mark whose parent is gmeYanBo enters, 2 for a Mark with any other parent,
	/// and 0 on exit; only 1 lets Update play animations.
	/// </summary>
	private float isYanMo = 0;//是否烟莫
	private float timeJiShi = 0;
	private float timeJiShi_2 = 0;
	private float oldMouseX = 0;//鼠标按下的X
	private float oldMouseY = 0;//鼠标按下的Y

	/// <summary>
	/// Chosen in Update from which array holds a null entry; nothing here resets it to 0, so once
	/// set it stays.
	/// </summary>
	int yanMoForObj = 0;//0无 1Barrel 2Bowl

    void Start()
    {
		labYanBo = (Lab3D.FindLabObjectByGameObject(gmeYanBo)) as LabObjectChem;
		labYanBo_2 = (Lab3D.FindLabObjectByGameObject(gmeYanBo_2)) as LabObjectChem;
		oldMouseX = Input.mousePosition.x;//鼠标按下记录鼠标的位置
		oldMouseY = Input.mousePosition.y;//鼠标按下记录鼠标的位置

        for (int i = 0; i < ani.Length; i++)
        {
            if (ani[i] != null)
            {
				ani[i].speed = 0;
			}
			// The bounds check matters because this loop runs over ani's length; ani_2 entries
			// past that length are not frozen here.
			if (i < ani_2.Length && ani_2[i] != null)
			{
				ani_2[i].speed = 0;
			}
		}
	}

	void Update()
    {

		//当烟磨与发生物接触时发生
		if (isYanMo == 1)
		{
			// For example, a stored 3.0 against a current 3.05 gives 0.05, which is under 0.1, so
			// nothing plays.
			if (Mathf.Abs(oldMouseY - Lab3D.mouseY) > 0.1f)
			{
				if (yanMoForObj == 1)
				{
					for (int i = 0; i < ani.Length; i++)
					{
						if (ani[i] != null)
						{
							ani[i].speed = 0.5f;
						}
					}
				}
				else if (yanMoForObj == 2)
				{
					for (int i = 0; i < ani_2.Length; i++)
					{
						if (ani_2[i] != null)
						{
							ani_2[i].speed = 0.5f;
						}
					}
				}
			}

			oldMouseX = Input.mousePosition.x;
		}
		else
		{
			for (int i = 0; i < ani.Length; i++)
			{
				if (ani[i] != null)
				{
					ani[i].speed = 0;
				}
			}
			for (int i = 0; i < ani_2.Length; i++)
			{
				if (ani_2[i] != null)
				{
					ani_2[i].speed = 0;
				}
			}
		}

		for (int i = 0; i < ani.Length; i++)
		{
			if (ani[i] == null)
			{
				yanMoForObj = 1;
				break;
			}
		}
		// This loop has no break, so any null in ani_2 overrides an earlier choice of group 1.
		for (int i = 0;i < ani_2.Length; i++)
		{
			if(ani_2[i] == null)
            {
				yanMoForObj = 2;
            }
        }
		// Leaves early on the Interactable layer; the first loop stops freezing once the mouse is
		// not down.
		if (yanMoForObj == 0)
		{
			for (int i = 0; i < ani.Length; i++)
			{
				if (gameObject.layer == LayerMask.NameToLayer("Interactable"))
				{
					return;
				}
				if (Lab3D.mouseState != MouseState.MouseDown)
				{
					break;
				}

				if (ani[i] != null)
				{
					ani[i].speed = 0;
				}
			}

			if (gameObject.layer == LayerMask.NameToLayer("Interactable"))
			{
				return;
			}
			for (int i = 0; i < ani_2.Length; i++)
			{
				if (ani_2[i] != null)
				{
					ani_2[i].speed = 0;
				}
			}

			
		}
		else if (yanMoForObj == 2)
        {
			for (int i = 0; i < ani_2.Length; i++)
			{
				if (gameObject.layer == LayerMask.NameToLayer("Interactable"))
				{
					return;
				}
				if (Lab3D.mouseState != MouseState.MouseDown)
				{
					break;
				}

				if (ani_2[i] != null)
				{
					ani_2[i].speed = 0;
				}
			}

			if (gameObject.layer == LayerMask.NameToLayer("Interactable"))
			{
				return;
			}
			for (int i = 0; i < ani.Length; i++)
			{
				if (ani[i] != null)
				{
					ani[i].speed = 0;
				}
			}

		}
        else
        {
			// Runs only for group 1, so the baseline Y follows the pointer every frame.
			oldMouseY = Input.mousePosition.y;//鼠标按下记录鼠标的位置
		}

    }

	//设置发生反应的物体
	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.name == "Mark")
		{
			if (other.transform.parent.gameObject == gmeYanBo)
			{
				isYanMo = 1;
			}
			else
			{
				isYanMo = 2;
			}
			
		}
	}

	//设置发生反应的物体
	void OnTriggerExit(Collider other)
	{
		if (other.gameObject.name == "Mark")
		{
			isYanMo = 0;
		}
	}

}
