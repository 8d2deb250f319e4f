/*
 * Turns a list of control points into points for drawing a path, either returning the points
 * themselves, sampling the straight legs between them, or sampling quadratic Bézier curves. Points
 * are read in groups of three starting at every multiple of three, and each group is sampled
 * SEGMENTS_PER_CURVE times. Both curve modes are built on the same component-wise lerp, and the
 * list handed in is held by reference, so later edits to it change the output.
 */
using System.Collections.Generic;
using UnityEngine;

public enum BezierInterpolationMode
{
    Vertex,
    Lerp,
    Bezier
}

public class BezierPath
{
    /// <summary>
    /// Number of samples per group of three; GetDrawingPoints reads it on every call, so a caller
    /// can set it just before asking for points.
    /// </summary>
    public int SEGMENTS_PER_CURVE;
    
    private List<Vector3> ControlPoints = null;
    
    // constructor
    public BezierPath()
    {
        ControlPoints = new List<Vector3>();
        SEGMENTS_PER_CURVE = 6;
    }
    
    // constructor
    public BezierPath(List<Vector3> _points)
    {
        // Pads the list by repeating its last point up to a count of 3n + 1, so the added points sit
        // on top of the end and add no new shape; an empty list stays empty.
        ControlPoints = _points;
        SEGMENTS_PER_CURVE = 6;
        // insert the needed control points
        if (ControlPoints.Count > 0 && (ControlPoints.Count + 2) % 3 != 0)
        {
            int delta = 3 - (ControlPoints.Count + 2) % 3;
            if (delta != 3)
            	for (int i = 0; i < delta; i++)
                    ControlPoints.Add(ControlPoints[ControlPoints.Count - 1]);
        }
    }

    //replace the control points the path is built from
    public void SetControlPoints(List<Vector3> _points)
    {
        ControlPoints = _points;
    }

    //go through all the control points and create curves out of those
    public List<Vector3> GetDrawingPoints(BezierInterpolationMode _drawingMode)
    {
        List<Vector3> mReturn = new List<Vector3>();
        
        if (_drawingMode == BezierInterpolationMode.Vertex)
        {
            mReturn = new List<Vector3>(ControlPoints);
        }
        else if (_drawingMode == BezierInterpolationMode.Lerp)
        {
            // With SEGMENTS_PER_CURVE 6 each group adds 12 points: 6 along the leg from i to i + 1,
            // then 6 along the leg from i + 1 to i + 2.
            for (int i = 0; i < ControlPoints.Count; i += 3)
            {
                // A group missing its third point is dropped; with 5 points, the group at index 3
                // has only indices 3 and 4.
                if (i + 2 > ControlPoints.Count -1)
                    break;
                for (int j = 0; j < SEGMENTS_PER_CURVE; j++)
                {
                    // j stops one short of SEGMENTS_PER_CURVE, so for 6 segments t runs 0, 1/6 up
                    // to 5/6 and the end of a group is not sampled here.
                    float t = j / (float) SEGMENTS_PER_CURVE;
                    mReturn.Add(LerpOperation(ControlPoints[i], ControlPoints[i + 1], t));
                }
                for (int j = 0; j < SEGMENTS_PER_CURVE; j++)
                {
                    float t = j / (float) SEGMENTS_PER_CURVE;
                    mReturn.Add(LerpOperation(ControlPoints[i + 1], ControlPoints[i + 2], t));
                }
            }
        }
        else if (_drawingMode == BezierInterpolationMode.Bezier)
        {
            for (int i = 0; i < ControlPoints.Count; i += 3)
            {
                if (i + 2 > ControlPoints.Count -1)
                    break;
                for (int j = 0; j < SEGMENTS_PER_CURVE; j++)
                {
                    float t = j / (float) SEGMENTS_PER_CURVE;
                    mReturn.Add(BezierOperation(ControlPoints[i],
                        ControlPoints[i + 1],
                        ControlPoints[i + 2],
                        t));
                }
            }
            // fill the final point -> the one we skipped before because of i +3 and also add the last one
            int index = 0;
            // Start of the last whole group of three, the last one sampled above; with 9 or 10 points
            // it is 6.
            if (ControlPoints.Count >= 3)
                index = ((ControlPoints.Count - 3) / 3) * 3;
            // Only the step the loops above stop short of, t = 6 / 6 = 1, so the path ends exactly on
            // that group's last point.
            for (int i = SEGMENTS_PER_CURVE; i < SEGMENTS_PER_CURVE + 1; i++)
            {
                float t = i / (float) SEGMENTS_PER_CURVE;
                mReturn.Add(BezierOperation(ControlPoints[index], ControlPoints[index + 1], ControlPoints[index + 2], t));
            }
        }
        return mReturn;
    }
    
    //calculate the bezier of three points
    private static Vector3 BezierOperation(Vector3 a, Vector3 b, Vector3 c, float t)
    {
        // De Casteljau step for a quadratic curve: with a = (0,0,0), b = (2,2,0), c = (4,0,0) and
        // t = 0.5, ab is (1,1,0), bc is (3,1,0) and the result is (2,1,0).
        Vector3 ab = LerpOperation(a, b, t);
        Vector3 bc = LerpOperation(b, c, t);
        return LerpOperation(ab, bc, t);
    }

    //calculate the lerp
    private static Vector3 LerpOperation(Vector3 a, Vector3 b, float delta)
    {
        // delta is not clamped, so a value outside 0 to 1 extends past a or b.
        return new Vector3((a.x + (b.x - a.x) * delta), (a.y + (b.y - a.y) * delta), (a.z + (b.z - a.z) * delta));
    }
}
