/*
 * Ends the current box through BoxControll when this collider enters or stays in contact with
 * anything not tagged box.
 */
using UnityEngine;

public class boxTrigger : MonoBehaviour {

	public void triggerModel(){
		Debug.Log("tragger");
		BoxControll.instance.EndTrigger ();
	}


	void OnTriggerEnter(Collider collision)
	{

		if(collision.transform.tag!="box")
		{
			Debug.Log (collision.transform.name);
			BoxControll.instance.EndTrigger ();

		}
	}


	void OnTriggerStay(Collider collision)
	{
		if(collision.transform.tag!="box")
		{
			Debug.Log (collision.transform.name);
			BoxControll.instance.EndTrigger ();
		}
	}
}
