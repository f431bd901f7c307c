// Stand-in for namespaces that the scripts name and use nothing in: DOTween's (DG.Tweening) and two of
// Unity's; one internal type keeps each in the assembly.
namespace DG.Tweening { internal class DOTween { } }
namespace UnityEngine.SceneManagement { internal class SceneManager { } }
namespace UnityEngine.Advertisements { internal class Advertisement { } }
