/*
 * On start, takes this object's own MeshRenderer material instance and sets one of its color
 * properties, named by a looked-up string, to white.
 */
using UnityEngine;
using vJiGl01UUJfXfNWas3;

public class ChangeBiaoQianTexture : MonoBehaviour {

    private Material material;
    private Texture texture;
    private string path;

	// Use this for initialization
	void Start ()
    {
        material = GetComponent<MeshRenderer>().material;
        material.SetColor(DyyVDbaRvM1YfIq9il.KX0HrYNeb(4962), Color.white);
    }
}
