/*
 * Keeps a single background-music object alive across scene loads. Two seconds after it starts, it
 * plays or pauses its AudioSource according to the stored "snd_mode" value, where 0 means play.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BGMController : MonoBehaviour
{
    public static BGMController Instance;

    private void Awake()
    {
        // The count includes this object, so a value above one means another copy already exists.
        // This copy then destroys itself before setting Instance, which leaves the first object
        // and its playback in place.
        if(FindObjectsOfType(typeof(BGMController)).Length > 1)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;

        DontDestroyOnLoad(gameObject);
    }

    IEnumerator Start()
    {
        yield return new WaitForSeconds(2);

        if (PlayerPrefs.GetInt("snd_mode") == 0)
            GetComponent<AudioSource>().Play();
        else
            GetComponent<AudioSource>().Pause();
    }

    private void Update()
    {

    }   
}
