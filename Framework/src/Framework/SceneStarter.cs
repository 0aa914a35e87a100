using UnityEngine;

namespace Framework
{
    /// <summary>
    /// A scene's entry point; FrameworkStarter finds it on its own object, starts it once the
    /// managers are ready and ends it when the object is destroyed.
    /// </summary>
    public abstract class SceneStarter : MonoBehaviour
    {
        public abstract void StartScene();

        public abstract void EndScene();
    }
}
