// Stand-in for EasyMovieTexture's MediaPlayerCtrl (a video player component). It plays nothing
// and draws nothing; it keeps the player's state the way the plugin reports it:
// - Load(url) starts NOT_READY. A file:// address or a local path (relative to the working folder)
//   is ready one frame later if the file exists; an http(s) address is ready when a GET answers
//   with success. Ready: state READY, OnReady, and Play() if m_bAutoPlay. Otherwise state ERROR and
//   OnVideoError(MEDIA_ERROR_UNKNOWN, MEDIA_ERROR_IO).
// - Play (from READY, PAUSED, STOPPED or END; the last two start over) sets PLAYING, Pause sets
//   PAUSED, Stop sets STOPPED; before a video is ready they do nothing.
// - Every video is taken to last VideoLength (10 s) of game time: after playing that long the state
//   is END and OnEnd is raised.
// The target/resize objects, scale mode and Rockchip flag are kept only as settings.
using System.Collections;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour
{
	public enum MEDIAPLAYER_STATE
	{
		NOT_READY = 0,
		READY = 1,
		END = 2,
		PLAYING = 3,
		PAUSED = 4,
		STOPPED = 5,
		ERROR = 6
	}

	public enum MEDIAPLAYER_ERROR
	{
		MEDIA_ERROR_UNKNOWN = 1,
		MEDIA_ERROR_IO = -1004
	}

	public enum MEDIA_SCALE
	{
		SCALE_X_TO_Y = 0
	}

	/// <summary>The plain length given to every video, in seconds of game time.</summary>
	public const float VideoLength = 10f;

	public GameObject[] m_TargetMaterial;
	public GameObject[] m_objResize;
	public MEDIA_SCALE m_ScaleValue;
	public bool m_bSupportRockchip = true;
	public bool m_bAutoPlay = true;

	public System.Action OnReady;
	public System.Action OnEnd;
	public System.Action<MEDIAPLAYER_ERROR, MEDIAPLAYER_ERROR> OnVideoError;

	static readonly HttpClient http = new HttpClient();

	MEDIAPLAYER_STATE state = MEDIAPLAYER_STATE.NOT_READY;
	float position;
	int loadNumber;

	public void AwakeMe()
	{
		loadNumber++;
		StopAllCoroutines();
		state = MEDIAPLAYER_STATE.NOT_READY;
		position = 0f;
	}

	public MEDIAPLAYER_STATE GetCurrentState()
	{
		return state;
	}

	public void Load(string strFileName)
	{
		loadNumber++;
		StopAllCoroutines();
		state = MEDIAPLAYER_STATE.NOT_READY;
		position = 0f;
		StartCoroutine(LoadVideo(strFileName, loadNumber));
	}

	public void Play()
	{
		if (state == MEDIAPLAYER_STATE.STOPPED || state == MEDIAPLAYER_STATE.END)
			position = 0f;
		if (state == MEDIAPLAYER_STATE.READY || state == MEDIAPLAYER_STATE.PAUSED || state == MEDIAPLAYER_STATE.STOPPED || state == MEDIAPLAYER_STATE.END)
			state = MEDIAPLAYER_STATE.PLAYING;
	}

	public void Pause()
	{
		if (state == MEDIAPLAYER_STATE.PLAYING)
			state = MEDIAPLAYER_STATE.PAUSED;
	}

	public void Stop()
	{
		if (state == MEDIAPLAYER_STATE.READY || state == MEDIAPLAYER_STATE.PLAYING || state == MEDIAPLAYER_STATE.PAUSED || state == MEDIAPLAYER_STATE.END)
		{
			state = MEDIAPLAYER_STATE.STOPPED;
			position = 0f;
		}
	}

	void Update()
	{
		if (state != MEDIAPLAYER_STATE.PLAYING)
			return;
		position += Time.deltaTime;
		if (position >= VideoLength)
		{
			state = MEDIAPLAYER_STATE.END;
			if (OnEnd != null)
				OnEnd();
		}
	}

	IEnumerator LoadVideo(string url, int number)
	{
		bool found = false;
		if (string.IsNullOrEmpty(url))
		{
			yield return null;
		}
		else if (url.StartsWith("http://") || url.StartsWith("https://"))
		{
			Task<HttpResponseMessage> request = http.GetAsync(url, HttpCompletionOption.ResponseHeadersRead);
			while (!request.IsCompleted)
				yield return null;
			if (request.Status == TaskStatus.RanToCompletion)
			{
				found = request.Result.IsSuccessStatusCode;
				request.Result.Dispose();
			}
		}
		else
		{
			yield return null;
			string path = url;
			if (url.StartsWith("file://"))
				path = new System.Uri(url).LocalPath;
			found = !url.Contains("://") || url.StartsWith("file://") ? System.IO.File.Exists(path) : false;
		}

		if (number != loadNumber)
			yield break;

		if (found)
		{
			state = MEDIAPLAYER_STATE.READY;
			if (OnReady != null)
				OnReady();
			if (m_bAutoPlay && state == MEDIAPLAYER_STATE.READY)
				Play();
		}
		else
		{
			Debug.Log("MediaPlayerCtrl (stand-in): cannot load " + url);
			state = MEDIAPLAYER_STATE.ERROR;
			if (OnVideoError != null)
				OnVideoError(MEDIAPLAYER_ERROR.MEDIA_ERROR_UNKNOWN, MEDIAPLAYER_ERROR.MEDIA_ERROR_IO);
		}
	}
}
