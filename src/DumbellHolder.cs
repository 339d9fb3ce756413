/*
 * Makes a two-handed grab. Each side's trigger reports touches through the static instance, and
 * once both sides have at least one touch, the object is marked held. While it is held with two or
 * more touches, MoveObject places it at the GetCenterPos result. It also rotates it by how far the
 * first two cursors' direction has turned since two-touch holding began.
 */
using UnityEngine;

public class DumbellHolder : GrabObject
{
    /// <summary>
    /// Assigned in Awake, so GetInstance returns null until this object has woken.
    /// </summary>
    private static DumbellHolder instance;

    private int rightTouches;
    private int leftTouches;

    private Vector2 startDir;
    private Quaternion startRot;

    [SerializeField] private float rotationChangeDiscardThreshold = 30f;

    private bool twoTouchesLastFrame;
    private Quaternion lastRotation;

    public static DumbellHolder GetInstance() 
    {
        return instance;
    }

    protected override void Awake()
    {
        base.Awake();
        instance = this;
        startRot = transform.rotation;
    }

    protected override void MoveObject()
    {
        if (held) {
            if (numTouches >= 2)
            {
                // On the first two-touch frame, the reference direction and rotation are recorded,
                // so the turn starts from zero instead of jumping.
                if (!twoTouchesLastFrame) 
                {
                    twoTouchesLastFrame = true;
                    startDir = cursors[0].transform.position - cursors[1].transform.position;
                    startRot = transform.rotation;
                    transform.position = GetCenterPos();
                    return;
                }
                else 
                {
                    transform.position = GetCenterPos();
                    // A one-frame jump larger than the threshold is dropped by restoring last
                    // frame's position.
                    if ((lastPosition - transform.position).magnitude > positionChangeDiscardThreshold)
                    {
                        transform.position = lastPosition;
                    }

                    // For example, if the cursors turn 90 degrees around each other, the object
                    // turns 90 degrees from startRot.
                    Vector2 currentDir = cursors[0].transform.position - cursors[1].transform.position;
                    transform.rotation = startRot * Quaternion.FromToRotation(startDir, currentDir);
                }
            }
            else
            {
                twoTouchesLastFrame = false;
            }
        }
        lastPosition = transform.position;
        lastRotation = transform.rotation;
    }

    public void TouchedDumbell(bool left)
    {
        if (left)
        {
            leftTouches++;
        }
        else
        {
            rightTouches++;
        }

        if (rightTouches >= 1 && leftTouches >= 1)
        {
            startDir = cursors[0].transform.position - cursors[1].transform.position;
            held = true;
            offSet = transform.position - GetCenterPos();
        }
    }

    public void LetGo(bool left) {
        if (left)
        {
            leftTouches--;
        }
        else
        {
            rightTouches--;
        }

        //For some reason the code decrements leftTouches past 0 and then goes back up to 1 and ends up not unheld the object so I just did it manually
        if (leftTouches <= 0 || rightTouches <= 0) 
        {
            held = false;
        }
    }
}
