/*
 * Steps a value through a fixed list of levels, and each level is bought at the price with the
 * same index.
 */
using UnityEngine;

public class Upgrade
{
    public float Current { get; private set; }
    public float[] Upgrades { get; private set; }
    public float[] UpgradePrices { get; private set; }
    public int CurrentUpgrade { get; private set; }

    public Upgrade(float current, float[] upgrades, float[] upgradePrices)
    {
        Current = current;
        Upgrades = upgrades;
        UpgradePrices = upgradePrices;
        CurrentUpgrade = 0;
    }

    public bool UpgradeSelf(float balance)
    {
        // Trace: with CurrentUpgrade 0, balance 1 and a first price of 1, Current becomes
        // Upgrades[0] and the index moves to 1. The bound stops one short of the end, so the last
        // entry is never applied.
        if (balance >= UpgradePrices[CurrentUpgrade] && CurrentUpgrade < Upgrades.Length - 1)
        {
            Current = Upgrades[CurrentUpgrade];

            CurrentUpgrade++;

            return true;
        }
        else
        {
            return false; // not enough money or last upgrade reached
        }
    }
}
