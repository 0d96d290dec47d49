/*
 * Hides this object and subtracts price from the WorkScript balance only when the balance covers
 * it; otherwise nothing changes.
 */
using UnityEngine;

public class BuyApp : MonoBehaviour
{
    [SerializeField]
    private float price;

    private WorkScript workScript;

    private void Start()
    {
        workScript = FindFirstObjectByType<WorkScript>();
    }

    public void Buy()
    {
        if (workScript.balance >= price)
        {
            gameObject.SetActive(false);
            workScript.balance -= price;
        }
    }
}
