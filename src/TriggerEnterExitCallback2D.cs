/*
 * Relays filtered 2D trigger enter and exit to UnityEvents, passing this GameObject and the other
 * Collider2D.
 */
using UnityEngine;
using UnityEngine.Events;

public class TriggerEnterExitCallback2D : ColliderCallbackInterface
{
    public TriggerEvent2D onTriggerEnter2D = new TriggerEvent2D();
    public TriggerEvent2D onTriggerExit2D = new TriggerEvent2D();

    public class TriggerEvent2D : UnityEvent<GameObject, Collider2D> { }


    void OnTriggerEnter2D(Collider2D col)
    {
        // A collider rejected on entry is also rejected on exit, as long as its tags and parents
        // stay the same.
        if (ComponentCallbackFunction.isInvokable(this, col))
        {
            onTriggerEnter2D.Invoke(gameObject, col);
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
