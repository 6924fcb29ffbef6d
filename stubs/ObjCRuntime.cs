// Stand-in for Xamarin's ObjCRuntime: an Objective-C class is the managed type here.
using System;

namespace ObjCRuntime
{
	public partial class Class
	{
		public Class(Type type) { Type = type; }
		public Type Type { get; }
		public string Name => Type.Name;
	}
}

namespace Foundation
{
	public partial class NSObject
	{
		public ObjCRuntime.Class Class => new ObjCRuntime.Class(GetType());
		public bool IsKindOfClass(ObjCRuntime.Class cls) => cls != null && cls.Type.IsInstanceOfType(this);
		public virtual string Description => ToString();
	}
}

namespace CoreFoundation
{
	/// <summary>Stand-in for CoreFoundation's dispatch queue: the main queue runs work at once, as InvokeOnMainThread does.</summary>
	public partial class DispatchQueue
	{
		public static DispatchQueue MainQueue { get; } = new DispatchQueue();
		public void DispatchAsync(Action action) => action();
	}
}
