/// <summary>
/// One step queued on LoadingCtrl; Begin starts it once the loading screen takes it.
/// </summary>
public interface ILoadSceneCtrl
{
    void Begin();
}
