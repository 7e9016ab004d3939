/*
 * Collects whatever collides with this object and drives the level's score, effects and outcome.
 * Each hit object is deactivated at once. Boxes advance the progress bar and score, and half the
 * time they also trigger a clap animation with a random caption. Bombs start a camera shake and
 * the retry menu. Layers 8, 11 and 12 pick particle effects, and layer 11 also adds a gem. When
 * the collected count reaches the number of boxes found at Start without a loss, the script flags
 * win and saves gems. It also disables its collider, and Update then eases the parent toward (0,
 * 0, -7).
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using JetBrains.Annotations;

public class deactive_boxes : MonoBehaviour
{
    /// <summary>
    /// Filled once in Start; only its Count is used, as the level's total box count.
    /// </summary>
    List<GameObject> ListOfBoxes = new List<GameObject>();
    public static deactive_boxes DeactiveBoxes;
    public Animator AnimNextlvl;
    public Animator Clap_anim;
    [NotNull]
    public ParticleSystem BlendTheBoxesEffectbox;
    [NotNull]
    public ParticleSystem BlendTheBoxesEffectBomb;
    [NotNull]
    public ParticleSystem BlendTheBoxesEffectDiamond;
    [NotNull]
    public ParticleSystem CircleEffect;
    [NotNull]
    public ParticleSystem DiamondEffect;
    [NotNull]
    public ParticleSystem Clap_effect_1;
    [NotNull]
    public ParticleSystem Clap_effect_2;
    [NotNull]
    public ParticleSystem Clap_effChild_1;
    [NotNull]
    public ParticleSystem Clap_effChild_2;
    public Text gemTxt;
    public Text MainScore_txt;
    public Text score_to_show;
    public Canvas Canvas;
    public Image progress_line;
    public int ScoreCounter;
    public int GemNumber;
    public int Score;
    public float Speed;
    public float Cleaned_percentage;
    public bool Startprogress;
    public bool win;
    public bool lose;

    public GameObject SkipVideo;

    void Start()
    {
        DeactiveBoxes = this;

        // Only "box" objects active when Start runs are counted, because FindGameObjectsWithTag
        // skips inactive objects.
        foreach (GameObject box in GameObject.FindGameObjectsWithTag("box"))
        {
            ListOfBoxes.Add(box);
        }

        GemNumber = PlayerPrefs.GetInt("GemAmount");

        gemTxt.text = GemNumber.ToString();

        win = false;

        lose = false;

        Startprogress = false;

        // An object named "SkipLvl" with a Button is required here. It starts hidden, and clicking
        // it hides it again.
        SkipVideo = GameObject.Find("SkipLvl");
        SkipVideo.GetComponent<Button>().onClick.AddListener(HideSkipVideo);

        SkipVideo.SetActive(false);
    }
    void HideSkipVideo()
    {
        SkipVideo.SetActive(false);
    }

    void Update()
    {

        if (Startprogress)
        {
            // Each frame the bar's x scale moves a fraction Speed × deltaTime of the remaining gap
            // toward Cleaned_percentage, while y stays 0.3. For example, Speed 2 at 50 frames per
            // second closes 4% of the gap per frame.
            progress_line.rectTransform.localScale = new Vector2(Mathf.Lerp(progress_line.rectTransform.localScale.x, Cleaned_percentage, Speed * Time.deltaTime), 0.3f);
        }

        if (win)
        {
            // Once won, the parent glides toward (0, 0, -7), covering 3 × deltaTime of the
            // remaining distance each frame.
            transform.parent.transform.position = Vector3.Lerp(transform.parent.transform.position, new Vector3(0f, 0f, -7f), Time.deltaTime * 3f);
        }

    }

    void OnCollisionEnter(Collision other)
    {
       // Every colliding object disappears immediately, whatever its tag, before any of the checks
       // below run.
       other.gameObject.SetActive(false);

        #region  box        
        if (other.gameObject.CompareTag("box"))
        {

            if (PlayerPrefs.GetInt("snd_mode") == 0)
            {
                DestroyMyself.Instance.audio.PlayOneShot(DestroyMyself.Instance.audioclip, .5f);
            }

            // Each box is worth 100 divided by the total. With 40 boxes each adds 2.5, so
            // collecting all 40 brings Cleaned_percentage to 100.
            float f = 100f / ListOfBoxes.Count;

            Cleaned_percentage = Cleaned_percentage + f;

            Startprogress = true;

            ScoreCounter++;

            // The best score is the highest number of boxes collected in one run of this object,
            // updated as soon as the running count passes it.
            if (ScoreCounter > PlayerPrefs.GetInt("bst_score"))
                PlayerPrefs.SetInt("bst_score", ScoreCounter);

            // Random.Range with ints excludes the upper bound, so it yields 1 to 30. Fifteen of
            // those values are even, giving a 50% chance of a clap.
            if (Random.Range(1, 31) % 2 == 0)
            {
                // A clap is skipped while the Clap state is already playing, so claps do not
                // restart over one another.
                if (!Clap_anim.GetCurrentAnimatorStateInfo(0).IsName("Clap"))
                {
                    Clap_effect_1.Play();
                    Clap_effChild_1.Play();

                    Clap_effect_2.Play();
                    Clap_effChild_2.Play();

                    // Values 1 to 5 each map to a case, so the default branch is never taken.
                    int rand = Random.Range(1, 6);

                    switch (rand)
                    {
                        case 1:
                            Menu_Score_Manager.MenuManager.clap_txt.text = "很棒!";
                            break;
                        case 2:
                            Menu_Score_Manager.MenuManager.clap_txt.text = "惊呆了!";
                            break;
                        case 3:
                            Menu_Score_Manager.MenuManager.clap_txt.text = "完美!";
                            break;
                        case 4:
                            Menu_Score_Manager.MenuManager.clap_txt.text = "漂亮!";
                            break;
                        case 5:
                            Menu_Score_Manager.MenuManager.clap_txt.text = "很好!";
                            break;
                        default:
                            break;
                    }

                    // Index 0 to 3 is chosen, so fourcolor_clap needs at least four colours.
                    Menu_Score_Manager.MenuManager.clap_txt.color = Menu_Score_Manager.MenuManager.fourcolor_clap[Random.Range(0, 4)];

                    Clap_anim.Play("Clap");
                    StartCoroutine("rev_clap");
                }
            }

            // The popup is created under Canvas at local position (0, 180); this script does not
            // remove it.
            Text scorePopup = Instantiate(score_to_show, Vector2.zero, Quaternion.identity, Canvas.transform);
            scorePopup.rectTransform.localPosition = new Vector2(0, 180);

            // Score and MainScore_txt update half a second later and are kept separately from
            // ScoreCounter, which drives the win check and the best score.
            StartCoroutine("delayWithScoreCounter");

        }

        #endregion

        if (other.gameObject.CompareTag("bomb"))
        {
            // A bomb counts only while neither win nor the menu's lose flag is set and a main
            // camera exists. Setting lose here prevents the win branch below from running.
            if (!win  && !Menu_Score_Manager.isLose && Camera.main != null)
            {

                if (PlayerPrefs.GetInt("snd_mode") == 0)
                {
                    DestroyMyself.Instance.audio.PlayOneShot(DestroyMyself.Instance.audioClip2, 2);
                }

                Camera.main.GetComponent<CameraShake>().IsEnabled = true;
                Camera.main.GetComponent<CameraShake>().isPlaying = true;

                lose = true;

                StartCoroutine(Menu_Score_Manager.MenuManager.Retrymenu_show());
            }
        }

        // Layer 11 is the only case that plays a sound and increments the gem count. The new total
        // is shown at once but saved only on a win.
        switch (other.gameObject.layer)
        {
            case 8:
                BlendTheBoxesEffectbox.Play();
                break;

            case 11:
                {

                    if (PlayerPrefs.GetInt("snd_mode") == 0)
                    {
                        DestroyMyself.Instance.audio.PlayOneShot(DestroyMyself.Instance.audioclip, .5f);
                    }

                    BlendTheBoxesEffectDiamond.Play();
                    DiamondEffect.Play();

                    GemNumber++;
                    gemTxt.text = GemNumber.ToString();
                    break;
                }
            
            case 12:
                BlendTheBoxesEffectBomb.Play();
                break;
        }

        // The check fires on the collision that brings ScoreCounter up to the box total. Disabling
        // the BoxCollider afterwards stops later collisions from reaching this block again.
        if(ListOfBoxes.Count == ScoreCounter)
        {
            if(!lose)
            {

                win = true;

                StartCoroutine(Menu_Score_Manager.MenuManager.nextlvl());

                PlayerPrefs.SetInt("show_the_hole_enter",0);
                // Gems are persisted only here, so gems gathered during a level that ends in a
                // loss are not saved by this script.
                PlayerPrefs.SetInt("GemAmount", GemNumber);

                gameObject.GetComponent<BoxCollider>().enabled = false;
                Menu_Score_Manager.MenuManager.Home_btn.GetComponent<CanvasGroup>().alpha = 0;
            }
        }

    }   

    IEnumerator delayWithScoreCounter()
    {
        yield return new WaitForSeconds(0.5f);
        Score++;

        MainScore_txt.text = Score.ToString();
    }

    /// <summary>
    /// The reverse clap animation plays 1.5 seconds after a clap starts, which returns the Clap
    /// animator to its resting state.
    /// </summary>
    IEnumerator rev_clap()
    {
        yield return new WaitForSeconds(1.5f);
        Clap_anim.Play("Clap_rev");
    }

}
