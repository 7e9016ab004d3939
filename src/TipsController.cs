/*
 * Shows m_Content in the text when Start runs and destroys the tip one second later. Start is a
 * coroutine, so Unity waits without blocking.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 红包雨游戏系统提示
/// </summary>
public class TipsController : MonoBehaviour
{    //提示文本
    public string m_Content;
    [SerializeField]
    private Text m_Text;

    void Awake()
    {

    }

    IEnumerator Start()
    {
        //显示提示
        m_Text.text = m_Content;
        //指定时间后销毁
        yield return new WaitForSeconds(1f);
        Destroy(this.gameObject);
    }

    private void OnDisable()
    {

    }

}
