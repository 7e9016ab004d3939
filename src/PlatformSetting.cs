using UnityEngine;

/// <summary>
/// 发行平台接口。No publisher platform here: the more-games call is written to the log.
/// </summary>
public class PlatformSetting : MonoSingletonBase<PlatformSetting>
{
    public override void Init()
    {
    }

    public void MoreGame()
    {
        Debug.Log("PlatformSetting MoreGame");
    }
}
