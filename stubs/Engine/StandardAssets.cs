// Stand-in for Standard Assets' first-person controller: a plain behaviour; the scripts only turn it on and off.
namespace UnityStandardAssets.Characters.FirstPerson
{
    public class RigidbodyFirstPersonController : UnityEngine.MonoBehaviour { }
}
