/*
 * Streams an online video onto this object's mesh through the required MediaPlayerCtrl and shows a
 * thumbnail while idle. Start points the player at this GameObject, subscribes to its end, error
 * and ready events, requests a stream URL from the YoutubeVideo singleton and then resets to the
 * stopped state. Play and Stop drive the player, swap the mesh texture between a black placeholder
 * and the thumbnail, and start Scale, which sets the signs of the local scale one frame later from
 * flipX and flipY. The shared playing flag decides both whether the thumbnail may be applied and
 * which flip rule Scale uses.
 */
using UnityEngine;
using System.Collections;

// Extremely simple script to play Youtube Videos right into a mesh/texture.
// Allows selecting of viedo quality type.
// Only thing you have to do is change youtubeID to what ever video you want to stream.

[RequireComponent (typeof (MediaPlayerCtrl))]
public class YoutubeStreamer : MonoBehaviour
{
	/// <summary>
	/// The enum values are the vertical resolutions, passed to RequestVideo as integers.
	/// </summary>
	public enum enumVideoSizeType { m_360p = 360, m_480p = 480, m_720p = 720 };
	/// <summary>
	/// Chooses when an axis is mirrored: never, only while the thumbnail shows, only while the
	/// video plays, or in both states.
	/// </summary>
	public enum enumVideoFlipType { Never = 0, Thumbnail, Video, Always };

	public enumVideoSizeType quality = enumVideoSizeType.m_720p;					// Allows us to select the quality of the streamed video, 720p, 480p, 360p.
	public Texture2D customThumbnail = null;										// Custom thumbnail image to display on mesh.
	public bool youtubeThumbnail = true;											// Load a youtube thumbnail on the screen.
	public bool autoPlay = false;													// Auto play video on mesh.
	public enumVideoFlipType flipX = enumVideoFlipType.Video;						// Flip the video as thumbail on X axis.
	public enumVideoFlipType flipY = enumVideoFlipType.Video;						// Flip the video as thumbail on Y axis.

	private MediaPlayerCtrl mediaPlayer;											// Media player which streams video.
	private MeshRenderer meshRenderer;												// Mesh rendering video.
	private Texture2D texBlack;														// Black texture; used by default and as video placeholder.
	private Texture2D texYoutube;													// Thumbnail texture.

	private bool playing = false;													// Global for knowledge of video playing; since video is not always ready.

	public string youtubeID = "pXWAsayTFTo";

	// Use this for initialization
	void Start ()
	{
		// Without the singleton no stream URL can be requested, so the component disables itself
		// before touching the player.
		if(!YoutubeVideo.Instance)
		{
			Debug.Log("<b>Place a YoutubeStreamManager from the DollHouse menu.</b>");
			this.enabled = false;
			return;
		}

		texYoutube = YoutubeVideo.Instance.backgroundImage;
		texBlack = new Texture2D(1, 1);
		texBlack.SetPixel(0, 0, Color.black);
		texBlack.Apply();
	
		meshRenderer = this.GetComponent<MeshRenderer>();
		mediaPlayer = this.GetComponent<MediaPlayerCtrl>();
		mediaPlayer.m_TargetMaterial = new GameObject[] { this.gameObject };
		mediaPlayer.m_objResize = new GameObject[] { this.gameObject };
		mediaPlayer.m_ScaleValue = MediaPlayerCtrl.MEDIA_SCALE.SCALE_X_TO_Y;
		mediaPlayer.m_bSupportRockchip = true;
		// Autoplay stays off in the player so that OnReady alone decides, using this component's
		// autoPlay.
		mediaPlayer.m_bAutoPlay = false;
		mediaPlayer.OnEnd += OnEnd;
		mediaPlayer.OnVideoError += OnError;
		mediaPlayer.OnReady += OnReady;

		SetThumbnail();
		LoadVideo();

		// Reset.
		Stop();
	}

	void OnDestroy()
	{
		if(mediaPlayer == null) return;
		mediaPlayer.OnEnd -= OnEnd;
		mediaPlayer.OnVideoError -= OnError;
		mediaPlayer.OnReady -= OnReady;
	}

	void OnEnd()
	{
		// Going back to the stopped state at the end restores the thumbnail and its orientation.
		Stop();
	}

