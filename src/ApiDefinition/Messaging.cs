/*
 * Declares P/Invoke bindings to the message-send entry points of the Objective-C runtime in
 * libobjc. A C entry point has to be declared once for each exact signature a caller needs, so
 * there is one extern per combination of return type and argument types. Every binding takes the
 * receiver and a selector handle first, followed by the message arguments in order. Each
 * objc_msgSend binding has an objc_msgSendSuper twin of the same shape. Struct results that can
 * come back through memory also have _stret forms, which write the result to an out parameter.
 * Each name spells out the return type, the entry point and the argument types in order.
 */
using Foundation;
using System;
using System.Reflection;
using UIKit;
using CoreGraphics;
using System.Runtime.InteropServices;

namespace ApiDefinition
{
	/// <summary>
	/// Every method is a static extern bound by DllImport, so calls go straight into the runtime
	/// and the class does no argument checking of its own.
	/// </summary>
	class Messaging
	{
		/// <summary>
		/// Absolute path of the Objective-C runtime library that every DllImport below shares, so
		/// changing it redirects all bindings at once.
		/// </summary>
		internal const string LIBOBJC_DYLIB = "/usr/lib/libobjc.dylib";

		/// <summary>
		/// The receiver is an object handle and the selector is a registered selector handle. The
		/// IntPtr result is the raw returned object or pointer, and the caller must wrap it.
		/// </summary>
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static IntPtr IntPtr_objc_msgSend (IntPtr receiever, IntPtr selector);

		/// <summary>
		/// The Super entry point reads its first parameter as a pointer to an objc_super structure,
		/// which holds the receiver and the class where method lookup starts, not as a plain object
		/// handle. Every Super binding in this class follows this rule.
		/// </summary>
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static IntPtr IntPtr_objc_msgSendSuper (IntPtr receiever, IntPtr selector);

		/// <summary>
		/// The same send with one pointer-sized argument after the selector, such as an object
		/// handle.
		/// </summary>
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static IntPtr IntPtr_objc_msgSend_IntPtr (IntPtr receiever, IntPtr selector, IntPtr arg1);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static IntPtr IntPtr_objc_msgSendSuper_IntPtr (IntPtr receiever, IntPtr selector, IntPtr arg1);

		/// <summary>
		/// Void forms ignore any result. Each C# signature has to match the real Objective-C method
		/// signature, because the runtime converts nothing between them.
		/// </summary>
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static void void_objc_msgSend_IntPtr (IntPtr receiver, IntPtr selector, IntPtr arg1);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static void void_objc_msgSendSuper_IntPtr (IntPtr receiver, IntPtr selector, IntPtr arg1);

		/// <summary>
		/// C# int is always 32 bits. For methods that return a 64-bit integer, use the Int64 form
		/// below.
		/// </summary>
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static int int_objc_msgSend (IntPtr receiver, IntPtr selector);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static int int_objc_msgSendSuper (IntPtr receiver, IntPtr selector);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static Int64 Int64_objc_msgSend (IntPtr receiver, IntPtr selector);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static Int64 Int64_objc_msgSendSuper (IntPtr receiver, IntPtr selector);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static void void_objc_msgSend_int (IntPtr receiver, IntPtr selector, int arg1);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static void void_objc_msgSendSuper_int (IntPtr receiver, IntPtr selector, int arg1);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static void void_objc_msgSend_Int64 (IntPtr receiver, IntPtr selector, Int64 arg1);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static void void_objc_msgSendSuper_Int64 (IntPtr receiver, IntPtr selector, Int64 arg1);

		/// <summary>
		/// nfloat follows the platform pointer width, as CGFloat does, so one binding serves both
		/// 32-bit and 64-bit builds.
		/// </summary>
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static nfloat nfloat_objc_msgSend (IntPtr receiver, IntPtr selector);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static nfloat nfloat_objc_msgSendSuper (IntPtr receiver, IntPtr selector);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static void void_objc_msgSend_nfloat (IntPtr receiver, IntPtr selector, nfloat arg1);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static void void_objc_msgSendSuper_nfloat (IntPtr receiver, IntPtr selector, nfloat arg1);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static bool bool_objc_msgSend (IntPtr receiver, IntPtr selector);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static bool bool_objc_msgSendSuper (IntPtr receiver, IntPtr selector);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static void void_objc_msgSend_bool (IntPtr receiver, IntPtr selector, bool arg1);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static void void_objc_msgSendSuper_bool (IntPtr receiver, IntPtr selector, bool arg1);

