/*
 * Draws a chain between dot, a point offset from this object, and stand, and keeps this object
 * within 0.05 of dot. On first use Update builds a 50-link chain of Segment objects. Each frame it
 * pulls the chain link by link toward the offset point, re-pins its head to dot, and passes the
 * link starts plus stand to the LineRenderer. LateUpdate then moves the object onto a 0.05 circle
 * around dot, so the next frame's target comes from that clamped position.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
public partial class InverseKinetic : MonoBehaviour
{
    public List<Segment> segments;
    public Segment segment;
    public Transform dot;
    public Transform stand;
    LineRenderer line;
    float distance;
    float angle;
    public Vector3 offSet;
    Vector3 mousPosition;
    void Start()
    {
        line = GetComponent<LineRenderer>();
    }
    void Update()
    {
        int i;
        Segment segment_new;
        Segment segment1;
        int j;
        mousPosition = transform.position + offSet;
        if (segments == null)
        {
            segments = new List<Segment>();
            for (i = 0; i < 50; i++)
            {
                if (i == 0)
                {
                    segment_new = new Segment(transform.position.x, transform.position.y, 0.001f, 30);
                    segments.Add(segment_new);
                }
                else
                {
                    segment1 = new Segment(segments[i - 1], 0.001f, 30);
                    segments.Add(segment1);
                }
            }
        }

        // Backward pass from the tail: the last link's end is placed on the target, and each
        // earlier link's end on the next link's start.
        for (j = segments.Count - 1; j >= 0; j--)
        {
            if (j != segments.Count - 1)
            {
                segments[j].Follow(segments[j + 1].a);
            }
            else
            {
                segments[j].Follow(mousPosition);
            }
            segments[j].update();
        }

        // Forward pass: pin the head to dot and chain each start to the previous end, so the chain
        // stays attached while keeping the shape from the backward pass.
        segments[0].SetA(dot.position);
        segments[0].update();
        for (int s = 1; s < segments.Count; s++)
        {
            segments[s].SetA(segments[s - 1].b);
            segments[s].update();
        }

        if (segments == null)
        {
            return;
        }
        // One point per link start plus stand as the final point, giving 51 points for 50 links.
        line.positionCount = segments.Count + 1;
        for (int z = 0; z < line.positionCount; z++)
        {
            if (z == line.positionCount - 1)
            {
                line.SetPosition(z, stand.position);
            }
            else
            {
                line.SetPosition(z, segments[z].a);
            }
        }
    }
    private void LateUpdate()
    {

        Angle();

        if (distance > 0.05f)
        {
            if (transform.position.x < dot.position.x)
            {
                transform.position = new Vector3(dot.position.x - 0.05f * Mathf.Cos(angle), dot.position.y - 0.05f * Mathf.Sin(angle), 0);
            }
            else
            {
                transform.position = new Vector3(dot.position.x + 0.05f * Mathf.Cos(angle), dot.position.y + 0.05f * Mathf.Sin(angle), 0);
            }
        }



    }

    private void Angle()
    {
        distance = Vector3.Distance(transform.position, dot.transform.position);
        angle = Mathf.Atan((transform.position.y - dot.position.y) / (transform.position.x - dot.position.x));



    }

}
