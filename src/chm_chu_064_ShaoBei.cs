/*
 * Moves a child out of this object and lifts ShaBu away once more than 9 children are attached.
 * The named child is looked up, and after the timer passes 1 second it is rescaled, reparented
 * under ShaBu, and ShaBu's child 1 is shown while child 0 is hidden. ShaBu then rises every frame
 * until it is destroyed.
 */
using vJiGl01UUJfXfNWas3;
using UnityEngine;

public class chm_chu_064_ShaoBei : MonoBehaviour {

    public GameObject ShaBu;
    GameObject ziCai;
    bool isJiYa = false;
    float timeJiShi = 0;

    // Use this for initialization
    void Start () {
        
    }
	
	// Update is called once per frame
	void Update () {
        // The timer advances only on frames where the count exceeds 9, and nothing resets it.
        if (transform.childCount > 9)
        {
            if (isJiYa == false)
            {
                if (ziCai == null)
                {
                    ziCai = transform.Find(DyyVDbaRvM1YfIq9il.KX0HrYNeb(93194)).gameObject;
                }
                if (ziCai != null)
                {
                    timeJiShi += Time.deltaTime;
                    if (timeJiShi > 1)
                    {
                        ziCai.transform.localScale = new Vector3(0.2f, 0.3f, 0.3f);
                        ziCai.transform.SetParent(ShaBu.transform);
                        ShaBu.transform.GetChild(1).gameObject.SetActive(true);
                        ShaBu.transform.GetChild(0).gameObject.SetActive(false);
                        isJiYa = true;
                    }
                }
            }
        }
        if (isJiYa)
        {
            // After Destroy, Unity's overloaded == makes ShaBu compare equal to null, which stops
            // the movement.
            if (ShaBu != null)
            {
                // The rise is a fixed 0.0004 per frame rather than scaled by deltaTime, so its
                // speed follows the frame rate.
                ShaBu.transform.localPosition += new Vector3(0, 0.0004f, 0);
                if (ShaBu.transform.localPosition.y > 0.02f)
                {
                    Destroy(ShaBu);
                }
            }
        }
	}
}
