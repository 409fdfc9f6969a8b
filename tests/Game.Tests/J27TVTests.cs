// J27: the TV and video (TVCommander, DHEVideoPlayer, YoutubeStreamer, YoutubeEasyMovieTexture, TV,
// General, SphereMirror). YouTube's hosts are sent to stubs/youtube through the WWW and YoutubeVideo
// settings; no request leaves this machine.
using System;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;
using Zalmera;
using PlayerState = MediaPlayerCtrl.MEDIAPLAYER_STATE;

public class J27TVTests : Kit
{
	/// <summary>
	/// The previous values are read when the test instance is built, so Dispose can put them back.
	/// </summary>
	readonly string oldMap = Environment.GetEnvironmentVariable(WWW.MapSetting);
	readonly string oldBase = Environment.GetEnvironmentVariable(YoutubeVideo.BaseUrlSetting);
	YoutubeVideo youtube;

	public J27TVTests()
	{
		// Walks up from the test binaries' folder until a folder holding stubs/youtube is found.
		string dir = AppContext.BaseDirectory;
		while (!Directory.Exists(Path.Combine(dir, "stubs", "youtube"))) dir = Path.GetDirectoryName(dir);
		// AbsoluteUri turns the folder path into a file URI.
		string data = new Uri(Path.Combine(dir, "stubs", "youtube")).AbsoluteUri;
		// The map holds "host=target" pairs split by ";", each host pointing to its own subfolder
		// of the stubs.
		Environment.SetEnvironmentVariable(WWW.MapSetting, "img.youtube.com=" + data + "/img.youtube.com;www.googleapis.com=" + data + "/www.googleapis.com");
		Environment.SetEnvironmentVariable(YoutubeVideo.BaseUrlSetting, data + "/video");
	}

	public override void Dispose()
	{
		// Setting a variable to null removes it, so a variable that was unset before is unset
		// again.
		Environment.SetEnvironmentVariable(WWW.MapSetting, oldMap);
		Environment.SetEnvironmentVariable(YoutubeVideo.BaseUrlSetting, oldBase);
		base.Dispose();
	}

	void StreamManager()
	{
		// Each placeholder texture is a distinct object, so assertions can compare by reference,
		// such as ytBadLink against the screen's texture.
		youtube = new GameObject("YoutubeStreamManager").AddComponent<YoutubeVideo>();
		youtube.backgroundImage = new Texture2D(4, 4) { name = "Background" };
		youtube.ytBadLink = new Texture2D(4, 4) { name = "BadLink" };
		youtube.ytNetConn = new Texture2D(4, 4) { name = "NoNetwork" };
	}

	// Frames that take real time as well, as on a device, until the WWW's file reads have ended.
	static void Settle(float seconds, Func<bool> done)
	{
		// Stops when done() holds or the simulated seconds run out. The sleep gives the file reads
		// real time to finish, and the final 0.1 s always runs.
		for (float t = 0f; t < seconds && !done(); t += EngineHost.FrameSeconds)
		{
			Step(1);
			Thread.Sleep(10);
		}
		Run(0.1f);
	}

	static GameObject Screen(string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		// The object is inactive when returned, so the caller can add player components before
		// activating it.
		go.SetActive(false);
		go.transform.SetParent(parent, false);
		Mesh quad = new Mesh();
		// Three vertices, one triangle. Its uv u values 0, 1 and 0.25 are uneven, so mirroring
		// shows: 0.25 becomes 0.75.
		quad.vertices = new[] { new Vector3(0f, 0f, 0f), new Vector3(1f, 0f, 0f), new Vector3(0f, 1f, 0f) };
		quad.uv = new[] { new Vector2(0f, 0f), new Vector2(1f, 0f), new Vector2(0.25f, 1f) };
		go.AddComponent<MeshFilter>().mesh = quad;
		go.AddComponent<MeshRenderer>();
		return go;
	}

