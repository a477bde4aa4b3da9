/*
 * Start menu. The join button stores the faction, swaps to the hangar menu and continues the
 * camera animation. Escape calls the SDK billing exit. After a non-zero level loads while the menu
 * is active, it finds the MainMenuCamera and prepares the hangar animation. mainMenuCamera is
 * assigned only there, and ShowHangarMenu depends on it.
 */
using UnityEngine;
using System .Collections .Generic;

public class StartMenu : WindowBehaviour
{
    public UIButton joinPgButton;
    public MissionFaction faction;
    MainMenuCamera mainMenuCamera;

    public void PrintClick()
    {
        Debug.Log("Clicked Start ");
    }

    void Awake()
    {

    }

    float _prevPress;
    void OnEnable()
    {
        UIEventListener.Get(joinPgButton.gameObject).onClick += ShowHangarMenu;
    }

    void Update()
    {
        if (!gameObject.activeSelf)
            return;
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // The SDK is passed the strings "StoreManager" and "MyExitCallBack".
            MySDKCaller.Billing.Instance.Exit("StoreManager", "MyExitCallBack"); 
        }
    }

    void OnDisable()
    {
        if (joinPgButton != null)
        {
            UIEventListener.Get(joinPgButton.gameObject).onClick -= ShowHangarMenu;
        }
    }
 
    void ShowHangarMenu(GameObject go)
    {
        // prevent spam of UI buttons
        if (Time.realtimeSinceStartup < _prevPress + 0.15f)
            return;

        _prevPress = Time.realtimeSinceStartup;

        ProgressManager.singleton.selectedFaction = faction;
        NGUIManager.singleton.ShowWindow("Start Menu", false);
        NGUIManager.singleton.ShowWindow("HangarMenu", true);

		mainMenuCamera.ContinueHangarAnimation();

        // The menu deactivates itself last, after the other windows and the camera have been
        // updated.
        NGUITools.SetActiveSelf(gameObject , false);
    }

    void OnLevelWasLoaded(int level)
    {
        if (level == 0)
        {
            return;
        }

        if (gameObject.activeSelf)
        {
            mainMenuCamera = GameObject.FindObjectOfType(typeof(MainMenuCamera)) as MainMenuCamera;
            mainMenuCamera.PrepareHangarAnimation();
        }
    }
}
