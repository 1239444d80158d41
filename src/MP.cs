/*
 * Spawns the first prefab only when no object tagged "sound" exists.
 */
using UnityEngine;

public class MP : MonoBehaviour
{

    public GameObject[] pref;
    GameObject mus;
    void Awake()
    {
        mus = GameObject.FindGameObjectWithTag("sound");
        if (mus == null)
        {
            Instantiate(pref[0]);
        }

    }

}
