// Stand-in for Xamarin's ObjCRuntime (an Objective-C class is the managed type here) and CoreFoundation.
using System;

namespace ObjCRuntime
{
	public partial class Class
	{
		public Class(Type type) { Type = type; }
		public Type Type { get; }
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
	/// <summary>CoreFoundation's dispatch queue: ColorPicker imports the namespace and calls nothing in it.</summary>
	public partial class DispatchQueue { }
}
