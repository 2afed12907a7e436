// Stand-in for the UnityScript runtime namespaces that src/CallAds.cs imports: Boo.Lang.Runtime,
// UnityScript and UnityScript.Lang. Nothing in them is used; each holds one empty internal class
// only because C# needs a type in a namespace for `using` to compile.
namespace Boo.Lang.Runtime { internal class RuntimeStandIn {} }
namespace UnityScript { internal class UnityScriptStandIn {} }
namespace UnityScript.Lang { internal class LangStandIn {} }
