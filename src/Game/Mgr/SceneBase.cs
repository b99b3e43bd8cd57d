/*
 * A scene that SceneManager.LoadScene<T> loads: SceneName is the Unity scene to load, EnterScene
 * runs once it is loaded, ExitScene before the next scene load.
 */
namespace Game.Mgr
{
    public abstract class SceneBase
    {
        public abstract string SceneName();

        public abstract void EnterScene(SceneParam sceneParam);

        public virtual void ExitScene()
        {
        }
    }
}
