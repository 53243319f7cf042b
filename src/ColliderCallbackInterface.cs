/*
 * Holds the tag and Transform filters that ComponentCallbackFunction.isInvokable checks for each
 * contact.
 */
using UnityEngine;

public class ColliderCallbackInterface : MonoBehaviour {

    public string[] ignoreTags;
    public string[] acceptTags;

    public Transform[] ignoreTransforms;
    public Transform[] acceptTransforms;

    public bool affectToParent = false;
}
