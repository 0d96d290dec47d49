/*
 * Shows the WorkScript balance in dollars each frame, and picks the number of decimals from the
 * current click upgrade value.
 */
using UnityEngine;
using UnityEngine.UI;

public class Balance : MonoBehaviour
{
    [SerializeField]
    private Text text;

    private WorkScript script;
    private Upgrade click;

    private void Start()
    {
        script = FindFirstObjectByType<WorkScript>();
        text.text = string.Format("${0:N2}", script.balance);
        click = script.GetClickUpgradeClass();
    }

    private void Update()
    {
        string balance = string.Format("${0:N2}", script.balance);

        // Coarser clicks need fewer decimals: a Current of 1 or more prints the raw value, 0.1 up
        // to 1 prints one decimal (12.34 becomes $12.3), and below 0.1 keeps two.
        if (click.Current >= 1)
        {
            balance = string.Format("${0}", script.balance);
        }
        else if (click.Current >= 0.1f)
        {
            balance = string.Format("${0:N1}", script.balance);
        }

        text.text = balance;
    }
}
