/*
 * Connects the settings window's controls to game systems. The sliders read and write the
 * SoundManager music and effects volumes. The reset button wipes saved progress and reloads scene
 * 0. Handlers are attached in OnEnable. Slider handlers are removed in OnDisable, and the reset
 * handler is removed in OnHide.
 */
using UnityEngine;

public class SettingsWindow : WindowBehaviour
{
    public GameObject resetProgress;
    public UISlider musicVolumeSlider;
    public UISlider sfxVolumeSlider;
    public UIButton showControlConfig;

    public UIButton redeemPurchaces;

    public Popup resetProgressPopup;

    void OnEnable()
    {
        if (resetProgress)
        {
            UIEventListener.Get(resetProgress).onClick += OnResetProgress;
        }

        if (redeemPurchaces )
        {
            UIEventListener.Get(redeemPurchaces.gameObject).onClick += ResetInApps ;
        }

        if (musicVolumeSlider)
        {
            EventDelegate.Add(musicVolumeSlider.onChange, OnMusicVolumeChange);
            // The slider starts at the current music volume; dividing by 1f leaves the value
            // unchanged, so slider value and volume map one to one.
            musicVolumeSlider.value = SoundManager.singleton.musicVolume / 1f;
        }

        if (sfxVolumeSlider )
        {
            EventDelegate.Add(sfxVolumeSlider.onChange, OnSFXVolumeChange);
            sfxVolumeSlider.value = SoundManager.singleton.sfxVolume / 1f;
        }
    }

    void OnDisable()
    {
        if (musicVolumeSlider)
        {
            EventDelegate.Remove(musicVolumeSlider.onChange, OnMusicVolumeChange);
        }

        if (sfxVolumeSlider)
        {
            EventDelegate.Remove(sfxVolumeSlider.onChange, OnSFXVolumeChange);
        }
    }

    void ResetInApps(GameObject go)
    {
    }

    public override void OnHide()
    {
        if (resetProgress)
        {
            UIEventListener.Get(resetProgress).onClick -= OnResetProgress;
        }
    }

    /// <summary>
    /// The window is switched off only when its TweenPosition last ran in reverse, so a
    /// forward-played tween leaves it visible.
    /// </summary>
    public void HidePanel()
    {
        TweenPosition tp = GetComponent<TweenPosition>();

        if (tp.direction == AnimationOrTween.Direction.Reverse)
            gameObject.SetActive(false);
    }

    void OnResetProgress(GameObject go)
    {
        // Steps run in order: clear saved progress, destroy the objects that would otherwise carry
        // over into scene 0, then load scene 0.
        ProgressManager.singleton.ClearAllProgress();

        // Destroy components, since Awake will not be triggered because we 
        // still have them in the scene
        Destroy(SessionManager.Instance.PlayerShip.gameObject);
        
        // The UI root and the ProgressManager object go too, so scene 0 starts without the current
        // instances.
        UIRoot root = GameObject .FindObjectOfType<UIRoot >();
        Destroy(root.gameObject);
        Destroy(ProgressManager.singleton.gameObject);
        
        Application .LoadLevel(0);
    }

    public void OnMusicVolumeChange()
    {
        SoundManager.singleton.ChangeMusicVolume(musicVolumeSlider.value / 1f);
    }

    public void OnSFXVolumeChange()
    {
        Debug.Log("SFX Volume " + sfxVolumeSlider.value);
        // The slider value is passed straight through as the new effects volume.
        SoundManager.singleton.ChangeSFXVolume(sfxVolumeSlider.value / 1f);
    }

    void ShowConfigWindow(GameObject go)
    {
        // Opens the window registered under the name "HUD".
        NGUIManager.singleton.ShowWindow("HUD", true);
    }
}
