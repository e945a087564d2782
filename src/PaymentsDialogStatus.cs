/// <summary>
/// How the portal's payments dialog ended.
/// </summary>
public enum PaymentsDialogStatus
{
	Paid,
	Cancelled,
	Failed
}
