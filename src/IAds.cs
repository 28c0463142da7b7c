/*
 * Callback interface that is told whether an ad finished successfully or failed.
 */
using UnityEngine;

public interface IAds
{
    void showAdsCompletedSucessfully();
    void showAdsFailed();
}
