/// <summary>
/// 任务名 也是任务预设的名字 Mission1为序章
/// </summary>
public enum MissionName
{
    Mission1 = 0,
    Mission2 = 1,
    Mission3 = 2,
    Mission4 = 3,
}
