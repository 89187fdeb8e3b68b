/*
 * Shows each active timed power-up as a draining bar, stacked downward in a column in camera
 * space. Static fields hold the shared layout (column x, next free y, bar height, pool parent) and
 * the list of live bars. Init must therefore run before bars are deployed, and height and pool
 * parent are taken from the first bar deployed after Init. Deploy places a pooled bar and starts
 * PowerUpBarDrain. When the drain ends, or Remove is called, CleanUp closes the gap in the column
 * and hands the object back to PoolManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PowerUpFill : MonoBehaviour
{
    float Duration;
    Transform PowerUpFillBarT;
    PickUp.Type PickUpType;
    float FillBGDefXScale;
    /// <summary>
    /// Elapsed seconds of this bar's drain; setting it to 0 restarts the drain from full width.
    /// </summary>
    float T;

    public List<GameObject> IconObjectList = new List<GameObject>();

    // communal fixed offset x = (screenWidth/2 - (Height + GapBwetweenItems));

    static float GapBwetweenItems = 0.5f;
    static Transform PoolT = null;

    static bool StaticDataInitialized = false;
    static float ItemX;
    static float NextY;
    static float Height;

    static List<PowerUpFill> ActiveObjectList = new List<PowerUpFill>();

    public static void Init()
    {
        // Example: with ScreenW 10 and ScreenH 16, bars sit at x 4.5 and the first one at y 6.0 (8
        // − 0.5 − 1.5).
        ItemX = Camera.main.GetComponent<MainCameraScript>().ScreenW / 2 - GapBwetweenItems;
        NextY = Camera.main.GetComponent<MainCameraScript>().ScreenH / 2 - GapBwetweenItems - 1.5f;

        ActiveObjectList.Clear();

        // Clearing the flag makes the next Deploy read Height and the pool parent again.
        StaticDataInitialized = false;
        PoolT = null;
    }

    void OnEnable()
    {
        // OnEnable can run many times for one pooled object; the null check captures the bar and
        // its full-width x scale only the first time.
        if (PowerUpFillBarT == null)
        {
            PowerUpFillBarT = transform.Find("PowerUpFillBar");
            FillBGDefXScale = PowerUpFillBarT.localScale.x;
        }
    }
    // Returns false if power up is being replaced with new duration. So its pretty important as the 
    // calling entity shouldnt build its own timer hanlder for that powerup
    public bool Deploy(float dur, PickUp.Type pickUpType)
    {
        if (!StaticDataInitialized)
        {
            // Every bar is spaced by this first bar's background height.
            Height = transform.Find("PowerUpFillBG").GetComponent<SpriteRenderer>().bounds.size.y;
            PoolT = transform.parent;
            StaticDataInitialized = true;
        }

        // Try if the same type of pickup present
        foreach (PowerUpFill currBarForPowerUp in ActiveObjectList)
        {
            // A second pickup of an active type only restarts that bar's drain, and this object is
            // then left unparented, hidden and untracked.
            if (currBarForPowerUp.PickUpType == pickUpType)
            {
                currBarForPowerUp.T = 0;
                return false;
            }
        }

        // Parenting to the camera makes the local position set below camera-relative.
        transform.parent = Camera.main.transform;

        Duration = dur;

        // deactivate icons
        foreach (GameObject icon in IconObjectList)
        {
            if (icon.activeSelf) icon.SetActive(false);
        }

        switch (pickUpType)
        {

            case PickUp.Type.TwoX:
                {
                    // Only 1 x power up
                    foreach (PowerUpFill currBarForPowerUp in ActiveObjectList)
                    {
                        // The loop breaks right after Remove because Remove takes the bar out of
                        // ActiveObjectList, and continuing to enumerate a modified List would
                        // throw; TwoX and ThreeX bars thus never coexist.
                        if (currBarForPowerUp.PickUpType == PickUp.Type.ThreeX)
                        {
                            currBarForPowerUp.Remove();
                            break;
                        }
                    }

                    // Icons are indexed by type: 0 TwoX, 1 ThreeX, 2 GenerickPickUpStart, 3 Jet, 4
                    // Car. The list needs at least five entries, and any other type shows no icon.
                    IconObjectList[0].SetActive(true);
                }
                break;

            case PickUp.Type.ThreeX:
                {
                    // Only 1 x power up
                    foreach (PowerUpFill currBarForPowerUp in ActiveObjectList)
                    {
                        if (currBarForPowerUp.PickUpType == PickUp.Type.TwoX)
                        {
                            currBarForPowerUp.Remove();
                            break;
                        }
                    }

                    IconObjectList[1].SetActive(true);
                }

                break;

            case PickUp.Type.GenerickPickUpStart:
                IconObjectList[2].SetActive(true);
                break;

            case PickUp.Type.Jet:
                IconObjectList[3].SetActive(true);
                break;

            case PickUp.Type.Car:
                IconObjectList[4].SetActive(true);
                break;

            default:
                break;
        }

        PickUpType = pickUpType;

        transform.localPosition = new Vector3(ItemX, NextY, transform.localPosition.z);
        // Each bar takes the current free slot and moves NextY down one step; with Height 1 the
        // slots run 6.0, 4.5, 3.0.
        NextY -= Height + GapBwetweenItems;

        ActiveObjectList.Add(this);

        StartCoroutine("PowerUpBarDrain");

        return true;
    }

    IEnumerator PowerUpBarDrain()
    {
        T = 0;
        while (T < Duration)
        {
            // Width falls linearly to zero: with Duration 10 and T 2.5 the x scale is 0.75 of
            // full.
            PowerUpFillBarT.localScale = new Vector3((1 - T / Duration) * FillBGDefXScale,
                                                        PowerUpFillBarT.localScale.y, PowerUpFillBarT.localScale.z);
            T += Time.deltaTime;
            yield return null;
        }

        yield return null;

        // One extra frame passes at the last drawn width before the bar is released.
        CleanUp();
    }

    void OnDestroy()
    {
        StopAllCoroutines();
    }

    void CleanUp()
    {
        ActiveObjectList.Remove(this);
        // Giving back one slot and shifting every lower bar up keeps the column packed. Example:
        // with bars at 6.0, 4.5 and 3.0 and NextY at 1.5, removing the 4.5 bar moves the 3.0 bar
        // to 4.5 and NextY to 3.0.
        NextY += Height + GapBwetweenItems;
        MoveAllBarsBelowMeByOnePositionUp(transform.localPosition.y);
        transform.parent = PoolT;

        PoolManager.Instance.ReturnObjectToPool(ObjectPool.PoolType.PowerUpFill, gameObject);
    }

    // call to remove from overall chain
    void Remove()
    {
        // Stopping by name matches the string-started coroutine, so the drain cannot later reach
        // CleanUp a second time.
        StopCoroutine("PowerUpBarDrain");

        CleanUp();
    }

    static void MoveAllBarsBelowMeByOnePositionUp(float y)
    {
        foreach (PowerUpFill currPowerBar in ActiveObjectList)
        {
            if (currPowerBar.transform.localPosition.y < y)
            {
                currPowerBar.transform.localPosition = new Vector3(currPowerBar.transform.localPosition.x,
                                                                   currPowerBar.transform.localPosition.y + Height + GapBwetweenItems,
                                                                   currPowerBar.transform.localPosition.z);
            }
        }
    }

}
