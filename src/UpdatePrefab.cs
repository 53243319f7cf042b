using UnityEngine;

/// <summary>
/// Marks a child slot of ActualizationChildPrefabs and holds the prefab that fills it.
/// </summary>
public class UpdatePrefab : MonoBehaviour {

	public Transform prefab;

	public Transform getPrefab() {
		return prefab;
	}
}
