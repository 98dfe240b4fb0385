/*
 * Each frame, pushes two assigned objects sideways out of a small box around this object's
 * position.
 */
using UnityEngine;

public partial class XiKouPingPos : MonoBehaviour
{
    public GameObject JiQiPing1, JiQiPing2;
    Vector3 _my;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        FixPosition(JiQiPing1);
        FixPosition(JiQiPing2);
    }
    void FixPosition(GameObject gameObj)
    {
        Vector3 pos;
        _my = transform.position;
        pos = gameObj.transform.position;
        // Only objects strictly inside both the x and the y limit get moved.
        if (Mathf.Abs(_my.x - pos.x) < 0.0605f)
            if (Mathf.Abs(_my.y - pos.y) < 0.1115f)
            {
                // Places the object exactly 0.0605 away on the side it is already on, keeping its
                // y and z: with this x at 1.0, an object at x 0.98 moves to 0.9395; equal x values
                // move nothing.
                if (_my.x > pos.x)
                    gameObj.transform.position = new Vector3(transform.position.x - 0.0605f,
                                                gameObj.transform.position.y,
                                                gameObj.transform.position.z);
                else if (_my.x < pos.x)
                    gameObj.transform.position = new Vector3(transform.position.x + 0.0605f,
                                                gameObj.transform.position.y,
                                                gameObj.transform.position.z);
            }
    }
}
