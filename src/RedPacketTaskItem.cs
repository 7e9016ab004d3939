/*
 * Shows one red packet task row whose text, target and progress come from the task table under the
 * key "Task_" plus m_TaskId. Update calls UpdateTaskInfor every frame. It reads the progress count
 * for tasks 1 to 4 from GlobalVariableInfor, clamps it to the target, fills the bar, and uses the
 * saved completion flag to choose between the go button and the claim button. The go button routes
 * to another panel or, for task 2, to a rewarded video that opens the rain panel. The claim button
 * saves the task's flag as "true" and spawns the reward canvas 0.3 seconds later.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 红包任务栏目item部分
/// </summary>
public class RedPacketTaskItem : MonoBehaviour
{
    //任务Id
    [Header("任务Id")]
    [SerializeField]
    private int m_TaskId;
    /// <summary>
    /// Row key built in Awake, e.g. m_TaskId 3 gives "Task_3"; both table lookups use it.
    /// </summary>
    private string TaskId;

    //任务内容
    [Header("任务内容Text")]
    [SerializeField]
    private Text m_TaskContentText;
    [SerializeField]
    private string m_TaskContent;

    //进度显示文本
    [Header("进度条")]
    [SerializeField]
    private Image m_SliderImg;

    [Header("任务进度内容")]
    [SerializeField]
    private TextMeshProUGUI m_ProcessValueText;

    //奖励领取强化部分
    [Header("前往、领取按钮")]
    [SerializeField]
    private Text m_GoButtonText;
    [SerializeField]
    private GameObject m_GoButtonObj;
    [SerializeField]
    private GameObject m_GetAwardButtonObj;

    //标记任务完成
    int count = 0;
    /// <summary>
    /// Refreshed every frame from the saved flag; GoButtonOnClick reads it to decide whether the
    /// button does anything.
    /// </summary>
    bool isCompleteTask;

    int isReviveCount;
    int m_TaskTarget;

    private void Awake()
    {
        TaskId = "Task_" + m_TaskId;
        m_TaskContent = SingletonBase<RedPacketSystemData>.Instance.GetContentText(TaskId);
        m_TaskContentText.text = "● " + m_TaskContent;

        m_GoButtonObj.GetComponent<Button>().onClick.AddListener(GoButtonOnClick);
        m_GetAwardButtonObj.GetComponent<Button>().onClick.AddListener(GetAwardOnClick);
        // Runs once here so the row is filled before the first Update.
        UpdateTaskInfor();
    }

    private void OnEnable()
    {
        // Resets the row to the go state on enable; the next Update corrects it from the real
        // progress.
        JudgeTaskInfor();
    }

    private void Update()
    {
        UpdateTaskInfor();
    }

    /// <summary>
    /// 判断任务完成情况
    /// </summary>
    private void JudgeTaskInfor()
    {
        DisplayButton(true, false);
        m_GoButtonText.text = "立即前往";
    }

    /// <summary>
    /// 更新任务面板信息
    /// </summary>
    private void UpdateTaskInfor()
    {
        //服务器中是否存储有 完成信息
        isCompleteTask = JudgeIsCompleteTask();
        //完成任务是否达到目标上限
        switch (m_TaskId)
        {
            // Ids outside 1 to 4 leave count at its value from the previous call.
            case 1:
                count = GlobalVariableInfor.GetCompleteNumber();
                break;
            case 2:
                count = GlobalVariableInfor.GetOpenRedPacketRainNumber();
                break;
            case 3:
                count = GlobalVariableInfor.GetCompleteRedPacketCount();
                break;
            case 4:
                count = GlobalVariableInfor.GetWatchVideoCount();
                break;
        }
        m_TaskTarget = SingletonBase<RedPacketSystemData>.Instance.GetTargetText(TaskId);

        //判断任务是否达到目标 假如达到目标显示最大值进度进度值不等于目标值
        count = count > m_TaskTarget ? m_TaskTarget : count;
        // Cast to float before dividing so partial progress fills part of the bar, e.g. 3 of 5
        // gives 0.6 instead of integer 0.
        m_SliderImg.fillAmount = (float)count / m_TaskTarget;
        //显示文本
        m_ProcessValueText.SetText(count + "/" + m_TaskTarget);

        //假如进度值达到目标 领取按钮显示领取，前往按钮关闭
        if (count >= m_TaskTarget && !isCompleteTask)
        {
            // Reached when progress hits the target but the reward is not yet claimed; the claim
            // button replaces the go button.
            GlobalVariableInfor.isReviveTask = true;
            m_GoButtonObj.GetComponent<Button>().interactable = true;
            DisplayButton(false, true);
            //事件发送
            if (!GlobalVariableInfor.JudgeTheEventIsSend(m_TaskId))
            {
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.QuestAccomplished, new string[] { "红包任务完成", string.Format("任务编号:{0}", m_TaskId) });
                GameInfoEvent.SendGameEvent(GameEventType.QuestAccomplished, new string[] { "红包任务完成", string.Format("任务编号:{0}", m_TaskId) });
                // Stores 1 under IsSendCompleteEvent plus the task id after both events are sent;
                // the check above runs every frame.
                PlayerPrefs.SetInt(GlobalVariableInfor.IsSendCompleteEvent + m_TaskId, 1);
            }
        }
        //假如完成所有任务 显示任务已完成
        else
        {
            // A claimed task always shows the disabled "已完成" go button, whatever the count.
            if (isCompleteTask)
            {
                m_GoButtonText.text = "已完成";
                m_GoButtonObj.GetComponent<Button>().interactable = false;
                DisplayButton(true, false);

            }
            //任务进度没有达到目标且没完成任务则显示立即前往任务
            else if (!isCompleteTask && count < m_TaskTarget)
            {
                DisplayButton(true, false);
                m_GoButtonText.text = "立即前往";
                m_GoButtonObj.GetComponent<Button>().interactable = true;

            }
        }
    }

    /// <summary>
    /// 判断是否任务已完成
    /// </summary>
    /// <returns></returns>
    private bool JudgeIsCompleteTask()
    {
        bool result = false;
        switch (m_TaskId)
        {
            case 1:
                // bool.Parse accepts only "True" or "False" in any letter case and throws on other
                // text; the claim handlers store "true".
                result = bool.Parse(GlobalVariableInfor.JudgeIsCompleteTask(GlobalVariableInfor.CompleteNumberInfor));
                break;
            case 2:
                result = bool.Parse(GlobalVariableInfor.JudgeIsCompleteTask(GlobalVariableInfor.OpenRedPacketRainNumberInfor));
                break;
            case 3:
                result = bool.Parse(GlobalVariableInfor.JudgeIsCompleteTask(GlobalVariableInfor.CompleteRedPacketCountInfor));
                break;
            case 4:
                result = bool.Parse(GlobalVariableInfor.JudgeIsCompleteTask(GlobalVariableInfor.WatchVideoCountInfor));
                break;
        }
        return result;
    }

    /// <summary>
    /// 前往按钮点击事件
    /// 红包任务中的逻辑方法
    /// </summary>
    private void GoButtonOnClick()
    {
        // Only unclaimed tasks navigate; for claimed tasks the click just disables the button.
        if (isCompleteTask == false)
        {
            switch (m_TaskId)
            {
                case 1:
                case 3:
                    MainSceneManager.Instance.CloseCurrentPanel();
                    break;
                //开启红包雨（前往逻辑）
                case 2:
                    // While the rain is cooling down, the button only closes this panel instead of
                    // starting a video.
                    if (GlobalVariableInfor.IsOnCooldown)
                    {
                        MainSceneManager.Instance.CloseCurrentPanel();
                    }
                    else
                    {
                        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.PacketRain_Click, new string[] { "红包雨参与", "0" });
                        GameInfoEvent.SendGameEvent(GameEventType.PacketRain_Click, new string[] { "红包雨参与", "0" });
                        // Everything after the ad call happens in the callback, so the panel
                        // switch waits for the video's result.
                        MonoSingletonBase<ADInterface>.Instance.SendADVideoEvent(ADType.RedGift, ADSpot.RewardVideoAD_RedGiftRain, result =>
                        {
                            // A failed or skipped video ends here, so the rain panel opens only
                            // after a true result.
                            if (!result)
                            {
                                return;
                            }
                            MainSceneManager.Instance.CloseCurrentPanel();
                            GlobalVariableInfor.isPlayRedPacketRain = true;
                            MainSceneManager.Instance.ShowPanel(MainSceneManager.E_PanelType.RedPacketRainPanel);
                            CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.PacketRain_Finish, new string[] { "红包雨完成", "0" });
                            GameInfoEvent.SendGameEvent(GameEventType.PacketRain_Finish, new string[] { "红包雨完成", "0" });
                        });
                    }
                    break;
                case 4:
                    MainSceneManager.Instance.CloseCurrentPanel();
                    MainSceneManager.Instance.ShowPanel(MainSceneManager.E_PanelType.LotteryPanel);
                    break;
            }
        }
        else
        {
            m_GoButtonObj.GetComponent<Button>().interactable = false;
        }
    }

    private void GetAwardOnClick()
    {

        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.QuestReward_Click, new string[] { "红包任务领奖参与", string.Format("任务编号:{0}", m_TaskId) });
        GameInfoEvent.SendGameEvent(GameEventType.QuestReward_Click, new string[] { "红包任务领奖参与", string.Format("任务编号:{0}", m_TaskId) });
        // Ids 1 and 2 grant the reward right after a non-rewarded ad call. Higher ids grant it
        // only inside the rewarded video callback when the result is true.
        if (m_TaskId <= 2)
        {
            MonoSingletonBase<ADInterface>.Instance.SendADEvent(ADType.RedGift, ADSpot.SceneVideoAD_GetTaskReward);
            switch (m_TaskId)
            {
                case 1:
                    PlayerPrefs.SetString(GlobalVariableInfor.CompleteNumberInfor, "true");
                    break;
                case 2:
                    PlayerPrefs.SetString(GlobalVariableInfor.OpenRedPacketRainNumberInfor, "true");
                    break;
                case 3:
                    PlayerPrefs.SetString(GlobalVariableInfor.CompleteRedPacketCountInfor, "true");
                    break;
                case 4:
                    PlayerPrefs.SetString(GlobalVariableInfor.WatchVideoCountInfor, "true");
                    break;
            }
            // Clears the waiting-reward flag that UpdateTaskInfor set when the target was reached.
            GlobalVariableInfor.isReviveTask = false;
            GlobalVariableInfor.isTaskRevive = true;
            // Invoke looks the method up by name, so renaming InitRedPacket silently stops this
            // delayed call.
            Invoke("InitRedPacket", 0.3f);
            CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.QuestReward_Finish, new string[] { "红包任务领奖完成", string.Format("任务编号:{0}", m_TaskId) });
            GameInfoEvent.SendGameEvent(GameEventType.QuestReward_Finish, new string[] { "红包任务领奖完成", string.Format("任务编号:{0}", m_TaskId) });
        }
        else
        {
            MonoSingletonBase<ADInterface>.Instance.SendADVideoEvent(ADType.RedGift, ADSpot.RewardVideoAD_GetTaskReward, result =>
            {
                if (!result)
                {
                    return;
                }

                switch (m_TaskId)
                {
                    case 1:
                        PlayerPrefs.SetString(GlobalVariableInfor.CompleteNumberInfor, "true");
                        break;
                    case 2:
                        PlayerPrefs.SetString(GlobalVariableInfor.OpenRedPacketRainNumberInfor, "true");
                        break;
                    case 3:
                        PlayerPrefs.SetString(GlobalVariableInfor.CompleteRedPacketCountInfor, "true");
                        break;
                    case 4:
                        PlayerPrefs.SetString(GlobalVariableInfor.WatchVideoCountInfor, "true");
                        break;
                }
                GlobalVariableInfor.isReviveTask = false;
                GlobalVariableInfor.isTaskRevive = true;
                // Same saving and delayed reward as the ad branch above, run only once the video
                // reports success.
                Invoke("InitRedPacket", 0.3f);
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.QuestReward_Finish, new string[] { "红包任务领奖完成", string.Format("任务编号:{0}", m_TaskId) });
                GameInfoEvent.SendGameEvent(GameEventType.QuestReward_Finish, new string[] { "红包任务领奖完成", string.Format("任务编号:{0}", m_TaskId) });

            });
        }
    }



    private void InitRedPacket()
    {
        // Loads the reward canvas from Resources on each call; a missing path makes Load return
        // null and Instantiate throw.
        Instantiate(Resources.Load<GameObject>("WangZuanBan/RedPacketCanvas"));
    }

    /// <summary>
    /// Every call site shows exactly one of the two buttons.
    /// </summary>
    private void DisplayButton(bool showGo, bool showGetAward)
    {
        m_GoButtonObj.SetActive(showGo);
        m_GetAwardButtonObj.SetActive(showGetAward);
    }


}
