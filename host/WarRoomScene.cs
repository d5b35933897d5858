// The "WarRoom" scene: the WarRoom script with its wall of six faces, 60 degrees apart about the
// wall's up axis (face 1 in front at rotation 0, as WarRoom expects). Each face has its own
// renderer and material and holds the cover, the title and description shadows, the completed
// mark and the title and description text meshes. The covers start hidden (the script shows them
// on locked faces); the shadows and marks start shown, as Start hides them for good in endless mode.
// Then the six sounds and the two font textures.
using UnityEngine;

public static partial class Scenes
{
	static void BuildWarRoom()
	{
		GameObject room = new GameObject("WarRoom");
		WarRoom warRoom = room.AddComponent<WarRoom>();

		GameObject wall = new GameObject("Wall");
		warRoom.wall = wall.transform;
		Shader faceShader = Shader.Find("WarRoom/SelfIllumTexture");
		for (int i = 0; i < 6; i++)
		{
			GameObject face = new GameObject("Side" + i);
			face.transform.parent = wall.transform;
			// Turning the wall by -60*(i-1) degrees brings face i to the front.
			face.transform.localRotation = Quaternion.AngleAxis((i - 1) * 60, Vector3.up);
			face.AddComponent<MeshRenderer>().sharedMaterial = new Material(faceShader) { name = "Side" + i };
			warRoom.side[i] = face;
			warRoom.sideCover[i] = Child(face, "Cover");
			warRoom.sideCover[i].SetActive(false);
			warRoom.sideTitleShadow[i] = Child(face, "TitleShadow");
			warRoom.sideDescriptionShadow[i] = Child(face, "DescriptionShadow");
			warRoom.sideCompleted[i] = Child(face, "Completed");
			warRoom.title[i] = Child(face, "Title").AddComponent<TextMesh>();
			warRoom.description[i] = Child(face, "Description").AddComponent<TextMesh>();
		}

		warRoom.music = Sound(room, "WarRoomMusic");
		warRoom.buttonSound = Sound(room, "ButtonSound");
		warRoom.wallMovingSound = Sound(room, "WallMovingSound");
		warRoom.sceneSelectedSound = Sound(room, "SceneSelectedSound");
		warRoom.gunSelPanelOpenSound = Sound(room, "GunSelPanelOpenSound");
		warRoom.doorOpenSound = Sound(room, "DoorOpenSound");
		warRoom.kwFontArialbdWhite = FontTexture("KWFontArialbdWhite");
		warRoom.kwFontArialbdYellow = FontTexture("KWFontArialbdYellow");
	}
}
