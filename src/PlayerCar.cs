/*
 * Routes the player car's 2D trigger contacts by collider tag. For "Enemy", "Vehicle" and
 * "Obstacle" it finds the matching component on the collider's parent and calls its HandleJetHit,
 * and logs the parent's name when that component is absent. Contacts with any other tag are
 * ignored.
 */
using UnityEngine;

public class PlayerCar : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D collider)
    {
        switch (collider.tag)
        {
            case "Enemy":
                // An Animal may sit one or two levels above the collider, so the parent is tried
                // first and then the grandparent; collider.transform.parent must be non-null for
                // either lookup.
                Animal Animal = collider.transform.parent.GetComponent<Animal>();
                if (!Animal)
                {
                    Animal = collider.transform.parent.parent.GetComponent<Animal>();
                }
                if (Animal)
                {
                    Animal.HandleJetHit();
                }
                else
                {

                    LogManager.Log(collider.transform.parent.gameObject.name + " does not have Animal component");
                }
                break;
            case "Vehicle":
                // Friendlys are all unsafe
                Vehichle Vehichle = collider.transform.parent.GetComponent<Vehichle>();
                if (Vehichle)
                {
                    Vehichle.HandleJetHit();
                }
                else
                {
                    LogManager.Log(collider.transform.parent.gameObject.name + " does not have Vehichle component");
                }
                break;
            case "Obstacle":
                // Curbs + Static Obstacles + Rocks
                StaticObstacle StaticObstacle = collider.transform.parent.GetComponent<StaticObstacle>();
                if (StaticObstacle)
                {
                    // Only this case passes the touched collider's own GameObject, so the handler
                    // receives the child that was entered rather than the parent it is attached
                    // to.
                    StaticObstacle.HandleJetHit(collider.gameObject);
                }
                else
                {
                    LogManager.Log(collider.transform.parent.gameObject.name + " does not have StaticObstacle component");
                }
                break;
        }
    }
}
