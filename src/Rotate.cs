/*
 * Rocks the object around Z, switching direction every time seconds through two coroutines that
 * start each other.
 */
using UnityEngine;
using System.Collections;

public class Rotate : MonoBehaviour
{


    public bool rot;
    public float speed;
    public float time;

    void OnEnable()
    {

        // Forcing rot false means every enable starts with OnMoveLeft, which sets rot true, so the
        // first swing is always positive.
        rot = false;
        if (!rot)
        {
            StartCoroutine("OnMoveLeft");
        }
        else
        {
            StartCoroutine("OnMoveRight");
        }
    }

    void Update()
    {
        if (rot)
        {
            // speed is in degrees per second.
            gameObject.transform.Rotate(Vector3.forward * speed * Time.deltaTime);
        }
        else
        {
            gameObject.transform.Rotate(Vector3.forward * -speed * Time.deltaTime);
        }
    }

    public IEnumerator OnMoveLeft()
    {
        rot = true;
        yield return new WaitForSeconds(time);
        StartCoroutine("OnMoveRight");
    }

    public IEnumerator OnMoveRight()
    {
        rot = false;
        yield return new WaitForSeconds(time);
        StartCoroutine("OnMoveLeft");
    }
}
