/*
 * Sign-in button that shows a green or red icon and a Sign In or Sign out label. While enabled, it
 * listens for OnUserAuthenticated to turn green.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
public class SignGooglePlay : MonoBehaviour {
	
	public UISprite icon;
	public UILabel label;
	
	void OnEnable() {
		
		if ( Social.Active.localUser.authenticated )
			icon.color = Color.green;
		else
			icon.color = Color.red;
		
		GameCenter.Instance.OnUserAuthenticated += HandleUserAuthenticated;
		SetStateMessage();
	}
	
	void SetStateMessage() {
		if (GameCenter.Instance.IsUserAuthenticated())
			label.text = "Sign out";
		else
			label.text = "Sign In";
	}
	
	void OnDisable() {
		GameCenter.Instance.OnUserAuthenticated -= HandleUserAuthenticated;
	}
	/// <summary>
	/// When signed in, a click only turns the icon red and rereads the label; otherwise it starts
	/// authentication.
	/// </summary>
	void OnClick() {
		
		if (GameCenter.Instance.IsUserAuthenticated()) {
			icon.color = Color.red;
			SetStateMessage();
		}
		else {
			GameCenter.Instance.Initialize();
		}
	}
	
	void HandleUserAuthenticated() {
		icon.color = Color.green;
		SetStateMessage();
	}
}
