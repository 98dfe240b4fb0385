/*
 * Sweeps three clock hands from zero toward a set hour angle, then fades out the parent's images.
 * Update drives Turn while _Show is true. When the hour hand reaches its limit, Turn clamps the
 * hands and clears _Show. Update then calls GetChild each frame to lower image alpha until objects
 * deactivate. OnEnable resets the hands and state so the sequence replays.
 */
using UnityEngine;
using UnityEngine.UI;

public class _Time : MonoBehaviour
{
	public GameObject GmeH;

	public GameObject GmeM;

	public GameObject GmeS;

	private float _H;

	private float _M;

	private float _S;

	public float _Speed;

	public float _ShiJian;

	public bool _Show;

	private void Awake()
	{
	}

	private void Start()
	{
		this.GmeH.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
		this.GmeM.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
		this.GmeS.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
		this._H = 0f;
		this._M = 0f;
		this._S = 0f;
		this._Show = true;
	}

	private void OnEnable()
	{
		this.GmeH.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
		this.GmeM.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
		this.GmeS.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
		this._H = 0f;
		this._M = 0f;
		this._S = 0f;
		this._Show = true;
	}

	private void OnDisable()
	{
		Lab3D.isMouseCtrlButton = false;
	}

	private void Update()
	{
		if (this._Show)
		{
			this.Turn(this._ShiJian, this.GmeH, this.GmeM, this.GmeS);
		}
		else
		{
			this._H = 0f;
			this._M = 0f;
			this._S = 0f;
			this.GetChild(base.transform.parent.gameObject, true);
		}
	}

	private void Turn(float _time, GameObject GMEH, GameObject GMEM, GameObject GMES)
	{
		// Each unit of _ShiJian is 30 degrees of hour hand; _ShiJian 2 gives a limit of 60, so the
		// hands stop at -60, -720 and -43200 degrees.
		float hourLimit = _time * 30f;
		float minuteLimit = 12f * hourLimit;
		bool isWithinLimit = Mathf.Abs(this._H) < hourLimit;
		if (isWithinLimit)
		{
			// Negative Z turns clockwise; at _Speed 1 the hour hand moves 50 degrees per second,
			// with the minute and second hands geared 12 and 60 times faster.
			this._H -= Time.deltaTime * 50f * this._Speed;
			GMEH.transform.localEulerAngles = new Vector3(0f, 0f, this._H);
			this._M = 12f * this._H;
			GMEM.transform.localEulerAngles = new Vector3(0f, 0f, this._M);
			this._S = 60f * this._M;
			GMES.transform.localEulerAngles = new Vector3(0f, 0f, this._S);
		}
		else
		{
			this._H = -hourLimit;
			GMEH.transform.localEulerAngles = new Vector3(0f, 0f, this._H);
			this._M = 12f * this._H;
			GMEM.transform.localEulerAngles = new Vector3(0f, 0f, this._M);
			this._S = 60f * this._M;
			GMES.transform.localEulerAngles = new Vector3(0f, 0f, this._S);
			this._Show = false;
		}
	}

	private void GetChild(GameObject fatherGmeObj, bool _T)
	{
		if (!_T)
		{
			return;
		}
		foreach (Transform child in fatherGmeObj.transform)
		{
			if (child == null)
			{
				return;
			}
			if (child.gameObject.GetComponent<Image>() == null)
			{
				continue;
			}
			float alpha = child.gameObject.GetComponent<Image>().color.a;
			// Alpha falls by 2 per second, so a fully opaque image fades in about half a second;
			// the parent takes the same alpha, and recursion fades nested children.
			alpha -= Time.deltaTime * 2f;
			child.gameObject.GetComponent<Image>().color = new Color(child.gameObject.GetComponent<Image>().color.r, child.gameObject.GetComponent<Image>().color.g, child.gameObject.GetComponent<Image>().color.b, alpha);
			fatherGmeObj.GetComponent<Image>().color = new Color(fatherGmeObj.GetComponent<Image>().color.r, fatherGmeObj.GetComponent<Image>().color.g, fatherGmeObj.GetComponent<Image>().color.b, alpha);
			this.GetChild(child.gameObject, _T);
			if (alpha <= 0f)
			{
				fatherGmeObj.SetActive(false);
			}
		}
	}

	public void OnDown()
	{
		Lab3D.isMouseCtrlButton = true;
	}
}
