/*
 * Controls one selectable day tile in the sign-in grid, identified by m_IdOfDays from 1 to 7. A
 * click writes the tile's day into GlobalVariableInfor.DefaultSelectDays and sets
 * isEnableReviveButton, which the sign-in panel reads every frame to enable its claim button.
 * OnEnable sets the label and completed mask once. Update keeps the selection highlight and the
 * claimed state current.
 */
using UnityEngine;
using UnityEngine.UI;

public class DaysItemCtrl : MonoBehaviour
{
    [SerializeField]
    private GameObject m_CompletedMask;
    [SerializeField]
    private GameObject m_SelectedImg;
    [SerializeField]
    private Text m_Description;
    /// <summary>
    /// Must be between 1 and 7, because it indexes daysContent as m_IdOfDays - 1.
    /// </summary>
    [SerializeField]
    private int m_IdOfDays;
    private string[] daysContent = { "第一天", "第二天", "第三天", "第四天", "第五天", "第六天", "第七天" };

    private Button button;
    /// <summary>
    /// This is read only in Awake, so a later change to GlobalVariableInfor.Days is not seen by
    /// this tile.
    /// </summary>
    private int currentDays;
    private bool isCanRevive;
    private bool isAlreadyRevive;

    private void Awake()
    {
        button = GetComponent<Button>();
        button.onClick.AddListener(OnClickOfDays);
        currentDays = GlobalVariableInfor.Days;
        m_Description.text = daysContent[m_IdOfDays -1];
        m_CompletedMask.SetActive(false);
        m_SelectedImg.SetActive(false);
    }
    private void OnEnable()
    {
        InitInfor();
    }
    void Update()
    {

        UpdateStatus();
    }

    private void InitInfor()
    {
        isCanRevive = GlobalVariableInfor.IsGetAwardOfAllDays(m_IdOfDays);
        isAlreadyRevive = GlobalVariableInfor.IsAlreadyReviveAwardOfDays(m_IdOfDays);
        // If no branch matches, for example a reached day that is not claimable, the label keeps
        // the text it already had.
        if (isCanRevive && !isAlreadyRevive && currentDays >= m_IdOfDays)
        {
            m_Description.text = "可领取";
            m_CompletedMask.SetActive(false);
        }
        else if (isAlreadyRevive)
        {
            m_Description.text = "已领取";
            m_CompletedMask.SetActive(true);
        }
        else if (currentDays < m_IdOfDays)
        {
            m_Description.text = daysContent[m_IdOfDays - 1];
            m_CompletedMask.SetActive(false);
        }
    }


    private void UpdateStatus()
    {
        
        if (GlobalVariableInfor.DefaultSelectDays == m_IdOfDays)
        {
            m_SelectedImg.SetActive(true);
        }
        else
        {
            m_SelectedImg.SetActive(false);
        }

       
        // A claim made through the panel appears here on the next frame, because the claimed state
        // is polled rather than pushed.
        isAlreadyRevive = GlobalVariableInfor.IsAlreadyReviveAwardOfDays(m_IdOfDays);
        if (isAlreadyRevive)
        {
            m_Description.text = "已领取";
            m_CompletedMask.SetActive(true);
        }
    }

    private void OnClickOfDays()
    {
        GlobalVariableInfor.DefaultSelectDays = m_IdOfDays;
        // Claiming is turned off for a day that is not yet reached, already claimed, or failing
        // IsGetAwardOfAllDays. The day stays selected either way.
        if (currentDays < GlobalVariableInfor.DefaultSelectDays || GlobalVariableInfor.IsAlreadyReviveAwardOfDays(m_IdOfDays)||!GlobalVariableInfor.IsGetAwardOfAllDays(m_IdOfDays))
        {
            GlobalVariableInfor.isEnableReviveButton = false;

            return;
        }
        GlobalVariableInfor.isEnableReviveButton = true;
    }
}
