/*
 * Drives the daily sign-in reward panel. Every frame it checks GlobalVariableInfor to decide
 * whether the claim button can be pressed. A click plays an ad, opens the red packet canvas and
 * records the selected day as claimed in PlayerPrefs. The day items set the selected day and
 * isEnableReviveButton; this panel only reads them and clears the flag after a claim.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailySignInPanel : MonoBehaviour
{
        [Header("天数")]
        [SerializeField]
        private int days;

        [Header("每日奖励关闭按钮")]
        [SerializeField]
        private Button m_CloseButton;

        [Header("领取按钮")]
        [SerializeField]
        private Button m_GetRewardButton;

    private bool isRevive;

    private void Awake()
    {
        // Closing destroys the whole panel object rather than hiding it.
        m_CloseButton.onClick.AddListener(() =>
        {
            Destroy(gameObject);
        });
         m_GetRewardButton.onClick.AddListener(GetRewardButtonOnClick);
        days = GlobalVariableInfor.Days;
    }

    private void OnEnable()
    {

        days = GlobalVariableInfor.Days;
    }
    void Update()
    {

        Debug.Log("可领取每日奖励次数 "+GlobalVariableInfor.CanReviveAwardCount);
        JudgeIsEnableRewardButton();
    }

    private void JudgeIsEnableRewardButton()
    {
        // This runs every frame, so the button state follows the globals without any event. The
        // button is enabled only when a claim count remains, a day item has allowed claiming, and
        // the selected day passes IsGetAwardOfAllDays.
        isRevive = GlobalVariableInfor.CanReviveAwardCount>0;
        if (isRevive&& GlobalVariableInfor.isEnableReviveButton&& GlobalVariableInfor.IsGetAwardOfAllDays(GlobalVariableInfor.DefaultSelectDays))
        {
            PlayerPrefs.SetInt(GlobalVariableInfor.HasDailyCheck, 1);
            m_GetRewardButton.interactable = true;
        }
        else
        {
            PlayerPrefs.DeleteKey(GlobalVariableInfor.HasDailyCheck);
            m_GetRewardButton.interactable = false;
        }
    }
    private void GetRewardButtonOnClick()
    {
            //播放广告
            MonoSingletonBase<ADInterface>.Instance.SendADEvent(ADType.RedGift, ADSpot.SceneVideoAD_SignIn);
            GlobalVariableInfor.isDailySignIn = true;

            Instantiate(Resources.Load<GameObject>("WangZuanBan/RedPacketCanvas"));
            // Lowering the count and clearing isEnableReviveButton make the next Update disable
            // the button, so the same selection cannot be claimed twice.
            GlobalVariableInfor.CanReviveAwardCount--;
            // Both keys get the selected day number appended, so day 3 is stored under each base
            // key followed by 3.
            PlayerPrefs.SetInt(GlobalVariableInfor.RevivesRewardOfDays+ GlobalVariableInfor.DefaultSelectDays, 1);
            PlayerPrefs.SetInt(GlobalVariableInfor.AlreadyRevivesAwardOfDays + GlobalVariableInfor.DefaultSelectDays, 1);
        GlobalVariableInfor.isEnableReviveButton = false;
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.DailySign, new string[] { "签到参与", $"第{GlobalVariableInfor.DefaultSelectDays}天签到" });
        GameInfoEvent.SendGameEvent(GameEventType.DailySign, new string[] { "签到参与", $"第{GlobalVariableInfor.DefaultSelectDays}天签到" });
        // The panel removes itself only once the cycle is finished and no claims remain.
        if (GlobalVariableInfor.Days >= GlobalVariableInfor.MaxDaysOfCycle && GlobalVariableInfor.CanReviveAwardCount <= 0)
            {
                Destroy(this.gameObject);
            }
    }



}
