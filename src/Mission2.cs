/*
 * Sets up the second mission: Init starts chat 5004, and Open plays the same background track
 * Mission1 uses.
 */
using UnityEngine;

public class Mission2 : MissionBase
{
    public override void Init(MissionName Name)
    {
        base.Init(Name);

        Window_Chat.StartChat("5004", true);

    }

    public override void Open()
    {
        base.Open();

        SoundManager.Instance.PlayBGM(SoundName.m1Misuc);
    }
}
