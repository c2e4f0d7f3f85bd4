using Common;

namespace UGUI.Framework
{
    public class UIManager : MonoSingleton<UIManager>
    {
        // The windows start hidden; each mode shows its own.
        private void Awake()
        {
            foreach (var window in FindObjectsOfType<UIWindow>())
                window.SetVisible(false);
        }

        public T GetWindow<T>() where T : UIWindow
        {
            return FindObjectOfType<T>();
        }
    }
}
