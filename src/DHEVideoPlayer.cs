/*
 * Shows a list of clips on this object's mesh through the MediaPlayerCtrl on the same object,
 * switching the material's main texture between a preview image, a loading image and the video.
 * Start builds fallback textures and wires the player's end, error and ready events. It then
 * fetches a YouTube playlist and a preview image side by side, and waits up to three seconds for
 * the list before stopping and, if set, playing. Play runs IPlay, which shows the loading image,
 * loads the current entry and waits for the player to become ready. OnEnd then repeats, advances
 * or stops by playlist mode, and all navigation goes through CurrentVideo, which clamps or wraps
 * the index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Handles video playing for renderer, including youtube.
/// </summary>
[RequireComponent(typeof(MediaPlayerCtrl))]
public class DHEVideoPlayer : MonoBehaviour {

	/// <summary>
	/// Available from Android OS ver 4.3 (API Level:18 for Android. Just Pc, Mac in Unity3d Editor.)
	/// </summary>
	public enum enumVideoSizeType:int {
		/// <summary>
		/// The numeric values are the vertical resolution in pixels.
		/// </summary>
		m_360p = 360,
		m_480p = 480,
		m_720p = 720
	}

	public enum enumPlaylistMode {
		OneOnce = 0,	// play this clip once
		OneRepeat = 1,	// repeat this clip
		AllOnce = 2,	// play all (from currently pressed) & stop
		AllRepeat = 3	// play all, repeatedly (loop)
	}

	public enum enumVideoType {
		Internal = 0,
		Online = 10,
		/// <summary>
		/// YouTube values are 10000 plus the resolution, so subtracting 10000 gives the quality
		/// passed to RequestVideo, e.g. Youtube_480 = 10480 gives 480; any value above 10000 marks
		/// a YouTube entry.
		/// </summary>
		Youtube_360 = 10360,
		Youtube_480 = 10480,
		Youtube_720 = 10720
	}
	[System.Serializable]
	public class VideoPlayerVideo {
		public string title;
		/// <summary>
		/// For Internal and Online entries this is the path or address given to the player; for
		/// YouTube entries it is the video ID, also used to build the preview image address.
		/// </summary>
		public string video;
		public enumVideoType type;
		public VideoPlayerVideo() {
			this.title = string.Empty;
			this.video = string.Empty;
			this.type = enumVideoType.Internal;
		}
		public VideoPlayerVideo(string _title, string _video, enumVideoType _type) {
			this.title = _title;
			this.video = _video;
			this.type = _type;
		}
	}

	[Header("Videos")]
	public List<VideoPlayerVideo> videos = new List<VideoPlayerVideo>();

	[Header("Youtube Playlist")]
	public string videoList;
	[Tooltip("Leave this to zero for unresticted list length.")]
	public int allowedLength;

	/// <summary>
	/// Backing index; read it through CurrentVideo so it is kept in range.
	/// </summary>
	public int currentVideo;

	[SerializeField]
	public int CurrentVideo {
		// The getter writes the corrected value back, so the field stays in range after any read.
		get {
			int length = allowedLength < videos.Count && allowedLength > 0 ? allowedLength : videos.Count;
			if (currentVideo < 0) {
				currentVideo = 0;
			} else if (currentVideo >= length) {
				if (playlistMode == enumPlaylistMode.AllRepeat) {
					currentVideo = 0;
				} else {
					currentVideo = length - 1;
				}
			}
			return currentVideo;
		}
		set {
			int length = allowedLength < videos.Count && allowedLength > 0 ? allowedLength : videos.Count;
			if (value < 0) {
				value = 0;
			} else if (value >= length) {
				if (playlistMode == enumPlaylistMode.AllRepeat) {
					value = 0;
				} else {
					value = length - 1;
				}
			}
			currentVideo = value;
		}
	}

	public Texture2D thumbnail;
	public Texture2D loadingTexture;
	[Header("Play Settings")]
	public bool autoPlay;
	public enumPlaylistMode playlistMode;
	[Tooltip("If video playback crashes in the Editor, check this.")]
	[Header("Debug")]
	[SerializeField]
	bool safePlay;

	MediaPlayerCtrl mediaPlayer;
	MeshRenderer meshRenderer;
	Texture2D texBlack;
	Texture2D texSafePlay;
	/// <summary>
	/// True only once IPlay has started a clip; SetThumbnail keeps the preview image off the mesh
	/// while it is set.
	/// </summary>
	bool playing;
	bool getThumbnail;
	/// <summary>
	/// Set while GetYTList runs and cleared on each of its exits; Start polls it to hold back the
	/// first Stop and autoplay.
	/// </summary>
	bool gettingYTlist;



	// Init
	IEnumerator Start () {
		// Check if youtube stream manager installed & enabled
		if (!YoutubeVideo.Instance) {
			Debug.Log("<b>Place a YoutubeStreamManager from the DollHouse menu.</b>");
			enabled = false;
			yield break;
		}

		texBlack = new Texture2D(1,1);
		texBlack.SetPixel(0, 0, Color.black);
		texBlack.Apply();

		// A one-pixel black texture is used when no loading image is assigned, so there is always
		// something to show during loading.
		if (loadingTexture == null) {
			loadingTexture = new Texture2D (1, 1);
			loadingTexture.SetPixel (0, 0, Color.black);
			loadingTexture.Apply ();
		}

		texSafePlay = YoutubeVideo.Instance.backgroundImage;
		if (!texSafePlay) {
			texSafePlay = new Texture2D(1,1);
			texSafePlay.SetPixel(0, 0, new Color(0.5f,0,0));
			texSafePlay.Apply();
		}

		// Find mesh renderer
		meshRenderer = gameObject.GetComponent<MeshRenderer>();

		// Find media player
		mediaPlayer = GetComponent<MediaPlayerCtrl>();

		// Set video to fill screen
		MeshFilter meshFilter = GetComponent<MeshFilter>();
		if(meshFilter == null) {
			print("### YoutubePlayer ERROR: No meshfilter found or generated for " + name);
		}

		// The player renders into and resizes this same object.
		mediaPlayer.m_TargetMaterial = new GameObject[] { this.gameObject };
		mediaPlayer.m_objResize = new GameObject[] {  this.gameObject  };
		mediaPlayer.m_ScaleValue = MediaPlayerCtrl.MEDIA_SCALE.SCALE_X_TO_Y;

		mediaPlayer.m_bSupportRockchip = true;
		// Autoplay is handled by Start after the playlist wait, so the player's own autoplay is
		// off.
		mediaPlayer.m_bAutoPlay = false;

		// Set up events
		mediaPlayer.OnEnd += OnEnd;
		mediaPlayer.OnVideoError += OnError;
		mediaPlayer.OnReady += OnReady;

		mediaPlayer.AwakeMe();

		// Deadline for the playlist wait below, three seconds from now.
		float timer = Time.time + 3;

		// Get youtube playlist if assigned
		if(! string.IsNullOrEmpty(videoList)) {
			// If the request outlasts the deadline, its entries are still appended later, possibly
			// after autoplay has started.
			StartCoroutine(GetYTList(videoList));
		}

		// Load thumbnail from youtube
		StartCoroutine(LoadThumbnail());

		// Wait for video list to finish loading
		while(gettingYTlist) {
			if(Time.time > timer) {
				Debug.LogError("### YoutubePlayer ERROR: Couldn't load youtube playlist.");
				break;
			}
			yield return null;
		}

		// Resets the player and shows the preview image, if one has loaded yet.
		Stop();

		// Auto play
		if(autoPlay) {
			Play();
		}

	}

	void OnDestroy() {
		// Detaches the handlers added in Start so the player no longer calls into this destroyed
		// component.
		if (mediaPlayer == null) return;
		mediaPlayer.OnEnd -= OnEnd;
		mediaPlayer.OnVideoError -= OnError;
		mediaPlayer.OnReady -= OnReady;
	}

	void OnEnd() {
		// OneOnce stops here and OneRepeat restarts the same index. AllRepeat always advances,
		// wrapping to 0 through CurrentVideo. AllOnce advances unless the index is at the last
		// allowed entry.
		Stop();
		if (playlistMode == enumPlaylistMode.OneOnce) {
		} else if (playlistMode == enumPlaylistMode.OneRepeat) {
			Play();
		} else if (playlistMode == enumPlaylistMode.AllOnce || playlistMode == enumPlaylistMode.AllRepeat) {
			if (playlistMode == enumPlaylistMode.AllOnce && CurrentVideo >= (allowedLength < videos.Count && allowedLength > 0 ? allowedLength : videos.Count) - 1) {
			} else {
				Next();
			}
		}
	}

	void OnReady() {	}

	void OnError(MediaPlayerCtrl.MEDIAPLAYER_ERROR error1, MediaPlayerCtrl.MEDIAPLAYER_ERROR error2 ) {
		Stop ();
		// Stop has just restored the preview image, so the bad-link image is set after it to stay
		// visible.
		getThumbnail = false;
		SetThumbnail(YoutubeVideo.Instance.ytBadLink);
		print("### YoutubePlayer ERROR: " + error1 + " : " + error2);
	}

	/// <summary>
	/// Gets the video component
	/// </summary>
	/// <returns>The controller.</returns>
	public MediaPlayerCtrl GetController() {
		return mediaPlayer;
	}






	/// <summary>
	/// Play video
	/// </summary>
	public void Play() {
		StartCoroutine(IPlay());
	}

	/// <summary>
	/// Plays the video
	/// </summary>
	/// <returns>The play.</returns>
	IEnumerator IPlay() {
		// The player gets five seconds to leave NOT_READY. Any state other than READY afterwards,
		// a timeout included, ends the coroutine with the loading image still shown.
		float timer = Time.time + 5f;

		SetThumbnail(loadingTexture);
		LoadVideo();

		// Wait until ready or ask to play
		while (mediaPlayer.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.NOT_READY) {
			if (Time.time > timer) {
				break;
			}
			yield return null;
		}

		if (mediaPlayer.GetCurrentState() != MediaPlayerCtrl.MEDIAPLAYER_STATE.READY) {
			yield break;
		}

		mediaPlayer.Play();

		// Don't set to playing for a frame if we haven't played yet.
		if (mediaPlayer.GetCurrentState() != MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING) {
			yield return null;
		}
		print("PLAYING VIDEO " + videos[CurrentVideo].title);
		playing = true;
	}

	/// <summary>
	/// Stop video and return to thumbnail.
	/// </summary>
	public void Stop() {
		// Cleared before SetThumbnail, which only restores the preview image when not playing.
		playing = false;
		mediaPlayer.Stop ();
		SetThumbnail();
	}

	public void Pause() {
		mediaPlayer.Pause();
		playing = false;
	}

	public void UnPause() {
		mediaPlayer.Play();
		playing = true;
	}

	/// <summary>
	/// Next videof
	/// </summary>
	public void Next(bool play = true) {
		Stop();
		// Through CurrentVideo, the index wraps to 0 past the end in AllRepeat and stays on the
		// last entry otherwise.
		CurrentVideo ++;
		if (play) {
			Play ();
		}
		// Runs even when play is false, so the mesh shows the loading image instead of the preview
		// image Stop set.
		SetThumbnail (loadingTexture);
	}

	/// <summary>
	/// Previous video.
	/// </summary>
	public void Previous(bool play = true) {
		Stop();
		// At index 0 this wraps to the last list entry in every mode, writing the field directly.
		// The getter then clamps it, e.g. 5 videos with allowedLength 3 give field 4, read as 0 in
		// AllRepeat and 2 otherwise.
		if (currentVideo > 0) {
			CurrentVideo --;
		} else {
			currentVideo = videos.Count - 1;
		}
		if (play) {
			Play ();
		}
	}




	/// <summary>
	/// A given texture is always applied; with none, the preview image is applied only while
	/// nothing is playing, and otherwise the current texture is kept.
	/// </summary>
	void SetThumbnail(Texture2D tex = null) {
		if (tex) {
			meshRenderer.material.mainTexture = tex;
			return;
		}
		if (thumbnail && !playing) {
			meshRenderer.material.mainTexture = thumbnail;
		}
	}

	/// <summary>
	/// Load video
	/// </summary>
	/// <param name="vp_video">Defaults to the current video in the list.</param>
	void LoadVideo(VideoPlayerVideo vp_video = null) {
		// Internal and Online strings go to the player as they are. YouTube IDs are first resolved
		// by the stream manager at the quality taken from the type, e.g. Youtube_720 gives 720.
		if (vp_video == null) {
			vp_video = videos [CurrentVideo];
		}

		print (vp_video.title);
		switch (videos [CurrentVideo].type) {
			case enumVideoType.Internal:
				mediaPlayer.Load (vp_video.video);
				break;
			case enumVideoType.Online:
				mediaPlayer.Load (vp_video.video);
				break;
			case enumVideoType.Youtube_360:
			case enumVideoType.Youtube_480:
			case enumVideoType.Youtube_720:
				mediaPlayer.Load (YoutubeVideo.Instance.RequestVideo (vp_video.video, (int)vp_video.type - 10000));
				break;
		}
	}

	IEnumerator LoadThumbnail() {
		// Only runs when no preview image is assigned. It starts in the same frame as GetYTList,
		// before that list's entries arrive, so only entries set beforehand are searched for the
		// first YouTube ID.
		if (!thumbnail && videos.Count > 0)	{
			string videoID = string.Empty;
			for (int i = 0; i < videos.Count; i++) {
				if((int)videos[i].type > 10000) {
					videoID = videos[i].video;
					break;
				}
			}

			if(! string.IsNullOrEmpty(videoID)) {
				WWW www = new WWW("https://img.youtube.com/vi/" + videoID + "/0.jpg");
				yield return www;
				if(! string.IsNullOrEmpty(www.error)) {
					Debug.Log("<b>Problem loading video thumbnail from Youtube.</b>");
				} else {
					thumbnail = www.texture;
					// With no argument, the new image is shown only if nothing is playing.
					SetThumbnail();
				}
			}
		}
	}

	[System.Serializable]
	public class YTData {
		public string kind;
		public YTItem[] items;
	}

	[System.Serializable]
	public class YTItem {
		public YTSnippet snippet;
	}

	[System.Serializable]
	public class YTSnippet {
		public YTSnipetResource resourceId;
		public string title;
	}

	[System.Serializable]
	public class YTSnipetResource {
		public string videoId;
	}

	/// <summary>
	/// Gets the YT list.
	/// </summary>
	/// <returns>The YT list.</returns>
	/// <param name="listID">List I.</param>
	IEnumerator GetYTList(string listID) {
		gettingYTlist = true;
		string clientKey = "YOUR_YOUTUBE_API_KEY";
		// At most 50 entries come back from this single request; no further pages are fetched.
		WWW www = new WWW("https://www.googleapis.com/youtube/v3/playlistItems?part=snippet&maxResults=50&playlistId=" + listID + "&key=" + clientKey);
		while(! www.isDone) { 
			yield return null;
		}

		if(! string.IsNullOrEmpty(www.error)) {
			// An error mentioning name resolution shows the no-connection image; other errors just
			// end the wait.
			if(www.error.Contains("resolve")) {
				SetThumbnail(YoutubeVideo.Instance.ytNetConn);
			}
			gettingYTlist = false;
			yield break;
		}

		YTData ytList = JsonUtility.FromJson<YTData>(www.text);
		// A response without an items array counts as a bad link.
		if(ytList == null || ytList.items == null) {
			SetThumbnail(YoutubeVideo.Instance.ytBadLink);
			gettingYTlist = false;
			yield break;
		}

		foreach(YTItem yt in ytList.items) {
			// Every playlist entry is appended as Youtube_720, after any entries already in the
			// list.
			videos.Add(new VideoPlayerVideo(yt.snippet.title, yt.snippet.resourceId.videoId, enumVideoType.Youtube_720));
		}
		gettingYTlist = false;

	}

}
