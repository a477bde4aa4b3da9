using UnityEngine;

/// <summary>
/// Simple script that triggers a sound based on an NGUI event
/// </summary>
public class UISoundTrigger : MonoBehaviour
{
    /// <summary>
    /// The types of trigger for the sound
    /// </summary>
    public enum Trigger
    {
        OnClick,
        OnMouseOver,
        OnMouseOut,
        OnPress,
        OnRelease,
    }

    /// <summary>
    /// The two types of playing strategy, in case of Music, the SoundManager plays the sound from the playlist
    /// </summary>
    public enum TriggerType
    {
        SFX,
        MUSIC,
    }
    
    public Trigger soundTrigger;
    
    /// <summary>
    /// The Type of sound effect
    /// </summary>
    public TriggerType triggerType;

    /// <summary>
    /// The ID of the sound to play
    /// </summary>
    public string soundID = string.Empty;
    
    /// <summary>
    /// Subscribes only the handler for the chosen trigger. OnClick has no case here, so an OnClick
    /// trigger plays nothing.
    /// </summary>
    void Start()
    {
        switch(soundTrigger)
        {
            case Trigger.OnMouseOver:
                UIEventListener.Get(gameObject).onHover += OnHoverSound;
                break;
            case Trigger.OnMouseOut:
                UIEventListener.Get(gameObject).onHover += OnHoverOut;
                break;
            case Trigger.OnPress:
                UIEventListener.Get(gameObject).onPress += OnPressSound;
                break;
            case Trigger.OnRelease:
                UIEventListener.Get(gameObject).onPress += OnReleaseSound;
                break;
        }
    }

    // Plays the right sound based on the triggetType

    void PlaySound()
    {
        // MUSIC goes through the SoundManager playlist and SFX plays directly. soundID is passed
        // on unchanged in both cases.
        if (triggerType == TriggerType.MUSIC)
            SoundManager.singleton.PlayFromPlayList(soundID);
        else if (triggerType == TriggerType.SFX)
            SoundManager.singleton.Play(soundID);
    }

    void OnHoverSound(GameObject go, bool state)
    {
        if (state)
            PlaySound();
    }

    /// <summary>
    /// A hover state of false means the pointer has left the element.
    /// </summary>
    void OnHoverOut(GameObject go, bool state)
    {
        if (!state)
            PlaySound();
    }
    
    void OnPressSound(GameObject go, bool state)
    {
        if (state)
            PlaySound();
    }
    
    /// <summary>
    /// Press and release share onPress; a state of false is the release.
    /// </summary>
    void OnReleaseSound(GameObject go, bool state)
    {
        if (!state)
            PlaySound();
    }


}
