/*
 * Publishes a static Instance whose AudioSource and two clips other scripts use for one-shot
 * sounds, then hides its own GameObject one second after starting.
 */
using System.Security.Principal;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DestroyMyself : MonoBehaviour
{
    public static DestroyMyself Instance;

    public AudioSource audio;

    public AudioClip audioclip;

    public AudioClip audioClip2;

    private void Awake()
    {
        Instance = this;
    }

    IEnumerator Start()
    {
        yield return new WaitForSeconds(1f);

        // The object is only deactivated, not destroyed, so Instance still refers to it
        // afterwards.
        this.gameObject.SetActive(false);
    }

    void Update()
    {

    }
}
