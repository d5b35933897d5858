/*
 * Shows a full-screen splash texture on every GUI pass while a coroutine loads the "Start" scene
 * asynchronously.
 */
using UnityEngine;
using System.Collections;

public class GuiLoadingMain : MonoBehaviour
{
	private Texture imgBackground;
	private Texture imgBulletHole;
	private float loadingProgress;
	private AsyncOperation async;
	private int maxBulletHoles = 5;
	
	// Use this for initialization
	void Start ()
	{
		LoadImages();
		StartCoroutine( LoadMainMenu() );
	}
	
	void OnGUI()
	{
		GUI.DrawTexture( new Rect( 0, 0, Screen.width, Screen.height ), imgBackground );
	}
	
	private IEnumerator LoadMainMenu()
	{
		// Yielding the AsyncOperation resumes the coroutine only after the scene load completes.
		async = Application.LoadLevelAsync( "Start" );
		yield return async;
	}
	
	private void LoadImages()
	{
		imgBackground = (Texture2D)Resources.Load( "Image960/KWSplashLandscape_960", typeof(Texture2D) );
	}
}
