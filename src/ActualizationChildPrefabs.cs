using UnityEngine;
using System.Collections;

/// <summary>
/// In the editor, fills each child slot that carries UpdatePrefab with its prefab, or clears the
/// slots when isActualizable is off.
/// </summary>
public class ActualizationChildPrefabs : MonoBehaviour {

	public bool isActualizable;

	void Start () 
	{
	}

	void OnValidate () 
	{
		if(!Application.isEditor) return;
		for(int i=0;i<transform.childCount;i++)
		{
			Transform t = transform.GetChild(i);
			UpdatePrefab c = t.GetComponent<UpdatePrefab>();
			if(c!=null)
			{
				if(isActualizable)
				{
					Transform p = c.getPrefab();
					// Only empty slots are filled, so revalidating never stacks a second copy into
					// a slot.
					if(p!=null && t.childCount==0)
					{
						genPrefab(t,p);
					}
				}
				else
				{
					clearChild(t);
				}
			}
		}
	}

	void genPrefab (Transform child , Transform prefab) 
	{
		// The copy is parented to the slot itself, so it sits one level below the slot, not beside
		// it.
		Transform obj = UniGOFunc.Instantiate(prefab, child.position, child.rotation,child);

		foreach(UpdatePrefab c in obj.GetComponents<UpdatePrefab>()) {
			// Strips UpdatePrefab from the copy so the copy is never treated as a slot on a later
			// pass. Destroy is refused outside play mode, so there the editor removes it next update.
#if UNITY_EDITOR
			if(!Application.isPlaying)
			{
				UnityEditor.EditorApplication.delayCall += () => DestroyImmediate(c);
				continue;
			}
#endif
			Destroy(c);
		}
		obj.name = "[U] "+prefab.name+"_"+name;
		obj.localScale = new Vector3(1.0f,1.0f,1.0f);
		obj.SetSiblingIndex(child.GetSiblingIndex());

		RectTransform slotRect = child.GetComponent<RectTransform>();
		RectTransform prefabRect = obj.GetComponent<RectTransform>();

		if(slotRect!=null){
			Rect prefabR = prefabRect.rect;
			prefabRect.anchorMin 			= slotRect.anchorMin;
			prefabRect.anchorMax 			= slotRect.anchorMax;
			// Anchors were just replaced, so the prefab's original width and height are reapplied
			// against the new anchors.
			prefabRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal,prefabR.width);
			prefabRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical,prefabR.height);
			prefabRect.position = child.position;
			
			Vector2 slotPivot = slotRect.pivot;
			Vector2 prefabPivot = prefabRect.pivot;

			// Shifts by the pivot difference scaled by size; pivots 0.5 vs 0, width 100, scale 1
			// move x by 50.
			Vector2 delta = prefabPivot-slotPivot;
			Vector2 localPosOffset = new Vector2(	delta.x*prefabRect.rect.width*prefabRect.localScale.x,
													delta.y*prefabRect.rect.height* prefabRect.localScale.y);

			prefabRect.localPosition = new Vector2(	prefabRect.localPosition.x+localPosOffset.x,
													prefabRect.localPosition.y+localPosOffset.y);
		}
	}

	void clearChild(Transform t)
	{
		for(int a=0;a<t.childCount;a++)
		{
			// Destruction is deferred by 0.2 seconds because immediate destruction is not allowed
			// from inside OnValidate. Coroutines only run in play mode, so outside it the editor
			// destroys the child on its next update.
			GameObject obj = t.GetChild(a).gameObject;
#if UNITY_EDITOR
			if(!Application.isPlaying)
			{
				UnityEditor.EditorApplication.delayCall += () => DestroyImmediate(obj);
				continue;
			}
#endif
			StartCoroutine( destroyAfter(0.2f, obj) );
		}
	}

	/// <summary>
	/// Destroys obj once the given seconds have passed.
	/// </summary>
	IEnumerator destroyAfter(float second,GameObject obj) 
	{
		yield return new WaitForSeconds(second);
		DestroyImmediate(obj);
	}
}
