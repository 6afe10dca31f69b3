/*
 * Loads the scene named carregarCena when any collider enters this object's trigger, whatever
 * object that collider belongs to.
 */
using UnityEngine;

[ExecuteInEditMode]

public class triggerLoadScene : MonoBehaviour
{
	public string carregarCena = string.Empty;

	void OnTriggerEnter(Collider other)
	{
		Application.LoadLevel(carregarCena);
	}
}
