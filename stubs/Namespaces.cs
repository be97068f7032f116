// Stand-in for namespaces the code imports but takes no type from: Prime31's P31RestKit and P31, UnitySQL, UnityEngine.SocialPlatforms.
namespace P31RestKit { class Placeholder { } }
namespace P31 { class Placeholder { } }
namespace UnitySQL { class Placeholder { } }
namespace UnityEngine.SocialPlatforms { class Placeholder { } }
