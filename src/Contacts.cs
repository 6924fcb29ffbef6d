using System;


#if __IOS__
using AddressBook;
using AddressBookUI;
using Foundation;
using UIKit;
#endif

namespace Shared
{
    /// <summary>
    /// 通讯录
    /// </summary>
    public static class Contacts
    {
        public static Action<string, string> ContactAction;

        public static void Open()
        {
#if __IOS__
            var status = ABAddressBook.GetAuthorizationStatus();
            switch (status)
            {
                case ABAuthorizationStatus.NotDetermined:
                    NSError e = null;
                    ABAddressBook.Create(out e)
                        .RequestAccess((granted, error) =>
                        {
                            Application.RunOnMainThread(() =>
                            {
                                if (granted)
                                {
                                    ABPeoplePickerNavigationController newPicker = new ABPeoplePickerNavigationController();
                                    newPicker.Cancelled += Picker_Cancelled;
                                    newPicker.SelectPerson2 += Picker_SelectPerson2;
                                    BaseViewController.Instance.PresentViewController(newPicker, true, null);
                                }
                                else
                                {
                                    ContactAction?.Invoke(null, null);
                                }
                            });
                        });
                    break;
                case ABAuthorizationStatus.Authorized:
                    ABPeoplePickerNavigationController picker = new ABPeoplePickerNavigationController();
                    picker.Cancelled += Picker_Cancelled;
                    picker.SelectPerson2 += Picker_SelectPerson2;
                    BaseViewController.Instance.PresentViewController(picker, true, null);
                    break;
                default:
                    ContactAction?.Invoke(null, null);
                    break;
            }
#endif
        }
#if __IOS__
        static void Picker_SelectPerson2(object sender, ABPeoplePickerSelectPerson2EventArgs e)
        {
            var person = e.Person;
            string phoneNumber = "";
            foreach (var item in person.GetPhones())
            {
                if (!string.IsNullOrEmpty(item.Value))
                {
                    phoneNumber = item.Value.Replace("-", " ").Replace(" ", "");
                    break;
                }
            }
            ContactAction?.Invoke((person.LastName + " " + person.FirstName).Trim(' '), phoneNumber);
        }

        static void Picker_Cancelled(object sender, EventArgs e)
        {
            ContactAction?.Invoke(null, null);
        }
#endif

    }
}
