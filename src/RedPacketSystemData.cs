/// <summary>
/// 红包游戏配置类
/// </summary>
public class RedPacketSystemData : ICSVData<RedPacketSystemData>
{
    public RedPacketSystemData() : base()
    {
        // Loads the "RedPacketSystemData" table through the base class. The getters read its
        // Content and Target columns by row key, e.g. "Task_1".
        InitData("RedPacketSystemData");
    }

    /// <summary>
    /// 获取字符串属性值
    /// </summary> 
    public string GetContentText(string keyId)
    {
        return GetProperty("Content", keyId);
    }

    /// <summary>
    /// 获取字符属性值
    /// </summary> 
    public int GetTargetText(string keyId)
    {
        return GetPropertyToInt("Target", keyId);
    }
}
