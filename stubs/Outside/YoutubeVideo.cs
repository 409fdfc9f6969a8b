// Stand-in for the YouTube stream manager (the scene's YoutubeVideo singleton): RequestVideo turns a
// video id and a quality (360, 480, 720) into the address of a video file under the base address
// that the environment variable YOUTUBE_BASE_URL names (default http://127.0.0.1:8765/):
// <base>/<id>_<quality>p.mp4, the id URL-escaped. The textures are set on the scene object; they are
// null until then.
using UnityEngine;

public class YoutubeVideo : MonoBehaviour
{
	public const string BaseUrlSetting = "YOUTUBE_BASE_URL";
	public const string DefaultBaseUrl = "http://127.0.0.1:8765/";

	public static YoutubeVideo Instance;

	public Texture2D backgroundImage;
	public Texture2D ytBadLink;
	public Texture2D ytNetConn;

	void Awake()
	{
		Instance = this;
	}

	public string RequestVideo(string id, int quality)
	{
		string baseUrl = System.Environment.GetEnvironmentVariable(BaseUrlSetting);
		if (string.IsNullOrEmpty(baseUrl))
			baseUrl = DefaultBaseUrl;
		return baseUrl.TrimEnd('/') + "/" + System.Uri.EscapeDataString(id ?? "") + "_" + quality + "p.mp4";
	}
}
