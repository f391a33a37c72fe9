// Stand-in for the UnityEngine.Events namespace, which src/ names only in using lines.
namespace UnityEngine.Events {}
