using UnityEngine;

/// <summary>
/// Level selection page.
/// </summary>
public class SelectLevel : MonoBehaviour
{
    /// <summary>
    /// The levels' twin of Upgrade.isUnlockAllVehicles: any of the Upgrade.totallevels entries
    /// that is 0, or missing, means not all levels are unlocked.
    /// </summary>
    public static bool isUnlockAllLevels()
    {
        int[] levels = PlayerPrefsX.GetIntArray("HILLDRIVELEVELUPG", 0, Upgrade.totallevels);
        for (int i = 0; i < levels.Length; i++)
        {
            if (levels[i] == 0)
            {
                return false;
            }
        }
        return true;
    }
}
