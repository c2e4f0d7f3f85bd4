using Common;
using UnityEngine;

namespace UGUI.Framework
{
    public class UIWindow : MonoBehaviour
    {
        public void SetVisible(bool isShow)
        {
            SetVisible(transform, isShow);
        }

        /// <summary>Through the CanvasGroup, so a hidden panel stays active and GameObject.Find still finds it.</summary>
        public void SetVisible(Transform target, bool isShow)
        {
            var group = target.GetComponent<CanvasGroup>();
            if (group == null)
                group = target.gameObject.AddComponent<CanvasGroup>();
            group.alpha = isShow ? 1 : 0;
            group.interactable = isShow;
            group.blocksRaycasts = isShow;
        }

        public UIEventListener GetUIEventListener(string name)
        {
            var child = TransformHelper.FindChildByName(transform, name);
            var listener = child.GetComponent<UIEventListener>();
            if (listener == null)
                listener = child.gameObject.AddComponent<UIEventListener>();
            return listener;
        }
    }
}
