/// <summary>
/// The dialog that edits the team's information; it closes when the server has saved it.
/// </summary>
public class MatchRewriteInfo : CloseDialog
{
}
