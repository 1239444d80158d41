/*
 * Pulses the alpha of a Text, SpriteRenderer or Image on obj between about 0.4 and 1, moving it
 * one speed step per frame. Text selects the Text branch. Otherwise, UI off selects the
 * SpriteRenderer and UI on selects the Image. col carries the direction from frame to frame, and
 * OnDisable, also reached through Drop, puts the target back to opaque white.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorA : MonoBehaviour
{
    /// <summary>
    /// True while alpha is rising; the 0.4 and 1 bounds in Update flip it.
    /// </summary>
    bool col;
    float alfa;
    /// <summary>
    /// Alpha step per frame in 1/255 units: Color32 converts to Color, so speed 5 adds or subtracts
    /// about 0.02 each frame.
    /// </summary>
    public byte speed;
    public bool UI;
    public bool Text;
    public bool thisGameObject;
    public GameObject obj;

    void Start()
    {
        // With thisGameObject set the pulse is on this object; otherwise on the obj laid in the scene.
        if (thisGameObject)
        {
            obj = gameObject;
        }
    }


    void OnDisable()
    {
        if (Text)
        {
            obj.gameObject.GetComponent<Text>().color = new Color32(255, 255, 255, 255);
        }
        else if (!UI && !Text)
        {
            obj.gameObject.GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 255);
        }
        else if( !Text)
        {
            obj.gameObject.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
        }
    }

    void Update()
    {
        if (Text)
        {
            // The bounds test uses the alpha from before this frame's step, so alpha can pass a
            // bound by one step before the direction flips.
            alfa = obj.gameObject.GetComponent<Text>().color.a;
            if (col)
            {
                obj.gameObject.GetComponent<Text>().color += new Color32(0, 0, 0, speed);
            }
            else
            {
                obj.gameObject.GetComponent<Text>().color -= new Color32(0, 0, 0, speed);
            }
            if (alfa <= 0.4f)
            {
                col = true;
            }
            if (alfa >= 1f)
            {
                col = false;
            }
        }
        if (!UI && !Text)
        {
            alfa = obj.gameObject.GetComponent<SpriteRenderer>().color.a;
            if (col)
            {
                obj.gameObject.GetComponent<SpriteRenderer>().color += new Color32(0, 0, 0, speed);
            }
            else
            {
                obj.gameObject.GetComponent<SpriteRenderer>().color -= new Color32(0,0,0,speed);
            }
            if (alfa <= 0.4f)
            {
                col = true;
            }
            if (alfa >= 1f)
            {
                col = false;
            }
        }
        else if( !Text)
        {
            alfa = obj.gameObject.GetComponent<Image>().color.a;
            if (col)
            {
                obj.gameObject.GetComponent<Image>().color += new Color32(0, 0, 0, speed);
            }
            else
            {
                obj.gameObject.GetComponent<Image>().color -= new Color32(0,0,0,speed);
            }
            if (alfa <= 0.4f)
            {
                col = true;
            }
            if (alfa >= 1f)
            {
                col = false;
            }
        }
    }

    public void Drop()
    {
        if (!UI)
        {
            obj.gameObject.GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 255);
        }
        else
        {
            obj.gameObject.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
        }
        // Disabling the component stops the pulse and also runs OnDisable, which resets the color
        // again.
        gameObject.GetComponent<ColorA>().enabled = false;
    }
}
