/*
 * Holds the per-app button lists that MarketController reads and writes by app index.
 */
using System.Collections.Generic;
using UnityEngine;

public class MarketButtons : MonoBehaviour
{
    public List<BuyApp> buyButtons;
    public List<DownloadButtonScript> downloadButtons;
    public List<DownloadButtonScript> deleteButtons;
}
