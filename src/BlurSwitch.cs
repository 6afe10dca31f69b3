/*
 * Each frame, turns this object's Blur effect on while the FirstPersonController on fpsController
 * is disabled, and off while it is enabled.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using UnityStandardAssets.Characters.FirstPerson;

public class BlurSwitch : MonoBehaviour
{
	public GameObject fpsController;

	/*
	 * Efeito de desfoco no FPS Controller
	 */
    void Update()
	{
		if(!fpsController.GetComponent <FirstPersonController> ().enabled)
		{	
			gameObject.GetComponent <Blur>().enabled = true;
		}	
		else
		{
			gameObject.GetComponent <Blur>().enabled = false;
		}
	}
}
