/*
 * One withdrawal tier button. On enable it shows the amount at index id of the panel's m_Amouts,
 * and a click writes its id and amount into the shared selection.
 */
using UnityEngine;
using UnityEngine.UI;



/// <summary>
/// 提现item单例
/// </summary>
public class WithdrawItem : MonoBehaviour
{
    [SerializeField]
    private WithdrawPanel m_WithdrawPanel;

    //当前项item的id
    [Header("当前项id")]
    [SerializeField]
    private int id;
    //选中框
    [Header("选中框")]
    [SerializeField]
    private GameObject m_SelectObj;
    //提现金额
    [Header("提现金额")]
    [SerializeField]
    private Text m_CashText;

    //item本身组件
    private Button button;

    //当前提现档次金额
    float m_TargetCash;


    private void Awake()
    {

        // Requires a Button on the same object.
        button = GetComponent<Button>();
        button.onClick.AddListener(OnClick);

    }

    private void OnEnable()
    {

        m_TargetCash = m_WithdrawPanel.m_Amouts[id];
        m_CashText.text = m_TargetCash + "元";
    }
    private void Update()
    {
        // Polled every frame, so only the item whose id matches SelectWithdrawId shows its
        // selection frame.
        if (GlobalVariableInfor.SelectWithdrawId == id)
        {
            m_SelectObj.SetActive(true);
        }
        else
        {
            m_SelectObj.SetActive(false);
        }
    }

    private void OnClick()
    {
        GlobalVariableInfor.SelectWithdrawId = id;
        GlobalVariableInfor.WithdrawTargetMoney = m_TargetCash;

    }
}
