/*
 * Turns this object toward target every frame, keeping world up as its up axis.
 */
using UnityEngine;

public class SpriteLookCamera : MonoBehaviour
{
	public Transform target;
	void Update()
	{
		transform.LookAt(target, Vector3.up);
	}
}
