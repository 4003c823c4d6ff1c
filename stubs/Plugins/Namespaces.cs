// Stand-in for the platform and purchasing namespaces that GameManager names; nothing in them is used.
namespace UnityEngine.iOS { }
namespace UnityEngine.Purchasing { }
