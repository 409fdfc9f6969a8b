/*
 * Stores a video id or URL; Start calls an empty loader.
 */
using UnityEngine;

public class YoutubeEasyMovieTexture : MonoBehaviour {
	
	public string youtubeVideoIdOrUrl;
	
	void Start()
	{
		LoadYoutubeInTexture();
	}

	public void LoadYoutubeInTexture()
	{
	}
}
