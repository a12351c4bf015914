// Engine stand-in: namespaces the scripts import and use nothing from; each needs one type to exist.
namespace UnityEngine.SceneManagement { internal static class Placeholder { } }
namespace UnityEngine.AI { internal static class Placeholder { } }
namespace UnityEngine.Serialization { internal static class Placeholder { } }
namespace UnityEngine.SocialPlatforms { internal static class Placeholder { } }