	[Fact]
	public void TvPlaysTheListAndItsPlaylistAndTurnsOffWhenLeaving()
	{
		Build(Scene.Type.RestRoom, Scene.Type.Garage);
		Transform room = Room;
		StreamManager();
		PickController cover = Button("TvOff", At(20f, 10f), 1f, 1f, room);
		TVCommander tv = Add<TVCommander>(cover);
		GameObject screen = Screen("TvScreen", cover.transform);
		DHEVideoPlayer player = screen.AddComponent<DHEVideoPlayer>();
		// The second entry's id has no video in the stubs. The right arrow later gets an error for
		// it.
		player.videos.Add(new DHEVideoPlayer.VideoPlayerVideo("Fire truck", "fireTruck01", DHEVideoPlayer.enumVideoType.Youtube_720));
		player.videos.Add(new DHEVideoPlayer.VideoPlayerVideo("Gone", "missing0000", DHEVideoPlayer.enumVideoType.Youtube_720));
		player.videoList = "PLfireStation";
		player.playlistMode = DHEVideoPlayer.enumPlaylistMode.AllRepeat;
		screen.SetActive(true);
		tv.videoPlayer = player;
		tv.leftArrow = Button("TvLeft", At(17f, 6f));
		tv.rightArrow = Button("TvRight", At(23f, 6f));
		TV lowEnd = Add<TV>(room);
		lowEnd.tvObjs.Add(cover.gameObject);
		MediaPlayerCtrl media = screen.GetComponent<MediaPlayerCtrl>();
		Material mat = screen.GetComponent<MeshRenderer>().material;
		// Waits until the playlist has added its two videos to the two set here, for four in all,
		// and a thumbnail has arrived.
		Settle(3f, () => player.videos.Count == 4 && player.thumbnail != null);

		Assert.Equal(!General.IsLowEndDevice(), cover.gameObject.activeSelf); // TV hides it on a low-end device
		Assert.Equal(new[] { "Fire truck", "Gone", "Ladder drill", "Rescue dog" }, player.videos.ConvertAll(v => v.title));
		Assert.Same(player.thumbnail, mat.mainTexture);
		// The thumbnail comes from the stubs and is 8 pixels wide.
		Assert.Equal(8, player.thumbnail.width);

		Tap(cover);
		Run(0.1f);
		Assert.True(tv.tvOn);
		Assert.False(cover.MainSprite.enabled);
		Assert.Equal(PlayerState.PLAYING, media.GetCurrentState());

		Tap(tv.rightArrow); // a video that is not there
		Run(0.1f);
		// A failed video leaves the player in ERROR and puts the bad-link texture on the screen.
		// The next arrow tap moves on to "Ladder drill".
		Assert.Equal(PlayerState.ERROR, media.GetCurrentState());
		Assert.Same(youtube.ytBadLink, mat.mainTexture);
		Tap(tv.rightArrow);
		Run(0.1f);
		Assert.Equal("Ladder drill", player.videos[player.CurrentVideo].title);
		Assert.Equal(PlayerState.PLAYING, media.GetCurrentState());

		// Tapping the cover pauses the player and shows the cover again.
		Tap(cover);
		Assert.True(cover.MainSprite.enabled);
		Assert.Equal(PlayerState.PAUSED, media.GetCurrentState());
		Tap(tv.rightArrow); // chooses the next one behind the cover, silently
		Run(0.1f);
		Assert.NotEqual(PlayerState.PLAYING, media.GetCurrentState());
		Tap(cover);
		Run(0.1f);
		Assert.Equal("Rescue dog", player.videos[player.CurrentVideo].title);
		Assert.Equal(PlayerState.PLAYING, media.GetCurrentState());

		Run(MediaPlayerCtrl.VideoLength + 0.2f); // the end of the list goes round to the first
		Assert.Equal("Fire truck", player.videos[player.CurrentVideo].title);
		Assert.Equal(PlayerState.PLAYING, media.GetCurrentState());

		// Leaving the room switches the TV off and pauses the video.
		s.Screen.GoToScene(Scene.Type.Garage);
		Assert.False(tv.tvOn);
		Assert.True(cover.MainSprite.enabled);
		Assert.Equal(PlayerState.PAUSED, media.GetCurrentState());
	}

