/*
 * Shows the top tip whose text ID is the given number as a string.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
/// <summary>
/// 策划的顶部提示脚本。
/// </summary>
public class TopTipScript : MonoBehaviour {
    public void ShowTopTip(int tipid)
    {
        UIRoot.Instance.ShowTop(tipid.ToString());
    }
}
