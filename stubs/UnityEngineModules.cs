// Stand-in for Unity's scene manager (UnityEngine.SceneManagement), UI text (UnityEngine.UI) and
// event system (UnityEngine.EventSystems). Written for this project from what its scripts call;
// not Unity's code.
using System;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(int buildIndex) { this.buildIndex = buildIndex; }

        public int buildIndex { get; }
    }

    public static class SceneManager
    {
        // Takes effect at the end of the frame (Engine.Frame).
        public static void LoadScene(int sceneBuildIndex) { Engine.RequestLoad(sceneBuildIndex); }

        public static Scene GetActiveScene() { return new Scene(Engine.activeScene); }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text { get; set; } = "";

        internal override void CopyStubState(Component src, Func<object, object> remap)
        {
            base.CopyStubState(src, remap);
            text = ((Text)src).text;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; internal set; }

        public GameObject currentSelectedGameObject { get; private set; }

        void Awake() { current = this; }

        public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }

        internal override void CopyStubState(Component src, Func<object, object> remap)
        {
            base.CopyStubState(src, remap);
            currentSelectedGameObject = (GameObject)remap(((EventSystem)src).currentSelectedGameObject);
        }
    }
}
