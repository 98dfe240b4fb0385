/*
 * Draws a straight line from stand to dot, keeps this object within 0.03 of dot, and on layer 8
 * eases it back to a rest spot once released. Start chooses that rest local position from the
 * parent's name and leaves it at zero when no name matches. Update redraws the line and, while
 * Lab3D.mouseState is None, tweens the object with DOTween. LateUpdate applies the distance clamp
 * after Update.
 */
using System.Linq;
using UnityEngine;

public partial class Rope : MonoBehaviour
{
    public Transform dot;
    public Transform stand;
    LineRenderer line;

    float distance;
    float angle;
    Vector3 v3GaiZiInitLocalPosition;

   
    // Start is called before the first frame update
    void Start()
    {
        line = GetComponent<LineRenderer>();

        if (transform.parent.name.Contains("ул╨©2"))
            v3GaiZiInitLocalPosition = new Vector3(0, 0.1509f, 0);
        else if (transform.parent.name.StartsWith("ммБж(2)"))
            v3GaiZiInitLocalPosition = new Vector3(0, 0.205224f, 0);
        else if (transform.parent.name.StartsWith("гЁ(2)"))
            v3GaiZiInitLocalPosition = new Vector3(0, 0.2579896f, 0);
        else if (transform.parent.name.StartsWith("ммБж1"))
            v3GaiZiInitLocalPosition = new Vector3(0, 0.3250386f, 0);
    }

    // Update is called once per frame
    void Update()
    {

        line.positionCount = 2;

        line.SetPosition(0, stand.position);
        line.SetPosition(1, dot.position);


        if (base.gameObject.layer == 8)
        {
            if (Lab3D.mouseState == MouseState.None)
            {
                // Acts only when the object is more than 0.015 from rest, and a new 0.2 s tween is
                // started every frame this holds; a local x beyond ±0.013 picks a side target
                // instead of the rest point.
                if (Vector3.Distance(transform.localPosition, v3GaiZiInitLocalPosition) > 0.015f)
                {
                    if (base.gameObject.transform.localPosition.x <= -0.013)
                    {
                        DG.Tweening.ShortcutExtensions.DOLocalMove(transform, new Vector3(-0.0134f, +0.11f, 0), 0.2f, false);
                    }
                    else if (base.gameObject.transform.localPosition.x >= 0.013)
                    {
                        DG.Tweening.ShortcutExtensions.DOLocalMove(transform, new Vector3(+0.0134f, +0.11f, 0), 0.2f, false);
                    }
                    else
                    {
                        DG.Tweening.ShortcutExtensions.DOLocalMove(transform, v3GaiZiInitLocalPosition, 0.2f, false);
                    }
                }
            }
        }

    }


    private void LateUpdate()
    {
        Angle();
        if (distance > 0.03f)
        {
            // Atan gives an angle in (-π/2, π/2) that loses which side the object is on, so the x
            // test picks the sign; e.g. dot at (0,0) and object at (-1,0) give angle 0 and result
            // (-0.03,0).
            if (transform.position.x < dot.position.x)
            {
                transform.position = new Vector3(dot.position.x - 0.03f * Mathf.Cos(angle), dot.position.y - 0.03f * Mathf.Sin(angle), 0);
            }
            else
            {
                transform.position = new Vector3(dot.position.x + 0.03f * Mathf.Cos(angle), dot.position.y + 0.03f * Mathf.Sin(angle), 0);
            }
        }
    }

    private void Angle()
    {
        distance = Vector3.Distance(transform.position, dot.transform.position);
        angle = Mathf.Atan((transform.position.y - dot.position.y) / (transform.position.x - dot.position.x));



    }

}