	[Fact]
	public void PlayAllOnceStopsAfterTheLastAllowedVideo()
	{
		Build(Scene.Type.RestRoom);
		StreamManager();
		GameObject screen = Screen("TvScreen", Room);
		DHEVideoPlayer player = screen.AddComponent<DHEVideoPlayer>();
		foreach (string id in new[] { "fireTruck01", "ladderDay02", "rescueDog03" })
			player.videos.Add(new DHEVideoPlayer.VideoPlayerVideo(id, id, DHEVideoPlayer.enumVideoType.Youtube_720));
		// Three videos, but only two are allowed: after the first ends index 1 plays, and after it
		// ends the player stops at index 1.
		player.allowedLength = 2;
		player.playlistMode = DHEVideoPlayer.enumPlaylistMode.AllOnce;
		player.autoPlay = true;
		screen.SetActive(true);
		MediaPlayerCtrl media = screen.GetComponent<MediaPlayerCtrl>();
		Settle(1f, () => media.GetCurrentState() == PlayerState.PLAYING);

		Run(MediaPlayerCtrl.VideoLength + 0.2f);
		Assert.Equal(1, player.CurrentVideo);
		Assert.Equal(PlayerState.PLAYING, media.GetCurrentState());
		Run(MediaPlayerCtrl.VideoLength + 0.2f);
		Assert.Equal(1, player.CurrentVideo);
		Assert.Equal(PlayerState.STOPPED, media.GetCurrentState());
	}

	[Fact]
	public void VideoSphereStreamsMirroredAndShowsThePreviewWhenStopped()
	{
		Build(Scene.Type.RestRoom);
		StreamManager();
		GameObject sphere = Screen("VideoSphere", null);
		// Scale (2, 3, 1), so mirroring shows as (-2, -3, 1) while playing and (2, 3, 1) again
		// once stopped.
		sphere.transform.localScale = new Vector3(2f, 3f, 1f);
		YoutubeStreamer streamer = sphere.AddComponent<YoutubeStreamer>();
		streamer.youtubeID = "fireTruck01";
		streamer.autoPlay = true;
		sphere.AddComponent<SphereMirror>();
		sphere.AddComponent<YoutubeEasyMovieTexture>().youtubeVideoIdOrUrl = "fireTruck01";
		sphere.SetActive(true);
		MediaPlayerCtrl media = sphere.GetComponent<MediaPlayerCtrl>();
		Material mat = sphere.GetComponent<MeshRenderer>().material;
		Settle(1f, () => streamer.customThumbnail != null);

		Assert.Equal(new[] { new Vector2(1f, 0f), new Vector2(0f, 0f), new Vector2(0.75f, 1f) }, sphere.GetComponent<MeshFilter>().mesh.uv);
		Assert.Equal(PlayerState.PLAYING, media.GetCurrentState());
		// While playing, the screen's texture is black at pixel (0, 0).
		Assert.Equal(Color.black, ((Texture2D)mat.mainTexture).GetPixel(0, 0));
		Assert.Equal(new Vector3(-2f, -3f, 1f), sphere.transform.localScale);

		// After one video length the stream has stopped and the 8-pixel custom thumbnail shows.
		Run(MediaPlayerCtrl.VideoLength);
		Assert.Equal(PlayerState.STOPPED, media.GetCurrentState());
		Assert.Same(streamer.customThumbnail, mat.mainTexture);
		Assert.Equal(8, streamer.customThumbnail.width);
		Assert.Equal(new Vector3(2f, 3f, 1f), sphere.transform.localScale);
	}
}
