/*
 * Tells the DumbellHolder instance when an object tagged Cursor enters or leaves this trigger, and
 * whether this is the left side.
 */
using UnityEngine;

public class Dumbell : MonoBehaviour
{
    [SerializeField]
    private bool leftSide;

    private void OnTriggerEnter(Collider col) {
        if (col.gameObject.tag == "Cursor") {
            DumbellHolder.GetInstance().TouchedDumbell(leftSide);
        }
    }

    private void OnTriggerExit(Collider col) {
        if (col.gameObject.tag == "Cursor") {
            DumbellHolder.GetInstance().LetGo(leftSide);
        }
    }
}
