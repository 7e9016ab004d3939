/*
 * Red packet task screen whose close button, wired in Awake, destroys the whole panel object.
 */
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 红包任务界面
/// </summary>
public class RedPacketTaskPanel : MonoBehaviour
{
    //关闭按钮
    [Header("关闭按钮")]
    [SerializeField]
    private Button m_CloseButton;

    private void Awake()
    {
        m_CloseButton.onClick.AddListener(() =>
        {
            Destroy(this.gameObject);

        });


    }

    private void OnEnable()
    {

    }



}