	void OnReady()
	{
		if(autoPlay)
		{
			Play();
		}
	}

	void OnError(MediaPlayerCtrl.MEDIAPLAYER_ERROR error1, MediaPlayerCtrl.MEDIAPLAYER_ERROR error2)
	{
		Stop();
		Debug.Log("<b>YoutubeStreamer Error : " + error1 + " : " + error2 + "</b>");
	}

	public MediaPlayerCtrl GetController()
	{
		return mediaPlayer;
	}

	public void Play()
	{
		mediaPlayer.Play();
		// The black texture covers the mesh until the video frames replace it.
		SetThumbnail(texBlack);
		StartCoroutine(Scale(true));
		playing = true;
    }

	public void Stop()
	{
		// Pause clears playing first, so SetThumbnail may apply the custom thumbnail and Scale
		// takes the stopped branch.
		Pause();
		mediaPlayer.Stop();
		SetThumbnail();
		StartCoroutine(Scale(false));
	}

	public void Pause()
	{
		mediaPlayer.Pause();
		playing = false;
	}

	private void SetThumbnail(Texture2D tex = null)
	{
		// An explicit texture is always applied. Otherwise, if online thumbnails are wanted and
		// there is no custom thumbnail yet, one is downloaded. Otherwise the custom thumbnail is
		// applied, but only while not playing.
		if(tex)
		{
			meshRenderer.material.mainTexture = tex;
		}
		else if(youtubeThumbnail && !customThumbnail)
		{
			StartCoroutine(LoadThumbnail());
		}
		else if(!playing)
		{
			meshRenderer.material.mainTexture = customThumbnail;
		}
	}
	
	private void LoadVideo(string id = "")
	{
		// A null or empty id falls back to youtubeID, and quality is cast to 360, 480 or 720.
		if(string.IsNullOrEmpty(id))
		{
			id = youtubeID;
		}
		string url = YoutubeVideo.Instance.RequestVideo(id, (int)quality);

		mediaPlayer.Load(url);
    }

	private IEnumerator LoadThumbnail(bool setit = true)
	{
		WWW www = new WWW("https://img.youtube.com/vi/" + youtubeID + "/0.jpg");
		yield return www;
		if(!string.IsNullOrEmpty(www.error))
		{
			Debug.Log("<b>Problem loading video thumbnail from Youtube.</b>");
		}
		else
		{
			// Storing the download as customThumbnail makes the repeated SetThumbnail call take
			// its custom branch, so a successful download happens only once.
			customThumbnail = www.texture;
			if(setit)
			{
				SetThumbnail();
			}
		}
	}

	private IEnumerator Scale(bool play)
	{
		// Yielding a bool waits one frame, so the playing value that Play sets after starting this
		// coroutine is seen below.
		yield return play != playing;
		Vector3 scale = transform.localScale;
		// && binds tighter than ||, so each line flips an axis when its sign disagrees with the
		// setting. Example: with flipX Video, scale.x 2 becomes -2 while playing and returns to 2
		// after Stop.
		if(playing)
		{
			if(scale.x > 0 && (flipX == enumVideoFlipType.Video || flipX == enumVideoFlipType.Always) || scale.x < 0 && (flipX == enumVideoFlipType.Thumbnail || flipX == enumVideoFlipType.Never)) scale.x *= -1;
			if(scale.y > 0 && (flipY == enumVideoFlipType.Video || flipY == enumVideoFlipType.Always) || scale.y < 0 && (flipY == enumVideoFlipType.Thumbnail || flipY == enumVideoFlipType.Never)) scale.y *= -1;
		}
		else
		{
			if(scale.x > 0 && (flipX == enumVideoFlipType.Thumbnail || flipX == enumVideoFlipType.Always) || scale.x < 0 && (flipX == enumVideoFlipType.Video || flipX == enumVideoFlipType.Never)) scale.x *= -1;
			if(scale.y > 0 && (flipY == enumVideoFlipType.Thumbnail || flipY == enumVideoFlipType.Always) || scale.y < 0 && (flipY == enumVideoFlipType.Video || flipY == enumVideoFlipType.Never)) scale.y *= -1;
		}
		transform.localScale = scale;
	}
}
