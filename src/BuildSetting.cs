using System;

/// <summary>
/// 包体设置
/// </summary>
public class BuildSetting : SingletonBase<BuildSetting>
{
    //是否显示红包系统
    public bool showRedGift = true;
    //是否显示更多游戏
    public bool showMoreGame = true;

    private bool m_ShowCompanyInfo = true;

    //版权信息显示变化时通知
    public event Action<bool> IsShowCopyrightEvent;

    //是否显示版权信息
    public bool showCompanyInfo
    {
        get
        {
            return m_ShowCompanyInfo;
        }
        set
        {
            if (m_ShowCompanyInfo != value)
            {
                m_ShowCompanyInfo = value;
                IsShowCopyrightEvent?.Invoke(value);
            }
        }
    }
}
