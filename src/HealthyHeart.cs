/*
 * Moves the heart's parent with the grabbing cursors while it is held and the game is not over,
 * undoing one-frame jumps beyond the threshold. BroughtIn hands the Animator and object to
 * ScoreHolder and enables collision.
 */
using UnityEngine;

public class HealthyHeart : GrabObject
{
    protected override void MoveObject()
    {
        if (held && !ScoreHolder.GetInstance().gameOver) {
            transform.parent.position = GetCenterPos() + offSet;
            if ((lastPosition - transform.parent.position).magnitude > positionChangeDiscardThreshold)
            {
                Debug.Log("resetting");
                transform.parent.position = lastPosition;
            }
        }
        lastPosition = transform.parent.position;
    }

    public void BroughtIn() 
    {
        Vector3 pos = transform.position;

        ScoreHolder.GetInstance().heartAnim = GetComponent<Animator>();
        ScoreHolder.GetInstance().heartObj = gameObject;
        
        Collider col = GetComponent<Collider>();
        Collider[] childrenCols = GetComponentsInChildren<Collider>();
        
        // Child colliders are enabled only when the heart itself has no collider.
        if (col == null) {
            foreach(Collider childCol in childrenCols) {
                childCol.enabled = true;
            }
        } else {
            col.enabled = true;
        }

        transform.parent.position = pos;
    }
}
