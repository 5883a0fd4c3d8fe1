/*
 * Code-behind for a content view that only loads its XAML.
 */
namespace RalteBex;

public partial class ItemsContent : ContentView
{
	public ItemsContent()
	{
		InitializeComponent();
	}
}
