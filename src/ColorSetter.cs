/*
 * Gives this sprite and its sibling "base_wreck" sprite the same color, picked at random from
 * ColorList on Awake.
 */
using System.Collections.Generic;
using UnityEngine;

public class ColorSetter : MonoBehaviour
{
    public List<Color> ColorList = new List<Color>();
    // Use this for initialization
    void Awake()
    {
        SetRandomColor();
    }

    public void SetRandomColor()
    {
        // Integer Random.Range excludes the upper bound, so any index from 0 to Count-1 can come
        // up; an empty list throws here.
        Color col = ColorList[Random.Range(0, ColorList.Count)];
        GetComponent<SpriteRenderer>().color = col;
        transform.parent.Find("base_wreck").GetComponent<SpriteRenderer>().color = col;
    }
}
