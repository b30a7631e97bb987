/*
 * Each frame, yaws the object to the camera's horizontal forward.
 */
using UnityEngine;

public class Billboard : MonoBehaviour
{
	void Update () 
	{
		Vector3 v = Camera.main.transform.forward;
		v.y = 0;
		transform.rotation = Quaternion.LookRotation (v);
	}
}
