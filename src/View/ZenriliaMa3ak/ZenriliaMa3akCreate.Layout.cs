/*
 * Builds a right-to-left request page entirely in code: a header from the app's resource
 * templates, a framed list of requirement notes, a two-column grid form, a send button and a
 * footer. The form grid puts labels in column 0 and inputs in column 1. Three radio buttons share
 * one group to pick the charging method, followed by a yes/no card question, a card number and an
 * amount. Controls are kept in fields so that Refresh and the handlers wired here can read or
 * reset them. InitializeComponent must run before Refresh, which dereferences every field it
 * creates.
 */
using System;

using Xamarin.Forms;

using Xamarin.Forms.Xaml;
using BrabeTia.View.Master;
using BrabeTia.Model;
using Plugin.Connectivity;

namespace BrabeTia.View.ZenriliaMa3ak {
	public partial class ZenriliaMa3akCreate : ContentPage {
        StandardEntry Employer;
        StandardEntry Phone;
        StandardEntry City;
        StandardEntry Region;
        StandardEntry NearestPoint;
        StandardEntry FirstGuarantyName;
        StandardEntry FirstGuarantyAccountNumber;
        RadioButton RadioLocal;
        RadioButton RadioTadawl;
        RadioButton RadioMiza;
        StackLayout HasCard;
        RadioButton YasCard;
        RadioButton NoCard;
        Label cardNoLabel;
        StandardEntry cardNoPhone;
        StandardEntry Amount;


        #region Refresh
        /// <summary>
        /// Empties every text entry and returns the form to the default local-card choice with the
        /// card question and number visible.
        /// </summary>
        void Refresh()
        {
            Employer.Text = "";
            Phone.Text = "";
            City.Text = "";
            Region.Text = "";
            NearestPoint.Text = "";
            FirstGuarantyName.Text = "";
            FirstGuarantyAccountNumber.Text = "";
            cardNoPhone.Text = "";
            // Setting RadioLocal here raises RadioLocal_CheckedChanged only when another method
            // was selected, so the card section is shown here too for the local card.
            RadioLocal.IsChecked = true;
            HasCard.IsVisible = true;
            cardNoLabel.IsVisible = true;
            cardNoPhone.IsVisible = true;
            Amount.Text = "";
        }
        #endregion

        #region Layout
        void InitializeComponent()
        {
            Employer = new StandardEntry();
            Phone = new StandardEntry();
            City = new StandardEntry();
            Region = new StandardEntry();
            NearestPoint = new StandardEntry();
            FirstGuarantyName = new StandardEntry();
            FirstGuarantyAccountNumber = new StandardEntry();
            RadioLocal = new RadioButton();
            RadioTadawl = new RadioButton();
            RadioMiza = new RadioButton();
            HasCard = new StackLayout();
            YasCard = new RadioButton();
            NoCard = new RadioButton();
            cardNoLabel = new Label();
            cardNoPhone = new StandardEntry();
            Amount = new StandardEntry();

            FlowDirection = FlowDirection.RightToLeft;
            BackgroundColor = Color.White;

            //----------HEADER----------
            var cardsView = new ContentView
            {
                ControlTemplate = (ControlTemplate)Application.Current.Resources["CardsTemplate"]
            };
            var cardsHolder = new StackLayout();
            cardsHolder.Children.Add(cardsView);

            var titleBar = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(8, 0, 8, 0),
                Margin = new Thickness(20, 0, 20, 0),
                BackgroundColor = Color.FromRgb(38, 123, 203),
                HeightRequest = PlatformValue(60, 50)
            };
            titleBar.Children.Add(new Image
            {
                Margin = new Thickness(20, 5, 10, 5),
                Source = "zenriliaMa3akMNew.png",
                VerticalOptions = LayoutOptions.Center
            });

            var header = new StackLayout
            {
                BackgroundColor = Color.White,
                Padding = new Thickness(0)
            };
            header.Children.Add(cardsHolder);
            header.Children.Add(new AcounntSitting());
            header.Children.Add(titleBar);

            var headerFlex = new FlexLayout
            {
                Direction = FlexDirection.Row,
                JustifyContent = FlexJustify.Center,
                AlignItems = FlexAlignItems.Center,
                Wrap = FlexWrap.Wrap,
                AlignContent = FlexAlignContent.SpaceAround
            };
            headerFlex.Children.Add(header);

