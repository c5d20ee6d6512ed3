/*
 * Plays and controls background music, with looping, pausing and fading, plus one-shot sound
 * effects by file name.
 */
namespace Metis.Services
{
    public interface IAudioManager
    {
        void PlayBGM(string songTitle);
        void PlayBGM(string songTitle, float volume);
        void Test();
        void PauseBGM();
        void ResumeBGM();
        void EnableBGMLooping();
        void DisableBGMLooping();
        void PlaySFX(string fileName);
        void FadeOutBGM(float duration);
    }
}
