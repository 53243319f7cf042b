/*
 * Relays 2D collision enter, stay and exit messages to UnityEvents, passing this GameObject and
 * the Collision2D. Each event fires only when the inherited filters accept the other collider.
 */
using UnityEngine;
using UnityEngine.Events;

public class CollisionCallback2D : ColliderCallbackInterface
{
    public CollisionEvent2D onCollisionEnter2D = new CollisionEvent2D();
    public CollisionEvent2D onCollisionStay2D = new CollisionEvent2D();
    public CollisionEvent2D onCollisionExit2D = new CollisionEvent2D();

    public class CollisionEvent2D : UnityEvent<GameObject, Collision2D> { }

    void OnCollisionEnter2D(Collision2D coll)
    {
        // coll.collider is the other object's collider, so the filters are applied to the contact
        // partner, not to this object.
        if (ComponentCallbackFunction.isInvokable(this, coll.collider))
        {
            onCollisionEnter2D.Invoke(gameObject, coll);
        }
    }

    void OnCollisionStay2D(Collision2D coll)
    {
        if (ComponentCallbackFunction.isInvokable(this, coll.collider))
        {
            onCollisionStay2D.Invoke(gameObject, coll);
        }
    }

    void OnCollisionExit2D(Collision2D coll)
    {
        if (ComponentCallbackFunction.isInvokable(this, coll.collider))
        {
            onCollisionExit2D.Invoke(gameObject, coll);
        }
    }
}
