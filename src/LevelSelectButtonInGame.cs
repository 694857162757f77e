/// <summary>
/// A scene select button that adds no behavior of its own.
/// </summary>
public class LevelSelectButtonInGame : SceneSelectButton 
{
}
