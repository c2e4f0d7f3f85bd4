using UnityEngine;
using UnityEngine.Events;

public class AnimatorEventBehaviour : MonoBehaviour
{
    public UnityAction cancelAnimHandler;

    // The actor's animation event, at the end of its clip.
    private void CancelAnim()
    {
        cancelAnimHandler?.Invoke();
    }
}
