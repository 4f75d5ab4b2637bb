// Stand-in for Consolation's TestConsole, the on-screen debug console LoadingMgr adds.
// This is a plain stand-in: an empty MonoBehaviour; the console is not rebuilt.
namespace Consolation
{
    public class TestConsole : UnityEngine.MonoBehaviour
    {
    }
}
