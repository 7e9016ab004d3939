/*
 * Withdrawal screen. Awake copies the global tier amounts into m_Amouts, which each WithdrawItem
 * reads by its id, and OnEnable selects tier 0. Update redraws the pool balance every frame, and
 * the withdraw button compares the selected tier's amount with that balance.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 提现界面
/// </summary>
public class WithdrawPanel : MonoBehaviour
{
    //当前账户余额
    [Header("当前账户余额")]
    [SerializeField]
    private Text m_BalanceText;

    //退出界面按钮
    //提现按钮
    [Header("提现界面按钮")]
    [SerializeField]
    private Button m_BackButton;
    [SerializeField]
    private Button m_WithdrawButton;

    //获取提现数额
    [Header("提现额度设置-4个档次顺序读取")]
    public float[] m_Amouts;

    //当前享有金额
    private float m_HaveMoney;


    private void Awake()
    {
        //获取目标额度 并赋值给提现按钮

        for (int i = 0; i < GlobalVariableInfor.G_TargetMoney.Length; i++)
        {
            // m_Amouts must already hold at least as many slots as G_TargetMoney, since it is
            // filled in place by index.
            m_Amouts[i] = GlobalVariableInfor.G_TargetMoney[i];
        }



        //返回按钮 销毁自身界面
        m_BackButton.onClick.AddListener(() => { Destroy(this.gameObject); });

        m_WithdrawButton.onClick.AddListener(WithdrawOnClick);
    }

    private void OnEnable()
    {
        // Each opening resets the selection and the target amount to the first tier.
        GlobalVariableInfor.SelectWithdrawId = 0;
        GlobalVariableInfor.WithdrawTargetMoney = m_Amouts[0];
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.UI_Withdraw, new string[] { "提现页面打开", "0" });
        GameInfoEvent.SendGameEvent(GameEventType.UI_Withdraw, new string[] { "提现页面打开", "0" });
    }
    private void Update()
    {
        //回归当前红包池中金额
        m_HaveMoney = GlobalVariableInfor.GetMoneyOrPercentOfRedPacket(GlobalVariableInfor.P_HaveMoney);
        // f2 keeps two decimals, e.g. 12.5 shows "12.50 元".
        m_BalanceText.text = m_HaveMoney.ToString("f2") + " 元";
    }

    /// <summary>
    /// 提现点击方法
    /// </summary>
    private void WithdrawOnClick()
    {
        // Uses the balance read in the last Update; a selected amount above it shows the tip and
        // returns.
        if (GlobalVariableInfor.WithdrawTargetMoney > m_HaveMoney)
        {
            Debug.Log("余额不足");
            StartCoroutine(MainSceneManager.Instance.ShowTips("余额不足"));
            return;
        }
    }



}
