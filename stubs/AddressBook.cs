// Stand-in for iOS's AddressBook and AddressBookUI (the people picker). The user's part is the host's
// call: answering the access request (ABAddressBook.UserAllows), picking a person or cancelling on
// the presented picker.
using System;
using System.Collections.Generic;
using Foundation;
using UIKit;

namespace AddressBook
{
	public enum ABAuthorizationStatus { NotDetermined, Denied, Authorized }

	public partial class ABMultiValueEntry<T>
	{
		public ABMultiValueEntry(T value) { Value = value; }
		public T Value { get; }
	}

	public partial class ABMultiValue<T> : IEnumerable<ABMultiValueEntry<T>>
	{
		readonly List<ABMultiValueEntry<T>> entries = new List<ABMultiValueEntry<T>>();
		public void Add(T value, string label) => entries.Add(new ABMultiValueEntry<T>(value));
		public IEnumerator<ABMultiValueEntry<T>> GetEnumerator() => entries.GetEnumerator();
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => entries.GetEnumerator();
	}

	public partial class ABPerson : NSObject
	{
		public string FirstName { get; set; }
		public string LastName { get; set; }
		public ABMultiValue<string> Phones { get; } = new ABMultiValue<string>();
		public ABMultiValue<string> GetPhones() => Phones;
	}

	public partial class ABAddressBook : NSObject
	{
		/// <summary>The user's standing answer: null until asked, then what they said.</summary>
		public static bool? Access;
		/// <summary>What the user answers when asked.</summary>
		public static bool UserAllows = true;
		public static ABAuthorizationStatus GetAuthorizationStatus() => Access == null ? ABAuthorizationStatus.NotDetermined : Access.Value ? ABAuthorizationStatus.Authorized : ABAuthorizationStatus.Denied;
		public static ABAddressBook Create(out NSError error) { error = null; return new ABAddressBook(); }
		public void RequestAccess(Action<bool, NSError> completionHandler)
		{
			if (Access == null) Access = UserAllows;
			System.Threading.Tasks.Task.Run(() => completionHandler(Access.Value, null));
		}
	}
}

namespace AddressBookUI
{
	using AddressBook;

	public class ABPeoplePickerSelectPerson2EventArgs : EventArgs
	{
		public ABPeoplePickerSelectPerson2EventArgs(ABPerson person) { Person = person; }
		public ABPerson Person { get; }
	}

	public partial class ABPeoplePickerNavigationController : UINavigationController
	{
		public event EventHandler Cancelled;
		public event EventHandler<ABPeoplePickerSelectPerson2EventArgs> SelectPerson2;
		/// <summary>The user picks a person.</summary>
		public void Pick(ABPerson person) { DismissViewController(true, null); SelectPerson2?.Invoke(this, new ABPeoplePickerSelectPerson2EventArgs(person)); }
		/// <summary>The user cancels.</summary>
		public void Cancel() { DismissViewController(true, null); Cancelled?.Invoke(this, EventArgs.Empty); }
	}
}
