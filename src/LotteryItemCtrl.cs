/*
 * Shows progress for one lottery debris type. Awake builds the id string from the serialized
 * number and fetches the display name. Every frame, UpdateInfor reads the saved debris count,
 * clamps it to the target and fills the bar and the "count/target" text. For id 1 only, reaching
 * 15 pieces opens a red packet window, deletes the saved count and sends collection events, at
 * most once per component instance.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LotteryItemCtrl : MonoBehaviour
{
    [Header("碎片id")]
    [SerializeField]
    private int m_LotteryId;
    /// <summary>
    /// Built in Awake, e.g. m_LotteryId 2 gives "Lottery_2"; used as the lookup key for both the
    /// display name and the target count.
    /// </summary>
    string LotteryId;
    [Header("Item项名字内容")]
    [SerializeField]
    Text m_NameText;
    [SerializeField]
    string m_NameContent;

    [Header("进度条")]
    [SerializeField]
    Image m_SliderImg;
    [Header("进度信息")]
    [SerializeField]
    TextMeshProUGUI m_ProcessValueText;



    int count;
    int target;

    /// <summary>
    /// One-way latch: once the id 1 reward fires it stays false, so a refilled count does not fire
    /// again until this component is created anew.
    /// </summary>
    bool isShow = true;

    private void Awake()
    {
        LotteryId = "Lottery_" + m_LotteryId.ToString();

        m_NameContent = SingletonBase<RedPacketSystemData>.Instance.GetContentText(LotteryId);
        m_NameText.text = m_NameContent;
    }

    /// <summary>
    /// Polls every frame, so counts written elsewhere, such as by LotteryPanel after a spin, show
    /// up without any event.
    /// </summary>
    private void Update()
    {
        UpdateInfor();
    }


    /// <summary>
    /// 更新信息
    /// </summary>
    private void UpdateInfor()
    {
        // Ids 1 to 6 map to the six debris keys; any other id leaves the display untouched.
        switch (m_LotteryId)
        {
            case 1:
                count = GlobalVariableInfor.GetOneHundredDebrisNumber();
                target = SingletonBase<RedPacketSystemData>.Instance.GetTargetText(LotteryId);
                // Clamped so the text and bar never pass the target, e.g. 20 pieces against a
                // target of 15 shows "15/15" and a full bar.
                count = count > target ? target : count;
                m_SliderImg.fillAmount = (float)count / target; 
                m_ProcessValueText.SetText(count + "/" + target);

                // Tests the clamped count, so the reward needs both 15 saved pieces and a target
                // of at least 15.
                if (count >= 15 && isShow)
                {
                    isShow = false;
                    // Set before the canvas is created, so it is already true by the time the new
                    // canvas runs.
                    GlobalVariableInfor.GetRedPacketByLottery = true;
                    Object.Instantiate(Resources.Load<GameObject>("WangZuanBan/RedPacketCanvas"));
                    // Deleting the key makes the getter fall back to 0, restarting this debris
                    // from empty.
                    PlayerPrefs.DeleteKey(GlobalVariableInfor.OneHundredDebris);
                    CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.WheelPacketGet, "转盘红包碎片集满获得红包", "0");
                    GameInfoEvent.SendGameEvent(GameEventType.WheelPacketGet, "转盘红包碎片集满获得红包", "0");
                    return;
                }
                break;
            case 2:
                count = GlobalVariableInfor.GetiPhoneDebrisNumber();
                target = SingletonBase<RedPacketSystemData>.Instance.GetTargetText(LotteryId);
                count = count > target ? target : count; 
                m_SliderImg.fillAmount = (float)count / target;
                m_ProcessValueText.SetText(count + "/" + target);
                break;
            case 3:
                count = GlobalVariableInfor.GetHonourDebrisNumber();
                target = SingletonBase<RedPacketSystemData>.Instance.GetTargetText(LotteryId);
                count = count > target ? target : count;
                m_SliderImg.fillAmount = (float)count / target;
                m_ProcessValueText.SetText(count + "/" + target);
                break;
            case 4:
                count = GlobalVariableInfor.GetAirPodsDebrisNumber();
                target = SingletonBase<RedPacketSystemData>.Instance.GetTargetText(LotteryId);
                count = count > target ? target : count;
                m_SliderImg.fillAmount = (float)count / target;
                m_ProcessValueText.SetText(count + "/" + target);
                break;
            case 5:
                count = GlobalVariableInfor.GetTwoHundredDebrisNumber();
                target = SingletonBase<RedPacketSystemData>.Instance.GetTargetText(LotteryId);
                count = count > target ? target : count;
                m_SliderImg.fillAmount = (float)count / target; 
                m_ProcessValueText.SetText(count + "/" + target);
                break;
            case 6:
                count = GlobalVariableInfor.GetJingDongCardDebrisNumber();
                target = SingletonBase<RedPacketSystemData>.Instance.GetTargetText(LotteryId);
                count = count > target ? target : count;
                m_SliderImg.fillAmount = (float)count / target; 
                m_ProcessValueText.SetText(count + "/" + target);
                break;
            default:
                break;
        }
    }
}
