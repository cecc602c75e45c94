/*
 * Forwards calls to SplashScreenManager's SplashScreen and plays eventSound through SoundManager's
 * shared instance.
 */
using UnityEngine;

public class SplashAnimationEvents : MonoBehaviour
{
    public AudioClip eventSound;

    public void ShowButtons()
    {
        SplashScreenManager.instance.SplashScreen();
    }

    private void PlaySound()
    {
        SoundManager.instance.PlaySound(eventSound);
    }

}
