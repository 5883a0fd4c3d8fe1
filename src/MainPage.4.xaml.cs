using RalteBex.Models;
using RalteBex.Service;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;

namespace RalteBex;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class MainPage : ContentPage
{
    private DataTemplate CreateItemTemplate()
    {
        // The factory runs once for each tile, so every item gets its own controls, and the
        // bindings resolve against that item.
        return new DataTemplate(() =>
        {
            var layout = new VerticalStackLayout
            {
                BackgroundColor = Colors.AliceBlue
            };

            var imageButton = new ImageButton();
            imageButton.SetBinding(ImageButton.SourceProperty, "Image");
            // No Command is bound, so this only carries ItemID for L_Clicked to read from the
            // sender.
            imageButton.SetBinding(ImageButton.CommandParameterProperty, "ItemID");
            imageButton.BorderWidth = 1;
            imageButton.SetBinding(VisualElement.HeightRequestProperty, "Height");
            imageButton.SetBinding(VisualElement.WidthRequestProperty, "Width");
            imageButton.Clicked += L_Clicked;
            layout.Children.Add(imageButton);

            var itemButton = new Button();
            // Sharing the bound Width keeps the name button aligned under the picture.
            itemButton.SetBinding(VisualElement.WidthRequestProperty, "Width");
            itemButton.BorderWidth = 1;
            itemButton.BorderColor = Colors.SteelBlue;
            itemButton.FontSize = 10;
            itemButton.Padding = new Thickness(2);
            itemButton.LineBreakMode = LineBreakMode.WordWrap;
            itemButton.BackgroundColor = Colors.Firebrick;
            itemButton.SetBinding(Button.TextProperty, "Name");
            itemButton.SetBinding(Button.CommandParameterProperty, "ItemID");
            itemButton.Clicked += btnItem_Clicked;
            layout.Children.Add(itemButton);

            return layout;
        });
    }
}
