// Stand-in for the AMap (Gaode map) SDK's services: the API key the app hands it. The SDK is a third-party
// native library that is not rebuilt here; its namespace is the one src/GDMapKit.cs imports with the map controller.
namespace Shared.IOS.TBL
{
	public partial class AMapServices
	{
		public static AMapServices SharedServices { get; } = new AMapServices();
		public string ApiKey { get; set; }
	}
}
