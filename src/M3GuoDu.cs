/*
 * Panel whose Open and Close just defer to PanelBase.
 */
using UnityEngine;

public class M3GuoDu : PanelBase
{
    public override void Open()
    {
        base.Open();
    }

    public override void Close()
    {
        base.Close();
    }
}