            //----------NOTES----------
            var notes = new StackLayout
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Padding = new Thickness(3)
            };
            notes.Children.Add(CreateNote("إحضار شهادة مرتب من جهة العمل لطالب التمويل و الكفيل بحيت لا تتجاوز صلاحيتها شهراً. "));
            notes.Children.Add(CreateNote("تعهد من جهة العمل بعدم نقل الحساب لطالب التمويل و الكفيل الا بعد الرجوع للمصرف. "));
            notes.Children.Add(CreateNote("إحضار صورة من الرقم الوطني - صورة من جواز السفر ساري المفعول. "));
            notes.Children.Add(CreateNote("إحضار كمبيالة بقيمة التمويل. "));

            var notesFrame = new Frame
            {
                Padding = new Thickness(5),
                HasShadow = false,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                BorderColor = Color.FromRgb(33, 134, 217),
                BackgroundColor = Color.White,
                CornerRadius = 15,
                Content = notes
            };

            //----------FORM----------
            var form = new Grid
            {
                ColumnSpacing = 5,
                RowSpacing = 5
            };
            form.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            form.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(PlatformValue(90, 80)) });
            form.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(PlatformValue(235, 190)) });

            AddField(form, 0, new Label(), "جهة العمل", Employer);

            Phone.MaxLength = 10;
            Phone.Keyboard = Keyboard.Numeric;
            AddField(form, 1, new Label(), "رقم الهاتف", Phone);

            AddField(form, 2, new Label(), "المدينة", City);
            AddField(form, 3, new Label(), "المنطقة", Region);
            AddField(form, 4, new Label(), "أقرب نقطة دالة", NearestPoint);
            AddField(form, 5, new Label(), "اسم الضامن", FirstGuarantyName);

            FirstGuarantyAccountNumber.Keyboard = Keyboard.Numeric;
            AddField(form, 6, new Label(), "رقم حساب الضامن", FirstGuarantyAccountNumber);

            form.Children.Add(CreateHeading("إختر الطريقة التي من خلالها سوف يتم شحن القيمة المالية", 7));

            var cardTypes = new StackLayout { Orientation = StackOrientation.Horizontal };
            Grid.SetRow(cardTypes, 8);
            Grid.SetColumn(cardTypes, 0);
            Grid.SetColumnSpan(cardTypes, 2);

            RadioLocal.GroupName = "123";
            RadioLocal.IsChecked = true;
            RadioLocal.Content = "البطاقة المحلية";
            RadioLocal.FontSize = 10;
            RadioLocal.CheckedChanged += RadioLocal_CheckedChanged;
            cardTypes.Children.Add(RadioLocal);

            RadioTadawl.GroupName = "123";
            RadioTadawl.Content = "بطاقة تداول";
            RadioTadawl.FontSize = 10;
            RadioTadawl.CheckedChanged += RadioTadawl_CheckedChanged;
            cardTypes.Children.Add(RadioTadawl);

            RadioMiza.GroupName = "123";
            RadioMiza.Content = "محفظة ميزا";
            RadioMiza.FontSize = 10;
            RadioMiza.CheckedChanged += RadioMiza_CheckedChanged;
            cardTypes.Children.Add(RadioMiza);

            form.Children.Add(cardTypes);

            form.Children.Add(CreateHeading("هل لديك بطاقة", 9));

            HasCard.Orientation = StackOrientation.Horizontal;
            Grid.SetRow(HasCard, 10);
            Grid.SetColumn(HasCard, 0);
            Grid.SetColumnSpan(HasCard, 2);

            YasCard.IsChecked = true;
            YasCard.Content = "نعم";
            YasCard.FontSize = 12;
            HasCard.Children.Add(YasCard);

            NoCard.Content = "لا";
            NoCard.FontSize = 12;
            HasCard.Children.Add(NoCard);

            form.Children.Add(HasCard);

            cardNoPhone.MaxLength = 10;
            cardNoPhone.Keyboard = Keyboard.Numeric;
            AddField(form, 11, cardNoLabel, "رقم البطاقة", cardNoPhone);

            Amount.MaxLength = 4;
            Amount.Keyboard = Keyboard.Numeric;
            AddField(form, 12, new Label(), "القيمــــة", Amount);

            var separator = new BoxView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 1,
                Color = Color.Black
            };

            var sendButton = new Button
            {
                BackgroundColor = Color.FromRgb(8, 152, 238),
                HorizontalOptions = LayoutOptions.End,
                Text = "ارسال الطلب",
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                HeightRequest = 35,
                WidthRequest = 100,
                CornerRadius = 10,
                FontSize = 14,
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.Center
            };
            sendButton.Clicked += Button_Clicked;

            var content = new StackLayout { Padding = new Thickness(0) };
            content.Children.Add(notesFrame);
            content.Children.Add(form);
            content.Children.Add(separator);
            content.Children.Add(sendButton);

            var body = new StackLayout
            {
                Padding = new Thickness(0),
                Margin = new Thickness(20, 0, 20, 0)
            };
            body.Children.Add(new ScrollView { Content = content });

            //----------FOOTER----------
            var footerView = new ContentView
            {
                ControlTemplate = (ControlTemplate)Application.Current.Resources["footerTemplate"]
            };
            var footer = new StackLayout { VerticalOptions = LayoutOptions.EndAndExpand };
            footer.Children.Add(footerView);

            var footerFlex = new FlexLayout
            {
                Direction = FlexDirection.Row,
                JustifyContent = FlexJustify.SpaceAround,
                AlignItems = FlexAlignItems.Start,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Wrap = FlexWrap.Wrap
            };
            footerFlex.Children.Add(footer);

            var root = new StackLayout { Padding = new Thickness(0) };
            root.Children.Add(headerFlex);
            root.Children.Add(body);
            root.Children.Add(footerFlex);

            Content = root;
        }

        /// <summary>
        /// Picks a size by platform, e.g. the title bar height is 60 on Android and 50 on iOS; any
        /// other platform gets 0, which would also make the form columns zero wide.
        /// </summary>
        static double PlatformValue(double android, double ios)
        {
            if (Device.RuntimePlatform == Device.Android)
                return android;
            if (Device.RuntimePlatform == Device.iOS)
                return ios;
            return 0;
        }

        static Label CreateNote(string text)
        {
            return new Label
            {
                HorizontalTextAlignment = TextAlignment.Start,
                FontSize = 12,
                TextColor = Color.Black,
                Text = text
            };
        }

        /// <summary>
        /// The heading spans both grid columns of the given row.
        /// </summary>
        static Label CreateHeading(string text, int row)
        {
            var label = new Label
            {
                Padding = new Thickness(0, 5, 0, 0),
                Text = text,
                FontSize = 12,
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                FontAttributes = FontAttributes.Bold
            };
            Grid.SetRow(label, row);
            Grid.SetColumn(label, 0);
            Grid.SetColumnSpan(label, 2);
            return label;
        }

        /// <summary>
        /// The label is taken as an argument so callers such as the card-number row can keep a
        /// reference to it and hide it later.
        /// </summary>
        static void AddField(Grid grid, int row, Label label, string text, StandardEntry entry)
        {
            label.Text = text;
            label.FontSize = 10;
            label.TextColor = Color.Black;
            label.VerticalOptions = LayoutOptions.CenterAndExpand;
            label.HorizontalOptions = LayoutOptions.StartAndExpand;
            label.HorizontalTextAlignment = TextAlignment.Center;
            Grid.SetRow(label, row);
            Grid.SetColumn(label, 0);
            grid.Children.Add(label);

            entry.BackgroundColor = Color.White;
            entry.HorizontalTextAlignment = TextAlignment.Center;
            entry.FontSize = 12;
            // StandardEntry's border and corner values are set through its bindable properties
            // rather than plain properties.
            entry.SetValue(StandardEntry.BorderColorProperty, Color.FromRgb(38, 123, 203));
            entry.SetValue(StandardEntry.BorderThicknessProperty, 1);
            entry.SetValue(StandardEntry.CornerRadiusProperty, 13);
            Grid.SetRow(entry, row);
            Grid.SetColumn(entry, 1);
            grid.Children.Add(entry);
        }
        #endregion

    }

}
