/*
 * Runs the clicker economy. Each Work call adds the click value to balance, and every second the
 * permanent income is added. Both values come from Upgrade objects bought with balance through
 * SelfUpgrade. Update also rounds balance to fewer decimals as both values grow.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class WorkScript : MonoBehaviour
{
    [System.NonSerialized] public float balance = 0;

    private bool balanceNeedToRound = true;

    private float timerToPermanent = 0;

    /// <summary>
    /// Click starts at 0.01 per press. The final Infinity entries are never applied, because
    /// UpgradeSelf stops one level short of the end.
    /// </summary>
    private Upgrade click = new Upgrade(0.01f, new[] { 0.02f, 0.05f, 0.1f, 0.2f, 0.3f, 0.5f, 1f, 2f, 5f, 10f, 20f, 100f, 1000f, Mathf.Infinity }, new[] { 1f, 5f, 10f, 20f, 30f, 50f, 100f, 200f, 1000f, 2000f, 5000f, 10000f, 25000f, Mathf.Infinity } );

    private Upgrade permanent = new Upgrade(0f, new[] { 0.01f, 0.05f, 0.1f, 0.2f, 0.5f, 1f, 2f, 5f, 10f, 20f, 100f, 1000f, 10000f, Mathf.Infinity }, new[] { 1f, 2f, 5f, 10f, 25f, 50f, 100f, 200f, 1000f, 2000f, 5000f, 10000f, 25000f, Mathf.Infinity } );

    void Update()
    {
        // Precision follows the smaller of the two values: both at 0.1 or more gives one decimal,
        // and otherwise two. Once both reach 1, balance is rounded to an integer and rounding
        // stops for good.
        if (balanceNeedToRound) // round balance to 2 digits
        {
            if (click.Current >= 1f && permanent.Current >= 1f) // round to int if click >= 1 AND income >= 1
            {
                balance = Mathf.Round(balance);

                balanceNeedToRound = false; // once round then stop rounding
            }
            else if (click.Current >= 0.1 && permanent.Current >= 0.1)
            {
                balance = (float)System.Math.Round(balance, 1);
            }
            else
            {
                balance = (float)System.Math.Round(balance, 2);
            }
        }

        timerToPermanent += Time.deltaTime;

        // Resetting to zero instead of subtracting 1 drops any overshoot past the second.
        if (timerToPermanent >= 1) // timer = 1 second
        {
            balance += permanent.Current;

            timerToPermanent = 0;
        }

        if (Input.GetKey(KeyCode.LeftControl) && Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.D))
        {
            balance = 1000000;
        }

        if (Input.GetKeyDown(KeyCode.Space))
        {
            Application.Quit();
        }
    }

    public void Work() // button click func
    {
        balance += click.Current;
    }

    public void UpgradeClick() => SelfUpgrade(click);
    public void UpgradePermanent() => SelfUpgrade(permanent);

    public Upgrade GetClickUpgradeClass() => click;
    public Upgrade GetPermanentUpgradeClass() => permanent;

    private void SelfUpgrade(Upgrade upgrade)
    {
        if (upgrade.UpgradeSelf(balance))
        {
            // UpgradeSelf has already moved the index on, so index minus one is the price of the
            // level just bought. For example, the first click upgrade costs 1 and sets the click
            // value to 0.02.
            balance -= upgrade.UpgradePrices[upgrade.CurrentUpgrade - 1];
        }
    }
}
