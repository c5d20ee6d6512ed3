/*
 * Plays background music and sound effects loaded through a ContentManager. Songs come from
 * "Audio/BGM/" and effects from "Audio/SFX/". Music state lives in the static MediaPlayer, so it
 * is shared with anything else in the process that uses it.
 */
using Metis.Framework;
using Metis.Services;
using Metis.Tween;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Media;

namespace MetisXna.Services
{
  public class XnaAudioManager : IAudioManager, IService
  {
    #region Constants

    private const string AUDIO_DIRECTORY = @"Audio/";
    private const string BGM_DIRECTORY = @"BGM/";
    private const string SFX_DIRECTORY = @"SFX/";

    #endregion

    #region Fields

    private readonly ContentManager Content;

    #endregion

    #region Constructor

    public XnaAudioManager(ContentManager content)
    {
      this.Content = content;
    }

    #endregion

    #region IAudioManager Members

    public void PlayBGM(string songTitle)
    {
      this.PlayBGM(songTitle, 1);
    }

    /// <summary>
    /// Every call turns looping on and sets the volume, with 1 as the default, replacing whatever
    /// song was playing.
    /// </summary>
    public void PlayBGM(string songTitle, float volume)
    {
      Song song = Content.Load<Song>(AUDIO_DIRECTORY + BGM_DIRECTORY + songTitle);
      MediaPlayer.Play(song);
      MediaPlayer.IsRepeating = true;
      MediaPlayer.Volume = volume;
    }

    public void Test()
    {
    }

    public void PauseBGM()
    {
      MediaPlayer.Pause();
    }

    public void ResumeBGM()
    {
      MediaPlayer.Resume();
    }

    public void EnableBGMLooping()
    {
      MediaPlayer.IsRepeating = true;
    }

    public void DisableBGMLooping()
    {
      MediaPlayer.IsRepeating = false;
    }

    public void PlaySFX(string fileName)
    {
      // The asset is cached by ContentManager, and each Play call is a separate instance that is
      // not tracked afterwards.
      SoundEffect sfx = Content.Load<Microsoft.Xna.Framework.Audio.SoundEffect>(AUDIO_DIRECTORY + SFX_DIRECTORY + fileName);
      sfx.Play();
    }

    public void FadeOutBGM(float duration)
    {
      // Tweens from the current volume down to 0 over duration. Each step writes straight into
      // MediaPlayer.Volume, but the song is not paused, so it keeps playing silently until a later
      // PlayBGM sets the volume again.
      Tweener tween = new Tweener(MediaPlayer.Volume, 0, duration, Linear.EaseInOut);
      tween.PositionChanged += delegate(float newVal)
      {
        MediaPlayer.Volume = newVal;
      };

      MetisServices.Get<TweenManager>().Add(tween);
    }

    #endregion
  }
}
