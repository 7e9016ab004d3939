using UnityEngine;

/// <summary>
/// 多语言管理
/// </summary>
public class LocalizationManager : MonoSingletonBase<LocalizationManager>
{
    [Header("当前语言")]
    [SerializeField]
    private LanguageType m_Language = LanguageType.Chinese;

    private LocalizationData m_Data;

    private void Awake()
    {
        Init();
    }

    public override void Init()
    {
        m_Data = new LocalizationData();
    }

    public string GetText(string key)
    {
        return m_Data.GetText(key, m_Language);
    }
}
