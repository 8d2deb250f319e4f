/*
 * Moves its object from point to point along a BezierController's world-space points, one straight
 * leg at a time. FixedUpdate refreshes the point list at the physics rate, and Update advances a 0
 * to 1 progress value, lerping position and rotation from the pose held at the start of the leg
 * toward the current target point. When a leg completes, the next point becomes the target, either
 * wrapping to the first point or stopping the walker after the last.
 */
using System.Collections.Generic;
using UnityEngine;

public class BezierWalker : MonoBehaviour
{
    public float m_speed = 5.0f;
	public BezierController m_pathController;
    /// <summary>
    /// When set, progress is divided by the leg's length so the object moves at m_speed units per
    /// second; otherwise every leg takes 1 / m_speed seconds.
    /// </summary>
    public bool m_constantGlobalSpeed = true;
	public int m_pathSegments = 6;
    public bool m_rotate;
    public bool m_running;
    public bool m_constrainUpVector;
    
    /// <summary>
    /// Length of the current leg; starting at 1 makes the first leg take 1 / m_speed seconds
    /// whatever its length.
    /// </summary>
    private float m_currentDistance = 1.0f;
    public int m_currentNode;
    
    private List<Vector3> m_list;
    
    private Vector3 m_lastStartPoint;
    private Quaternion m_lastStartRotation;
    private float m_time;
    
	// Use this for initialization
	private void Start () 
    {
        m_lastStartPoint = gameObject.transform.position;
        m_lastStartRotation = gameObject.transform.rotation;
	}
    
    private void FixedUpdate()
    {
        // GetPoints also sets the shared path's segment count to m_pathSegments.
        m_list = m_pathController.GetPoints(m_pathSegments);
    }
    
	// Update is called once per frame
	private void Update ()
    {
        if (!m_running)
            return;
        
        // Nothing moves until FixedUpdate has fetched a non-empty list.
        if (m_list == null || m_list.Count == 0)
            return;
        
        //increment time -> multiply it with the speed and the inverse current distance that was calculated.
        //don't go above 1
        m_time = Mathf.Clamp01(Time.deltaTime * m_speed / m_currentDistance + m_time);
        
        // With m_speed 5, a 10-unit leg and a 0.02 s frame, progress grows by 0.01 per frame and
        // reaches 1 after 100 frames, or 2 seconds; Clamp01 makes it land on exactly 1.
        if (m_time == 1.0f)
        {
            m_time = 0.0f;
            // The pose just reached becomes the start of the next leg, so both lerps below begin
            // where the object now is.
            m_lastStartPoint = gameObject.transform.position;
            m_lastStartRotation = gameObject.transform.rotation;
            // With m_rotate set the index wraps with modulo, so with 20 points node 20 becomes 0
            // and the walk repeats.
            m_currentNode ++;
            
            //should we go to the start again -> only if rotating
            if (m_rotate)
                m_currentNode = m_currentNode % m_list.Count;
            else
            {
                if (m_currentNode > m_list.Count - 1)
                {
                    // Stays on the last point, so running again does not read past the list.
                    m_currentNode = m_list.Count - 1;
                    m_running = false;
                    return;
                }
            }
            // Measured from the new start point, so the next leg's duration follows its real
            // length.
            if (m_constantGlobalSpeed)
                m_currentDistance = Vector3.Distance(m_lastStartPoint, m_list[m_currentNode]);
        }
        
        //rotate the item according to the last lerped position and the current one
        //also check if we should constrain the rotation to the up vector
        if (m_constrainUpVector)
            gameObject.transform.rotation =
                Quaternion.Lerp(m_lastStartRotation,
                                Quaternion.LookRotation(m_list[m_currentNode] - m_lastStartPoint, Vector3.up),
                                m_time);
        else
            gameObject.transform.rotation =
                Quaternion.Lerp(m_lastStartRotation, Quaternion.LookRotation(m_list[m_currentNode] - m_lastStartPoint), m_time);
         
        //just smooth from one point to the next. Quite simple
        gameObject.transform.position = Vector3.Lerp(m_lastStartPoint, m_list[m_currentNode], m_time);
    }

    void Run()
    {
        // Update checks this flag first, so setting it resumes from the stored progress and node.
        m_running = true;
    }

    void Stop()
    {
        m_running = false;
    }
}
