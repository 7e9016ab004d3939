/*
 * Runs the prize wheel panel. Each enable reads the saved number of used draws, computes the
 * remaining count as LotteryTotalCount minus that number, and shows the free, video or empty
 * state; Update keeps the remaining-count text in step. A draw, free or after a rewarded video,
 * goes through Spin. Spin saves the new used count at once, picks a slot by a weighted roll,
 * redirects it when that prize's debris is already full, and tweens the wheel to that slot. When
 * the tween finishes, OnSpinComplete adds a random number of pieces to the matching debris key,
 * and the controls are re-enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class LotteryPanel : MonoBehaviour
{
    [Header("返回按钮")]
    [SerializeField]
    private Button m_BackButton;

    [Header("转盘")]
    [SerializeField]
    GameObject m_LotteryObj;
    [Header("抽奖按钮")]
    [SerializeField]
    Button m_DrawButtonObj;
    [Header("免费/视频内容/次数用完")]
    [SerializeField]
    GameObject m_FreeContent;
    [SerializeField]
    GameObject m_VideoContent;
    [SerializeField]
    GameObject m_NullContent;

    [Header("转盘灯光效果父物体位置")]
    [SerializeField]
    Transform m_LightsParentTrans;
    /// <summary>
    /// Sized in Awake from the child count; InitFor fills it with the first grandchild of each
    /// child, one light per slot marker.
    /// </summary>
    private GameObject[] m_LightsAllObj;

    //转盘各数值信息
    int[] types = { 0, 1, 2, 3, 4, 5 };
    /// <summary>
    /// The draw is a number from 0 to 99, compared with these upper bounds. Slot 0 gets 0 to 9,
    /// slot 3 gets 30 to 79 (half), and slot 5 gets 90 to 99.
    /// </summary>
    int[] chance = { 10, 20, 30, 80, 90, 100 };

    [Header("剩余次数")]
    [SerializeField]
    Text m_RemainingCountText;        

    [Header("我的收货地址按钮")]
    [SerializeField]
    private Button m_HarvestAddressButton;

    [Header("收货界面")]
    [SerializeField]
    private GameObject m_AddressPanel;

    [Header("已保存")]
    [SerializeField]
    private Button m_SureButton;

    /// <summary>
    /// Remaining draws; recomputed from uselotteryCount every frame.
    /// </summary>
    int lotteryCount = 0;
    /// <summary>
    /// Mirror of the saved use count, loaded in InitFor and incremented in Spin.
    /// </summary>
    int uselotteryCount = 0;

    /// <summary>
    /// Set only when a rewarded video succeeded, so the finish event is sent for video draws alone
    /// and then cleared.
    /// </summary>
    bool isVideo = false;

    Tweener spinTween;

    int count = 0;
    int addCount = 0;
    int randomCount = 0;

    int DebrisNumbercount = 0;

    private void Awake()
    {
        m_BackButton.onClick.AddListener(() => { Destroy(gameObject); });

        m_DrawButtonObj.onClick.AddListener(() => {
            // With a total of 10, remaining counts 10 and 9 are free, so the first two draws are
            // free, the next eight need a video, and after that only the tip shows.
            if (lotteryCount > 8) 
            {
                Spin();
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.WheelUse_Free, "转盘参与-免费", "0");
                GameInfoEvent.SendGameEvent(GameEventType.WheelUse_Free, "转盘参与-免费", "0");

                return;
            }

            if (lotteryCount > 0) 
            {
                // Spins only when the callback reports true; a failed or skipped video changes
                // nothing.
                MonoSingletonBase<ADInterface>.Instance.SendADVideoEvent(ADType.RedGift, ADSpot.RewardVideoAD_UseLottery, result => 
                {
                    if (result)
                    {
                        isVideo = true;
                        Spin();
                        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.WheelUse_AD_Click, "转盘参与-视频", "0");
                        GameInfoEvent.SendGameEvent(GameEventType.WheelUse_AD_Click, "转盘参与-视频", "0");
                    }
                });

                return;
            }
            StartCoroutine(MainSceneManager.Instance.ShowTips("今天转盘次数已用完,请明天再来!"));
        });

        //收货地址按钮
        m_HarvestAddressButton.onClick.AddListener(() => { m_AddressPanel.SetActive(true); });
        //收货界面保存按钮
        m_SureButton.onClick.AddListener(() => 
        { 
            m_AddressPanel.SetActive(false); 
            StartCoroutine(MainSceneManager.Instance.ShowTips("已保存"));
        }
        );
        

        m_LightsAllObj = new GameObject[m_LightsParentTrans.childCount];
    }

    private void OnEnable()
    {
        InitFor();
    }

    private void Update()
    {
        UpdateInfor();
    }


    /// <summary>
    /// 初始化界面
    /// </summary>
    private void InitFor()
    {
        for (int i = 0; i < m_LightsParentTrans.childCount; i++)
        {
            // Every light starts hidden on each enable.
            m_LightsAllObj[i] = m_LightsParentTrans.GetChild(i).GetChild(0).gameObject;
            m_LightsAllObj[i].SetActive(false);
        }

        m_LotteryObj.transform.rotation = new Quaternion(0f, 0f, 0f, 0f); 

        m_BackButton.interactable = true;
        // Reading from PlayerPrefs on every enable picks up draws spent during earlier openings.
        uselotteryCount = GlobalVariableInfor.GetUseLotteryCount();             //已使用次数
        lotteryCount = GlobalVariableInfor.LotteryTotalCount - uselotteryCount;//剩余次数

        if (lotteryCount > 8)         //免费
        {
            DisplayContent(true, false, false);
            return;
        }

        if (lotteryCount > 0)   //视频
        {
            DisplayContent(false, true, false);
            return;
        }

        DisplayContent(false, false, true);
    }

    /// <summary>
    /// 更新信息
    /// </summary>
    private void UpdateInfor()
    {
        // Because this reruns each frame, the increment in Spin is reflected here before the tween
        // completes.
        lotteryCount = GlobalVariableInfor.LotteryTotalCount - uselotteryCount;
        m_RemainingCountText.text = $"(剩余{lotteryCount}次)";
    }


    /// <summary>
    /// 开始转盘
    /// </summary>
    private void Spin()
    {
        // Saved before the wheel moves, so the draw counts as spent even if the panel is closed
        // during the spin.
        uselotteryCount++;
        PlayerPrefs.SetInt(GlobalVariableInfor.UseLotteryCount, uselotteryCount);

        // All three buttons stay locked until the tween's completion callback, which prevents a
        // second spin or leaving mid-spin.
        m_BackButton.interactable = false;
        m_DrawButtonObj.interactable = false;
        //收货地址按钮
        m_HarvestAddressButton.interactable = false;

        StartCoroutine(OnPlayLightsAnimator(true));

        //随机数
        int rand = Random.Range(0, 100);
        int targetIndex = 0;
        for (int i = 0; i < chance.Length; i++)
        {
            if (rand < chance[i])
            {
                targetIndex = i;
                break;
            }
        }

        // A full prize is swapped for slot 3, so the wheel lands on the replacement slot rather
        // than the rolled one.
        targetIndex = JudgeIsEnoughDebrisNum(targetIndex);

        //随机结果以及对应概率
        float angleOne = 360f / types.Length;
        float endValue = -1 * (angleOne * targetIndex + angleOne * 2);
        float finalValue = -360f * 10 + endValue;

        // FastBeyond360 lets the rotation run past 360 so all ten turns play over 4 seconds,
        // easing in and out.
        spinTween = m_LotteryObj.transform.DORotate(Vector3.forward * finalValue, 4f, RotateMode.FastBeyond360).SetEase(Ease.InOutCirc).SetId("UseLottery");
        spinTween.OnComplete(() =>
        {
            StartCoroutine(OnPlayLightsAnimator(false));
            OnSpinComplete(targetIndex);

            m_BackButton.interactable = true;
            m_DrawButtonObj.interactable = true;
            m_HarvestAddressButton.interactable = true;


            // lotteryCount already reflects this draw, so after the second free draw (remaining 8)
            // the panel switches to the video state.
            if (lotteryCount > 8)
            {
                DisplayContent(true, false, false);
            }
            else if (lotteryCount > 0)
            {
                DisplayContent(false, true, false);
            }
            else
            {
                DisplayContent(false, false, true);
            }

            if (isVideo)
            {
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.WheelUse_AD_Finish, "转盘完成-视频", "0");
                GameInfoEvent.SendGameEvent(GameEventType.WheelUse_AD_Finish, "转盘完成-视频", "0");
                isVideo = false;
            }
        });
    }


    /// <summary>
    /// 转盘完成回调处理
    /// </summary>
    /// <param name="index"></param>
    private void OnSpinComplete(int index)
    {
        // Each prize slot adds pieces to its own debris key by reading the current count, adding
        // to it and saving.
        Debug.Log("index " + index);
        switch (index)
        {
            case 0:
                // randomCount is 1 to 10: values 1–6 give one piece (60%), 7–9 give two (30%) and
                // 10 gives three (10%).
                randomCount = Random.Range(1, 11);
                addCount = randomCount <= 6 ? 1 : randomCount <= 9 ? 2 : 3;
                StartCoroutine(MainSceneManager.Instance.ShowTips($"获得200元话费卡碎片*{addCount}"));
                count = GlobalVariableInfor.GetTwoHundredDebrisNumber();
                count += addCount;
                PlayerPrefs.SetInt(GlobalVariableInfor.TwoHundredDebris, count);
                break;
            case 1:
                randomCount = Random.Range(1, 11);
                addCount = randomCount <= 6 ? 1 : randomCount <= 9 ? 2 : 3;
                StartCoroutine(MainSceneManager.Instance.ShowTips($"获得air Pod2 碎片*{addCount}"));
                count = GlobalVariableInfor.GetAirPodsDebrisNumber();
                count += addCount;
                PlayerPrefs.SetInt(GlobalVariableInfor.AirPodsDebris, count);
                break;
            case 2:
                randomCount = Random.Range(1, 11);
                addCount = randomCount <= 6 ? 1 : randomCount <= 9 ? 2 : 3;
                StartCoroutine(MainSceneManager.Instance.ShowTips($"获得荣耀30Pro 手机碎片*{addCount}"));
                count = GlobalVariableInfor.GetHonourDebrisNumber();
                count += addCount;
                PlayerPrefs.SetInt(GlobalVariableInfor.HonourDebris, count);
                break;
            case 3:
                // Slot 3 uses a simpler split: 1–5 give one piece and 6–10 give two, each half the
                // time.
                addCount = Random.Range(1, 11) <= 5 ? 1 : 2;
                StartCoroutine(MainSceneManager.Instance.ShowTips($"获得0.3元红包碎片*{addCount}"));
                count = GlobalVariableInfor.GetOneHundredDebrisNumber();
                count += addCount;
                PlayerPrefs.SetInt(GlobalVariableInfor.OneHundredDebris, count);
                break;
            case 4:
                randomCount = Random.Range(1, 11);
                addCount = randomCount <= 6 ? 1 : randomCount <= 9 ? 2 : 3;
                StartCoroutine(MainSceneManager.Instance.ShowTips($"获得iPhone11Pro 手机碎片*{addCount}"));
                count = GlobalVariableInfor.GetiPhoneDebrisNumber();
                count += addCount;
                PlayerPrefs.SetInt(GlobalVariableInfor.iPhoneDebris, count);
                break;
            case 5:
                randomCount = Random.Range(1, 11);
                addCount = randomCount <= 6 ? 1 : randomCount <= 9 ? 2 : 3;
                StartCoroutine(MainSceneManager.Instance.ShowTips($"获得100元京东卡碎片*{addCount}"));
                count = GlobalVariableInfor.GetJingDongCardDebrisNumber();
                count += addCount;
                PlayerPrefs.SetInt(GlobalVariableInfor.JingDongCardDebris, count);
                break;
            default:
                break;
        }
    }


    /// <summary>
    /// 判断碎片是否集齐，集齐则改为积分
    /// </summary>
    /// <returns></returns>
    private int JudgeIsEnoughDebrisNum(int targetIndex)
    {
        // Slots 0, 1, 2, 4 and 5 fall back to slot 3 once their saved debris reaches 55; slot 3 is
        // never redirected.
        switch (targetIndex)
        {
            case 0:
                DebrisNumbercount = GlobalVariableInfor.GetTwoHundredDebrisNumber();
                if (DebrisNumbercount >= 55)
                    return 3;
                return targetIndex;
            case 1:
                DebrisNumbercount = GlobalVariableInfor.GetAirPodsDebrisNumber();
                if (DebrisNumbercount >= 55)
                    return 3;
                return targetIndex;
            case 2:
                DebrisNumbercount = GlobalVariableInfor.GetHonourDebrisNumber();
                if (DebrisNumbercount >= 55)
                    return 3;
                return targetIndex;
            case 3:
                return targetIndex;
            case 4:
                DebrisNumbercount = GlobalVariableInfor.GetiPhoneDebrisNumber();
                if (DebrisNumbercount >= 55)
                    return 3;
                return targetIndex;
            case 5:
                DebrisNumbercount = GlobalVariableInfor.GetJingDongCardDebrisNumber();
                if (DebrisNumbercount >= 55)
                    return 3;
                return targetIndex;
            default:
                return targetIndex;
        }
    }

    /// <summary>
    /// Turning on lights them one by one every 0.3 seconds; turning off clears them one per frame.
    /// </summary>
    private IEnumerator OnPlayLightsAnimator(bool turnOn)
    {
        if (turnOn)
        {
            for (int i = 0; i < m_LightsParentTrans.childCount; i++)
            {
                m_LightsAllObj[i].SetActive(true);
                yield return new WaitForSeconds(0.3f);
            }
        }
        else
        {
            for (int i = 0; i < m_LightsParentTrans.childCount; i++)
            {
                m_LightsAllObj[i].SetActive(false);
                yield return null;
            }
        }
    }
    private void OnDisable()
    {
        // Kills tweens on the wheel transform; a killed spin does not run its OnComplete, so the
        // reward and the button reset are skipped.
        m_LotteryObj.transform.DOKill();
    }

    /// <summary>
    /// Each call here passes exactly one true, so one of the three states shows at a time.
    /// </summary>
    private void DisplayContent(bool showFree,bool showVideo,bool showNull)
    {
        m_FreeContent.SetActive(showFree);
        m_VideoContent.SetActive(showVideo);
        m_NullContent.SetActive(showNull);
    }
}
