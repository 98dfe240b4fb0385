/*
 * Fades the first child mesh's material from its starting colour to a fixed yellow over eight
 * seconds, unless canChangeColor is false.
 */
using UnityEngine;

public class chm_gao_012_Na2O2 : MonoBehaviour {

    public GameObject Na2O2;
    public bool canChangeColor = true;
    float timer = 0f;

    Material material;
    Color color;

    void Start () {
        material = GetComponentInChildren<MeshRenderer>().material;
        color = material.color;
    }
	
    void Update () {
        if (!canChangeColor)
            return;
        timer += Time.deltaTime;
        // Color.Lerp clamps t to 0..1, so timer/8 reaches the yellow at 8 s (at 4 s the colour is
        // halfway) and then holds it.
        material.color = Color.Lerp(color,new Color(253 / 255f, 245 / 255f, 96 / 255f, 255 / 255f), timer/8);
    }
}
