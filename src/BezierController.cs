/*
 * Holds editable control points in the object's local space, shows them and the resulting path as
 * scene gizmos, and hands world-space path points to other scripts. Every frame, in the editor
 * too, Update points the shared BezierPath at the controlPoints list, and GetPoints sets the
 * sample count on that path, builds points in the chosen mode and converts them to world space
 * with the object's transform.
 */
using System.Collections.Generic;
using UnityEngine;

// this class draws the initial editor gizmos and initializes the path
[ExecuteInEditMode]
public class BezierController : MonoBehaviour
{
    /// <summary>
    /// Index of the point being edited; it and its two neighbours are drawn larger.
    /// </summary>
    public int editingIndex;
    public List<Vector3> controlPoints = new List<Vector3>();
    public BezierPath path = new BezierPath();
    public BezierInterpolationMode m_mode;
	
	private void Start ()
    {	    
        path.SetControlPoints(controlPoints);
	}
    
    // Update is called once per frame
    private void Update()
    {
        // Passes the same list each frame, so edits made to controlPoints in the inspector reach
        // the path.
        path.SetControlPoints(controlPoints);
    }

    private void OnDrawGizmos()
    {
        //draw the handles and text
        Matrix4x4 objToWorldMatrix = gameObject.transform.localToWorldMatrix;

        // Draws every point; the third branch joins a handle to the anchor after it only where there
        // is one. With editingIndex 4, points 3, 4 and 5 get radius 1.
        for (int i = 0; i < controlPoints.Count; i++)
        {
            float radius = 0.25f;
            if (i == editingIndex || i == editingIndex - 1 || i == editingIndex + 1)
                radius = 1.0f;
            // Every third point is an anchor drawn black; the two after it are handles drawn cyan,
            // the first joined by a line to the anchor before it and the second to the anchor
            // after it.
            if (i % 3 == 0)
            {
                Gizmos.color = Color.black;
                Gizmos.DrawSphere(objToWorldMatrix.MultiplyPoint(controlPoints[i]), radius);
            }
            else if (i % 3 == 1)
            {
                Gizmos.color = Color.cyan;
                Gizmos.DrawSphere(objToWorldMatrix.MultiplyPoint(controlPoints[i]), radius);
                Gizmos.DrawLine(objToWorldMatrix.MultiplyPoint(controlPoints[i]), objToWorldMatrix.MultiplyPoint(controlPoints[i - 1]));
            }
            else if (i % 3 == 2)
            {
                Gizmos.color = Color.cyan;
                Gizmos.DrawSphere(objToWorldMatrix.MultiplyPoint(controlPoints[i]), radius);
                if (i + 1 < controlPoints.Count)
                    Gizmos.DrawLine(objToWorldMatrix.MultiplyPoint(controlPoints[i]), objToWorldMatrix.MultiplyPoint(controlPoints[i + 1]));
            }
        }
        
        //draw the curve and points
        if (path != null)
        {
            Gizmos.color = Color.black;
            // Uses 6 segments, which overwrites any count left on the shared path by another
            // caller of GetPoints.
            List<Vector3> mPointList = GetPoints(6);
            if (mPointList.Count > 1)
            {
                for (int i = 0; i < mPointList.Count; i++)
                {
                    Gizmos.DrawSphere(mPointList[i], 0.25f);
                    if (i < mPointList.Count - 1)
                        Gizmos.DrawLine(mPointList[i], mPointList[i + 1]);
                }
            }
        }
    }

    public List<Vector3> GetPoints(int _pathSegments)
    {
        if (path == null)
            return null;
        // The count stays on the path after this call, so callers with different counts take turns
        // setting it.
        path.SEGMENTS_PER_CURVE = _pathSegments;
        List<Vector3> mReturn = path.GetDrawingPoints(m_mode);
        
        Matrix4x4 objToWorldMatrix = gameObject.transform.localToWorldMatrix;
        
        // Rewrites the returned list in place from the object's local space to world space.
        for (int i = 0; i < mReturn.Count; i++)
            mReturn[i] = objToWorldMatrix.MultiplyPoint(mReturn[i]);
        
        return mReturn;
    }
}
