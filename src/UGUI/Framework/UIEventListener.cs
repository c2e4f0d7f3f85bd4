using UnityEngine;
using UnityEngine.EventSystems;

namespace UGUI.Framework
{
    public class UIEventListener : MonoBehaviour, IPointerClickHandler
    {
        public event PointerEventHandler PointerClick;

        public void OnPointerClick(PointerEventData eventData)
        {
            PointerClick?.Invoke(eventData);
        }
    }
}
