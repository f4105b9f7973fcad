using UnityEngine;

/// <summary>
/// View.
/// 举报界面
/// </summary>
public class ReportDialog : Dialog 
{
    /// <summary>
    /// Report form fields.
    /// </summary>
    public GameObject report;
    public GameObject cancel;
    public UIInput input;
}
