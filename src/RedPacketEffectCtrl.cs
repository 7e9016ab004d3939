using DG.Tweening;
using UnityEngine;


/// <summary>
/// 接到红包后的效果预制体逻辑控制
/// </summary>
public class RedPacketEffectCtrl : MonoBehaviour
{
    //效果持续时间
    public float duration = 1f;
    /// <summary>
    /// 开始向上飘动位置
    /// </summary>
    float m_StartY;
    /// <summary>
    /// 结束上浮位置
    /// </summary>
    float m_EndY;

    private void Awake()
    {
        this.gameObject.SetActive(true);
        // Awake runs before Start, so the tween always uses 0.3 seconds whatever the inspector
        // sets.
        duration = 0.3f;
    }

    void Start()
    {
        //设置效果向上浮动效果
        m_StartY = this.transform.localPosition.y;
        // Target is 110 local units above the start, e.g. a start at y=50 ends at y=160.
        m_EndY = m_StartY + 110;
        this.transform.DOLocalMoveY(m_EndY, duration).SetEase(Ease.Linear).OnComplete(() =>
        {
            GameObject.DestroyImmediate(this.gameObject);
        });
    }

    private void OnDisable()
    {
        GameObject.Destroy(this.gameObject);

    }



}
