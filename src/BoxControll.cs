/*
 * Spawns a box prefab offset by the given x, y, z, turns a frame on through PublicTools and, while
 * isclickBox is set, grows TouchCtrl's moving object by 0.05 per axis each frame. EndTrigger runs
 * once the x scale reaches 20 or when boxTrigger calls it; it destroys the box and turns the frame
 * off.
 */
using UnityEngine;

public class BoxControll : MonoBehaviour {

	Transform lift;
	Transform right;
	Transform up;
	Transform down;
	public GameObject BoxPrefab;

	public static  BoxControll instance;



	// Use this for initialization
	void Awake () {
		instance = this;


	}
	GameObject go;

	public void StartTrigger(float x,float y,float z){

		go = GameObject.Instantiate(BoxPrefab);
		// Adds the offset to the position copied from the prefab instead of replacing it.
		go.transform.localPosition += new Vector3 (x, y, z);

		isclickBox = true;

		PublicTools.SetFrame(true);


		// The prefab needs at least four children, because GetChild throws for a missing index.
		lift = go.transform.GetChild (0);
		right = go.transform.GetChild (1);
		up = go.transform.GetChild (2);
		down = go.transform.GetChild (3);
			

	}

	public void EndTrigger(){
		
		PublicTools.SetFrame(false);
		GameObject.Destroy (go);
		isclickBox = false;


	}
    

	public bool isclickBox = false;
	// Update is called once per frame
	void Update () {

		if (isclickBox) {
			TouchCtrl.instance.mMoveObject.transform.localScale += new Vector3 (0.05f,0.05f,0.05f);

			if (TouchCtrl.instance.mMoveObject.transform.localScale.x >=20 ) {
				isclickBox = false;
				EndTrigger ();

			}
		}
	}

	}
