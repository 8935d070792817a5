// Stand-in for UnityEngine.SceneManagement and UnityEngine.Assertions: src imports both namespaces and
// uses nothing from them; one type each keeps the namespaces in existence.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager { }
}

namespace UnityEngine.Assertions
{
    public static class Assert { }
}
