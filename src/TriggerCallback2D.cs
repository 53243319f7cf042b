/*
 * Relays 2D trigger enter, stay and exit messages to UnityEvents, passing this GameObject and the
 * other Collider2D. Each event fires only after the inherited tag and Transform filters accept
 * that collider.
 */
using UnityEngine;
using UnityEngine.Events;

public class TriggerCallback2D : ColliderCallbackInterface
{
    public TriggerEvent2D onTriggerEnter2D = new TriggerEvent2D();
    public TriggerEvent2D onTriggerStay2D = new TriggerEvent2D();
    public TriggerEvent2D onTriggerExit2D = new TriggerEvent2D();

    public class TriggerEvent2D : UnityEvent<GameObject, Collider2D> { }
    
    void OnTriggerEnter2D(Collider2D col)
    {
        // Here col is already the other collider, whereas the collision variants receive a
        // Collision2D and filter its collider.
        if (ComponentCallbackFunction.isInvokable(this, col))
        {
            onTriggerEnter2D.Invoke(gameObject, col);
        }
    }

    void OnTriggerStay2D(Collider2D col)
    {
        if (ComponentCallbackFunction.isInvokable(this, col))
        {
            onTriggerStay2D.Invoke(gameObject, col);
        }
    }

    void OnTriggerExit2D(Collider2D col)
    {
        if (ComponentCallbackFunction.isInvokable(this, col))
        {
            onTriggerExit2D.Invoke(gameObject, col);
        }
    }
}
