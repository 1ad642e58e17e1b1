/*
 * Opens a video in an AVPro MediaPlayer and passes the player's lifecycle on to a UI manager.
 * Awake subscribes OnMediaPlayerEvent to the player's events. LoadVideo opens a file and shows the
 * play panel. The MetaDataReady event then hands the player to the UI for setup, and
 * FinishedPlaying tells the UI that playback ended.
 */
using RenderHeads.Media.AVProVideo;
using UnityEngine;

public class AVProVideoPlayerController : MonoBehaviour
{
    public MediaPlayer _mediaPlayer;

    private string _nextVideoPath;

    private MediaPlayer.FileLocation _nextVideoLocation;

    public AVProVideoUIManager playui;

    void Awake()
    {
        _mediaPlayer.Events.AddListener(OnMediaPlayerEvent);
    }

    public void InitPlayer()
    {
    }

    void OnMediaPlayerEvent(MediaPlayer mp, MediaPlayerEvent.EventType et, ErrorCode errorCode)
    {

        switch (et)
        {
            case MediaPlayerEvent.EventType.MetaDataReady:
                playui.InitVideo(_mediaPlayer);
                break;
            case MediaPlayerEvent.EventType.FinishedPlaying:
                playui.Finish();
                break;
        }
        Debug.Log("current play stage :"+et.ToString());
    }

    public void LoadVideo(string filePath,bool isUrl = false)
    {
        // A null Control is only logged, and the open below is still attempted.
        if (_mediaPlayer.Control == null)
        {
            Debug.LogError("player.Control is null");
        }

        // Plain paths resolve under the persistent data folder, while URLs and absolute paths are
        // used as given.
        if (!isUrl)
        {
            _nextVideoLocation = MediaPlayer.FileLocation.RelativeToPeristentDataFolder;
        }
        else
        {
            _nextVideoLocation = MediaPlayer.FileLocation.AbsolutePathOrURL;
        }
        _nextVideoPath = filePath;

        // A failed open is only logged, so the play panel is still shown afterwards.
        if (!_mediaPlayer.OpenVideoFromFile(_nextVideoLocation, _nextVideoPath, true))
        {
            Debug.LogError("Failed to open video!");
        }
        playui.SetPlayPanel(true);
    }

}
