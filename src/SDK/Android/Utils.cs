/*
 * Holds two fully qualified Java class names as string constants.
 */
namespace SDK.Android
{
    internal class Utils
    {
        public const string SDKClassName = "com.firebase.client.core.Core";
        public const string UnityActivityClassName = "com.unity3d.player.UnityPlayer";
    }
}
