// Namespaces that game files name only in "using" lines. Nothing is used from them, so each is
// declared empty here rather than removing the lines from the files.
namespace Fenvelin.Network.Client {}
namespace Fenvelin.Log {}
namespace Fenvelin.Tracy {}
namespace Fenvelin.Data {}
namespace P31RestKit {}
namespace Assets.Scripts.RestKitCore.Models {}
namespace com.signalr {}
namespace Define {}
namespace Aperture.PushNotification.API {}
namespace Velrarix.Helpers {}
namespace TNetSDK {}
namespace SMS.MissionData {}
