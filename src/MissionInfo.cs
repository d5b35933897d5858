/// <summary>
/// A mission or endless scene: the skybox it is played under and the title and description the
/// war-room wall shows.
/// </summary>
public class MissionInfo
{
	public SkyboxType skyboxType;
	public string title;
	public string description;

	public MissionInfo(SkyboxType skyboxType, string title, string description)
	{
		this.skyboxType = skyboxType;
		this.title = title;
		this.description = description;
	}
}
