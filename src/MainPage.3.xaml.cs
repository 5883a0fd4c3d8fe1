using RalteBex.DB;
using RalteBex.ViewModels;
using System.Net.Mail;

namespace RalteBex
{
    public partial class MainPage : ContentPage
    {
        private SQLiteSampleDB _database;
        private MainPageViewModel _viewModel;

        public MainPage(SQLiteSampleDB database)
        {
            InitializeComponent();
            _database = database;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // OnAppearing runs each time the page is shown. This guard builds the view model only
            // once, so returning to the page keeps the existing binding context.
            if (_viewModel == null)
            {
                _viewModel = new MainPageViewModel(_database);
                BindingContext = _viewModel;
            }
        }

        private DataTemplate CreateCategoryTemplate()
        {
            // The factory runs once per displayed category. Each button gets its own bindings to
            // that item's Name and ID, and its own Clicked subscription.
            return new DataTemplate(() =>
            {
                Button button = new Button
                {
                    BorderWidth = 1,
                    BorderColor = Colors.Black,
                    BackgroundColor = Colors.SteelBlue
                };
                button.SetBinding(Button.TextProperty, "Name");
                button.SetBinding(Button.CommandParameterProperty, "ID");
                button.SetBinding(ToolTipProperties.TextProperty, "ID");
                button.Clicked += btnCategory_Clicked;
                return button;
            });
        }
    }
}
