/*
 * Moves the camera smoothly after a target in each physics step, leading it horizontally in the
 * direction the target is moving. SetInitialPosition records the start position and the camera's
 * depth offset, and StartFollowing turns on the updates. Start detaches the camera from its parent
 * so that it moves on its own.
 */
using UnityEngine;

namespace GarnoNo
{
    public class Camera2DFollow : MonoBehaviour
    {
	    [HideInInspector]
	    public bool IsFollowing;
	    public Transform Target;
	    public float damping = 1;
	    public float lookAheadFactor = 3;
	    public float lookAheadReturnSpeed = 0.5f;
	    public float lookAheadMoveThreshold = 0.1f;

	    private float m_OffsetZ;
	    private Vector3 m_LastTargetPosition;
	    private Vector3 m_CurrentVelocity;
	    private Vector3 m_LookAheadPos;


	    private void Start()
	    {
	    	transform.parent= null;
	    }

	    

	    private void FixedUpdate()
	    {
	        if (!IsFollowing)
		        return;

	        // The difference uses the position stored at the end of the previous step, or the one
	        // given to SetInitialPosition.
	        float xMoveDelta = (Target.position - m_LastTargetPosition).x;

	        // Movement at or below the threshold counts as standing still, so the lead eases away.
	        bool updateLookAheadTarget = Mathf.Abs(xMoveDelta) > lookAheadMoveThreshold;

	        if (updateLookAheadTarget)
	        {
		        // The lead jumps fully to one side: with lookAheadFactor 3 it is +3 or −3 on x.
		        m_LookAheadPos = lookAheadFactor*Vector3.right*Mathf.Sign(xMoveDelta);
		    }
	        else
	        {
		        // The lead eases back to zero at lookAheadReturnSpeed units per second.
		        m_LookAheadPos = Vector3.MoveTowards(m_LookAheadPos, Vector3.zero, Time.fixedDeltaTime*lookAheadReturnSpeed);
		    }

	        Vector3 aheadTargetPos = Target.position + m_LookAheadPos + Vector3.forward*m_OffsetZ;
	        Vector3 newPos = Vector3.SmoothDamp(transform.position, aheadTargetPos, ref m_CurrentVelocity, damping);

	        transform.position = newPos;

	        m_LastTargetPosition = Target.position;
	    }

	    public void SetInitialPosition(Vector3 position)
	    {
	    	m_LastTargetPosition = position;
	    	// Keeps the camera's depth gap to the target. Target must be set before this is
	    	// called.
	    	m_OffsetZ = (transform.position - Target.position).z;
	    }

	    public void StartFollowing()
	    {
	    	IsFollowing = true;
	    }
	}
}
