/// <summary>
/// The home island's scene.
/// </summary>
public class BuildSceneManager : BaseSceneManager
{
}
