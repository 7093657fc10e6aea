/*
 * Removes the M3Brush item from the bag once all three brush-use flags are set. The check runs 0.2
 * seconds after OnCheckM3BrushUse is called; if any flag is still false at that point, nothing
 * happens.
 */
using UnityEngine;

public class CheckM3BrushUseOver : MonoBehaviour 
{

    public void OnCheckM3BrushUse()
    {
        CoroutineManager.Instance.DelayStart(0.2f, delegate ()
        {
            if (GameDataManager.GetOpreationData("UseM3BrushImage") == true
                   && GameDataManager.GetOpreationData("UseM3BrushImage2") == true
                   && GameDataManager.GetOpreationData("UseM3BrushImage3") == true)
            {
                Window_Bag bag = WindowManager.Instance.GetWindow <Window_Bag >(WindowName.Window_Bag);
                bag.deleteItemByName("M3Brush");
            }
        });
    }

}
