/*
 * When a collider parented to the broken heart enters, this moves and rescales itself and shows
 * the healthy heart; other colliders get the Success handling.
 */
using UnityEngine;

public class HeartSuccess : Success
{
    [SerializeField]
    private GameObject brokenHeart;
    [SerializeField]
    private Vector3 endPos;
    [SerializeField]
    private Vector3 endScale;

    protected override void OnTriggerEnter(Collider col)
    {
        if (col.transform.parent != null && col.transform.parent.gameObject == brokenHeart) {
            transform.position = endPos;
            transform.localScale = endScale;
            GetComponent<HeartManager>().ActivateHealthyHeart();
        } else {
            base.OnTriggerEnter(col);
        }

    }
}
