using UnityEngine;
using System.Collections;

/// <summary>
/// Places obstacles along the run; drops debris on beams.
/// </summary>
public class StaticObstacleGenerator : MonoBehaviour
{
    static StaticObstacleGenerator _Instance = null;
    public static StaticObstacleGenerator Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = FindObjectOfType(typeof(StaticObstacleGenerator)) as StaticObstacleGenerator;
            }
            return _Instance;
        }
    }

    public float DebrisDelay = 1f;
    public float DebrisFallSpeed = 6f;

    /// <summary>
    /// Drops a rock from the top of the screen above the beam.
    /// </summary>
    public IEnumerator StartDebrisFall(StaticObstacle beam)
    {
        yield return new WaitForSeconds(DebrisDelay);
        float topY = 0;
        GameObject rock = StaticObstacle.DeployObstacle(beam.transform.position.x, Camera.main.GetComponent<MainCameraScript>().MaxY, StaticObstacle.ID.Rock, ref topY);
        rock.GetComponent<StaticObstacle>().RB.velocity = new Vector2(0, -DebrisFallSpeed);
    }
}
