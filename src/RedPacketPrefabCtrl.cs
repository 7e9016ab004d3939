/*
 * Drives one falling red packet. In Start it tweens linearly from its local y to the mirrored -y
 * over duration and destroys itself when the tween ends. A pointer press adds one to the global
 * caught count and destroys it at once, and disabling it also destroys it.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.EventSystems;


/// <summary>
/// 红包实例预制体（红包下落部分）
/// </summary>
public class RedPacketPrefabCtrl : MonoBehaviour, IPointerDownHandler
{
    //持续掉落时间
    public float duration = 6f;

    private Button button;

    //起始位置
    float m_StartY;

    //结束位置
    float m_EndY;

    private void Awake()
    {
        this.gameObject.SetActive(true);
    }


    void Start()
    {
        m_StartY = this.transform.localPosition.y;
        // Mirrors the start position across the parent's origin, e.g. a packet placed at y=67
        // falls to y=-67.
        m_EndY = -m_StartY;
        button = GetComponent<Button>();

        this.transform.DOLocalMoveY(m_EndY, duration).SetEase(Ease.Linear).onComplete = () =>
          {
              GameObject.DestroyImmediate(this.gameObject);
          };
    }

    private void OnDisable()
    {
        //被禁用则销毁
        if (this.gameObject != null)
        {
            GameObject.Destroy(this.gameObject);
        }
    }

    private void OnClick()
    {

    }


    /// <summary>
    /// 鼠标布控预制体接口函数
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerDown(PointerEventData eventData)
    {
        if (eventData != null)
        {
            //接到的红包总数加1
            GlobalVariableInfor.GetRedPacketCount++;
            //点击后销毁本体
            Destroy(this.gameObject);
        }
    }
}
