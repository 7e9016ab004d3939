/*
 * Runs the menus of a level scene: the start screen, the in-game overlay, the lose and win panels,
 * the skin shop, and the sound and vibration toggles. Awake rearranges the prefab layout and
 * spawns extra retry and skip buttons. Start reads PlayerPrefs and the static isRetry flag to
 * choose between showing the start screen and going straight into play through Play.
 * Retrymenu_show and nextlvl are coroutines that open the end panels, and the button handlers then
 * reload the scene whose name is the saved lvl_num. Lasting state sits in PlayerPrefs keys such as
 * lvl_num, GemAmount, chrindx, the chr_unlcok_ flags and show_the_hole_enter, while isRetry
 * survives a reload as a static field.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Menu_Score_Manager : MonoBehaviour
{
    public Camera MainCam;
    /// <summary>
    /// Static handle assigned in Awake; it refers to whichever instance ran Awake most recently.
    /// </summary>
    public static Menu_Score_Manager MenuManager;
    public GameObject StartMenu;
    public GameObject RetryMenu;
    public GameObject NextLvlMenu;
    public GameObject Progress_obj;
    public GameObject enter_hole;
    public Button Options_btn;
    public Button Home_btn;
    public Button Retrybtn;
    public Button NoAdsbtn;
    public Button NoAdsbtn_retry;
    public Button Playbtn;
    public Button Nextbtn;
    public Image snd_btn_on;            // 声音按钮开关
    public Image snd_btn_off;
    public Image vib_btn_on;
    public Image vib_btn_off;
    public Image gem;                     //   钻石
    public Image Skins_img;             //  皮肤商城
    /// <summary>
    /// Indexed by the saved chrindx minus one: chrindx 0 leaves all of these inactive, and chrindx
    /// 3 turns on Charactors[2].
    /// </summary>
    public GameObject[] Charactors = new GameObject[6];  //  皮肤人物
    public ParticleSystem[] Cards = new ParticleSystem[6]; //  通关纸片
    /// <summary>
    /// Tiks[0] marks the default skin and Tiks[n] marks Charactors[n-1], so this array holds one
    /// more entry than Charactors.
    /// </summary>
    public Image[] Tiks = new Image[7];
    public Text retry_Score_txt;
    public Text NextLevel_score_txt;
    public Text Percentage_txt;            // 清理完成度
    public Text Current_lvl_txt;
    public Text Next_lvl_txt;
    public Text clap_txt;
    public Text level_no;
    public Text gem_txt_skins;
    public Animator OptionsAnimation;
    public Color[] fourcolor_clap = new Color[4];
    /// <summary>
    /// Copy of the saved lvl_num taken in Start; nextlvl advances it and writes it back.
    /// </summary>
    public int SceneNumber;
    /// <summary>
    /// True means the options panel is closed, so the next Options call plays the opening clip;
    /// Start sets it to true.
    /// </summary>
    private bool options_drop_down;
    private bool gotonextlvl;
    /// <summary>
    /// Start overwrites this with 2, replacing the Inspector value; LateUpdate moves enter_hole by
    /// duration units per second.
    /// </summary>
    public float duration = 1f;            // 洞口移动速度
    public GameObject tips;
    private GameObject HomeButton;
    private GameObject retryButton;
    private GameObject NextButton;

    /// <summary>
    /// Static so it survives SceneManager.LoadScene: the retry handlers set it before reloading,
    /// and the next Start reads it to skip the start screen, then clears it.
    /// </summary>
    private static bool isRetry;
    private static bool isNext;
    /// <summary>
    /// Set by Retrymenu_show and nextlvl when an end panel opens, and cleared by the reload
    /// handlers.
    /// </summary>
    public static bool isWin;
    public static bool isLose;

    private GameObject moreGame;

    /// <summary>
    /// Spawned in Start and hidden when either end panel opens.
    /// </summary>
    private GameObject GemBG;//钻石背景
    
    private Sprite skinSprite;
    private Sprite skinBgSprite;

    private GameObject Skin;

    /// <summary>
    /// Stays null when showRedGift is off, which is why MainMenu_btn and Play check it before
    /// toggling.
    /// </summary>
    private GameObject mainPanel;

    private void Awake()
    {
        MenuManager = this;
        skinSprite = Resources.Load<Sprite>("image1");
        skinBgSprite = Resources.Load<Sprite>("imagebg");
        Skin = transform.Find("/Canvas/Skins").gameObject;
        Skin.GetComponent<Image>().sprite = skinBgSprite;
        Skin.GetComponent<Image>().color = Color.white;
        Skin.GetComponent<Image>().type = Image.Type.Sliced;
        // Children 3 through 9 of the Skins object, seven in all, receive the shared slot sprite,
        // so that object needs at least ten children.
        for (int i = 3;i<=9;i++)
        {
            if (Skin.transform.GetChild(i))
            {
                Skin.transform.GetChild(i).GetComponent<Image>().sprite = skinSprite;
            }
        }

        // Stretches the start and retry menus to the screen's pixel size, then places the retry
        // panel's children at fixed anchored positions; these are picked by child index, so
        // reordering the children in the prefab moves the wrong elements.
        StartMenu.GetComponent<RectTransform>().sizeDelta =new Vector2(Screen.width,Screen.height);
        RetryMenu.GetComponent<RectTransform>().sizeDelta =new Vector2(Screen.width,Screen.height);
        RetryMenu.GetComponent<Image>().sprite = null;
        RetryMenu.transform.GetChild(2).GetComponent<RectTransform>().anchoredPosition3D =new Vector3(1.4f, 794.55f, 0f);
        RetryMenu.transform.GetChild(3).GetComponent<RectTransform>().anchoredPosition3D =new Vector3(1.4f, 515.65f, 0f);
        RetryMenu.transform.GetChild(4).GetComponent<RectTransform>().anchoredPosition3D =new Vector3(38.2f, 515.65f, 0f);
        RetryMenu.transform.GetChild(5).GetComponent<RectTransform>().anchoredPosition3D =new Vector3(-191, 375.05f, 0f);
        RetryMenu.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition3D =new Vector3(0f, 154, 0f);
        RetryMenu.transform.GetChild(1).GetComponent<RectTransform>().anchoredPosition3D =new Vector3(348.35f, 44, 0f);
        // Same treatment for the win panel: full-screen size and fixed positions for its first
        // three children.
        NextLvlMenu.GetComponent<RectTransform>().sizeDelta=new Vector2(Screen.width,Screen.height);
        NextLvlMenu.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition3D=new Vector3(0f,228f, 0f);
        NextLvlMenu.transform.GetChild(1).GetComponent<RectTransform>().anchoredPosition3D=new Vector3(-41.9f, 759.75f, 0f);
        NextLvlMenu.transform.GetChild(2).GetComponent<RectTransform>().anchoredPosition3D=new Vector3(-250,477,0);

        GameObject.Find("Canvas").SetActive(true);
        GameObject.Find("Border_fanse").transform.localScale=new Vector3(0.85f,6,1);
        
        // Removes the object that holds the vibration-on image, taking the vibration toggle group
        // out of the scene.
        Destroy(vib_btn_on.transform.parent.gameObject);
        // The extra in-game retry and skip buttons come from Resources; SetParent with false keeps
        // their prefab-local layout, and SetAsFirstSibling puts them first in this object's
        // children so later siblings draw over them. Start hides them and Play shows them.
        retryButton = Instantiate(Resources.Load<GameObject>("RetryButton"));
        retryButton.transform.SetParent(transform, false);
        retryButton.transform.SetAsFirstSibling();
        // The lambda calls retrty_btn1, the in-game retry that reloads the level with isRetry set.
        retryButton.GetComponent<Button>().onClick.AddListener(()=> { retrty_btn1();});
        NextButton = Instantiate(Resources.Load<GameObject>("NextButton"));
        NextButton.transform.SetParent(transform, false);
        NextButton.transform.SetAsFirstSibling();
        // Skipping goes through a reward video; only a completed video advances the level, via
        // NextCallBack.
        NextButton.GetComponent<Button>().onClick.AddListener(NextBtnOnClick);
    }

    public void NextBtnOnClick()
    {
        // The outcome arrives later through the callback, so nothing here changes the level
        // directly.
        MonoSingletonBase<ADInterface>.Instance.SendADVideoEvent(ADType.RewardVideoAD,ADSpot.Skip,NextCallBack);
    }

    public void NextCallBack(bool result)
    {
        // A false result leaves the current level running.
        if (result)
        {
            nextlvl_btn1();
        }
    }

    void Start()
    {
        isNext = true;
        isWin = false;
        if(tips!=null)
            tips.SetActive(false);
        gem.GetComponent<CanvasGroup>().alpha=1;
        // Hidden until Play so the in-game buttons do not appear over the start screen.
        retryButton.SetActive(false);
        NextButton.SetActive(false);
        Home_btn.GetComponent<RectTransform>().anchoredPosition += new Vector2(0,30);
        // The lookup name includes a trailing space, so the scene object must carry exactly that
        // name for Find to succeed.
        gem_txt_skins = GameObject.Find("gem_txt_skins ").GetComponent<Text>();
        duration=2;
        MainCam = Camera.main;
        
        fourcolor_clap[0] = new Color(1f / 255f, 190f / 255f, 254f / 255f);                 // 天青
        fourcolor_clap[1] = new Color(173f / 255f, 1 , 2f / 255f);       // 柠檬绿
        fourcolor_clap[2] = new Color(143f / 255f, 0, 1);              // 紫色
        fourcolor_clap[3] = new Color(1, 0, 109f / 255f);               // 玫瑰红
        options_drop_down = true;
        // PlayerPrefs.GetInt returns 0 for a missing key, so a first launch treats sound and
        // vibration as on; 1 means off for both settings.
        if (PlayerPrefs.GetInt("snd_mode") == 0)
        {
            snd_btn_on.enabled = true;
            snd_btn_off.enabled = false;
        }
        else
        {
            snd_btn_on.enabled = false;
            snd_btn_off.enabled = true;
        }
        if (PlayerPrefs.GetInt("vib_mode") == 0)
        {
            vib_btn_on.enabled = true;
            vib_btn_off.enabled = false;
        }
        else
        {
            vib_btn_on.enabled = false;
            vib_btn_off.enabled = true;
        }

        // The labels are offset from the stored number: lvl_num 4 shows 5 as current and 6 as
        // next.
        SceneNumber = PlayerPrefs.GetInt("lvl_num");
        Current_lvl_txt.text = (SceneNumber + 1).ToString();
        Next_lvl_txt.text = (SceneNumber + 2).ToString();
        gem_txt_skins.text = PlayerPrefs.GetInt("GemAmount").ToString();
        
        // chrindx 0 is the default skin with no character shown; values 1 to 6 activate
        // Charactors[chrindx - 1]. This must run before UpdateSkinInfor, which sets the shop ticks
        // from whichever character is active.
        if (PlayerPrefs.GetInt("chrindx") != 0)
        {
            Charactors[PlayerPrefs.GetInt("chrindx")-1].SetActive(true);
        }

        // A normal load shows the start screen and may build the red-packet panel; a load started
        // by retrty_btn or retrty_btn1 goes straight into Play and clears the flag, so the load
        // after it starts normally again.
        if (isRetry == false)
        {
            MainMenu_btn();
            Debug.Log("不重试");
            JudgeIsInitRedPacketSystem();
        }
        else
        {
            Play();
            Debug.Log("重试");
            isRetry = false;
        }

        // Set to 1 by nextlvl_btn and nextlvl_btn1 before their reload. It forces Play even if the
        // start screen was shown above, reveals enter_hole for LateUpdate to move, and is reset to
        // 0 so it acts for one load only.
        if (PlayerPrefs.GetInt("show_the_hole_enter") == 1)
        {
            enter_hole.SetActive(true);
            Play();
            PlayerPrefs.SetInt("show_the_hole_enter", 0);
        }
        else
        {
            enter_hole.SetActive(false);
        }
        
        UpdateSkinInfor();

        GameObject logo = Instantiate(Resources.Load<GameObject>("Logo"));
        logo.transform.SetParent(StartMenu.transform, false);
        if (BuildSetting.Instance.showMoreGame)
        {
            moreGame = Instantiate(Resources.Load<GameObject>("MoreGame"));
            moreGame.transform.SetParent(StartMenu.transform, false);

            moreGame.GetComponent<Button>().onClick.AddListener(() =>
            {
                MonoSingletonBase<PlatformSetting>.Instance.MoreGame();
            });
        }

        // StartMenu is inactive here when Play ran above, so this ad request is made only when the
        // load stays on the start screen.
        if (StartMenu.activeSelf)
        {
            //原主页cp广告
            MonoSingletonBase<ADInterface>.Instance.SendADEvent(ADType.CPAD,ADSpot.Main);
        }

        Options_btn.transform.GetComponent<RectTransform>().anchoredPosition += new Vector2(0,17);
        gem.GetComponent<RectTransform>().anchoredPosition -= new Vector2(507.57f,38.35f);
        gem.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition += new Vector2(46.1f,31.9f);

        // Retrymenu_show and nextlvl hide GemBG, so they rely on Start having created it first.
        GemBG = Instantiate(Resources.Load<GameObject>("GemBG"));
        GemBG.transform.SetParent(transform,false);
        GemBG.transform.SetSiblingIndex(2);
    }

    void JudgeIsInitRedPacketSystem()
    {
        // With red gifts off this returns at once and mainPanel stays null.
        if (!BuildSetting.Instance.showRedGift)
        {
            return;
        }
        // When MainSceneManager has no instance, the panel is created from Resources. Otherwise
        // the existing hub's object becomes the mainPanel.
        if (MainSceneManager.Instance==null)
        {
            //如果不存在
            mainPanel=Instantiate(Resources.Load<GameObject>("WangZuanBan/MainPanel"),transform,false);
            // Sibling index 2 places the panel near the front of this object's children, so later
            // siblings draw over it.
            mainPanel.transform.SetSiblingIndex(2);
            mainPanel.SetActive(true);
        }
        else
        {
            mainPanel = MainSceneManager.Instance.gameObject;
            mainPanel.SetActive(true);
        }
    }

    private void LateUpdate()
    {
        // Each frame enter_hole moves toward height 16.5 and depth -18.5 while keeping its x, by
        // at most Time.deltaTime * duration; with duration 2 at 60 frames per second that is about
        // 0.033 units a frame, and MoveTowards stops on the target without overshooting.
        if(enter_hole!=null)
            enter_hole.transform.position = Vector3.MoveTowards(enter_hole.transform.position, new Vector3(enter_hole.transform.position.x, 16.5f, -18.5f), Time.deltaTime * duration);
    }

    public void MainMenu_btn()
    {
        // Only a click on an object named Home reloads the level; LoadScene does not end this
        // method, so the start-screen setup below still runs in this call. When Start calls this
        // with no such selection, only that setup runs.
        if (EventSystem.current.currentSelectedGameObject != null && EventSystem.current.currentSelectedGameObject.name == "Home")
        {
            isRetry = false;
            Time.timeScale = 1;
            PlayerPrefs.SetInt("show_the_hole_enter", 0);
            SceneManager.LoadScene(PlayerPrefs.GetInt("lvl_num").ToString());
        }

        StartMenu.gameObject.SetActive(true);
        // Each call adds one more SkinImg instance under StartMenu's second child.
        GameObject Skinimg = Instantiate(Resources.Load<GameObject>("SkinImg"));
        Skinimg.transform.SetParent(StartMenu.transform.GetChild(1), false);

        // Stops eating on the EatTheBoxes singleton while the start screen is up; Play turns it
        // back on.
        EatTheBoxes.eatTheBoxes.Starttoeat = false;
        // Alpha hides and blocksRaycasts disables input; the two are set together so a hidden
        // control cannot be clicked.
        Options_btn.GetComponent<CanvasGroup>().alpha = 1;
        Options_btn.GetComponent<CanvasGroup>().blocksRaycasts=true;
        Home_btn.GetComponent<CanvasGroup>().alpha = 0;
        Home_btn.GetComponent<CanvasGroup>().blocksRaycasts=false;
        Progress_obj.GetComponent<CanvasGroup>().alpha = 0;
        retryButton.SetActive(false);
        NextButton.SetActive(false);

        if(tips!=null)
            tips.SetActive(false);
        if (mainPanel != null&&BuildSetting.Instance.showRedGift)
        {
            mainPanel.SetActive(true);
        }
    }

    public void Play()
    {
        // Restores normal time in case a previous state changed it, then swaps the start-screen
        // controls for the in-game ones, mirroring the settings MainMenu_btn applies.
        Time.timeScale = 1;
        StartMenu.SetActive(false);
        Options_btn.GetComponent<CanvasGroup>().alpha = 0;
        Options_btn.GetComponent<CanvasGroup>().blocksRaycasts = false;
        Home_btn.GetComponent<CanvasGroup>().alpha = 1;
        Home_btn.GetComponent<CanvasGroup>().blocksRaycasts = true;
        Progress_obj.GetComponent<CanvasGroup>().alpha = 1;
        gem.GetComponent<CanvasGroup>().alpha=1;
        EatTheBoxes.eatTheBoxes.Starttoeat = true;
        retryButton.SetActive(true);
        NextButton.SetActive(true);
        if(tips!=null)
            tips.SetActive(true);
        // The red-packet panel is hidden during play and shown again by MainMenu_btn.
        if (mainPanel != null&&BuildSetting.Instance.showRedGift)
        {
            mainPanel.SetActive(false);
        }
    }

    public void Options()
    {
        if (options_drop_down == true)
        {
            // Both clip names must exist on OptionsAnimation's controller; each call plays one and
            // flips the flag.
            OptionsAnimation.Play("Options");
            options_drop_down = false;
        }
        else
        {
            OptionsAnimation.Play("Options_rev");
            options_drop_down = true;
        }
    }

    // 打开皮肤商城
    public void Skins()
    {
        // Visibility uses CanvasGroup rather than SetActive, so the shop stays active while
        // hidden; the gem label is refreshed because purchases change the stored amount.
        Skins_img.transform.GetChild(0).GetComponent<Text>().text = "皮肤";
        Skins_img.GetComponent<CanvasGroup>().blocksRaycasts = true;
        Skins_img.GetComponent<CanvasGroup>().alpha = 1;
        gem_txt_skins.text = PlayerPrefs.GetInt("GemAmount").ToString();
    }

    public void Skn0()
    {
        // Default skin: hides every character, ticks only Tiks[0] and saves chrindx 0 so the next
        // Start shows no character.
        Tiks[0].enabled = true;
        for (int tr = 0; tr < Charactors.Length; tr++)
        {
            Charactors[tr].SetActive(false);
        }
        for (int tr = 1; tr < Tiks.Length; tr++)
        {
            Tiks[tr].enabled = false;
        }
        PlayerPrefs.SetInt("chrindx", 0);
    }

    void UpdateSkinInfor()
    {
        // The video-unlock slot is child 4: its child 1 is hidden and a Video_Skin1 prefab is
        // added to it. Children 4 through 9 stand for skins 1 through 6, each checked against
        // chr_unlcok_(index - 3).
        Skins_img.transform.GetChild(4).GetChild(1).gameObject.SetActive(false);
        GameObject videoSkin = Instantiate(Resources.Load<GameObject>("Video_Skin1"));
        videoSkin.transform.SetParent(Skins_img.transform.GetChild(4), false);

        // For an unlocked slot only its badge child is hidden, child 3 for the video slot and
        // child 1 for the rest. A locked slot, or any child past 9, is dimmed to alpha 150/255
        // (about 0.59) and gets a Skin_Lock overlay that the Skn handlers later hide.
        for (int ti = 4; ti < Skins_img.transform.childCount; ti++)
        {
            if (ti == 4 && PlayerPrefs.GetInt("chr_unlcok_1") == 1)
            {
                Skins_img.transform.GetChild(4).GetChild(3).gameObject.SetActive(false);
            }
            else if (ti == 5 && PlayerPrefs.GetInt("chr_unlcok_2") == 1)
            {
                Skins_img.transform.GetChild(5).GetChild(1).gameObject.SetActive(false);
            }
            else if (ti == 6 && PlayerPrefs.GetInt("chr_unlcok_3") == 1)
            {
                Skins_img.transform.GetChild(6).GetChild(1).gameObject.SetActive(false);
            }
            else if (ti == 7 && PlayerPrefs.GetInt("chr_unlcok_4") == 1)
            {
                Skins_img.transform.GetChild(7).GetChild(1).gameObject.SetActive(false);
            }
            else if (ti == 8 && PlayerPrefs.GetInt("chr_unlcok_5") == 1)
            {
                Skins_img.transform.GetChild(8).GetChild(1).gameObject.SetActive(false);
            }
            else if (ti == 9 && PlayerPrefs.GetInt("chr_unlcok_6") == 1)
            {
                Skins_img.transform.GetChild(9).GetChild(1).gameObject.SetActive(false);
            }
            else
            {
                Skins_img.transform.GetChild(ti).GetComponent<Image>().color = new Color(1f, 1f, 1f, 150f / 255f);
                GameObject skinLock = Instantiate(Resources.Load<GameObject>("Skin_Lock"));
                skinLock.transform.SetParent(Skins_img.transform.GetChild(ti), false);
            }
        }

        // Ticks follow the active character: an active Charactors[i] enables Tiks[i + 1], and if
        // none is active Tiks[0] marks the default. Example: chrindx 2 activated Charactors[1] in
        // Start, so Tiks[2] lights.
        int inactiveCount = 0;

        for (int tii = 0; tii < Charactors.Length; tii++)
        {
            if (Charactors[tii].activeSelf == false)
            {
                inactiveCount++;
            }
            else
            {
                Tiks[tii + 1].enabled = true;
            }
        }

        if (inactiveCount == Charactors.Length)
        {
            Tiks[0].enabled = true;
        }

        // Layout pass: children 3 and 4 are skipped, with child 3's second child hidden; from
        // child 5 on, each slot's child 1 is made opaque white, and it and its first child are
        // shifted horizontally by fixed amounts.
        for (int a = 3; a < Skins_img.transform.childCount; a++)
        {
            if (a < 5)
            {
                if (a == 3)
                {
                    Skins_img.transform.GetChild(3).GetChild(1).gameObject.SetActive(false);
                }
                continue;
            }
            Skins_img.transform.GetChild(a).GetChild(1).GetComponent<Image>().color = new Color(1, 1, 1, 1);
            Skins_img.transform.GetChild(a).GetChild(1).GetChild(0).GetComponent<RectTransform>().anchoredPosition -= new Vector2(87.4f, 0);
            Skins_img.transform.GetChild(a).GetChild(1).GetComponent<RectTransform>().anchoredPosition += new Vector2(6.6f, 0);

        }
        // These are relative moves, so running this method twice on the same panel would shift
        // everything twice.
        Skins_img.transform.GetChild(2).GetComponent<RectTransform>().anchoredPosition -= new Vector2(36f, 0);
        Skins_img.transform.GetChild(2).GetChild(0).GetComponent<RectTransform>().anchoredPosition += new Vector2(117.8f, 96.6f);

    }
    
    /// <summary>
    /// 皮肤一
    /// 观看视频解锁
    /// </summary>
    public void Skn1()
    {
        Debug.Log("PlayerPrefs.GetInt('chr_unlcok_1')   "+PlayerPrefs.GetInt("chr_unlcok_1"));
        // Skin 1 is unlocked by a reward video instead of gems. Once chr_unlcok_1 is 1, a press
        // activates Charactors[0], ticks Tiks[1], clears the others and saves chrindx 1.
        if (PlayerPrefs.GetInt("chr_unlcok_1") == 1)
        {
            Charactors[0].SetActive(true);
            Tiks[1].enabled = true;


            for (int tr = 1; tr < Charactors.Length; tr++)
            {
                Charactors[tr].SetActive(false);
            }
            for (int tr = 0; tr < Tiks.Length; tr++)
            {
                if (tr != 1)
                {
                    Tiks[tr].enabled = false;
                }
            }
            PlayerPrefs.SetInt("chrindx", 1);
            Skins_img.transform.GetChild(4).GetChild(3).gameObject.SetActive(false);
            Skins_img.transform.GetChild(4).GetComponent<Image>().color = new Color(1, 1, 1, 1);
            // Unity names instantiated copies with a (Clone) suffix; searching under the selected
            // object finds the overlay only when the clicked button is the slot itself.
            if (EventSystem.current.currentSelectedGameObject.transform.Find("Skin_Lock(Clone)") != null)
            {
                EventSystem.current.currentSelectedGameObject.transform.Find("Skin_Lock(Clone)").gameObject.SetActive(false);
            }
        }
        else
        {
            // After the video, Skn1CallBack records the unlock and calls Skn1 again, which then
            // takes the branch above.
            MonoSingletonBase<ADInterface>.Instance.SendADVideoEvent(ADType.RewardVideoAD,
                ADSpot.UnlockSkin,
                Skn1CallBack);
        }
    }

    void Skn1CallBack(bool result)
    {
        // A declined or failed video brings no unlock and no selection.
        if (!result)
        {
            return;
        }
        // Saving the unlock before re-entering Skn1 is what makes the second call select the skin
        // rather than request another video.
        PlayerPrefs.SetInt("chr_unlcok_1", 1);
        Skn1();
    }

    public void Skn2()
    {
        // The non-short-circuit | evaluates both tests; enough gems or an earlier unlock selects
        // skin 2. Example: 12 gems and locked selects it and leaves 2; 8 gems and locked does
        // nothing and shows no message. The charge below applies only on the first purchase.
        if (PlayerPrefs.GetInt("GemAmount") >= 10 | PlayerPrefs.GetInt("chr_unlcok_2") == 1)
        {
            Charactors[1].SetActive(true);
            Tiks[2].enabled = true;
            for (int tr = 0; tr < Charactors.Length; tr++)
            {
                if (tr != 1)
                {
                    Charactors[tr].SetActive(false);
                }
            }
            for (int tr = 0; tr < Tiks.Length; tr++)
            {
                if (tr != 2)
                {
                    Tiks[tr].enabled = false;
                }
            }
            PlayerPrefs.SetInt("chrindx", 2);

            if (PlayerPrefs.GetInt("chr_unlcok_2") == 0)
            {
                // The new total is written to PlayerPrefs first, then copied into the in-game
                // counter on deactive_boxes and into the shop label so both displays agree.
                PlayerPrefs.SetInt("GemAmount", PlayerPrefs.GetInt("GemAmount") - 10);
                deactive_boxes.DeactiveBoxes.gemTxt.text = PlayerPrefs.GetInt("GemAmount").ToString();
                PlayerPrefs.SetInt("chr_unlcok_2", 1);
                gem_txt_skins.text = PlayerPrefs.GetInt("GemAmount").ToString();
            }
            if(EventSystem.current.currentSelectedGameObject.transform.Find("Skin_Lock(Clone)")!=null)
            {
                EventSystem.current.currentSelectedGameObject.transform.Find("Skin_Lock(Clone)").gameObject.SetActive(false);
            }

            // Hides slot 5's badge and restores full opacity, undoing the dimming UpdateSkinInfor
            // gives locked slots.
            Skins_img.transform.GetChild(5).GetChild(1).gameObject.SetActive(false);
            Skins_img.transform.GetChild(5).GetComponent<Image>().color = new Color(1, 1, 1, 1);
        }

    }

    public void Skn3()
    {
        // Same flow as Skn2 at a price of 15 gems, with Charactors[2], Tiks[3], chrindx 3 and slot
        // child 6.
        if (PlayerPrefs.GetInt("GemAmount") >= 15 | PlayerPrefs.GetInt("chr_unlcok_3") == 1)
        {
            Charactors[2].SetActive(true);
            Tiks[3].enabled = true;
            for (int tr = 0; tr < Charactors.Length; tr++)
            {
                if (tr != 2)
                {
                    Charactors[tr].SetActive(false);
                }
            }
            for (int tr = 0; tr < Tiks.Length; tr++)
            {
                if (tr != 3)
                {
                    Tiks[tr].enabled = false;
                }
            }
            PlayerPrefs.SetInt("chrindx", 3);

            if (PlayerPrefs.GetInt("chr_unlcok_3") == 0)
            {
                PlayerPrefs.SetInt("GemAmount", PlayerPrefs.GetInt("GemAmount") - 15);
                deactive_boxes.DeactiveBoxes.gemTxt.text = PlayerPrefs.GetInt("GemAmount").ToString();
                PlayerPrefs.SetInt("chr_unlcok_3", 1);
                gem_txt_skins.text = PlayerPrefs.GetInt("GemAmount").ToString();
            }
            if(EventSystem.current.currentSelectedGameObject.transform.Find("Skin_Lock(Clone)")!=null)
            {
                EventSystem.current.currentSelectedGameObject.transform.Find("Skin_Lock(Clone)").gameObject.SetActive(false);
            }

            Skins_img.transform.GetChild(6).GetChild(1).gameObject.SetActive(false);
            Skins_img.transform.GetChild(6).GetComponent<Image>().color = new Color(1, 1, 1, 1);
        }
    }

    public void Skn4()
    {
        // Price 20 gems; selects Charactors[3], Tiks[4], chrindx 4 and slot child 7.
        if (PlayerPrefs.GetInt("GemAmount") >= 20 | PlayerPrefs.GetInt("chr_unlcok_4") == 1)
        {
            Charactors[3].SetActive(true);
            Tiks[4].enabled = true;
            for (int tr = 0; tr < Charactors.Length; tr++)
            {
                if (tr != 3)
                {
                    Charactors[tr].SetActive(false);
                }
            }
            for (int tr = 0; tr < Tiks.Length; tr++)
            {
                if (tr != 4)
                {
                    Tiks[tr].enabled = false;
                }
            }
            PlayerPrefs.SetInt("chrindx", 4);

            if (PlayerPrefs.GetInt("chr_unlcok_4") == 0)
            {
                PlayerPrefs.SetInt("GemAmount", PlayerPrefs.GetInt("GemAmount") - 20);
                deactive_boxes.DeactiveBoxes.gemTxt.text = PlayerPrefs.GetInt("GemAmount").ToString();
                PlayerPrefs.SetInt("chr_unlcok_4", 1);
                gem_txt_skins.text = PlayerPrefs.GetInt("GemAmount").ToString();
            }
            if(EventSystem.current.currentSelectedGameObject.transform.Find("Skin_Lock(Clone)")!=null)
            {
                EventSystem.current.currentSelectedGameObject.transform.Find("Skin_Lock(Clone)").gameObject.SetActive(false);
            }

            Skins_img.transform.GetChild(7).GetChild(1).gameObject.SetActive(false);
            Skins_img.transform.GetChild(7).GetComponent<Image>().color = new Color(1, 1, 1, 1);
        }

    }
    public void Skn5()
    {
        // Price 20 gems; selects Charactors[4], Tiks[5], chrindx 5 and slot child 8.
        if (PlayerPrefs.GetInt("GemAmount") >= 20 | PlayerPrefs.GetInt("chr_unlcok_5") == 1)
        {
            Charactors[4].SetActive(true);
            Tiks[5].enabled = true;
            for (int tr = 0; tr < Charactors.Length; tr++)
            {
                if (tr != 4)
                {
                    Charactors[tr].SetActive(false);
                }
            }
            for (int tr = 0; tr < Tiks.Length; tr++)
            {
                if (tr != 5)
                {
                    Tiks[tr].enabled = false;
                }
            }
            PlayerPrefs.SetInt("chrindx", 5);

            if (PlayerPrefs.GetInt("chr_unlcok_5") == 0)
            {
                PlayerPrefs.SetInt("GemAmount", PlayerPrefs.GetInt("GemAmount") - 20);
                deactive_boxes.DeactiveBoxes.gemTxt.text = PlayerPrefs.GetInt("GemAmount").ToString();
                PlayerPrefs.SetInt("chr_unlcok_5", 1);
                gem_txt_skins.text = PlayerPrefs.GetInt("GemAmount").ToString();
            }
            if(EventSystem.current.currentSelectedGameObject.transform.Find("Skin_Lock(Clone)")!=null)
            {
                EventSystem.current.currentSelectedGameObject.transform.Find("Skin_Lock(Clone)").gameObject.SetActive(false);
            }

            Skins_img.transform.GetChild(8).GetChild(1).gameObject.SetActive(false);
            Skins_img.transform.GetChild(8).GetComponent<Image>().color = new Color(1, 1, 1, 1);
        }
    }

    public void Skn6()
    {
        // Price 20 gems; selects Charactors[5], Tiks[6], chrindx 6 and slot child 9.
        if (PlayerPrefs.GetInt("GemAmount") >= 20 | PlayerPrefs.GetInt("chr_unlcok_6") == 1)
        {
            Charactors[5].SetActive(true);
            Tiks[6].enabled = true;
            // Stopping one short of Length skips the final element, which with six characters is
            // the Charactors[5] just activated.
            for (int tr = 0; tr < Charactors.Length - 1; tr++)
            {
                Charactors[tr].SetActive(false);
            }
            for (int tr = 0; tr < Tiks.Length; tr++)
            {
                if (tr != 6)
                {
                    Tiks[tr].enabled = false;
                }
            }
            PlayerPrefs.SetInt("chrindx", 6);

            if (PlayerPrefs.GetInt("chr_unlcok_6") == 0)
            {
                PlayerPrefs.SetInt("GemAmount", PlayerPrefs.GetInt("GemAmount") - 20);
                deactive_boxes.DeactiveBoxes.gemTxt.text = PlayerPrefs.GetInt("GemAmount").ToString();
                PlayerPrefs.SetInt("chr_unlcok_6", 1);
                gem_txt_skins.text = PlayerPrefs.GetInt("GemAmount").ToString();
            }
            if(EventSystem.current.currentSelectedGameObject.transform.Find("Skin_Lock(Clone)")!=null)
            {
                EventSystem.current.currentSelectedGameObject.transform.Find("Skin_Lock(Clone)").gameObject.SetActive(false);
            }

            Skins_img.transform.GetChild(9).GetChild(1).gameObject.SetActive(false);
            Skins_img.transform.GetChild(9).GetComponent<Image>().color = new Color(1, 1, 1, 1);
        }
    }



    public void close_Skins()
    {
        // Hides the shop and stops it catching clicks while it stays active.
        Skins_img.GetComponent<CanvasGroup>().blocksRaycasts = false;
        Skins_img.GetComponent<CanvasGroup>().alpha = 0;
    }

    public void sound()
    {
        // 0 means on, so a press at 0 turns sound off, stores 1 and pauses the BGMController's
        // AudioSource; a press at 1 does the reverse and resumes playback.
        if (PlayerPrefs.GetInt("snd_mode") == 0)
        {
            snd_btn_on.enabled = false;
            snd_btn_off.enabled = true;
            PlayerPrefs.SetInt("snd_mode", 1);
            BGMController.Instance.GetComponent<AudioSource>().Pause();
        }
        else
        {
            snd_btn_on.enabled = true;
            snd_btn_off.enabled = false;
            PlayerPrefs.SetInt("snd_mode", 0);
            BGMController.Instance.GetComponent<AudioSource>().Play();
        }
    }
    public void Viberation()
    {
        // Only the stored vib_mode and the two icons change here.
        if (PlayerPrefs.GetInt("vib_mode") == 0)
        {
            vib_btn_on.enabled = false;
            vib_btn_off.enabled = true;
            PlayerPrefs.SetInt("vib_mode", 1);
        }
        else
        {
            vib_btn_on.enabled = true;
            vib_btn_off.enabled = false;
            PlayerPrefs.SetInt("vib_mode", 0);
        }
    }

    /// <summary>
    /// Lose sequence, run as a coroutine. The part before the wait hides the gem display and sets
    /// the flags at once; WaitForSeconds counts scaled time, so a Time.timeScale of 0 would hold
    /// the panel back.
    /// </summary>
    public IEnumerator Retrymenu_show()
    {
        if(tips!=null)
            tips.SetActive(false);
        GemBG.SetActive(false);
        gem.GetComponent<CanvasGroup>().alpha = 0;
        isLose = true;
        isWin = false;
        MonoSingletonBase<ADInterface>.Instance.SendADEvent(ADType.NativeStartAD,ADSpot.Information);
        // With red gifts on, the panel's own retry button is hidden and a RedPacketCanvas is
        // spawned instead.
        if (BuildSetting.Instance.showRedGift)
        {
            Retrybtn.gameObject.SetActive(false);
            //失败
            Instantiate(Resources.Load<GameObject>("WangZuanBan/RedPacketCanvas"));
        }
        
        yield return new WaitForSeconds(1f);
        
        // Home_btn is deactivated outright here rather than faded, and the lose panel becomes
        // visible and clickable.
        Home_btn.gameObject.SetActive(false);
        retryButton.SetActive(false);
        NextButton.SetActive(false);
        RetryMenu.GetComponent<CanvasGroup>().alpha = 1;
        RetryMenu.GetComponent<CanvasGroup>().blocksRaycasts=true;
        Progress_obj.GetComponent<CanvasGroup>().alpha = 0;
        Options_btn.GetComponent<CanvasGroup>().alpha = 0;
        Options_btn.GetComponent<CanvasGroup>().blocksRaycasts=false;
        retry_Score_txt.text ="最高分:" +  PlayerPrefs.GetInt("bst_score").ToString();
        retry_Score_txt.GetComponent<Shadow>().effectDistance = new Vector2(5, -5);
        // FloorToInt truncates the cleared percentage, so 87.9 shows as 87 and 99.99 shows as 99.
        Percentage_txt.text = "进度" + Mathf.FloorToInt(deactive_boxes.DeactiveBoxes.Cleaned_percentage) + "%";
        // The panel's labels are found by child index under Percentage_txt's parent, so their
        // hierarchy order matters.
        Percentage_txt.transform.parent.GetChild(2).GetComponent<Text>().text = "游戏失败";
        Percentage_txt.GetComponent<Shadow>().effectDistance = new Vector2(8, -8);
        Percentage_txt.transform.parent.GetChild(4).GetComponent<Text>().text = "";
        Percentage_txt.transform.parent.GetChild(2).GetComponent<Shadow>().effectDistance = new Vector2(10, -10);
        EatTheBoxes.eatTheBoxes.Starttoeat = false;
        GameObject Skinimg = Instantiate(Resources.Load<GameObject>("SkinImg"));
        Skinimg.transform.SetParent(RetryMenu.transform.GetChild(1), false);
    }

    

    public void retrty_btn()
    {
        // Retry from the lose panel: closes the native ad, requests the fail-spot video, sets
        // isRetry so the reloaded scene skips the start screen, and clears the hole flag so the
        // entrance is not shown.
        MonoSingletonBase<ADInterface>.Instance.SendADEvent(ADType.NativeEndAD,ADSpot.Information);
        MonoSingletonBase<ADInterface>.Instance.SendADEvent(ADType.SceneVideoAD,ADSpot.Fail);
        isRetry = true;
        Time.timeScale = 1;
        PlayerPrefs.SetInt("show_the_hole_enter", 0);
        isLose = false;
        SceneManager.LoadScene(PlayerPrefs.GetInt("lvl_num").ToString());
    }

    /// <summary>
    /// 用户选择红包关卡的选项
    /// </summary>
    public void RetryLevelByRedPacket()
    {
        // Unlike the retry buttons, this leaves isRetry false, so the reloaded scene opens on the
        // start screen.
        isRetry = false;
        Time.timeScale = 1;
        PlayerPrefs.SetInt("show_the_hole_enter", 0);
        isLose = false;
        SceneManager.LoadScene(PlayerPrefs.GetInt("lvl_num").ToString());
    }

    public void retrty_btn1()
    {
        // In-game retry: unlike retrty_btn it sends only the retry-spot video request, then
        // reloads the same level straight into play.
        MonoSingletonBase<ADInterface>.Instance.SendADEvent(ADType.SceneVideoAD,ADSpot.Retry);
        isRetry = true;
        Time.timeScale = 1;
        PlayerPrefs.SetInt("show_the_hole_enter", 0);
        isLose = false;
        SceneManager.LoadScene(PlayerPrefs.GetInt("lvl_num").ToString());

    }

    /// <summary>
    /// Win sequence, also a coroutine. The part before the first wait hides the gem display and
    /// in-game buttons and sets isWin; with red gifts on, it also raises the stored completion
    /// count and hides the panel's next button.
    /// </summary>
    public IEnumerator nextlvl()
    {
        if (tips != null)
            tips.SetActive(false);
        GemBG.SetActive(false);
        gem.GetComponent<CanvasGroup>().alpha = 0;

        isWin = true;
        isLose = false;
        retryButton.SetActive(false);
        NextButton.SetActive(false);
        MonoSingletonBase<ADInterface>.Instance.SendADEvent(ADType.NativeStartAD,ADSpot.Information);
        if (BuildSetting.Instance.showRedGift)
        {
            int completeNumber = GlobalVariableInfor.GetCompleteNumber();
            // The pre-increment stores the new value: a stored count of 3 becomes 4.
            PlayerPrefs.SetInt(GlobalVariableInfor.CompleteNumberKey, ++completeNumber);

            Nextbtn.gameObject.SetActive(false);

            Instantiate(Resources.Load<GameObject>("WangZuanBan/RedPacketCanvas"));
        }
        Options_btn.GetComponent<CanvasGroup>().alpha = 0;
        Options_btn.GetComponent<CanvasGroup>().blocksRaycasts = false;
        yield return new WaitForSeconds(1f);
        
        // After one second every particle system in Cards plays, and half a second later the panel
        // text and level number are filled in.
        for (int i = 0; i < Cards.Length; i++)
        {
            Cards[i].Play();
        }
        yield return new WaitForSeconds(0.5f);
        Progress_obj.GetComponent<CanvasGroup>().alpha = 0;
        level_no.transform.parent.GetComponent<Text>().text = "关卡";
        level_no.resizeTextMaxSize = 180;
        level_no.transform.parent.GetComponent<Text>().resizeTextMaxSize = 180;
        level_no.transform.parent.GetChild(1).GetComponent<Text>().text = "已经全部清除!";
        level_no.transform.parent.GetChild(1).GetComponent<Shadow>().effectDistance = new Vector2(5, -5);
        // Advances the saved level with a wrap: lvl_num 58 becomes 59, and 59 becomes 1, not 0.
        // SceneNumber held the old lvl_num, so the label shows the new value, which equals the
        // number Current_lvl_txt showed for the cleared level, e.g. 4 becomes 5 when 5 was
        // displayed.
        if (PlayerPrefs.GetInt("lvl_num") < 59)
        {
            SceneNumber += 1;
            level_no.text = SceneNumber.ToString();
            PlayerPrefs.SetInt("lvl_num", SceneNumber);
        }
        else
        {
            SceneNumber = 1;
            level_no.text = SceneNumber.ToString();
            PlayerPrefs.SetInt("lvl_num", SceneNumber);
        }
        // The panel opens only after the level number is saved, so nextlvl_btn reloads the
        // advanced level.
        NextLvlMenu.GetComponent<CanvasGroup>().alpha = 1;
        NextLvlMenu.GetComponent<CanvasGroup>().blocksRaycasts = true;
        NextLevel_score_txt.text = "最高分: " + PlayerPrefs.GetInt("bst_score");
        NextLevel_score_txt.color = new Color(165f / 255f, 228f / 255f, 50f / 255f, 1);
        NextLevel_score_txt.GetComponent<Shadow>().effectDistance = new Vector2(5, -5);
        EatTheBoxes.eatTheBoxes.Starttoeat = false;
    }

    public void nextlvl_btn()
    {
        // nextlvl has already advanced lvl_num, so this only closes the ads and panel, sets
        // show_the_hole_enter so the next Start plays the hole entrance, and hands off to
        // GoToNextLvl.
        MonoSingletonBase<ADInterface>.Instance.SendADEvent(ADType.NativeEndAD,ADSpot.Information);
        MonoSingletonBase<ADInterface>.Instance.SendADEvent(ADType.SceneVideoAD,ADSpot.Complete);
        isNext = true;
        isWin = false;
        NextLvlMenu.GetComponent<CanvasGroup>().alpha = 0;
        NextLvlMenu.GetComponent<CanvasGroup>().blocksRaycasts =false;
        PlayerPrefs.SetInt("show_the_hole_enter", 1);
        StartCoroutine(GoToNextLvl(2f));
    }

    /// <summary>
    /// 通关玩家选择红包关卡界面
    /// </summary>
    public void NextLevelByRedPacket()
    {
        // Loads the level saved by nextlvl with isRetry false and no hole entrance, so the next
        // scene opens on the start screen.
        isRetry = false;
        isWin = false;
        Time.timeScale = 1;
        PlayerPrefs.SetInt("show_the_hole_enter", 0);
        SceneManager.LoadScene(PlayerPrefs.GetInt("lvl_num").ToString());
    }


    public void nextlvl_btn1()
    {
        // This adds one to the saved level with the same wrap at 59 that nextlvl applies. The scene
        // loaded later is named by this number as text, so a scene with that name must exist.
        PlayerPrefs.SetInt("lvl_num", PlayerPrefs.GetInt("lvl_num") < 59 ? PlayerPrefs.GetInt("lvl_num") + 1 : 1);
        // When reached through NextCallBack, nextlvl has not run, so advancing lvl_num above
        // counts the skipped level once.
        isNext = true;
        isWin = false;
        NextLvlMenu.GetComponent<CanvasGroup>().alpha = 0;
        NextLvlMenu.GetComponent<CanvasGroup>().blocksRaycasts = false;
        PlayerPrefs.SetInt("show_the_hole_enter", 1);
        StartCoroutine(GoToNextLvl(2f));
    }

    

    IEnumerator GoToNextLvl(float time)
    {
        // Enables the main camera's seeksteer component for time seconds, then disables it and
        // loads the scene named by lvl_num; both callers pass 2. Camera.main must carry that
        // component for these calls to work.
        Camera.main.GetComponent<seeksteer>().enabled = true;
        yield return new WaitForSeconds(time);
        Camera.main.GetComponent<seeksteer>().enabled = false;
        SceneManager.LoadScene(PlayerPrefs.GetInt("lvl_num").ToString());
    }
}
