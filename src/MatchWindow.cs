/// <summary>
/// The league window.
/// </summary>
public class MatchWindow : Window
{
}
