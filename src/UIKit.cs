/*
 * Static wrappers over four native functions linked into the player through DllImport of
 * __Internal. Each public method forwards its arguments unchanged, except PlayVideo, which builds
 * a full path first.
 */
using System.Runtime.InteropServices;
using UnityEngine;
using System.IO;

public class UIKit
{
    [DllImport("__Internal")]
    private static extern void _showBasicAlert(string title, string message);
    
    [DllImport("__Internal")]
    private static extern void _showAlertWithOtherButton(string title, string message, string otherBtnTitle);
    
    [DllImport("__Internal")]
    private static extern void _openWebURL(string url);
    
    [DllImport("__Internal")]
    private static extern void _playVideo(string path);

    public static void ShowBasicAlert (string title, string message){
        _showBasicAlert (title, message);
    }
    
    public static void ShowAlertWithOtherButton (string title, string message, string otherBtnTitle)
    {
        _showAlertWithOtherButton(title, message, otherBtnTitle);
    }
    
	public static void OpenWebURL (string url)
	{
		_openWebURL(url);
	}
	
	public static void PlayVideo (string videoName)
	{
		// For videoName intro.mp4, the path is streamingAssetsPath joined with intro.mp4.
		string path = Path.Combine(Application.streamingAssetsPath, videoName);
		_playVideo(path);
		
	}
}
