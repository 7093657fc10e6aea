/*
 * Sets up the mission by starting its opening dialogue on Init and switching to its background
 * music on Open.
 */
using UnityEngine;

public class Mission4 : MissionBase
{
    public override void Init(MissionName Name)
    {
        base.Init(Name);
        Window_Chat.StartChat("5018", true);
    }

    public override void Open()
    {
        base.Open();
        SoundManager.Instance.PlayBGM(SoundName.m3Misuc);
    }
}
