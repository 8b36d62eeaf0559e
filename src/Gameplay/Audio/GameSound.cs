namespace Gameplay.Audio
{
	/// <summary>
	/// ClipsManager loads each sound's clip from Resources/Audio by the lowercased name.
	/// </summary>
	public enum GameSound
	{
		Engine
	}
}
