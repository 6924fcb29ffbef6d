// Stand-in for iOS's Foundation framework: NSObject, strings, collections, data, URLs, user defaults,
// notifications, the main bundle (the program's base folder) and the calendar, as the library calls them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Foundation
{
	[AttributeUsage(AttributeTargets.All)]
	public class ExportAttribute : Attribute
	{
		public ExportAttribute(string selector) { Selector = selector; }
		public string Selector { get; }
	}

	public partial class NSObject : IDisposable
	{
		public NSObject() { }
		/// <summary>The main thread is the calling thread here, so the action runs at once.</summary>
		public void InvokeOnMainThread(Action action) => action();
		/// <summary>
		/// Every key gives null here, while Foundation's key-value coding raises an exception for a
		/// key the object does not have.
		/// </summary>
		public virtual NSObject ValueForKey(NSString key) => null;
		public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }
		protected virtual void Dispose(bool disposing) { }
		/// <summary>
		/// Anything that is not an NSObject becomes an NSString of its ToString here; Xamarin's
		/// FromObject makes an NSNumber for a number and an NSValue for other structs.
		/// </summary>
		public static NSObject FromObject(object obj) => obj as NSObject ?? (obj == null ? null : new NSString(obj.ToString()));
	}

	public partial class NSString : NSObject
	{
		readonly string value;
		/// <summary>
		/// A null string becomes an empty one here, while Xamarin's NSString throws
		/// ArgumentNullException for null.
		/// </summary>
		public NSString(string str) { value = str ?? ""; }
		public override string ToString() => value;
		public static implicit operator string(NSString str) => str?.value;
		public override bool Equals(object obj) => obj is NSString s && s.value == value;
		public override int GetHashCode() => value.GetHashCode();
	}

	public partial class NSNumber : NSObject
	{
		readonly double value;
		public NSNumber(double value) { this.value = value; }
		public static NSNumber FromDouble(double value) => new NSNumber(value);
		public static NSNumber FromInt32(int value) => new NSNumber(value);
		public override string ToString() => value.ToString(System.Globalization.CultureInfo.InvariantCulture);
	}

	public partial class NSData : NSObject
	{
		readonly byte[] bytes;
		public NSData(byte[] bytes) { this.bytes = bytes ?? new byte[0]; }
		public static NSData FromArray(byte[] buffer) => new NSData((byte[])buffer.Clone());
		public nuint Length => (nuint)bytes.Length;
		public byte[] ToArray() => (byte[])bytes.Clone();
		public System.IO.Stream AsStream() => new System.IO.MemoryStream(bytes, false);
		/// <summary>As iOS 13, the stand-in's system, prints data: "{length = 5, bytes = 0x0a1b2c3d4e}"; past 24 bytes
		/// only the first 16 and the last 8, in groups of four: "{length = 32, bytes = 0x00010203 04050607 08090a0b 0c0d0e0f ... 18191a1b 1c1d1e1f }".</summary>
		public override string Description
		{
			get
			{
				var hex = new System.Text.StringBuilder("{length = " + bytes.Length + ", bytes = 0x");
				for (int i = 0; i < bytes.Length; i++)
				{
					if (bytes.Length <= 24) hex.Append(bytes[i].ToString("x2"));
					else if (i < 16 || i >= bytes.Length - 8) hex.Append(bytes[i].ToString("x2")).Append(i % 4 == 3 ? " " : "").Append(i == 15 ? "... " : "");
				}
				return hex.Append('}').ToString();
			}
		}
		public bool Save(string file, bool auxiliaryFile, out NSError error)
		{
			error = null;
			try { System.IO.File.WriteAllBytes(file, bytes); return true; }
			catch (Exception e) { error = new NSError(e.Message); return false; }
		}
	}

	public partial class NSError : NSObject
	{
		public NSError(string description) { LocalizedDescription = description; }
		public NSError(NSString domain, nint code) { Code = code; LocalizedDescription = domain + " " + code; }
		public nint Code { get; }
		public string LocalizedDescription { get; }
		public override string ToString() => LocalizedDescription;
	}

	public partial class NSUrl : NSObject
	{
		public NSUrl(string url) { AbsoluteString = url; }
		public NSUrl(string path, bool isDir) { AbsoluteString = "file://" + path; }
		public static NSUrl FromString(string url) => url == null ? null : new NSUrl(url);
		public string AbsoluteString { get; }
		public override string ToString() => AbsoluteString;
	}

	public partial class NSUrlRequest : NSObject
	{
		public NSUrlRequest(NSUrl url) { Url = url; }
		public static NSUrlRequest FromUrl(NSUrl url) => new NSUrlRequest(url);
		public NSUrl Url { get; }
	}

	public partial class NSArray : NSObject
	{
		protected readonly List<NSObject> items = new List<NSObject>();
		public NSArray() { }
		public static NSArray FromObjects(params object[] items)
		{
			var array = new NSArray();
			foreach (var item in items) array.items.Add(NSObject.FromObject(item));
			return array;
		}
		public nuint Count => (nuint)items.Count;
		public NSObject this[int index] => items[index];
	}

	public partial class NSMutableArray : NSArray
	{
		public void Add(NSObject obj) => items.Add(obj);
	}

	public partial class NSDictionary : NSObject
	{
		protected readonly Dictionary<NSObject, NSObject> items = new Dictionary<NSObject, NSObject>();
		public NSDictionary() { }
		public static NSDictionary FromObjectAndKey(NSObject obj, NSObject key)
		{
			var d = new NSDictionary();
			d.items[key] = obj;
			return d;
		}
		public static NSDictionary FromObjectsAndKeys(object[] objects, object[] keys)
		{
			var d = new NSDictionary();
			for (int i = 0; i < objects.Length; i++) d.items[NSObject.FromObject(keys[i])] = NSObject.FromObject(objects[i]);
			return d;
		}
		public NSObject[] Keys => items.Keys.ToArray();
		public NSObject[] Values => items.Values.ToArray();
		public NSObject ObjectForKey(NSObject key) => key != null && items.TryGetValue(key, out var v) ? v : null;
		public override NSObject ValueForKey(NSString key) => ObjectForKey(key);
	}

	/// <summary>Keeps values in memory for the life of the process.</summary>
	public partial class NSUserDefaults : NSObject
	{
		readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public static NSUserDefaults StandardUserDefaults { get; } = new NSUserDefaults();
		public string StringForKey(string key) { lock (values) return values.TryGetValue(key, out var v) ? v as string : null; }
		public void SetString(string value, string key) { lock (values) values[key] = value; }
		public void RemoveObject(string key) { lock (values) values.Remove(key); }
	}

	public partial class NSNotification : NSObject
	{
		public NSNotification(NSDictionary userInfo) { UserInfo = userInfo; }
		public NSDictionary UserInfo { get; }
	}

	public partial class NSNotificationCenter : NSObject
	{
		readonly List<(string name, Action<NSNotification> handler)> observers = new List<(string, Action<NSNotification>)>();
		public static NSNotificationCenter DefaultCenter { get; } = new NSNotificationCenter();
		public NSObject AddObserver(NSString name, Action<NSNotification> handler)
		{
			lock (observers) observers.Add((name, handler));
			return new NSObject();
		}
		/// <summary>
		/// The sender obj is dropped, so observers get a notification that carries only userInfo;
		/// Foundation's notification also keeps its object.
		/// </summary>
		public void PostNotificationName(string name, NSObject obj, NSDictionary userInfo)
		{
			Action<NSNotification>[] handlers;
			lock (observers) handlers = observers.Where(o => o.name == name).Select(o => o.handler).ToArray();
			var notification = new NSNotification(userInfo);
			foreach (var handler in handlers) handler(notification);
		}
	}

	public partial class NSOperationQueue : NSObject
	{
		public static NSOperationQueue MainQueue { get; } = new NSOperationQueue();
		/// <summary>
		/// The operation runs at once on the calling thread; a real queue runs it later, and
		/// MainQueue runs it on the main thread.
		/// </summary>
		public void AddOperation(Action operation) => operation();
	}

	/// <summary>The main bundle is the program's base folder.</summary>
	public partial class NSBundle : NSObject
	{
		public static NSBundle MainBundle { get; } = new NSBundle();
		public string BundlePath => AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\');
		public string PathForResource(string name, string ofType)
		{
			if (name == null) return null;
			var path = System.IO.Path.Combine(BundlePath, string.IsNullOrEmpty(ofType) ? name : name + "." + ofType);
			return System.IO.File.Exists(path) ? path : null;
		}
	}

	public enum NSSearchPathDirectory { CachesDirectory = 13 }
	public enum NSSearchPathDomain { User = 1 }

	public static class NSSearchPath
	{
		/// <summary>Caches is Library/Caches under the home folder, as in an iOS sandbox.</summary>
		public static string[] GetDirectories(NSSearchPathDirectory kind, NSSearchPathDomain domain, bool expandTilde = true)
		{
			// Kind, domain and expandTilde are ignored, so every request gives Caches, and the
			// folder is created if it is missing; Foundation only returns the path.
			var home = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			var path = System.IO.Path.Combine(home, "Library", "Caches");
			System.IO.Directory.CreateDirectory(path);
			return new[] { path };
		}
	}

	public partial class NSDate : NSObject
	{
		public NSDate(DateTime time) { Time = time.ToUniversalTime(); }
		public NSDate() : this(DateTime.UtcNow) { }
		public static NSDate Now => new NSDate();
		public DateTime Time { get; }
	}

	[Flags]
	public enum NSCalendarUnit : ulong { Year = 4, Month = 8, Day = 16, Hour = 32, Minute = 64, Second = 128 }

	public partial class NSDateComponents : NSObject
	{
		public nint Year { get; set; }
		public nint Month { get; set; }
		public nint Day { get; set; }
		public nint Hour { get; set; }
		public nint Minute { get; set; }
	}

	/// <summary>The device's calendar, in the local time zone.</summary>
	public partial class NSCalendar : NSObject
	{
		public static NSCalendar CurrentCalendar { get; } = new NSCalendar();
		public NSDateComponents Components(NSCalendarUnit units, NSDate date)
		{
			var t = date.Time.ToLocalTime();
			var c = new NSDateComponents();
			if (units.HasFlag(NSCalendarUnit.Year)) c.Year = t.Year;
			if (units.HasFlag(NSCalendarUnit.Month)) c.Month = t.Month;
			if (units.HasFlag(NSCalendarUnit.Day)) c.Day = t.Day;
			if (units.HasFlag(NSCalendarUnit.Hour)) c.Hour = t.Hour;
			if (units.HasFlag(NSCalendarUnit.Minute)) c.Minute = t.Minute;
			return c;
		}
	}

	public struct NSRange
	{
		public nint Location, Length;
		public NSRange(nint start, nint len) { Location = start; Length = len; }
	}

	public enum NSLigatureType { Default }
	public enum NSUnderlineStyle { None }
	public partial class NSParagraphStyle : NSObject { }
	public partial class NSShadow : NSObject { }

	public partial class NSAttributedString : NSObject
	{
		/// <summary>
		/// Only the text is kept; the font, colours, paragraph style and other attributes are
		/// dropped, while Foundation keeps them as attributes of the string.
		/// </summary>
		public NSAttributedString(string str, UIKit.UIFont font = null, UIKit.UIColor foregroundColor = null, UIKit.UIColor backgroundColor = null, UIKit.UIColor strokeColor = null, NSParagraphStyle paragraphStyle = null, NSLigatureType ligatures = NSLigatureType.Default, float kerning = 0, NSUnderlineStyle underlineStyle = NSUnderlineStyle.None, NSShadow shadow = null, float strokeWidth = 0, NSUnderlineStyle strikethroughStyle = NSUnderlineStyle.None)
		{ Value = str; }
		public string Value { get; }
		public override string ToString() => Value;
	}
}

namespace Foundation
{
	public partial class NSSet : NSObject
	{
		readonly NSObject[] objects;
		public NSSet(params NSObject[] objs) { objects = objs ?? new NSObject[0]; }
		public NSObject AnyObject => objects.Length > 0 ? objects[0] : null;
	}
}
