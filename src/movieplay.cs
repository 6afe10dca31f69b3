/*
 * Plays the MovieTexture on this renderer's material and loads levelToLoad as soon as the movie
 * reports it is not playing.
 */
using UnityEngine;

public class movieplay : MonoBehaviour
{
	public string levelToLoad = "Cena-02-cutScene01";
	void Start ()
	{
		((MovieTexture) GetComponent<Renderer>().material.mainTexture).Play();
	}

	/// <summary>
	/// Checked every frame; the load fires on the first frame isPlaying is false, even if the movie
	/// never started.
	/// </summary>
	void Update ()
	{
		if(((MovieTexture) GetComponent<Renderer>().material.mainTexture).isPlaying )
		{
		}
		else
		{
			Application.LoadLevel(levelToLoad);
		}
	}
}
