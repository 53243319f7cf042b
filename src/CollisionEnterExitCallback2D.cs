/*
 * The same filtered relay as the full collision callback, but for enter and exit only, so no
 * listener runs on each physics step of sustained contact.
 */
using UnityEngine;
using UnityEngine.Events;

public class CollisionEnterExitCallback2D : ColliderCallbackInterface
{
    public CollisionEvent2D onCollisionEnter2D = new CollisionEvent2D();
    public CollisionEvent2D onCollisionExit2D = new CollisionEvent2D();

    public class CollisionEvent2D : UnityEvent<GameObject, Collision2D> { }

    void OnCollisionEnter2D(Collision2D coll)
    {
        // Filters are checked against the other collider, not this object's.
        if (ComponentCallbackFunction.isInvokable(this, coll.collider))
        {
            onCollisionEnter2D.Invoke(gameObject, coll);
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
