/*
 * Builds a Bezier path from the waypoints' local positions and hands it to a PathCreator added at
 * wake-up. Awake collects the points and draws them on an attached LineRenderer, if there is one.
 * Start then builds the curve, so the points must be in place first.
 */
using System.Collections.Generic;
using PathCreation;
using UnityEngine;

public class BezierPathGenerator : MonoBehaviour
{
    public bool isClosedLoop;
    public Transform[] waypoints;
    public List<Vector3> setPoints;
    private PathCreator setPath;
    private BezierPath bezier;

    public float controlSpacing = 0.01f;

    public LineRenderer lineRend;

    void Awake()
    {
        setPath = gameObject.AddComponent<PathCreator>();

        lineRend = GetComponent<LineRenderer>();

        // Appends to whatever setPoints already holds, keeping waypoint order.
        foreach (Transform trans in waypoints)
        {
                setPoints.Add(trans.localPosition);
        }

        if (lineRend != null)
        {
            LineRendInit();
        }
    }

    private void LineRendInit()
    {
        lineRend.positionCount = waypoints.Length;

        for (int i = 0; i < setPoints.Count; i++)
        {
            Vector3 point = setPoints[i];
            lineRend.SetPosition(i, point);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        if (setPoints.Count != 0)
        {


            // Runs only with at least one point.
            bezier = new BezierPath(setPoints, isClosedLoop, PathSpace.xyz);
            setPath.bezierPath = bezier;



        }

        if (bezier != null)
        {
            // Set after assignment, on the same BezierPath object.
            bezier.GlobalNormalsAngle = 90f;
            bezier.AutoControlLength = controlSpacing;
        }
    }
}
