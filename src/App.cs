namespace RalteBex;

/// <summary>
/// The application that MauiProgram registers; its one window holds the navigation stack that
/// every page pushes onto.
/// </summary>
public class App : Application
{
    protected override Window CreateWindow(IActivationState? activationState)
    {
        return new Window(new NavigationPage(new MainPage()));
    }
}
