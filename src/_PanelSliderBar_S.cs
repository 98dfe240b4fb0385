/*
 * Ties a UI slider to one of two float fields on a LabObject and keeps the slider's panel at a
 * fixed screen offset from a 3D object. strType picks the field: "this.pDelay" maps to fSwitch1
 * and "this.lightIntensity" maps to fSwitch2. Start copies that field into the slider and sets the
 * localized close and open labels. OnSliderValueChange writes the slider back into the same field,
 * and Update repositions the panel every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class _PanelSliderBar_S : MonoBehaviour
{
    public Vector2 relativePosition;
    public LabObject labObject;
    public GameObject gmeRelative;

    public GameObject gmeSlider;

    public string strType;

    public Text textClose;
    public Text textOpen;


    //유니티 시작함수
    private void Start()
    {
        if (labObject != null)
        {
            // Only these two strType strings map to a field; any other value leaves the slider at
            // its editor value.
            if (strType == "this.pDelay")
            {
                gmeSlider.GetComponent<Slider>().value = labObject.fSwitch1;
            }
            else if (strType == "this.lightIntensity")
            {
                gmeSlider.GetComponent<Slider>().value = labObject.fSwitch2;
            }
        }

        textClose.text = Lab3D.languagesDic["닫기"];
        textOpen.text = Lab3D.languagesDic["열기"];
    }




    //유니티 update()함수
    private void Update()
    {
        // relativePosition is a pixel offset added to the projected point. For example, an object
        // at screen (400,300) with an offset of (50,-20) puts the panel at (450,280).
        if (gmeRelative != null)
        {
            //관련 객체의 월드 좌표를 스크린 좌표로 변환
            Vector3 screenPosition = Camera.main.WorldToScreenPoint(gmeRelative.transform.position);

            //자신의 스크린 좌표를 계산하여, 오브젝트 위치를 기준으로 상대 좌표를 설정함
            this.transform.position
                = new Vector3(screenPosition.x + relativePosition.x, screenPosition.y + relativePosition.y, 0.0f);
        }

    }

    //슬라이드바 마우스 다운 이벤트 시
    public void OnSliderDown()
    {
        // On press, sets the shared Lab3D.isMouseCtrlButton flag.
        Lab3D.isMouseCtrlButton = true;
    }

    //슬라이드바 값이 변경될 때
    public void OnSliderValueChange()
    {
        // Without a labObject, the slider still moves but stores nothing.
        if (labObject != null)
        {
            if (strType == "this.pDelay")
                labObject.fSwitch1 = gmeSlider.GetComponent<Slider>().value;
            else if (strType == "this.lightIntensity")
                labObject.fSwitch2 = gmeSlider.GetComponent<Slider>().value;
        }
    }
}
