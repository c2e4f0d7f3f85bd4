/*
 * Declares a handler signature that receives Unity's PointerEventData for pointer callbacks.
 */
using UnityEngine.EventSystems;

namespace UGUI.Framework
{
    public delegate void PointerEventHandler(PointerEventData eventData);
}
