/*
 * Passes button presses to WorkScript and keeps an upgrade label in step. The label is refreshed
 * only at Start and after this component calls an upgrade.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClickerButtons : MonoBehaviour
{
    [SerializeField]
    private Text upgradeText;

    /// <summary>
    /// 0 selects the click upgrade label and 1 the permanent one; any other value leaves the label
    /// unchanged.
    /// </summary>
    [SerializeField]
    private int type;

    private WorkScript script;

    private void Start()
    {
        script = FindFirstObjectByType<WorkScript>();
        UpdateText();
    }

    public void Work()
    {
        script.Work();
    }

    public void UpgradeClick()
    {
        script.UpgradeClick();
        UpdateText();
    }

    public void UpgradePermanent()
    {
        script.UpgradePermanent();
        UpdateText();
    }

    private void UpdateText()
    {
        if (type == 0)
        {
            Upgrade upgradeClass = script.GetClickUpgradeClass();
            // The value and the price both come from the arrays at CurrentUpgrade, so the label
            // describes the next purchase.
            upgradeText.text = string.Format("Улучшить нажатие до {0}\nСтоимость: ${1}", upgradeClass.Upgrades[upgradeClass.CurrentUpgrade], upgradeClass.UpgradePrices[upgradeClass.CurrentUpgrade]);
        }
        else if (type == 1)
        {
            Upgrade upgradeClass = script.GetPermanentUpgradeClass();
            upgradeText.text = string.Format("Увеличить доход до\n{0} к/с\nСтоимость: ${1}", upgradeClass.Upgrades[upgradeClass.CurrentUpgrade], upgradeClass.UpgradePrices[upgradeClass.CurrentUpgrade]);
        }
    }
}
