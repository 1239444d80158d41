/*
 * Pulses localScale, growing and shrinking in turns of time seconds through Up and Down coroutines
 * that start each other. left limits the change to x.
 */
using UnityEngine;
using System.Collections;

public class Scale : MonoBehaviour
{

    bool move;
    public float ScaleValue;
    public float time;
    public bool up;
    Vector3 stScale;
    // данные для баттона
    public bool left;

    void OnEnable()
    {

        stScale = new Vector3(1, 1, 1);
        if (!up)
        {
            // up decides which phase runs first; Down shrinks.
            StartCoroutine("Down");
        }
        else
        {
            StartCoroutine("Up");
        }
    }

    void Update()
    {
        if (!left)
        {
            if (move)
            {
                // Example: ScaleValue 0.4 and time 0.5 move x and y by about 0.2 per phase, so the
                // scale swings around its starting size; z is never changed.
                transform.localScale = transform.localScale + new Vector3(ScaleValue * Time.deltaTime, ScaleValue * Time.deltaTime, 0);
            }
            else
            {
                transform.localScale = transform.localScale - new Vector3(ScaleValue * Time.deltaTime, ScaleValue * Time.deltaTime, 0);
            }
        }
        else
        {
            if (move)
            {
                // Button mode stretches only the width, leaving height and depth as they are.
                transform.localScale = transform.localScale + new Vector3(ScaleValue * Time.deltaTime, 0, 0);
            }
            else
            {
                transform.localScale = transform.localScale - new Vector3(ScaleValue * Time.deltaTime, 0, 0);
            }
        }

    }

    public IEnumerator Up()
    {
        move = true;
        yield return new WaitForSeconds(time);
        StartCoroutine("Down");
    }

    public IEnumerator Down()
    {
        move = false;
        yield return new WaitForSeconds(time);
        StartCoroutine("Up");
    }
}
