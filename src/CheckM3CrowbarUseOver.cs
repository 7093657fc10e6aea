/*
 * Removes the M3Crowbar item from the bag 0.2 seconds after OnCheckM3CrowbarUseOver is called, but
 * only if both crowbar-use flags are set by then; otherwise the item stays.
 */
using UnityEngine;

/// <summary>
/// 检测M3的撬棍是否使用完
/// </summary>
public class CheckM3CrowbarUseOver : MonoBehaviour {

    public void OnCheckM3CrowbarUseOver()
    {
        CoroutineManager.Instance.DelayStart(0.2f, delegate ()
        {
            if (GameDataManager.GetOpreationData("UseM3Crowbar2") == true && GameDataManager.GetOpreationData("UseM3Crowbar") == true)
            {
                Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
                bag.deleteItemByName("M3Crowbar");
            }
        });
    }

}
