// Stand-in for UnityEngine.EventSystems: the scripts import the namespace and use nothing in it.
namespace UnityEngine.EventSystems
{
    internal static class EventSystemsNamespace { }
}
