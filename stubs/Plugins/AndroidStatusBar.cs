// Stand-in for the AndroidStatusBar plug-in: it only holds the state the app sets.
public static class AndroidStatusBar
{
    public enum States { Visible }

    public static States statusBarState = States.Visible;
    public static bool dimmed;
}
