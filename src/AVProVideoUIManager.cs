/*
 * Runs a video playback panel around an AVPro MediaPlayer. InitVideo stores the player and sizes
 * the seek slider to the clip length. Update then copies the current position into the slider and
 * a time label every frame, and the slider and button handlers pause, seek, resume and toggle
 * playback. The _setVideoSeekSliderValue field links Update to OnVideoSeekSlider, so a position
 * Update writes is not sent back as a seek.
 */
using RenderHeads.Media.AVProVideo;
using System;
using UnityEngine;
using UnityEngine.UI;
public class AVProVideoUIManager : MonoBehaviour
{
    private MediaPlayer _mediaPlayer;
    public Button Playbutton;
    public Button Playbutton2;
    public GameObject playPanel;
    public GameObject DisplayPanel;
    public Sprite[] playPauseSprite = new Sprite[2];
    /// <summary>
    /// Only the x component is used, as the width GatherProperties gives DisplayPanel.
    /// </summary>
    private readonly Vector2 _size = new Vector2(980, 0.25f);
    private readonly Vector2 _position = new Vector2(0.5f, 0.5f);
    public Slider mSlider;
    public float _duration;
    public Text time;
    float _setVideoSeekSliderValue;
    bool _wasPlayingOnScrub;
    /// <summary>
    /// Returns without storing anything when the slider is unassigned or the player or its Control
    /// is null, so Update keeps using whatever player was stored before, if any.
    /// </summary>
    public void InitVideo(MediaPlayer player)
    {
        if (mSlider == null)
            return;
        if (player == null)
        {
            Debug.LogError("video player is null");
            return;
        }
        if (player.Control == null)
        {
            Debug.LogError("player.Control is null");
            return;
        }
        _mediaPlayer = player;
        GatherProperties();
    }
    private void GatherProperties()
    {
        {
            var playpanelRectTransform = DisplayPanel.GetComponent<RectTransform>();
            playpanelRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, _size.x);
        }

        mSlider.minValue = 0f;
        // The duration arrives in milliseconds and the slider works in seconds, e.g. 90500 ms
        // gives a maximum of 90.5.
        mSlider.maxValue = _mediaPlayer.Info.GetDurationMs() / 1000f;
        Debug.Log(mSlider.maxValue);
        _duration = mSlider.maxValue;
    }
    //滑块
    public void OnVideoSeekSlider()
    {
        // Seeks only when the slider differs from the position Update last wrote, so that value
        // alone never causes a seek; seconds go back to milliseconds, e.g. 12.5 becomes 12500.
        if (mSlider.value != _setVideoSeekSliderValue)
            _mediaPlayer.Control.Seek(mSlider.value * 1000);
    }

    public void OnVideoSliderBegin()
    {
        if (_mediaPlayer)
        {
            // Remembers whether playback was running, so OnVideoSliderEnd resumes only in that
            // case.
            _wasPlayingOnScrub = _mediaPlayer.Control.IsPlaying();
            if (_wasPlayingOnScrub)
                _mediaPlayer.Control.Pause();
            OnVideoSeekSlider();
        }
    }
    public void OnVideoSliderEnd()
    {
        if (_mediaPlayer && _wasPlayingOnScrub)
        {
            _mediaPlayer.Control.Play();
            _wasPlayingOnScrub = false;
        }
    }
    public void PlayOrPause()
    {
        // Sprite index 1 is shown while playing and index 0 while paused; a finished clip and a
        // paused one both go to Play.
        if (_mediaPlayer.Control.IsFinished())
        {
            print("play");
            Playbutton.GetComponent<Image>().sprite = playPauseSprite[1];
            _mediaPlayer.Control.Play();
        }
        else if (_mediaPlayer.Control.IsPlaying())
        {
            print("pause");
            Playbutton.GetComponent<Image>().sprite = playPauseSprite[0];
            _mediaPlayer.Control.Pause();
        }
        else
        {
            print("play");
            Playbutton.GetComponent<Image>().sprite = playPauseSprite[1];
            _mediaPlayer.Control.Play();
        }
    }
    public void Finish()
    {
        Playbutton.GetComponent<Image>().sprite = playPauseSprite[0];
    }

    void Update()
    {
        if (_mediaPlayer != null && _mediaPlayer.Control != null)
        {
            // Both times are truncated to whole seconds and printed without zero padding, e.g.
            // 3725 s shows as 1:2:5.
            TimeSpan tsall = new TimeSpan(0, 0, (int)_duration);
            float tstimems = _mediaPlayer.Control.GetCurrentTimeMs() / 1000;
            TimeSpan ts = new TimeSpan(0, 0, (int)tstimems);
            time.text = ts.Hours + ":" + ts.Minutes + ":" + ts.Seconds + "/" + tsall.Hours + ":" + tsall.Minutes + ":" + tsall.Seconds;
            _setVideoSeekSliderValue = tstimems;
            mSlider.value = tstimems;
        }
    }
    public void SetPlayPanel(bool active)
    {
        playPanel.SetActive(active);
        Playbutton.GetComponent<Image>().sprite = playPauseSprite[1];
    }
    public void Close()
    {
        Debug.LogError("close------video------");
        if (_mediaPlayer != null && _mediaPlayer.Control != null)
            _mediaPlayer.Control.CloseVideo();
        SetPlayPanel(false);
        CameraSynchronization.instance.SetLittleMapState(true);
    }

    bool IsPlaying()
    {
        return _mediaPlayer != null && _mediaPlayer.Control != null && _mediaPlayer.Control.IsPlaying();
    }

}
