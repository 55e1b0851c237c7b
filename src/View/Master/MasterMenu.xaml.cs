/*
 * Builds a navigation drawer of four entries, each with a title, a platform-specific icon file
 * name and a target page type, and binds them to the drawer list from the XAML. When an entry is
 * selected, its title is matched against the four fixed titles and a new instance of the matching
 * page is pushed modally.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrabeTia.Model;
using BrabeTia.View.User;

namespace BrabeTia.View.Master
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MasterMenu : ContentPage
    {
        /// <summary>
        /// Icon file names are chosen per platform in the constructor. On any platform other than
        /// iOS or Android they stay null.
        /// </summary>
        private string IconHome;
        private string IconChangePassword;
        private string IconAbout;
        private string IconLogOut;

        public List<MasterPageItem> menuList { get; set; }

        public MasterMenu()
        {
            InitializeComponent();

            if (Device.RuntimePlatform == "iOS")
            {
                IconHome = "home.png";
                IconChangePassword = "ChangePassword2.png";
                IconAbout = "About.png";
                IconLogOut = "LogOut.png";
            }
            else if (Device.RuntimePlatform == Device.Android)
            {
                    IconHome = "Home2.png";
                    IconChangePassword = "ChangePassword22.png";
                    IconAbout = "About2.png";
                    IconLogOut = "LogOut2.png";
            }

            // Set Navigation Menu
            menuList = new List<MasterPageItem>();
            menuList.Add(new MasterPageItem { Title = "الرئيسية", Icon = IconHome, TargetType = typeof(MasterDetailPage1) });
            menuList.Add(new MasterPageItem { Title = "تغيير كلمة المرور", Icon = IconChangePassword, TargetType = typeof(ResetPassword) });
            menuList.Add(new MasterPageItem { Title = "حول التطبيق", Icon = IconAbout, TargetType = typeof(About) });
            menuList.Add(new MasterPageItem { Title = "تسجيل خروج", Icon = IconLogOut, TargetType = typeof(Login) });

            // navigationDrawerList comes from the XAML, so this line must run after
            // InitializeComponent.
            navigationDrawerList.ItemsSource = menuList;
        }

        [Obsolete]
        async void OnMenuItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var item = (MasterPageItem)e.SelectedItem;

            // The page is chosen by Title rather than TargetType, so a title changed in the
            // constructor must also be changed in these comparisons.
            var page = item.Title;
            // The checks are separate ifs, but because the titles differ, at most one of them
            // pushes a page.
            if (page == "الرئيسية")
            {
                await Navigation.PushModalAsync(new MasterDetailPage1());
            }
            if (page == "تغيير كلمة المرور")
            {
                await Navigation.PushModalAsync(new ResetPassword());
            }
            if (page == "حول التطبيق")
            {
                await Navigation.PushModalAsync(new About());
            }
            if (page == "تسجيل خروج")
            {
                await Navigation.PushModalAsync(new Login());
            }
        }
    }
}
