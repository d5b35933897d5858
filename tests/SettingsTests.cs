/*
 * Drives the settings panel opened from the main menu: OpenSettings starts a run on Start at a
 * chosen time scale and taps Setting, All collects every rect drawn with a texture and Photo takes
 * the last draw. Tests flip each switch and move the sliders, close the panel and reopen it on the
 * same data folder to check the values were saved, and answer the photo picker on Android and iOS.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class SettingsTests
{
	static GameRun OpenSettings(RuntimePlatform platform = RuntimePlatform.Android, string dataPath = null, float timeScale = 1)
	{
		GameRun game = new GameRun("Start", platform, dataPath);
		// Set before the panel opens, so a test can see the panel pause the game at 0 and closing
		// it bring this value back.
		Time.timeScale = timeScale;
		game.Frames(2);
		game.TapOn("Image960/MainMenu/setting-1");
		return game;
	}

	static List<Rect> All(string texture)
	{
		List<Rect> rects = new List<Rect>();
		foreach (GUIRecord.Draw d in GUIRecord.Draws) if (d.texture == texture) rects.Add(d.rect);
		return rects;
	}

	/// <summary>The turret photo: the panel's topmost widget, drawn last.</summary>
	static GUIRecord.Draw Photo() { return GUIRecord.Draws[GUIRecord.Draws.Count - 1]; }

	const string Lamp = "Image960/setting/红灯", Thumb = "Image960/setting/滑条按钮";

	[Fact]
	public void EveryChangeIsSavedAndShownAgainAfterARestart()
	{
		GameRun game = OpenSettings(timeScale: 0.5f);
		Assert.Equal(0, Time.timeScale);
		Assert.True(game.IsDrawn("Image960/setting/Touch Sensitivity"));
		Assert.False(game.IsDrawn("Image960/setting/Tilt Sensitivity"));
		// The touch thumbs are kept to compare against the tilt thumbs and against the panel after
		// a restart.
		List<Rect> lamps = All(Lamp), touchThumbs = All(Thumb);
		Assert.Equal(3, lamps.Count);
		// Each lamp's own tap turns off only its own switch: sound, music, then the health bar.
		Commands.Tap(lamps[0].center.x, lamps[0].center.y);
		Assert.False(Config.GetInstance().soundOn);
		Assert.True(Config.GetInstance().enemyHealthBarOn);
		Commands.Tap(lamps[1].center.x, lamps[1].center.y);
		// The third tap lands 2 pixels inside the lamp's bottom-right corner, so the whole lamp
		// rect is its button.
		Commands.Tap(lamps[2].xMax - 2, lamps[2].yMax - 2);
		game.Frames(1);
		// A lamp is drawn only for a switch that is on; after all three taps none is drawn and the
		// menu music has stopped.
		Assert.Empty(All(Lamp));
		Assert.False(GameObject.Find("MainMenuMusic").GetComponent<AudioSource>().isPlaying);

		game.TapOn("Image960/setting/Tilt-1");
		Assert.True(game.IsDrawn("Image960/setting/Tilt Sensitivity"));
		Assert.False(game.IsDrawn("Image960/setting/Touch Sensitivity"));
		// The drags move the tilt sliders, drawn where the touch thumbs were: the first right to
		// 10, the second left to -10, while the touch values stay at -5.
		Commands.Drag(touchThumbs[0].center.x, touchThumbs[0].center.y, touchThumbs[0].center.x + 100, touchThumbs[0].center.y, 5);
		Commands.Drag(touchThumbs[1].center.x, touchThumbs[1].center.y, touchThumbs[1].center.x - 100, touchThumbs[1].center.y, 5);
		List<Rect> tiltThumbs = All(Thumb);
		Assert.True(tiltThumbs[0].x > touchThumbs[0].x && tiltThumbs[1].x < touchThumbs[1].x);
		game.TapOn("Image960/setting/x-1");
		// Closing brings back the 0.5 time scale and hides the panel.
		Assert.Equal(0.5f, Time.timeScale);
		Assert.False(game.IsDrawn("Image960/setting/设定面板"));

		// Reopened on the same folder: the switches stay off, tilt is still chosen and its thumbs
		// are where they were left.
		game = OpenSettings(dataPath: game.DataPath);
		Config config = Config.GetInstance();
		Assert.Equal(new[] { false, false, false, true }, new[] { config.soundOn, config.musicOn, config.enemyHealthBarOn, config.controlByAcceleration });
		Assert.Equal(new[] { 10, -10, -5, -5 }, new[] { config.accelSensiHori, config.accelSensiVert, config.touchSensiHori, config.touchSensiVert });
		Assert.Empty(All(Lamp));
		Assert.True(game.IsDrawn("Image960/setting/Tilt-2") && game.IsDrawn("Image960/setting/Tilt Sensitivity"));
		Assert.Equal(tiltThumbs, All(Thumb));
		// The sliders show the chosen control's values.
		game.TapOn("Image960/setting/touch-1");
		Assert.Equal(touchThumbs, All(Thumb));
		Assert.False(config.controlByAcceleration);
	}

	[Fact]
	public void AndroidChangeTakesAPhotoThatStaysAfterARestart()
	{
		GameRun game = OpenSettings();
		Assert.Equal("Image960/setting/TurretPhoto", Photo().texture);
		// On Android Change prints a TakePhoto call, and the next frame shows the photo saved in
		// the data folder at 0.6 scale: 128 * 0.6 = 76.8 wide, also after a restart.
		game.TapOn("Image960/setting/change-1");
		Assert.True(game.Printed("[android] TakePhoto(\"takeSave\")"));
		game.Frames(1);
		Assert.True(File.Exists(game.DataPath + "/kwimagepicker.png"));
		Assert.Equal(76.8f, Photo().rect.width, 3);	// the camera's 128x128 at 0.6

		game = OpenSettings(dataPath: game.DataPath);
		Assert.Equal(76.8f, Photo().rect.width, 3);
	}

	[Fact]
	public void IOSPickerAnswersLoadKeepOrDropThePhoto()
	{
		GameRun game = OpenSettings(RuntimePlatform.IPhonePlayer);
		game.TapOn("Image960/setting/change-1");
		Assert.True(game.Printed("[ios] KWShowImagePicker(128, 580, 550, 150, 80)"));
		// A 200x100 PNG written where the picker saves, then the OK answer shows it at 120x60;
		// Canceled keeps it, and UseDefault brings back the default texture and clears
		// useUserPhoto.
		File.WriteAllBytes(game.DataPath + "/kwimagepicker.png", new Texture2D(200, 100).EncodeToPNG());

		Commands.Run("send KWImagePickerObject ImagePickerMessageReceiver ##ImagePickResult##Result##OK##");
		game.Frames(1);
		Assert.Equal(new Rect(440, 474, 120, 60), Photo().rect);	// the PNG's 200x100 at 0.6
		Assert.True(Config.GetInstance().useUserPhoto);

		Commands.Run("send KWImagePickerObject ImagePickerMessageReceiver ##ImagePickResult##Result##Canceled##");
		game.Frames(1);
		Assert.Equal(new Rect(440, 474, 120, 60), Photo().rect);

		Commands.Run("send KWImagePickerObject ImagePickerMessageReceiver ##ImagePickResult##Result##UseDefault##");
		game.Frames(1);
		Assert.Equal("Image960/setting/TurretPhoto", Photo().texture);
		Assert.False(Config.GetInstance().useUserPhoto);
	}
}