		/// <summary>
		/// Struct returns come in two kinds. The plain entry point is used where the struct comes
		/// back in registers, and the _stret entry point where the caller supplies memory for it.
		/// Which one applies depends on the struct size and the CPU architecture, so callers choose
		/// between the two for each type.
		/// </summary>
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static UIEdgeInsets UIEdgeInsets_objc_msgSend (IntPtr receiver, IntPtr selector);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static UIEdgeInsets UIEdgeInsets_objc_msgSendSuper (IntPtr receiver, IntPtr selector);

		/// <summary>
		/// The out parameter is the hidden result pointer that the _stret entry point fills, which
		/// is why it comes first, before the receiver and the selector.
		/// </summary>
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend_stret")]
		public extern static void UIEdgeInsets_objc_msgSend_stret (out UIEdgeInsets retval, IntPtr receiver, IntPtr selector);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper_stret")]
		public extern static void UIEdgeInsets_objc_msgSendSuper_stret (out UIEdgeInsets retval, IntPtr receiver, IntPtr selector);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static void void_objc_msgSend_UIEdgeInsets (IntPtr receiver, IntPtr selector, UIEdgeInsets arg1);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static void void_objc_msgSendSuper_UIEdgeInsets (IntPtr receiver, IntPtr selector, UIEdgeInsets arg1);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static CGSize CGSize_objc_msgSend (IntPtr receiver, IntPtr selector);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static CGSize CGSize_objc_msgSendSuper (IntPtr receiver, IntPtr selector);

		/// <summary>
		/// The same plain and _stret split as for UIEdgeInsets, here for CGSize.
		/// </summary>
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend_stret")]
		public extern static void CGSize_objc_msgSend_stret (out CGSize retval, IntPtr receiver, IntPtr selector);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper_stret")]
		public extern static void CGSize_objc_msgSendSuper_stret (out CGSize retval, IntPtr receiver, IntPtr selector);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static void void_objc_msgSend_CGSize (IntPtr receiver, IntPtr selector, CGSize arg1);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static void void_objc_msgSendSuper_CGSize (IntPtr receiver, IntPtr selector, CGSize arg1);

		/// <summary>
		/// Double results and arguments are always 64-bit, unlike nfloat, whose width changes with
		/// the platform.
		/// </summary>
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static double Double_objc_msgSend (IntPtr receiver, IntPtr selector);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static double Double_objc_msgSendSuper (IntPtr receiver, IntPtr selector);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static void void_objc_msgSend_Double (IntPtr receiver, IntPtr selector, Double arg1);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static void void_objc_msgSendSuper_Double (IntPtr receiver, IntPtr selector, Double arg1);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static CGRect CGRect_objc_msgSend (IntPtr receiver, IntPtr selector);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static CGRect CGRect_objc_msgSendSuper (IntPtr receiver, IntPtr selector);

		/// <summary>
		/// The same split for CGRect. The out form writes both origin and size into retval.
		/// </summary>
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend_stret")]
		public extern static void CGRect_objc_msgSend_stret (out CGRect retval, IntPtr receiver, IntPtr selector);


		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper_stret")]
		public extern static void CGRect_objc_msgSendSuper_stret (out CGRect retval, IntPtr receiver, IntPtr selector);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static void void_objc_msgSend_CGRect (IntPtr receiver, IntPtr selector, CGRect arg1);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static void void_objc_msgSendSuper_CGRect (IntPtr receiver, IntPtr selector, CGRect arg1);

