using CoreGraphics;
using Foundation;
using UIKit;
using ObjCRuntime;

namespace Shared
{
	// @interface GlobalInfo : NSObject
	[BaseType (typeof(NSObject))]
	interface GlobalInfo
	{
		// +(GlobalInfo *)sharedInstance;
		[Static]
		[Export ("sharedInstance")]
		GlobalInfo SharedInstance { get; }
	}

	/// <summary>
	/// Callback shape shared by StartProvision and StopProvision; the native block hands back one
	/// string result.
	/// </summary>
	delegate void CommunSmartPlugBolck (string arg0);

	// @interface MyIpAddress : NSObject
	[BaseType (typeof(NSObject))]
	interface MyIpAddress
	{
		// +(NSString *)getCurrentLocalIP;
		[Static]
		[Export ("getCurrentLocalIP")]
		string GetIPAddress ();

		// +(NSString *)getCurrentBroadcastIP;
		[Static]
		[Export ("getCurrentBroadcastIP")]
		string GetCurrentBroadcastIP ();
	}

	// @interface WiimuSmartlink : NSObject
	[BaseType (typeof(NSObject))]
	interface WiimuSmartlink
	{
		// +(WiimuSmartlink *)sharedInstance;
		[Static]
		[Export ("sharedInstance")]
		WiimuSmartlink SharedInstance { get; }

		// -(void)startProvision:(NSString *)ssidStr passwd:(NSString *)passwdStr result:(void (^)(NSString *))block;
		[Export ("startProvision:passwd:result:")]
		void StartProvision (string ssidStr, string passwdStr, CommunSmartPlugBolck block);

		// -(void)stopProvision:(void (^)(NSString *))block;
		[Export ("stopProvision:")]
		void StopProvision (CommunSmartPlugBolck block);
	}
}
