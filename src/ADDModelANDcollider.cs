/*
 * On start, fills this object's PrefabData with the Model components found on it and its active
 * children. It stores each one's transform name at the same index, then deactivates each model's
 * GameObject.
 */
using UnityEngine;

public class ADDModelANDcollider : MonoBehaviour {
	// Use this for initialization
	void Start () {
        PrefabData prefab = GetComponent<PrefabData>();
        Model[] models = GetComponentsInChildren<Model>();
        prefab.models = new Model[models.Length];
        prefab.name = new string[models.Length];
        for (int i = 0; i < models.Length; i++)
        {
            prefab.models[i] = models[i];
            prefab.name[i] = models[i].transform.name;
            models[i].gameObject.SetActive(false);
        }
      
	}

}
