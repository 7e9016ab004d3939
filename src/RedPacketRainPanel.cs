/*
 * Runs one round of the red packet rain each time the panel is enabled. OnEnable counts the
 * opening and starts StartGame, which hides the children, shows a 3-2-1 countdown, then sets
 * startGame and launches the spawn loop. From then on Update counts m_GameTime down and shows the
 * caught total. At zero it spawns the reward canvas and destroys the panel, which also ends both
 * coroutines. Disabling or destroying the panel saves the current time under the cooling key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;




/// <summary>
/// 红包雨主游戏界面
/// </summary>
public class RedPacketRainPanel : MonoBehaviour
{
    //游戏倒计时时长
    [SerializeField]
    private float m_GameTime = 10;

    [Header("小游戏剩余时间")]
    [SerializeField]
    Text m_RemainingTimeText;
    [Header("接到红包数量")]
    [SerializeField]
    Text m_GetCountText;


    [Header("倒计时开始游戏时间")]
    [SerializeField]
    Text m_CountDownTimeText;

    //生成红包间隔时长
    [Header("每多少秒生成一个红包")]
    [SerializeField]
    private float m_InitSpanTime = 0.5f;

    [Header("生成红包一系列信息")]
    [SerializeField]
    private Transform m_StartTrans;
    [SerializeField]
    private Transform m_EndTrans;
    [SerializeField]
    private Transform m_InitObjTrans;
    [SerializeField]
    private GameObject m_RedpacketPrefab;
    //红包掉落到指定位置的持续时间
    [Header("红包掉落到指定位置的持续时间")]
    [SerializeField]
    private float m_Duration = 6;

    /// <summary>
    /// 是否开始游戏红包雨
    /// </summary>
    bool startGame;

    //游戏界面记录时间（假如重新进入游戏界面时间恢复到开始状态）
    float recordGameCooltime;

    private GameObject initPrefab;

    private void Awake()
    {
        // Keeps the Inspector time so every enable restarts the round from the full duration, not
        // from whatever a previous round left.
        recordGameCooltime = m_GameTime;
    }



    private void OnEnable()
    {
        int i = GlobalVariableInfor.GetOpenRedPacketRainNumber();
        // Stores the opening count plus one. The test below increments i a second time, so it
        // matches only when the count read before this opening was 0.
        PlayerPrefs.SetInt(GlobalVariableInfor.OpenRedPacketRainNumber, ++i);
        if (++i == 2)
        {
            GlobalVariableInfor.isTaskRevive = true;
        }
        m_GameTime = recordGameCooltime;
        StartCoroutine(StartGame());


    }


    /// <summary>
    /// 开始游戏之前的倒计时秒数
    /// </summary>
    /// <returns></returns>
    IEnumerator StartGame()
    {
        //开始游戏就清除红包雨接受到得红包总数
        GlobalVariableInfor.GetRedPacketCount = 0;
        //先关闭部分子对象
        for (int i = 0; i < this.transform.childCount; i++)
        {
            this.transform.GetChild(i).gameObject.SetActive(false);
        }
        m_CountDownTimeText.fontSize = 400;
        m_CountDownTimeText.text = "3";
        m_CountDownTimeText.gameObject.SetActive(true);
        yield return new WaitForSeconds(1f);

        m_CountDownTimeText.text = "2";
        yield return new WaitForSeconds(1f);

        m_CountDownTimeText.text = "1";
        yield return new WaitForSeconds(1f);
        m_CountDownTimeText.fontSize = 200;

        m_CountDownTimeText.text = "开始";
        yield return new WaitForSeconds(0.5f);
        m_CountDownTimeText.gameObject.SetActive(false);
        //剩余字体显示
        for (int i = 0; i < this.transform.childCount - 1; i++)
        {
            // Stops at childCount - 1, so the last child stays hidden after the countdown.
            this.transform.GetChild(i).gameObject.SetActive(true);
        }
        startGame = true;

        //开始生成红包雨
        StartCoroutine(InitGenerateRedPacket());
    }


    /// <summary>
    /// 生成红包种子
    /// </summary>
    IEnumerator InitGenerateRedPacket()
    {


        while (true)
        {
            //获取横坐标范围
            float startX = UnityEngine.Random.Range(-450f, 450f);
            //获取纵坐标   从c处开始下落
            float startY = 67;
            //实例耨一个预制体
            initPrefab = Instantiate(m_RedpacketPrefab, new Vector3(startX, startY, 0), Quaternion.identity);
            //设置预制体掉落下来的时间
            initPrefab.GetComponent<RedPacketPrefabCtrl>().duration = m_Duration;

            // Passing worldPositionStays false makes the spawn point local to m_InitObjTrans, with
            // x in [-450, 450) and y 67. The packet's Start runs after this, so it reads that
            // local y.
            initPrefab.transform.SetParent(m_InitObjTrans, false);
            initPrefab.SetActive(true);
            // The loop never ends by itself; it stops when the panel is destroyed, which halts its
            // coroutines.
            yield return new WaitForSeconds(m_InitSpanTime);
        }
    }


    private void Update()
    {
        if (startGame == true) //判断是否开始游戏
        {
            m_GetCountText.text = string.Format("已经接到{0}个红包", GlobalVariableInfor.GetRedPacketCount);

            if (m_GameTime > 0)  //判断游戏时间是否在倒计时
            {
                m_GameTime -= Time.deltaTime;
                // f1 rounds to one decimal, e.g. 7.34 seconds left shows 7.3.
                m_RemainingTimeText.text = "剩余时间：" + m_GameTime.ToString("f1") + " 秒";
            }
            else
            {
                //归0
                m_GameTime = 0;
                m_RemainingTimeText.text = string.Empty;

                //显示最后奖励界面
                Instantiate(Resources.Load<GameObject>("WangZuanBan/RedPacketCanvas"));
                //关闭红包雨倒计时
                startGame = false;
                //红包雨关闭后 清除当前界面
                Destroy(this.gameObject);
            }
        }
    }



    /// <summary>
    /// 在游戏规则失效时间内再次登录游戏保存时间
    /// </summary>
    private void OnDisable()
    {
        // Saved on both disable and destroy, so the key holds the time the panel last closed
        // either way.
        PlayerPrefs.SetString(GlobalVariableInfor.CoolingTime, System.DateTime.Now.ToString());
    }


    /// <summary>
    /// 再开始游戏时销毁时的值
    /// </summary>
    private void OnDestroy()
    {
        PlayerPrefs.SetString(GlobalVariableInfor.CoolingTime, System.DateTime.Now.ToString());

    }

}
