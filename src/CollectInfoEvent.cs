using UnityEngine;

/// <summary>
/// 数据统计事件。No analytics service here: each event and its parameters are written to the log.
/// </summary>
public class CollectInfoEvent
{
    public enum EventType
    {
        UI_Withdraw,
        UI_Quest,
        UI_Sign,
        UI_Wheel,
        StarterPacket,
        LevelPacket_Click,
        LevelPacket_Finish,
        PacketRain_Click,
        PacketRain_Finish,
        DailySign,
        WheelPacketGet,
        WheelUse_Free,
        WheelUse_AD_Click,
        WheelUse_AD_Finish,
        QuestAccomplished,
        QuestReward_Click,
        QuestReward_Finish
    }

    public static void SendEvent(EventType eventType, params string[] eventParams)
    {
        Debug.Log("CollectInfoEvent " + eventType + " " + string.Join(",", eventParams));
    }
}