		/// <summary>
		/// UInt32 and UInt64 are fixed-width, so pick the one that matches the size of the
		/// Objective-C type on the target architecture.
		/// </summary>
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static UInt32 UInt32_objc_msgSend (IntPtr receiver, IntPtr selector);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static UInt32 UInt32_objc_msgSendSuper (IntPtr receiver, IntPtr selector);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static UInt64 UInt64_objc_msgSend (IntPtr receiver, IntPtr selector);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static UInt64 UInt64_objc_msgSendSuper (IntPtr receiver, IntPtr selector);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static void void_objc_msgSend_UInt32 (IntPtr receiver, IntPtr selector, UInt32 arg1);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static void void_objc_msgSendSuper_UInt32 (IntPtr receiver, IntPtr selector, UInt32 arg1);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static void void_objc_msgSend_UInt64 (IntPtr receiver, IntPtr selector, UInt64 arg1);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static void void_objc_msgSendSuper_UInt64 (IntPtr receiver, IntPtr selector, UInt64 arg1);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static CGPoint CGPoint_objc_msgSend (IntPtr receiver, IntPtr selector);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static CGPoint CGPoint_objc_msgSendSuper (IntPtr receiver, IntPtr selector);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend_stret")]
		public extern static void CGPoint_objc_msgSend_stret (out CGPoint retval, IntPtr receiver, IntPtr selector);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper_stret")]
		public extern static void CGPoint_objc_msgSendSuper_stret (out CGPoint retval, IntPtr receiver, IntPtr selector);

		/// <summary>
		/// Multi-argument sends pass their arguments in declared order after the selector: handles,
		/// an int, an nfloat and a CGRect by value, plus a trailing double in the _Double forms.
		/// </summary>
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static void void_objc_msgSend_IntPtr_int_nfloat_IntPtr_CGRect (IntPtr receiver, IntPtr selector, IntPtr arg1, int arg2, nfloat arg3, IntPtr arg4, CGRect arg5);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static void void_objc_msgSendSuper_IntPtr_int_nfloat_IntPtr_CGRect (IntPtr receiver, IntPtr selector, IntPtr arg1, int arg2, nfloat arg3, IntPtr arg4, CGRect arg5);

		/// <summary>
		/// The previous shape without the nfloat, so the second handle and the CGRect each move one
		/// position earlier.
		/// </summary>
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static void void_objc_msgSend_IntPtr_int_IntPtr_CGRect (IntPtr receiver, IntPtr selector, IntPtr arg1, int arg2, IntPtr arg3, CGRect arg4);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static void void_objc_msgSendSuper_IntPtr_int_IntPtr_CGRect (IntPtr receiver, IntPtr selector, IntPtr arg1, int arg2, IntPtr arg3, CGRect arg4);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static void void_objc_msgSend_IntPtr_int_nfloat_IntPtr_CGRect_Double (IntPtr receiver, IntPtr selector, IntPtr arg1, int arg2, nfloat arg3, IntPtr arg4, CGRect arg5, Double arg6);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static void void_objc_msgSendSuper_IntPtr_int_nfloat_IntPtr_CGRect_Double (IntPtr receiver, IntPtr selector, IntPtr arg1, int arg2, nfloat arg3, IntPtr arg4, CGRect arg5, Double arg6);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static void void_objc_msgSend_IntPtr_int_IntPtr_CGRect_Double (IntPtr receiver, IntPtr selector, IntPtr arg1, int arg2, IntPtr arg3, CGRect arg4, Double arg5);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static void void_objc_msgSendSuper_IntPtr_int_IntPtr_CGRect_Double (IntPtr receiver, IntPtr selector, IntPtr arg1, int arg2, IntPtr arg3, CGRect arg4, Double arg5);

		/// <summary>
		/// A send with no arguments and no result, for messages called only for their effect.
		/// </summary>
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static void void_objc_msgSend (IntPtr receiver, IntPtr selector);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static void void_objc_msgSendSuper (IntPtr receiver, IntPtr selector);

		/// <summary>
		/// Three pointer-sized arguments, such as object handles, after the selector.
		/// </summary>
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static void void_objc_msgSend_IntPtr_IntPtr_IntPtr (IntPtr receiver, IntPtr selector, IntPtr arg1, IntPtr arg2, IntPtr arg3);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static void void_objc_msgSendSuper_IntPtr_IntPtr_IntPtr (IntPtr receiver, IntPtr selector, IntPtr arg1, IntPtr arg2, IntPtr arg3);

		/// <summary>
		/// The assembly that contains Messaging, computed once when the class is first initialized.
		/// </summary>
		internal static Assembly this_assembly = typeof (Messaging).Assembly;
	}

}
