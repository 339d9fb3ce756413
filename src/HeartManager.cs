/*
 * Swaps the broken heart for the healthy one. The healthy heart stays inactive from Awake until
 * ActivateHealthyHeart shows it and plays BringInHeart.
 */
using UnityEngine;

public class HeartManager : MonoBehaviour
{
    [SerializeField]
    private GameObject brokenHeart;
    [SerializeField]
    private GameObject healthyHeart;

    void Awake()
    {
        healthyHeart.SetActive(false);
    }

    public void ActivateHealthyHeart()
    {
        brokenHeart.SetActive(false);
        healthyHeart.SetActive(true);
        Debug.Log("Is this where we're fucking up?");
        healthyHeart.GetComponent<Animator>().Play("BringInHeart");
    }
}
