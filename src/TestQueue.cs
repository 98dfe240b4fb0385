using UnityEngine;

public class TestQueue : MonoBehaviour
{
    public int queue;

    Material material;

    // Start is called before the first frame update
    void Start()
    {
        material = GetComponent<MeshRenderer>().material;
        // Applies the queue value to this renderer's own material instance once, at Start.
        material.renderQueue = queue; 
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
