/*
 * Marks a component, active in edit mode, that stores a prefab reference and a replace flag.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PrefabInstance : MonoBehaviour {
    public GameObject _prefab;
    public bool _replaceThisObject;
}
