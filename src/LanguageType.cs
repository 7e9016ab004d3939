/// <summary>
/// 语言类型，名称即LocalizationData表的列名
/// </summary>
public enum LanguageType
{
    Chinese,
    English
}
