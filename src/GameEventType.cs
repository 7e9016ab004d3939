/// <summary>
/// 上报到手机Java端的游戏事件
/// </summary>
public enum GameEventType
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
