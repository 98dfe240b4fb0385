/*
 * Marks where particles from psGuTiFM hit this object by placing a tiny sphere at each hit point
 * and keeping every sphere in gZaZhis. Each sphere is tinted like the parent lab object's
 * "ObjectLOD" child when the parent resolves to a LabObjectChem. Start must run first to allocate
 * both buffers.
 */
using UnityEngine;
using UnityEngine.Events;

public class ParticleTestSolid : MonoBehaviour 

{
    public ParticleSystem psGuTiFM;
    public ParticleCollisionEvent[] collisionEvents;
    public System.Collections.Generic.List<GameObject> gZaZhis;

    void Start()
    {
        // GetCollisionEvents fills at most this array's length, so each callback marks no more
        // than ten hits.
        collisionEvents = new ParticleCollisionEvent[10];
        gZaZhis = new System.Collections.Generic.List<GameObject>();

    }

    void OnParticleCollision(GameObject other)
    {
        int numCollisionEvents;
        numCollisionEvents = psGuTiFM.GetCollisionEvents(gameObject, collisionEvents); 


        for (int i = 0; i < numCollisionEvents; i++)
        {

            GameObject c = GameObject.CreatePrimitive(PrimitiveType.Sphere);
            c.transform.position = collisionEvents[i].intersection;
            c.transform.localScale = new Vector3(0.001f,0.001f,0.001f);
            // Without a LabObjectChem parent, the sphere keeps the primitive's default material
            // colour.
            LabObjectChem m = Lab3D.FindLabObjectByGameObject(transform.parent.gameObject) as LabObjectChem;
            if (m != null)
                 c.GetComponent<MeshRenderer>().material.color = Lab3D.GetChildGameObjectByName(m.gmeObj,"ObjectLOD").GetComponent<MeshRenderer>().material.color;

            gZaZhis.Add(c);
        }

    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
