using UnityEngine;

/// <summary>
/// Marker component only; both Unity callbacks are empty and add no per-frame work.
/// </summary>
public class BrokenHeart : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
